/// <summary>
/// Control_Moldareda_Auto.
/// Clase usada por el aplicación de Sionario
/// Para controlar el comportamiento auotomatico de los enemigos Moldareda o Sapos
/// </summary>

using UnityEngine;


/// <summary>
/// Control_Moldareda_Auto.
/// maneja la máquina de estados de este enemigo
/// </summary>

[System.Serializable]
public class Control_Moldareda_Auto_IA : MonoBehaviour
{
	public bool activo;
	public int estado;
	public Transform target;
	public float factorCambio=0.1f;
	public float tiempoMov=5;
	public float factorAtaque=0.01f;
	
	private Control_Enemigo_Estado estadoMoldareda;
	private Control_Moldareda_Auto_IA EstadoMovimiento;
	public NavMeshAgent agenteNav;
	private Animator AnimatorMoldareda;
	
	private Vector3 destino;
	private float auxTiempoMov;
	private float auxTiempoAtaque;
	private Vector3 posRetornoAtaque;
	private Vector3 posAtaque;
	
	private AnimatorStateInfo estadoAnimacion;
	private int damageEstado=Animator.StringToHash("CapaBase.Descanso");
	
	// Use this for initialization
	public virtual void Start () 
	{
		estadoMoldareda=GetComponent("Control_Enemigo_Estado") as Control_Enemigo_Estado;
		EstadoMovimiento=GetComponent("Control_Moldareda_Auto_IA") as Control_Moldareda_Auto_IA;
		AnimatorMoldareda=GetComponent("Animator") as Animator;
		// The agent stays off until Activar, so the enemy does not move while idle.
		agenteNav.enabled=false;	
	}
	public virtual void OnCollisionEnter(Collision col) 
	{
			if(col.gameObject.tag=="Shoot")
				estadoMoldareda.AplicaDagno(1); //si el proyectil del jugador choca con este enemigo se resta un punto de vida
	}
	// Update is called once per frame
	public virtual void Update () 
	{
		estadoAnimacion=AnimatorMoldareda.GetCurrentAnimatorStateInfo(0);  //obtiene estado de animacion del animator
		// In state 0 a living enemy only turns to face the target.
		if(estadoMoldareda.GetVidaActual()>0&&estado==0) //rotar hacia el jugador
		{
			transform.LookAt(target);
			Quaternion rotacion=transform.rotation;
			// Pitch and roll are dropped so the enemy stays upright.
			rotacion.x=0;
			transform.rotation=rotacion;
			rotacion=transform.rotation;
			rotacion.z=0;
			transform.rotation=rotacion;
		}
		if(estado==1) //ha empezado la persecución
		{
			agenteNav.enabled=true;
			// The destination is a random point 2 to 4 units in front of the target and up to 3
			// units to either side. A new one is chosen on each arrival.
			destino=target.position+target.forward*Random.Range(2.0f,4.0f)+target.right*Random.Range(-3.0f,3.0f);
			estado=2;
			agenteNav.destination=destino;
			AnimatorMoldareda.SetBool("Movimiento",true);
		}
		// On reaching the point, it returns to state 1 so a fresh destination is picked next
		// frame. The check waits a frame after the destination is set, until the path is found.
		else if(estado==2&&agenteNav.remainingDistance<0.1f) //ha llegado a la posición
			estado=1; //vuelve a calcular la trayectoria			
		if(estadoMoldareda.GetVidaActual()>=1&&estado>0) //si tiene vida y ha empezado la persecución se dirige al destino
		{
			transform.LookAt(destino);
			Quaternion rotacion=transform.rotation;
			rotacion.x=0;
			transform.rotation=rotacion;
			rotacion=transform.rotation;
			rotacion.z=0;
			transform.rotation=rotacion;
		}
		
	}
	/// <summary>
	/// State 1 makes the next Update pick the first destination.
	/// </summary>
	public virtual void  Activar() //activa la máquina de estados
	{
			activo=true;
			estado=1;
			agenteNav.enabled=true;
	}
	public virtual void  Desactivar() //desactiva su máquina de estados
	{
			activo=false;
			estado=0;
			agenteNav.enabled=false;
	}
}
