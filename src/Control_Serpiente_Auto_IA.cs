/*
 * Runs a snake enemy as an integer state machine: 0 inactive, 1 idle, 2 dying, 3 dead, 4 strafing,
 * 5 hit, 6 lunging out and 7 returning. From idle it randomly strafes to a point near the target
 * or, within 4 units, lunges. A lunge turns off the NavMeshAgent and tags it "Damage", then lerps
 * its position to a point above the target and back over one second each. A "Shoot" collision
 * deals one damage and holds state 5 until the damage animation is reached. Zero life leads
 * through state 2 to Desactivar, and the whole logic pauses while Gui_General.ActivaMenuEscena is
 * set.
 */
using UnityEngine;

public class Control_Serpiente_Auto_IA : MonoBehaviour {
	
	public bool activo;
	public int estado;
	public Transform target;
	public float factorCambio =0.1f;
	public float tiempoMov =5 ;
	public float factorAtaque =0.01f;
	public int EstadoNav;
	
	private Animator animador;
	private NavMeshAgent agenteNav;
	private Control_Enemigo_Estado estadoSerpiente;
	private Vector3 destino;
	private float auxTiempoMov;
	private float auxTiempoAtaque;
	private Vector3 posRetornoAtaque;
	private Vector3 posAtaque;
	private AnimatorStateInfo estadoAnimacion;
	private int damageEstado = Animator.StringToHash("CapaBase.serpiente_Damage");
	
	public virtual void  Start (){
		this.animador = this.GetComponent ("Animator") as Animator;
		this.agenteNav = this.GetComponent ("NavMeshAgent") as NavMeshAgent;
		this.estadoSerpiente =  this.GetComponent ("Control_Enemigo_Estado") as Control_Enemigo_Estado;
	} 
	
	public virtual void  OnCollisionEnter (Collision col) {
		// A hit cancels a lunge: physics and the "Enemigo" tag come back and the state jumps to 5.
		if (col.gameObject.tag =="Shoot" ){
			this.animador.SetBool ("ataque",false);
			this.animador.SetInteger ("movimiento",0);
			this.animador.SetBool ("damage",true);
			this.estadoSerpiente.AplicaDagno (1);
			this.rigidbody.isKinematic = false;
			this.transform.gameObject.tag ="Enemigo";
			this.estado =5;
			
		}
		
	}
	
	public virtual void  Update (){
	if (Gui_General.ActivaMenuEscena == true)return;
		
		if (this.activo == false  ) return;
		
		// Death is checked before the state handling so it overrides whatever the snake was doing.
		if (this.estadoSerpiente.GetVidaActual ()<= 0)this.estado = 2;

		this.estadoAnimacion = this.animador.GetCurrentAnimatorStateInfo (0);	
		
		if (this.estadoSerpiente.GetVidaActual ()>0  ){
			this.transform.LookAt (this.target);
			// Clearing the quaternion's x and z parts keeps only a yaw turn toward the target.
			Quaternion rotacion = this.transform.rotation;
			rotacion.x = 0;
			this.transform.rotation = rotacion;
			rotacion = this.transform.rotation;
			rotacion.z = 0;
			this.transform.rotation = rotacion;
		}
		
		if (this.estado == 1){
			this.animador.SetBool ("ataque",false);
			this.animador.SetInteger ("movimiento",0);
			this.agenteNav.Stop ();	
			
			if (Random.value < factorCambio  ){ 
				// The strafe point lies 2 to 4 units in front of the target and up to 3 units to
				// either side.
				this.destino = this.target.position + this.target.forward * Random.Range(2f,4f) + target.right * Random.Range (-3f,3f) ;
				this.estado = 4;
				this.auxTiempoMov = 0;
				this.agenteNav.destination = this.destino ;
				float angulo;
				angulo = Control_Camara.CalculaAngulo(this.transform,this.destino );
				// The sign of the angle to the destination selects the left or right strafe
				// animation.
				if (angulo < 0 ) this.animador.SetInteger ("movimiento",1);
				else this.animador.SetInteger ("movimiento",-1);
			}
			else {
				if (Random.value < factorAtaque && Vector3.Distance (this.transform.position,this.target.position)< 4){
					this.estado = 6;
					this.animador.SetBool("ataque",true);
					// One second per leg: the lerp factor 1 - auxTiempoAtaque rises from 0 to 1,
					// e.g. 0.25 after a quarter second.
					this.auxTiempoAtaque =1.0f;
					this.agenteNav.enabled = false;
					this.rigidbody.isKinematic = true;
					this.posRetornoAtaque = this.transform.position;
					this.posAtaque= this.target.position + Vector3.up;
					this.transform.gameObject.tag ="Damage";
					this.EstadoNav =1;
				}
			}
			// EstadoNav is never reset, so after the first lunge every idle frame re-enables the
			// agent, which a lunge cut short by a hit leaves off; a lunge starting this frame keeps
			// it off.
			if (this.EstadoNav == 1 && this.estado != 6) this.agenteNav.enabled = true;
		}
		
		else if (this.estado == 2){
			this.animador.SetBool ("ataque",false);
			this.animador.SetInteger ("movimiento",0);
			this.animador.SetBool ("damage",false);
			this.animador.SetBool ("muerte",true);
			this.estado = 3;
			this.Desactivar ();
		}
		
		// A destination is read from the frame after it is set, once its path is found.
		else if (this.estado == 4){
			this.auxTiempoMov += Time.deltaTime;
			// Strafing ends after tiempoMov seconds or within 0.1 units of the destination.
			if (this.auxTiempoMov > this.tiempoMov || this.agenteNav.remainingDistance < 0.1f ) this.estado = 1;
		}
		
		// Leaves the hit state only once the damage animation is fully entered.
		if (this.animador.IsInTransition (0)==false && this.estadoAnimacion.nameHash == this.damageEstado && this.estado == 5){
			this.animador.SetBool ("damage",false);
			this.estado = 1;
		}
		
		if (this.estado == 6){
			this.auxTiempoAtaque-= Time.deltaTime;
			this.transform.position = Vector3.Lerp (this.posRetornoAtaque , this.posAtaque, 1-this.auxTiempoAtaque  );
			
			if (this.auxTiempoAtaque <=0){
				this.estado=7;
				this.auxTiempoAtaque =1.0f;
			}
		}
		if (this.estado == 7){
			this.auxTiempoAtaque-= Time.deltaTime;
			this.transform.position = Vector3.Lerp (this.posAtaque , this.posRetornoAtaque, 1-this.auxTiempoAtaque  );
			
			if (this.auxTiempoAtaque <=0){
				// The return leg restores navigation, physics and the normal tag before idling
				// again.
				this.agenteNav.enabled = true;
				this.rigidbody.isKinematic = false;
				this.transform.gameObject.tag ="Enemigo";
				this.estado=1;
			}
			
		}
	}
	
	/// <summary>
	/// Must be called to start the AI; Update does nothing while activo is false.
	/// </summary>
	public virtual void  Activar (){
		this.activo = true;
		this.estado = 1;
		this.agenteNav.enabled = true;
	}
	
	
	public virtual void  Desactivar (){
		this.activo = false;
		this.estado = 0;
		this.agenteNav.enabled = false;
	}
	
	
	
}
