/*
 * On the first trigger entry by an object tagged Player, passes objetoDestino to
 * Control_Camara.DefineTarjet; later entries do nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class Control_Target_Por_Trigger : MonoBehaviour
{
	public Transform objetoDestino;

	private bool isDone;
	
	public void OnTriggerEnter(Collider col)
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
