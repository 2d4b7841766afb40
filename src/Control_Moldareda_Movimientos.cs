/*
 * Drives a boss enemy through a numbered state machine in estado: idle, walk to a random spot,
 * rest or attack, hit reaction, weak and recover. Four timed animation sequences, selected by the
 * etapa fields, run alongside it. Update runs those sequences first and the state machine after
 * them, and it skips everything while Gui_General.ActivaMenuEscena is true. FixedUpdate runs the
 * physics half of the serpent sequence. Rest, attack and hit reaction share the countdown
 * factor_tiempo, and the ranged attack clones objetoAtaque2 on a five-second cycle held in
 * estadoAtaque2.
 */
using System;
using UnityEngine;

[Serializable]
public class Control_Moldareda_Movimientos : MonoBehaviour {
		
		/// <summary>
		/// Serpent stage: 1 starts it, 2 counts down the cast, 3 and 4 launch the serpent in
		/// FixedUpdate, and -1 ends it. Both 0 and -1 leave it idle until EjecutaMagiaSerpiente
		/// sets 1 again.
		/// </summary>
		public int etapaSerpiente;
		public ParticleSystem magiaSerpiente;
		public Vector3 fuerzaSerpiente;
		public Transform serpiente;
		public NavMeshAgent serpienteNav;
		
		public int etapaCamina;
		public int etapaSalto;		
		public int etapaGolpe;
		
		/// <summary>
		/// Main state: 0 idle, 1 enable navigation, 2 pick destination, 3 walking, 4 start attack,
		/// 5 rest, 6 attacking, 7 weak, 8 hit reaction, 9 recover. No code in this class moves it
		/// out of 0 or 7; that takes an outside write to this public field.
		/// </summary>
		public int estado = 0;
		
		public Transform target;
		public NavMeshAgent moldaredaNav;
		public float tiempoDescanso = 3;
		
		public Transform huesoAtaque;
		public ParticleSystem ObjetoMagia_ruende;
		
		//Var Ataque 2
		public float estadoAtaque2;
		public Transform objetoAtaque2;
		public Transform huesoAtaque2;
		public float poderAtaque2 = 20;
		public float AlturaAtaque2;
		public float DesvioAtaque2;
		public Transform Objeto_Traslado_Modarda;		
		public float TiempoMaximoCamina = 5;
		
		//Objeto Clon de Ataque 2
		private Transform objClonAtaque2;
		private Transform tempPoderActual;
		
		private Control_Enemigo_Estado estadoMoldareda;
		private float tiempoGolpe;
		private float tiempoSerpiente = 0;
		private Animator animador;
		
		private float tiempoSalto;
		private float tiempoCamina;
		private AnimatorStateInfo estadoAnimacion;
		private Vector3 destino;
		
		/// <summary>
		/// Shared countdown for rest (5), the attack window (6) and the hit reaction (8).
		/// </summary>
		private float factor_tiempo = 0;
		
		private int dis_punto_moldaeda;
		private NavMesh mesh;
		
		private float factor_tiempo_camina;
		
		public virtual void  Start (){
			serpiente.gameObject.SetActive(false);
			estadoMoldareda = GetComponent("Control_Enemigo_Estado") as Control_Enemigo_Estado;
			animador = transform.GetComponent("Animator") as Animator;	
			// Navigation stays off until state 1 turns it on.
			moldaredaNav.enabled=false;
		}
		
		/// <summary>
		/// A Shoot-tagged collision counts only while walking (3) or attacking (6). It clears the
		/// other animator flags, deals one point through Control_Enemigo_Estado and enters the
		/// one-second hit reaction of state 8.
		/// </summary>
		public virtual void OnCollisionEnter ( Collision col  ){
			if (col.gameObject.tag == "Shoot") {
				if (estado == 3 || estado == 6) {				
					animador.SetBool ("Movimiento", false);
					animador.SetBool ("Ataque", false);
					animador.SetBool ("Debil", false);
					animador.SetBool ("Damage", true);
			
					factor_tiempo = 1;
					estado = 8;
				
					estadoMoldareda.AplicaDagno(1); //1 es daño ponderado 
				}
			}
		}
						
		
	
