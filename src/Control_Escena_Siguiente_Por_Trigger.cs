using UnityEngine;

[System.Serializable]
public class Control_Escena_Siguiente_Por_Trigger : MonoBehaviour 
{

	// Se puede desactivar el control de escena
	public bool estado = true;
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
	private float delayMensajeActivado;
	private float auxDelayEscena;
	private float auxEsperaMensaje;
	private bool listoParaCarga;
	
	public virtual   void  Start ()
	{
		isPlayer=false;
		done=false;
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
		if(done==true)
		{ 
			return;
		}
			// auxEsperaMensaje starts at 0 and is never raised here, so this cycle stays idle.
			if(auxEsperaMensaje > 0 && auxEsperaMensaje < esperaMostrarSiguienteMensaje)
			{
				auxEsperaMensaje+=Time.deltaTime;
			}
			else if(auxEsperaMensaje >= esperaMostrarSiguienteMensaje)
			{
				auxEsperaMensaje=0;
			}
			// Fires once, because auxDelayEscena leaves delayEscena as soon as the countdown runs.
			if(isPlayer == true && auxDelayEscena==delayEscena)
			{
				// Comenzamos el cambio de escena
				Gui_General.MostrarDestelloANegro(delayEscena, true);
				// As a trigger the collider no longer produces collision exits, so isPlayer stays
				// true through the fade.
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
	}// Fin update
}
