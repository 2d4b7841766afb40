/// <summary>
/// Control_Mensaje_Por_Trigger.
/// Clase usada por el editor de Sionario para mostrar mensajes
/// por pantalla con colisiones por trigger
/// </summary>
using UnityEngine;

/// <summary>
/// Control_Mensaje_Por_Trigger.
/// manejado por la aplicacion de Sionario
/// para mostrar mensajes (colisiones provocadas por trigger)
/// </summary>
[System.Serializable]
public class Control_Mensaje_Por_Trigger : MonoBehaviour {
	
	public bool done=false;
	public string texto="";
	public float duracion=10;
	public bool destroy=true;
	
	// Use this for initialization
	public virtual void Start () {
	
	}
	
	public virtual void OnTriggerEnter (Collider col) 
	{
		// The done flag makes the message fire only once, whether it comes from a trigger or a
		// collision.
		if(!done && col.gameObject.tag == "Player")
		{	
			done=true;
			// The cast truncates the duration, so 10.7 becomes 10.
			Gui_General.MostrarMensaje((long)duracion,texto); //llama al metodo que muestra texto con parametros de duracion y texto
			// This deactivates the whole GameObject, not just the collider.
			if(destroy)
				gameObject.SetActive(false); //si destroy esta a true desactiva el trigger
		}
	}
	public virtual void OnCollisionEnter (Collision col) 
	{
		if(!done && col.gameObject.tag == "Player")
		{	
			done=true;
			Gui_General.MostrarMensaje((long)duracion,texto);
			if(destroy)
				gameObject.SetActive(false);
		}
	}
	// Update is called once per frame
	public virtual void Update () {
	
	}
}