		public virtual void  Update (){
				
			if(Gui_General.ActivaMenuEscena==true)
				return;
			//Reduce del Contador de Ataque 2
			if(estadoAtaque2>0)
				estadoAtaque2 -= Time.deltaTime;
		
			
			//ataque Serpiente
			if(etapaSerpiente>0)		
				UpdateSerpiente();
			
			// Caminando Inicial
			if(etapaCamina>0)		
				UpdateCamina();
			
			//Salto inicial
			if(etapaSalto >0)		
				UpdateSalto();
			
			//Lanza Golpe Lazo
			if(etapaGolpe>0)		
				UpdateGolpe();
			
			estadoAnimacion = animador.GetCurrentAnimatorStateInfo(0);
	
			//Mira a la Chilpilla mientras está quieta
			if(estadoMoldareda.GetVidaActual()>0&& estado==0){
					
				// LookAt can tilt the body toward a target above or below it, so the x and z
				// quaternion components are zeroed afterwards. This runs only while life is above
				// 0.
				transform.LookAt(target);
				Quaternion rotacion = transform.rotation;
				rotacion.x = 0;
				transform.rotation = rotacion;
				rotacion = transform.rotation;
				rotacion.z = 0;
				transform.rotation = rotacion;
				
			}
			
			//INI-------------
			//CAMINANDO Proceso
			
			//1- Iniciando	Caminar
			if(estado==1){
				moldaredaNav.enabled = true;
				estado =2;		
			}
			
			//2- Escoger lugar-
			if(estado==2){
		
				// Random spot in a 10 by 16 box centred on Objeto_Traslado_Modarda: up to 5 units
				// along its forward axis and 8 along its right axis, either way.
				destino = Objeto_Traslado_Modarda.position + Objeto_Traslado_Modarda.forward*UnityEngine.Random.Range(-5f,5f) +  Objeto_Traslado_Modarda.right*UnityEngine.Random.Range(-8f,8f);
				animador.SetBool ("Movimiento", true);
				moldaredaNav.enabled = true;
				moldaredaNav.destination = destino;	
				factor_tiempo_camina = TiempoMaximoCamina;
			estado =3;
		}
				
			// 3-Caminando a destino (from the frame after the spot is chosen, once its path is found)
			else if(estado ==3){		
			
				// An arrival within 0.3 units picks the next step. Random.Range(0,10) on ints
				// gives 0 to 9, so each <=0 test is a 1 in 10 chance: 10% a new spot, 9% rest, 81%
				// attack. A timeout returns to 2, but an arrival in the same frame overrides it.
				factor_tiempo_camina-=Time.deltaTime;
				
				if(factor_tiempo_camina<=0){
					Debug.Log("No Llega");
					estado = 2;				
				}
				
				if(moldaredaNav.remainingDistance < 0.3f){
					animador.SetBool ("Movimiento", false);
					
					if(UnityEngine.Random.Range(0,10)<=0)					
						estado =2;
					else{
						moldaredaNav.Stop();
						factor_tiempo = tiempoDescanso;
						if(UnityEngine.Random.Range(0,10)<=0)
							estado =5;
						else
							estado =4;						
					}
				
				}
				
			}
			
			//4- 
			if(estado ==4){
				// State 4 lasts one frame, in the same frame as the arrival. It replaces the rest
				// time with a 5-second attack window and moves straight to 6.
				moldaredaNav.Stop();
				transform.LookAt(target);
				animador.SetBool("Ataque",true);
				factor_tiempo = 5;
				estado = 6;
			}
			
			//5 -Descanso
			if(estado ==5){
				factor_tiempo-= Time.deltaTime;	
				if(factor_tiempo<=0){
					estado =2;					
				}
			}
			
			//6- -Ataque phyton
			if(estado ==6){
				EjecutarAtaqueChilpilla();
				transform.LookAt(target);
				factor_tiempo-= Time.deltaTime;	
				if(factor_tiempo<=0){	
					animador.SetBool("Ataque",false);
					estado =2;
				}
			}
			
			//7- Debil			
			if(estado==7){
				// Weak is reapplied every frame. Setting estado to 9 clears Debil and sets 1,
				// which runs on the next frame because the state 1 check has already passed in
				// this one.
				animador.SetBool ("Movimiento", false);
				animador.SetBool ("Ataque", false);
				animador.SetBool ("Damage", false);
			
				moldaredaNav.Stop();
				animador.SetBool ("Debil", true);		
			}
					
			//8-Un Disparo Soporta
			if(estado==8){
				factor_tiempo-= Time.deltaTime;	
				if(factor_tiempo<=0){
					animador.SetBool ("Damage", false);
					estado =2;
				}					
			}
		
			//9- Recupera								
			if(estado==9){
							
				animador.SetBool ("Debil", false);
				estado = 1;
			}
				
			
			//--FIN	
			
			//Mira a la Chilpilla
				if(estadoMoldareda.GetVidaActual()>=1 && estado  > 0){
					// Runs after every state, so the tilt left by LookAt in states 4 and 6 is
					// removed within the same frame.
					Quaternion rotacionMirada = transform.rotation;
					rotacionMirada.x = 0;
					transform.rotation = rotacionMirada;
					rotacionMirada = transform.rotation;
					rotacionMirada.z = 0;
					transform.rotation = rotacionMirada;
				}
			
		}
			
