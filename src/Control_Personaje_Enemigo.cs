/*
 * Drives an enemy character that chases a target and attacks it, unless a bar, dialogue or
 * inventory is on screen. A "Shoot" collision sets a flag that Update turns into one point of
 * damage, and zero life stops the logic. Update also picks whether to walk after the target
 * through a separately spawned NavMeshAgent, or to start an attack when close. Animator bools
 * "Caminar", "Ataque", "Golpeado" and "Muerto" are set here and cleared once the matching animator
 * state is reached. During an attack the object's tag is switched to tagDamage for a one-second
 * window. FixedUpdate pushes the rigidbody forward by the animator's speed parameter, and
 * LateUpdate removes pitch.
 */
using UnityEngine;

[RequireComponent (typeof( Control_Enemigo_Estado ) )]
public class Control_Personaje_Enemigo : MonoBehaviour
{
	public Transform miPersonaje;
	public bool usaNavmesh;
	
	public NavMeshAgent objetoAgente;
	public Transform objetivo;
	public float factorVelocidad=0.9f;
	public float delayAtaque;
	public float distanciaAtaque=1;
	public float factorAtaque=0.1f;
	public float delayEntreAtaque=1;
	public float distanciaSeguir=10;
	public string strVelocidad;
	public float factor=100;
	public string tagDamage="Damage";
	public string tagEnemigo="Enemigo";
	public string tagNormal="Untagged";
	
	public AudioSource sonidoAtacar;
	public AudioSource sonidoCaminar;
	public AudioSource sonidoMorir;
	public AudioSource sonidoAtacada;
	
	private Animator animador;
	private bool golpeado;
	private AnimatorStateInfo estadoAnimacion;
	private NavMeshAgent agenteNav;
	private bool estaCaminando;
	private bool atacando;
	private int descansoEstado = Animator.StringToHash("CapaBase.enemigo_Descanso");
	private int golpeadoEstado = Animator.StringToHash("CapaBase.enemigo_Golpeado");
	private int muertoEstado = Animator.StringToHash("CapaBase.enemigo_Muerte");
	private int caminarEstado = Animator.StringToHash("CapaBase.enemigo_Caminar");
	private int ataqueEstado = Animator.StringToHash("CapaBase.enemigo_Ataque");
	private Vector3 deltaPos = Vector3.zero;
	private float velocidad;
	private float auxDelayAtaque;
	private float auxDelayEntreAtaque;
	private bool swSeguir;
	private Control_Enemigo_Estado estadoEnemigo;
	
	public virtual void  Start ()
	{
		if (this.miPersonaje) this.animador = (Animator)(this.miPersonaje.GetComponent ( typeof (Animator ) ) );
		this.golpeado = false;
		if (usaNavmesh && this.objetivo && this.objetoAgente){
			// A separate copy of the agent is spawned at the enemy's pose; the enemy does not ride
			// on it but turns toward it, and Update lets it move only while it stays within 0.5
			// units.
			this.agenteNav = Instantiate (this.objetoAgente ,this.transform.position , this.transform.rotation ) as NavMeshAgent ;
			this.agenteNav.gameObject.SetActive( true );
		}
		this.estaCaminando = false;
		this.deltaPos = Vector3.zero;
		this.velocidad = 0;
		this.auxDelayAtaque = 0;
		this.atacando = false;
		this.auxDelayEntreAtaque = 0;
		this.transform.tag = this.tagEnemigo;
		this.estadoEnemigo = this.GetComponent ("Control_Enemigo_Estado") as Control_Enemigo_Estado ;
	}
	
	public virtual void  GeneraGolpe ()
	{
		this.golpeado = true;
		
	}
	
	public virtual void  OnCollisionEnter ( Collision col)
	{
		// Only sets a flag, so several hits before the next Update count as one point of damage.
		if (col.gameObject.tag =="Shoot" )GeneraGolpe ();
	}
	
