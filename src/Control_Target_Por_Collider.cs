/*
 * On the first collision with an object tagged Player, passes objetoDestino to
 * Control_Camara.DefineTarjet; later collisions do nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class Control_Target_Por_Collider : MonoBehaviour
{
	public Transform objetoDestino;

	private bool isDone;
	
	public void OnCollisionEnter(Collision col)
	{
		if(col.gameObject.tag == "Player" && objetoDestino!=null && isDone==false)
		{
			Control_Camara.DefineTarjet(objetoDestino);
			isDone = true;
		}
	}
	
	public void  Start ()
	{
		isDone = false;
	}
}