		// The head's look-at is taken by the Animator only in its IK callback.
		public virtual void OnAnimatorIK (int capa){
			if(estadoMoldareda.GetVidaActual()>=1 && estado  > 0){
				animador.SetLookAtPosition(target.position);
				animador.SetLookAtWeight (2);
			}
		}
			
		
		/// <summary>
		/// Intro animations: walk plays caminainicial for 9 seconds and jump plays saltoInicial for
		/// 4; both return to stage 0.
		/// </summary>
		public virtual  void  UpdateCamina (){
			if(etapaCamina==1){
				animador.SetBool ("caminainicial", true);	
				tiempoCamina = 9;
				etapaCamina = 2;				
			}
			
			if(etapaCamina ==2){
				tiempoCamina-=Time.deltaTime;					
				if(tiempoCamina<=0){
						etapaCamina =0;						
					animador.SetBool ("caminainicial", false);	
			}
				
			}
			
		}
		
		public virtual  void  UpdateSalto (){
			if(etapaSalto==1){
				animador.SetBool ("saltoInicial", true);	
				tiempoSalto = 4;
				etapaSalto = 2;				
			}
			
			if(etapaSalto ==2){
				tiempoSalto-=Time.deltaTime;					
				if(tiempoSalto<=0){
						etapaSalto =0;						
					animador.SetBool ("saltoInicial", false);	
			}
				
			}
			
		}
		
		public virtual  void  UpdateSerpiente (){
			if(etapaSerpiente==1){			
			
				magiaSerpiente.Play();
				tiempoSerpiente = 3 ;
				etapaSerpiente=2;
				animador.SetBool ("lanzaSerpiente", true);
			}
			
			if(etapaSerpiente ==2){
				tiempoSerpiente-=Time.deltaTime;					
				if(tiempoSerpiente<0){
						etapaSerpiente=3;
					animador.SetBool ("lanzaSerpiente", false);
				}
				
			}
			
		}
		
		
		public virtual  void  UpdateGolpe (){
			if(etapaGolpe==1){
				tiempoGolpe = 3 ;
				etapaGolpe=2;
				animador.SetBool ("lanzaGolpe", true);
			}
			
			if(etapaGolpe ==2){
					
				// For the 3 seconds of the strike the effect is moved onto huesoAtaque every frame
				// so it follows the bone. ActivaMagiaGolpe starts the effect and the end of this
				// stage stops it.
				ObjetoMagia_ruende.transform.position = huesoAtaque.transform.position;
				
				tiempoGolpe-=Time.deltaTime;					
				if(tiempoGolpe<0){
						etapaGolpe=-1;
					animador.SetBool ("lanzaGolpe", false);
					ObjetoMagia_ruende.Stop();
				}
				
			}
			
		}		
		
	
		 public virtual  void  FixedUpdate (){
			if(Gui_General.ActivaMenuEscena==true)
				return;
		 	if(etapaSerpiente >0)		
				FixedUpdateSerpiente();
			//bloqueado para que no caiga de espaldas al suelo 
			Quaternion rotacion = transform.rotation;
			rotacion.x = 0;
			transform.rotation = rotacion;
			rotacion = transform.rotation;
			rotacion.z = 0;
			transform.rotation = rotacion;
    	}	
    		
    		
		
