/// <summary>
/// Control_Mensaje_Desafio.
/// Clase usada por el editor de Sionario para controlar
/// los mensajes relacionado con los desafios
/// maneja la clase auxiliar ItemMensajeGamePadTeclado creada para la configuracion de estos mensajes
/// </summary>
using UnityEngine;

/// <summary>
/// Clase auxiliar ItemMensajeGamePadTeclado.
/// Usado para mostrar por pantall
/// mensajes en desafios
/// </summary>
[System.Serializable]
public class ItemMensajeGamePadTeclado
{
	public string MensajeGamePag;
	public string MensajeTeclado;
}

/// <summary>
/// Clase Control_Mensaje_Desafio.
/// manejada por el editor de Sionario
/// para controlar la visualización de mensajes
/// sobre que accion hacer relacionada con los desafios
/// </summary>
[System.Serializable]
public class Control_Mensaje_Desafio : MonoBehaviour {
	
	public ItemMensajeGamePadTeclado[] listaMensGamePadTeclado;
	public bool SwPlay=false;
	
	private float TiempoActualMensaje=0;
	private float LugarActual=0;
	private int i=0;
	
	// Update is called once per frame
	public virtual void Update () 
	{
		// The timer only advances while no other message is on screen or sliding out, so messages never overlap.
		if(SwPlay==true&&Gui_General.swMensaje==false&&Gui_General.deltaMensaje<=0.1f) //si se ha SwPlay esta a true y gui_general no esta mostrando un mensaje
		{ 
			TiempoActualMensaje-=Time.deltaTime; //actualiza el tiempo para saber cuando cambiar el mensaje
			if(TiempoActualMensaje<0)
			{
				// This waits one second after the screen frees before showing the next message.
				TiempoActualMensaje=1;
				// The index equals Length once every message has been shown. An empty list stops
				// right away.
				if(listaMensGamePadTeclado.Length==i) //cuando se han mostrado todos los mensajes se detiene y se reinicia el indice
				{
					SwPlay=false;
					i=0;
				}
				else
				{
					if(Input.GetJoystickNames().Length>=1) //si no hay dispositivos gamepad conectados se muestra texto del teclado y raton
						Gui_General.MostrarMensaje(listaMensGamePadTeclado[i].MensajeGamePag.Length/8,listaMensGamePadTeclado[i].MensajeGamePag);
					else
						Gui_General.MostrarMensaje(listaMensGamePadTeclado[i].MensajeTeclado.Length/8,listaMensGamePadTeclado[i].MensajeTeclado);
					i++;
				}
			}
		}
	}
}