	public virtual void  FixedUpdate ()
	{
		if (this.estadoEnemigo.GetVidaActual()<=0 )this.transform.gameObject.tag = this.tagNormal;
		// Movement comes from this force, not from the agent: e.g. speed parameter 1, factor 100
		// and a 0.02 s step give a force of 2 along forward.
		if (this.animador) this.rigidbody.AddForce( this.transform.forward * this.animador.GetFloat(this.strVelocidad)* Time.deltaTime* this.factor );
	}
	
	public virtual void  LateUpdate ()
	{
		// Zeroing the x Euler angle after all other updates keeps the body upright whatever LookAt
		// or physics did to its pitch.
		Vector3 reinicioPoseY= this.transform.rotation.eulerAngles;
		reinicioPoseY.x = 0;
		this.transform.rotation= Quaternion.Euler (reinicioPoseY);
		
	}
	
	public virtual void  Update ()
	{
		if (!this.animador ||!this.miPersonaje) return ;
		
		// No life left stops all logic; FixedUpdate already retags it.
		if (this.estadoEnemigo.GetVidaActual()<=0)return;
		// A zero deltaPos means no previous sample yet, so speed starts at 0.
		if (this.deltaPos == Vector3.zero ){
			this.deltaPos = this.transform.position;
			this.velocidad= 0;
		}
		else {
			// Speed is the distance moved since last frame over the frame time, e.g. 0.05 units in
			// 0.02 s gives 2.5.
			this.velocidad = Vector3.Distance (this.deltaPos , this.transform.position ) / Time.deltaTime ;
			this.deltaPos = this.transform.position;
		}
		
		
		this.estadoAnimacion = this.animador.GetCurrentAnimatorStateInfo (0);
		// While paused, walking and attacking are cancelled, the agent is stopped and deltaPos is
		// resynced so no speed spike follows the pause; the tag reset also ends any damage window.
		if (this.EsJugable ()==false ) 
		{
			
			this.animador.SetBool ("Caminar",false );
			this.animador.SetBool ("Ataque",false );
			
			if (this.agenteNav) this.agenteNav.speed = 0;
			
			this.deltaPos = this.transform.position;
			this.estaCaminando = false;
			this.atacando = false;
			this.transform.tag = this.tagEnemigo;
		}
		else {
			if (this.golpeado == true  ){
				this.animador.SetBool ("Caminar",false );
				this.estaCaminando = false;
				
				if (this.agenteNav) this.agenteNav.speed = 0;
				// Damage is applied before the life check so the same frame chooses the hit or the
				// death animation.
				this.estadoEnemigo.AplicaDagno (1);
				
				this.golpeado = false;
				if (this.estadoEnemigo.GetVidaActual()>0){
					this.animador.SetBool ("Golpeado",true );
					if (this.sonidoAtacada !=null)this.sonidoAtacada.Play ();
				}
				else {
					this.animador.SetBool ("Muerto",true );
					if (this.sonidoMorir !=null)this.sonidoMorir.Play ();
					if (this.agenteNav) this.agenteNav.enabled = false;
				}
			}
			
			
			// Golpeado is cleared only once the hit state has been fully entered, so the animation
			// plays once and does not loop.
			if ( this.animador.IsInTransition (0)==false && this.estadoAnimacion.nameHash == this.golpeadoEstado  ) this.animador.SetBool ("Golpeado",false );
			
			
			float distancia;
			this.auxDelayEntreAtaque += Time.deltaTime;
			
			// With no target the distance is infinite, so the enemy never follows or attacks.
			distancia = this.objetivo ? Vector3.Distance (this.transform.position , this.objetivo.position ) : float.PositiveInfinity;
			
			if ( this.distanciaSeguir < distancia ){
				this.animador.SetBool ("Caminar",false );
				this.estaCaminando = false;
			}
			else
			{
				// factorAtaque is a per-frame chance, checked only in range, after
				// delayEntreAtaque seconds since the last attack ended, and outside transitions
				// and the attack state.
				if (distancia < this.distanciaAtaque && this.auxDelayEntreAtaque > this.delayEntreAtaque && Random.value < this.factorAtaque && this.animador.IsInTransition (0)==false && this.estadoAnimacion.nameHash != this.ataqueEstado){
					
					this.animador.SetBool ("Ataque",true );
					if (this.sonidoAtacar !=null)this.sonidoAtacar.Play ();
					
					// The countdown starts at delayAtaque; the tag is tagDamage while it runs from
					// 0 down to -1, e.g. delayAtaque 0.5 makes the hit window 0.5 s to 1.5 s after
					// the attack starts.
					this.auxDelayAtaque = this.delayAtaque;
					this.atacando=true;
				}
				
				if (this.auxDelayAtaque > -1 && this.atacando == true )this.auxDelayAtaque -= Time.deltaTime;
				
				// While the damage window is open the navigation branch below is skipped, so the
				// enemy holds still during the strike.
				if (this.auxDelayAtaque < 0 && this.auxDelayAtaque > -1 && this.atacando == true ){
					this.transform.tag = this.tagDamage;
				}
				else {
					if (this.auxDelayAtaque <= -1 && this.atacando == true ){
						this.atacando=false;
						this.transform.tag=this.tagEnemigo;
						// Resetting here makes the delay between attacks count from the end of the
						// window, not from its start.
						this.auxDelayEntreAtaque = 0;
					}
					
					
					if ( this.animador.IsInTransition (0)==false && this.estadoAnimacion.nameHash == this.ataqueEstado  ) this.animador.SetBool ("Ataque",false );
					
					if (this.usaNavmesh && this.objetivo && this.agenteNav && this.animador.IsInTransition (0)==false){
						// The agent is steered only from the rest or walk states, so hit, attack
						// and death animations are not interrupted.
						if (this.estadoAnimacion.nameHash == this.descansoEstado || this.estadoAnimacion.nameHash == this.caminarEstado  ){
							if (this.agenteNav.enabled == true) this.agenteNav.destination = this.objetivo.position;
							float distanciaAgente;
							distanciaAgente= Vector3.Distance (this.transform.position , this.agenteNav.transform.position );
							if (distancia > this.distanciaAtaque  ){
				
								// The agent's height is replaced by the enemy's own, so LookAt
								// only yaws the body.
								this.transform.LookAt (this.agenteNav.transform.position - this.agenteNav.transform.position.y * Vector3.up + this.transform.position.y * Vector3.up );
								if (!this.estaCaminando) {
									this.animador.SetBool ("Caminar",true );
									if (this.sonidoCaminar !=null)this.sonidoCaminar.Play ();
								}
								this.estaCaminando = true;
								
								
								// Under 0.2 units of path left the agent is treated as arrived and
								// walking stops.
								if (this.agenteNav.remainingDistance < 0.2f ) {
									this.estaCaminando = false;
									this.animador.SetBool ("Caminar",false );
									
									this.agenteNav.speed = 0;
								}
								else {	
									// Leash: the agent advances at factorVelocidad only while
									// within 0.5 units of the body; farther away it halts until
									// the force-driven body catches up.
									if (distanciaAgente < 0.5f )this.agenteNav.speed = this.factorVelocidad;
									else this.agenteNav.speed = 0;
								}
							}
							else {
								if (this.estaCaminando == true  )this.animador.SetBool ("Caminar",false );
								this.estaCaminando = false;
								this.agenteNav.speed = 0;
							}
						}
					}
				}
			}
		}
		
	}
	
	
	
	/// <summary>
	/// Returns false while any of the three static UI flags is set, which freezes the enemy in
	/// Update.
	/// </summary>
	public virtual bool EsJugable ()
	{
		bool salida;
		
		if (Gui_General.swBarra == true  )salida=false;
		else if (Gui_General.swDialogo == true  )salida=false;
		else if (Control_Inventario.swMuestra == true  )salida= false;
		else salida= true;
		
		return salida;
	}

}