		public virtual  void  FixedUpdateSerpiente (){
			if(etapaSerpiente==3){
				// Places the serpent one unit ahead of the effect, facing the same way, and turns
				// its agent off during the impulse. After 1 second the agent is turned back on and
				// the stage ends at -1.
				serpiente.position =magiaSerpiente.transform.position+magiaSerpiente.transform.forward ;
				serpiente.rotation =magiaSerpiente.transform.rotation ;
				serpiente.gameObject.SetActive(true);
				serpienteNav.enabled = false;
				serpiente.rigidbody.AddRelativeForce(fuerzaSerpiente,ForceMode.Impulse);	
				tiempoSerpiente=1;
				etapaSerpiente=4;
			}
			
			if(etapaSerpiente ==4){
				tiempoSerpiente-=Time.deltaTime;					
				if(tiempoSerpiente<0){
						serpienteNav.enabled = true;
						etapaSerpiente=-1;
				}
				
			}
			
		}
    		
    		
    		
		
		public virtual  void  EjecutaMagiaSerpiente (){
			etapaSerpiente =1;			
			serpiente.gameObject.SetActive(false);
		}
	
		public virtual  void EjecutaCaminaMoldareda (){
			etapaCamina = 1;	
		}
		
		public virtual  void EjecutaGolpeMoldareda (){
			
			etapaGolpe = 1;	
			
		}
		
		public virtual  void ActivaMagiaGolpe (){
			
			ObjetoMagia_ruende.transform.position = huesoAtaque.position;

			ObjetoMagia_ruende.Play();
		}
		
		public virtual  void EjecutaSaltoMoldareda (){
			etapaSalto = 1;	
		}

		//Define el Poder del Ataque 2 de la Moldareda 
		public virtual  void SetpoderMoldareda (float x){
			poderAtaque2 = x;	
			Debug.Log("poderAtaque2 "+poderAtaque2);
		}
		
		//Ataque2 a Chilpilla
		public virtual  void  EjecutarAtaqueChilpilla (){
			// Each 5-second cycle of estadoAtaque2 runs in three phases. At 0 or less, a clone
			// appears in front of and above the boss with its collider off. Above 3 seconds left,
			// the clone sits on huesoAtaque2. Between 3 and 1, a non-kinematic clone is aimed at
			// the target and given a new velocity every frame; with poderAtaque2 20 and
			// AlturaAtaque2 5 that is 20 forward plus 5 up. A kinematic clone is released instead.
			if(objetoAtaque2 !=null)
			 {
				//Inicializa			 	
				if(estadoAtaque2 <= 0){
					estadoAtaque2 = 5;
					//Crea  un Clon de la Bola
					GameObject objClon; 
					objClon = Instantiate(objetoAtaque2.gameObject) as GameObject;
					objetoAtaque2.gameObject.SetActive(false);			 	
			  		objClon.transform.position = transform.position + transform.forward+transform.up;
			  		if(objClon.collider)		  		
			  		objClon.collider.enabled =false;
			  		
			  		
			  		objClon.SetActive(true);
			  		objClonAtaque2 = objClon.transform;
			 	}
			 	
			 	
			 	if(objClonAtaque2 !=null  && estadoAtaque2 > 3)
					  objClonAtaque2.position =  huesoAtaque2.position;
			 	
			 	if(objClonAtaque2 !=null  && estadoAtaque2 <= 3 && estadoAtaque2 > 1)
				  if ( objClonAtaque2.rigidbody.isKinematic == false){					  					  	
					 	objClonAtaque2.LookAt(target.position+Vector3.up);					
	 				  	objClonAtaque2.rigidbody.velocity =  (transform.forward*poderAtaque2)+(transform.up*AlturaAtaque2);
						objClonAtaque2.collider.enabled =true;
				  }else if ( objClonAtaque2.rigidbody.isKinematic == true)
				  		objClonAtaque2 = null;
		  	}
			
		}	
	}
