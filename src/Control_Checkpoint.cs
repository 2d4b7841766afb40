using UnityEngine;

/// <summary>
/// Respawn manager: keeps the furthest checkpoint reached in statics, its camera rail data, and
/// runs the respawn: hide the character, move it, play the effect, show it after delayPersonaje.
/// </summary>
public class Control_Checkpoint : MonoBehaviour {
	// Cuando Talan se mata, regresa a una posición registrada en el arreglo
	public Transform[] listaCheck;
	public ParticleSystem efectoInicio;
	public Transform miPersonaje;
	// Tiempo de espera antes de que Talan se mueva
	public float delayPersonaje = 1.0f;
	// Efectos de delta de distancia para acomodar mejor al Talan
	public float deltaAlturaEfecto = 1.0f;
	public float deltaFrenteEfecto = 0f;
	// Interno tiempo de espera acumulado
	private float tempDelay = 0f;
	// Internos para revivir y determinar nuevos checkpoint
	protected static int checkActivo = 0;
	protected static int etapaCheck = 0;
//variables publicas Rieles
	public Transform RielCamara;
	public bool SwActivaCheck;
	// Variables internas
	protected static bool CheckEnRiel;
	protected static Vector3[] ArrayRielCamara;
	protected static Vector3 DirecCheck;

	// Use this for initialization
	public virtual void Start () {
		efectoInicio.Stop();
		etapaCheck = 0;
		tempDelay = 0;
		checkActivo = 0;
		SwActivaCheck=true;
	}
	// Update is called once per frame
	public virtual void Update () {
		// From checkpoint 1 on, rail data is reread every frame, so a rail array filled later by
		// the trigger is picked up.
		if(checkActivo>=1)
			SwActivaCheck=true;


		if(SwActivaCheck==true){//Captura de Datos en el Checkpoint 
			Transform CheckActual= listaCheck[checkActivo];
			Control_Checkpoint_Por_Trigger ControlCheck= CheckActual.GetComponent("Control_Checkpoint_Por_Trigger") as Control_Checkpoint_Por_Trigger;

			if(ControlCheck.DentroDeRiel==true){
				CheckEnRiel=true;
				RielCamara=ControlCheck.RielCamara;
				ArrayRielCamara=ControlCheck.ArrayRielCamara;
				DirecCheck = listaCheck[checkActivo].position;
			}else
				CheckEnRiel=false;
			SwActivaCheck=false;
		}
		// Si alguna etapa está activa el control cambia de estado
		if(etapaCheck == 2){
			// Movemos el check
			efectoInicio.transform.position = listaCheck[checkActivo].position + miPersonaje.up*deltaAlturaEfecto + miPersonaje.forward*deltaFrenteEfecto;
			// Lo desactivamos
			miPersonaje.gameObject.SetActive(false);
			// Lo movemos en las posiciones del check actual
			miPersonaje.position = listaCheck[checkActivo].position;
			// Activamos el efecto de aura
			efectoInicio.Play();
			// Asignamos el tiempo de delay
			tempDelay = delayPersonaje;
			// Colocamos la etapa 1
			etapaCheck = 1;
		}
		if(etapaCheck == 1)
			tempDelay-=Time.deltaTime;
		if(tempDelay <= 0 && etapaCheck == 1){
			// Activamos nuevamente al Chilpilla
			miPersonaje.gameObject.SetActive(true);
			// Terminamos la etapa
			tempDelay = 0;
			etapaCheck = 0;
		}
	}
	// Se utiliza para definir que checkpoint es el actual
	public static void SetCheck(int numero){
		// Si es que existe un número mayor al actual, lo definimos como el nuevo
		if(checkActivo < numero)
			checkActivo = numero;
	}

	// Función que se manda a llamar para la resurrección
	public static void ActivaCheck(){
		etapaCheck = 2;
	}
	// Indica si el checkpoint actual está dentro de un riel de cámara
	public static bool VerificaCheckEnRiel(){
		return (CheckEnRiel==true? true:false);
	}
	public static Vector3[] ArrayRiel(){
		return (CheckEnRiel==true? ArrayRielCamara:null);
	}
	/// <summary>
	/// Boxed Vector3 so that null can mean the checkpoint is not on a rail.
	/// </summary>
	public static object LugarCheckActual(){
		return (CheckEnRiel==true? (object)DirecCheck: null);
	}
}
