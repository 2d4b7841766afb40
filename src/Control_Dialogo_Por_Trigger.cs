/*
 * Shows a one-shot dialogue when an object tagged Player enters the trigger. done blocks repeats,
 * the thumbnail overload is used only when miniatura is set, and the object then deactivates
 * itself.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Control_Dialogo_Por_Trigger : MonoBehaviour
{
	public bool done;
	public string texto = string.Empty;
	public Texture2D miniatura;
	public float duracion = 10f;
	
	public virtual void Start()
	{
	}
	
	public virtual void OnTriggerEnter(Collider col)
	{
		if(!done && col.gameObject.tag == "Player"){
			done = true;
			if(miniatura!=null)
				Gui_General.MostrarDialogo((long)duracion, miniatura, texto,true);	
			else
				Gui_General.MostrarDialogo((long)duracion, texto,true);	
			gameObject.SetActive(false);
		}
	}
	
	public virtual void Update()
	{
	}
}
