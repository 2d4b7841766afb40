/*
 * Turns this object toward a point two units along camaraPersonaje's up axis each frame, and
 * deactivates it while the linked dialogue is active.
 */
using System;
using UnityEngine;

[Serializable]
public class Control_Dialogo_Sobre : MonoBehaviour
{
	public Transform camaraPersonaje;
	public Transform Aldeano;
	public Control_Dialogo_Personaje controlPersonaje;
	
	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
		transform.LookAt(camaraPersonaje.position + camaraPersonaje.up * 2f);
		if(controlPersonaje.activo)
			gameObject.SetActive(false);
		else
			gameObject.SetActive(true);
	}
}
