/// <summary>
/// Control invunche.
/// Clase usada por el Sionario para animar los enemigos invunche
/// </summary>

using UnityEngine;

/// <summary>
/// Control_Invunche.
///  Clase usada por el editor de Sionario para controlar enemigos tipo invunche: maneja sus animaciones,mecanismos de ataque y sonidos que emite
/// </summary>

[System.Serializable]
[RequireComponent(typeof(Control_Enemigo_Estado))]
[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(Animator))]
public class Control_Invunche : MonoBehaviour
{
	public Transform huesoBrazoDuente; //para sujetar prefab de duende
	public Transform huesoBrazoLanzador; //para sujetar prefab de tronco o piedra
	public ParticleSystem defensa;
	public Transform tronco;
	public Transform piedra;
	public float tiempoLanzar = 1;
	public float velocidadLanzar = 5;
	public AudioSource sonidoMorir;
	public AudioSource sonidoRecibeGolpe;
	public AudioSource sonidoRecibeGolpe2;
	public AudioSource sonidoGrunido2;
	
	private Animator animador;
	private AnimatorStateInfo estadoAnimacion;
	private Control_Enemigo_Estado estado; 
	private Transform miPlayer;
	int esperaEstado = Animator.StringToHash("CapaBase.invunche_Espera"); //estados de animacion del invunche
	int recibeAntesEstado = Animator.StringToHash("CapaBase.invunche_RecibeAntes"); 
	int rotarEstado = Animator.StringToHash("CapaBase.invunche_Rotar"); 
	int alertaEstado = Animator.StringToHash("CapaBase.invunche_Alerta"); 
	int ataqueEstado = Animator.StringToHash("CapaBase.invunche_Ataque"); 
	int golpe1Estado = Animator.StringToHash("CapaBase.invunche_Golpe1"); 
	int golpe2Estado = Animator.StringToHash("CapaBase.invunche_Golpe2"); 
	int muerteEstado = Animator.StringToHash("CapaBase.invunche_Muerte"); 
	private float auxTiempoLanzar;
	private GameObject objetoLanzar;
	private Transform duendeA;
	private Control_Desaparece_ConTiempo estadoDisparo;
	
