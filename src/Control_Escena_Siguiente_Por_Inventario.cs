using UnityEngine;

[System.Serializable]
public class Control_Escena_Siguiente_Por_Inventario : MonoBehaviour 
{
	// Array de objetos a inventariar
	public Transform [] listaObjetos;
	// Se puede desactivar el control de escena
	public bool estado = true;
	// Texto que indica el error en caso de no haber recolectado todos los objetos
	public string textoMensajeFaltante;
	// delay que espera el control antes de cargar el siguiente nivel
	public float delayEscena = 4;
	// Nivel a cargar
	public int nivelACargar;
	// Tiempo de espera para mostrar el mensaje de los que faltan por inventar
	public float esperaMostrarSiguienteMensaje = 20;
	//Propieades del control
	private bool isPlayer;
	private bool mensajeMostrado;
	private bool done;
	private bool estadoObjetos;
	private float delayMensajeActivado;
	private float auxDelayEscena;
	private float auxEsperaMensaje;
	private bool listoParaCarga;
	
	public virtual   void  Start ()
	{
		isPlayer=false;
		done=false;
		estadoObjetos=false;
		delayMensajeActivado=0.5f;
		auxDelayEscena=delayEscena;
		mensajeMostrado=false;
		auxEsperaMensaje=0;
		listoParaCarga=false;
	}
	
	public virtual   void  OnCollisionEnter ( Collision col  )
	{
		if(col.gameObject.tag=="Player")
			{isPlayer=true;}
	}
	
	public virtual   void  OnCollisionExit ( Collision col  )
	{
		if(col.gameObject.tag=="Player")
		{
			isPlayer=false;
			mensajeMostrado=false;
		}
	}
	
	public virtual   void  Update ()
	{
		// Esto es por rendimiento, en lugas de comparar un booleano contra otro.

		// Si those se queda al analizar el estado, no realizar ninguno de los dos chequeos inferiores
		if(!estado) return;
		// done is never set true here, so this branch is reached only if done is changed
		// elsewhere.
		if(done==true)
		{ 
			// Se deactiva el control cuando ya termina de cumplir su funcion
			gameObject.SetActive(false);
		}
		else
		{
			// Comprueba el contenido en el inventario del jugador
			estadoObjetos=true;
			// An empty listaObjetos leaves estadoObjetos true, so the level change starts on first
			// contact.
			for(int i=0;i<listaObjetos.Length;i++)
			{
				if(!Control_Inventario.EstaInventariado(listaObjetos[i].gameObject))
				{
					estadoObjetos=false;
					break;
				}
			}
			if(estadoObjetos)
			{
				// Todos los objetos han sido recolectado
			}
			// auxEsperaMensaje == 0 acts as "may show"; starting the count makes the next branches
			// wait esperaMostrarSiguienteMensaje seconds before the message can show again.
			if(!estadoObjetos && isPlayer == true && !Gui_General.swDialogo && auxEsperaMensaje == 0)
			{
				// Aqui obtenemos la cantidad de letras en millas para colocar la velocidad del texto
				Gui_General.MostrarMensaje(textoMensajeFaltante.Length/4,textoMensajeFaltante);
				auxEsperaMensaje+=Time.deltaTime;

			}
			else if(!estadoObjetos && auxEsperaMensaje > 0 && auxEsperaMensaje < esperaMostrarSiguienteMensaje)
			{
				auxEsperaMensaje+=Time.deltaTime;
			}
			else if(!estadoObjetos && auxEsperaMensaje >= esperaMostrarSiguienteMensaje)
			{
				auxEsperaMensaje=0;
			}
			// auxDelayEscena still equal to delayEscena means the countdown has not started, so
			// the fade begins only once.
			if(estadoObjetos == true && isPlayer == true && auxDelayEscena==delayEscena)
			{
				// Comenzamos el cambio de escena
				Gui_General.MostrarDestelloANegro(delayEscena, true);
				// Turning the collider into a trigger stops further OnCollisionExit/Enter from
				// changing isPlayer during the fade.
				collider.isTrigger=true;
				listoParaCarga=true;
			}
			// Intermedio para darle tiempo a los gui de mostrar el destello
			if(listoParaCarga == true && auxDelayEscena>0)
			{
				auxDelayEscena-=Time.deltaTime;
			}

			else if(listoParaCarga == true && auxDelayEscena <=0)
			{
				// Si el nivel a cargar no existe, cargar el siguiente, si el siquiente no existe entonces volver a cargar el 0
				if(nivelACargar<0 || nivelACargar >= Application.levelCount)
				{
					// En caso de que nivelACargar no esté dentro del rango creado en Unity
					if(Application.loadedLevel==Application.levelCount-1)
						Application.LoadLevel(0);
					else
						Application.LoadLevel(Application.loadedLevel+1);
				}
				else
				{
					Application.LoadLevel(nivelACargar);
				}
			}
		}
	}// Fin update
}