	/// <summary>
	/// Only objects tagged "Shoot" trigger the hit reaction; every other collision is ignored.
	/// </summary>
	public virtual void OnCollisionEnter(Collision collision) 
	{
				if(collision.gameObject.tag=="Shoot")
					RecibeGolpeAntes(); //si el proyectil del jugador choca con el invunche este recibe el golpe
		
	}
	// Use this for initialization
	public virtual void Start ()
	{
		// All animator bools start false so no attack, hit or death animation fires on the first
		// frame.
		animador=(Animator)GetComponent(typeof(Animator));  //componente del animator para controlar sus estados
		estado=(Control_Enemigo_Estado)GetComponent(typeof(Control_Enemigo_Estado)); //componente que gestiona del estado del Invunche
		animador.SetBool("Activa",false); //se establecen todos los atributos que controlan los estados del animador
		animador.SetBool("Golpe1",false);
		animador.SetBool("Golpe2",false);
		animador.SetBool("Ataca",false);
		animador.SetBool("Muerte",false);
		animador.SetBool("GolpeAntes",false);
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{
		estadoAnimacion=animador.GetCurrentAnimatorStateInfo(0); //actualiza info sobre la animacion actual
		// Each bool works as a one-shot trigger. It is cleared only once the animator is fully
		// inside the matching state, not mid-transition, so the state plays once and does not
		// re-enter.
		if(!animador.IsInTransition(0)&&estadoAnimacion.nameHash==recibeAntesEstado) animador.SetBool("GolpeAntes",false); //si la animacion ya esta en el estado se quita el control para que pase a otro estado
		if(!animador.IsInTransition(0)&&estadoAnimacion.nameHash==rotarEstado) animador.SetBool("Activa",false);
		if(!animador.IsInTransition(0)&&estadoAnimacion.nameHash==ataqueEstado) animador.SetBool("Ataca",false);
		if(!animador.IsInTransition(0)&&estadoAnimacion.nameHash==golpe1Estado) animador.SetBool("Golpe1",false);
		if(!animador.IsInTransition(0)&&estadoAnimacion.nameHash==golpe2Estado) animador.SetBool("Golpe2",false);
		if(!animador.IsInTransition(0)&&estadoAnimacion.nameHash==muerteEstado) animador.SetBool("Muerte",false);
	}
	
	public virtual void FixedUpdate ()
	{
		if(miPlayer)
		{
			// The target point keeps the invunche's own height, so LookAt turns it only around the
			// vertical axis. For example, with the invunche at y=3 and the player at y=1, the
			// target y is 3.
			Vector3 puntoMirada=miPlayer.position+(transform.position.y-miPlayer.position.y)*Vector3.up; //orienta el invunche hacia el jugador solo en el plano horizontal
			transform.LookAt(puntoMirada);
		}
		
		// The throw fires once auxTiempoLanzar drops below zero, which is tiempoLanzar seconds
		// after TomarLanzarElemento. It needs both a held object and a target.
		if(objetoLanzar&&miPlayer&&!(auxTiempoLanzar>=0)) //lanza la piedra o el tronco
		{
				// The object is unparented before the Rigidbody is added so the arm bone stops
				// carrying it.
				objetoLanzar.transform.parent=null;
				objetoLanzar.AddComponent(typeof(Rigidbody));
				objetoLanzar.rigidbody.useGravity=true;
      			objetoLanzar.transform.LookAt(miPlayer.position+miPlayer.up);
      			// The impulse grows with distance so farther players get a stronger throw. For
      			// example, distance 10 with velocidadLanzar 5 gives an impulse of 50 along
      			// forward.
      			Vector3 fuerzaLanzar=objetoLanzar.transform.forward*Vector3.Distance(transform.position,miPlayer.position);		
				objetoLanzar.rigidbody.AddForce(fuerzaLanzar*velocidadLanzar,ForceMode.Impulse);
				objetoLanzar.tag="Damage";//para que, cuando colisione con el jugador, se le quite vida, asi diferenciaremos que vida se quita del golpe o del objeto
				// The thrown prefab must carry Control_Desaparece_ConTiempo, or the next line
				// fails on null.
				estadoDisparo=objetoLanzar.transform.GetComponent("Control_Desaparece_ConTiempo") as Control_Desaparece_ConTiempo;
				estadoDisparo.swDesaparecer=true;
				// Clearing this lets the next TomarLanzarElemento spawn a new object.
				objetoLanzar=null;
		}
		// The timer keeps falling even while nothing is held. It is reset on every grab.
		auxTiempoLanzar-=Time.deltaTime;              
	}
	// The head aims 2 units above the player's pivot; the Animator takes look-at only in its IK
	// callback.
	public virtual void OnAnimatorIK(int capa)
	{
		if(miPlayer)
		{
			animador.SetLookAtWeight(1);
			animador.SetLookAtPosition(miPlayer.position+Vector3.up*2);
		}
	}
	public virtual void Rotar() //activa la animacion de rotacion y el gruñido
	{
		animador.SetBool("Activa",true);
    	sonidoGrunido2.Play();
		
	}
	/// <summary>
	/// Physics and collisions are switched off before parenting so the duende follows the bone
	/// without falling or pushing the invunche.
	/// </summary>
	public virtual void TomarDuende(Transform duende)
	{
		duende.rigidbody.detectCollisions=false;
		duende.rigidbody.useGravity=false;
		duende.collider.isTrigger=true;
		duende.position=huesoBrazoDuente.position;
		duende.rotation=huesoBrazoDuente.rotation;
		duendeA=duende;
		duende.parent=huesoBrazoDuente;
		
	}
	/// <summary>
	/// Restores the physics that TomarDuende disabled. Nothing happens if no duende was ever taken.
	/// </summary>
	public virtual void SoltarDuende()
	{
		if(duendeA)
		{
			duendeA.parent=null;
			duendeA.rigidbody.detectCollisions=true;
			duendeA.rigidbody.useGravity=true;
			duendeA.collider.isTrigger=false;
		}
	}
	public virtual void TomarLanzarElemento() //toma la piedra o el arbol, y lanza
	{
		// Only one object is held at a time, and extra calls are ignored until it is thrown.
		if(objetoLanzar)return;
		// There is a 50/50 choice between log and rock.
		if(Random.value<=0.5f)
			objetoLanzar=Instantiate(tronco.gameObject,huesoBrazoLanzador.position,huesoBrazoLanzador.rotation) as GameObject;
		else
			objetoLanzar=Instantiate(piedra.gameObject,huesoBrazoLanzador.position,huesoBrazoLanzador.rotation) as GameObject;
		objetoLanzar.transform.parent=huesoBrazoLanzador;
		animador.SetBool("Ataca",true);
		auxTiempoLanzar=tiempoLanzar;
	}
	public virtual void EjecutaDefensa() //activa la particula del escudo en el invunche
	{
		defensa.Play();
	}
	public virtual void RecibeGolpe1()
	{
		animador.SetBool("Golpe1",true); //activa animación de recibir golpe
		sonidoRecibeGolpe.Play(); //y el soinido
	}
	public virtual void RecibeGolpe2() // diferentes golpe y sonido provocador por el
	{
		animador.SetBool("Golpe2",true);
		sonidoRecibeGolpe2.Play();
	}
	public virtual void Morir()
	{
		animador.SetBool("Muerte",true);
		sonidoMorir.Play();
	}
	public virtual void RecibeGolpeAntes()
	{
		animador.SetBool("GolpeAntes",true);		
		sonidoRecibeGolpe.Play();
	}
	/// <summary>
	/// Passing null stops the turning and the throwing in FixedUpdate.
	/// </summary>
	public virtual void MirarPlayer(Transform player) //el invunche mira el jugador
	{
		miPlayer=player;
	}
}
