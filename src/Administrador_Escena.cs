/*
 * Runs per-scene game flow and several gameplay components. Administrador_Escena.Start raises the
 * saved furthest scene index, switches to the scene camera, and places the character at the spawn
 * point matching the previously stored scene (or a default), then sets the checkpoint. Its Update
 * releases timed dialogues and messages in array order, revives the character after a death delay,
 * and offers key combos that jump between scenes. The other classes retag hazards, arm an
 * avalanche once, drive an animator bool from a cinematic, and run a spider that patrols
 * waypoints, chases, attacks and reacts to hits.
 */
using UnityEngine;

[System.Serializable]
public class Administrador_Escena : MonoBehaviour {
	//Camaras
	public Camera camaraEscena;
	public Camera camaraInventory;
	public Camera camaraCinematica;

	//Dialogos
	public ClaseDialogo[] listaDialogos;
	public ClaseDialogo[] listaMensajes;
	/// <summary>
	/// Seconds accumulated while dialogues may play; zeroed whenever Gui_General.swDialogo is true,
	/// so each entry's tiempoInicio counts from when the previous dialogue stopped showing.
	/// </summary>
	private float tiempoDialogo=0;					//Tiempo en escena
	private float tiempoMensaje=0;

	//CurrentPosition
	public Transform miPersonaje;
	
	//TiempoMuerte
	private Control_Chilpilla_Estado estadoChilpilla;
	/// <summary>
	/// Seconds the character must stay at zero or less life before Revivir is called.
	/// </summary>
	public float tiempoMuerto=5;
	private float tempTiempoMuerto=0;

	//DeathPosition
	public EscenaOrigen posicionDefecto;
	/// <summary>
	/// Entries are matched by numeroEscena against the scene index saved in "nivelActual" by the
	/// previous scene's Start; the first match wins, otherwise posicionDefecto is used.
	/// </summary>
	public EscenaOrigen[] posicionEscenaOrigen;
	//Start de la Escena
	public void Start () {
		bool found=false;

		// EscenaActual is only raised, never lowered, and only if the key already exists: stored 3
		// with scene 5 loaded becomes 5, while scene 2 leaves it at 3.
		if (PlayerPrefs.HasKey("EscenaActual")){
			if (PlayerPrefs.GetInt("EscenaActual") < Application.loadedLevel){
				PlayerPrefs.SetInt("EscenaActual",Application.loadedLevel);
			}
		}
		//Camaras
		if (camaraInventory){
			camaraInventory.enabled = false;
		}
		if (camaraEscena){
			camaraEscena.enabled=true;
		}
		if (camaraCinematica){
			camaraCinematica.enabled=false;
		}
		//CurrentPosition
		if (miPersonaje){
			miPersonaje.gameObject.SetActive(true);
			estadoChilpilla= miPersonaje.GetComponent("Control_Chilpilla_Estado") as Control_Chilpilla_Estado;
		}

		found=false;
		//DeathPosition
		if (posicionEscenaOrigen.Length>0 && PlayerPrefs.GetInt("nivelActual")>=0){
			for(int i=0;i<posicionEscenaOrigen.Length;i++){
				if (posicionEscenaOrigen[i].numeroEscena==PlayerPrefs.GetInt("nivelActual"))
				{
					if (posicionEscenaOrigen[i].lugarAparecer){
						miPersonaje.position=posicionEscenaOrigen[i].lugarAparecer.position;
						miPersonaje.rotation=posicionEscenaOrigen[i].lugarAparecer.rotation;
					}
					// The checkpoint is set even when the entry has no spawn transform, so the
					// character then keeps its placed position.
					Control_Checkpoint.SetCheck(posicionEscenaOrigen[i].checkActivo);
					found=true;
					break;
				}
			}
		}
		if (!found){
			if (posicionDefecto.lugarAparecer){
				miPersonaje.position=posicionDefecto.lugarAparecer.position;
				miPersonaje.rotation=posicionDefecto.lugarAparecer.rotation;
			}
			Control_Checkpoint.SetCheck(posicionDefecto.checkActivo);
		}

		// Written after the lookup so the next scene's Start sees this one as the origin: leaving
		// scene 4 for scene 5, scene 5 picks the entry with numeroEscena 4.
		PlayerPrefs.SetInt("nivelActual",Application.loadedLevel);
		PlayerPrefs.Save();
	}
	//funcion que devuelve estado de juego
	public static bool EsJugable(){
		if (Gui_General.swBarra){
			return false;
		}else if (Gui_General.bloqueoDialogo){
			return false;
		}else if (Control_Tutorial_Inicio.bloqueo){
			return false;
		}else if (Control_Inventario.swMuestra){
			return false;
		}else if (Control_Video_Por_Cinematica.isPlaying){
			return false;
		}
		return true;
	}
	//Funcion en Update de la escena
	public void Update () {
		if (!Control_Video_Por_Cinematica.isPlaying){
				if (!Gui_General.swDialogo && Gui_General.estadoDialogo==true && !Gui_General.swBarra){
				// Only the first entry with hecho 0 is examined each frame; the break stops there
				// whether or not its time has come, so entries fire strictly in array order.
				// Example: tiempoInicio 2 fires once the timer passes 2 seconds.
				foreach(ClaseDialogo temp in listaDialogos)
				{
					if (temp.hecho==0){
						if (temp.tiempoInicio<tiempoDialogo){
							temp.hecho=1;
							// The duration is cast to long, so fractional seconds are truncated.
							Gui_General.MostrarDialogo((long)temp.tiempoDuracion,estadoChilpilla.miniatura,temp.textoDialogo,temp.PermiteSalir,temp.bloqueoDeDialogo);
							if (temp.sonido!=null){
								temp.sonido.Play();
							}
						}
						break;
					}
				}
				tiempoDialogo+=Time.deltaTime;
			}
			if (Gui_General.swDialogo==true){
				tiempoDialogo=0;
			}
			// Messages also wait while a dialogue or another message is showing, and use their own
			// timer.
			if (!Gui_General.swDialogo && !Gui_General.swMensaje && Gui_General.estadoDialogo==true && !Gui_General.swBarra){
				foreach(ClaseDialogo temp in listaMensajes)
				{
					if (temp.hecho==0){
						if (temp.tiempoInicio<tiempoMensaje){
							temp.hecho=1;
							Gui_General.MostrarMensaje((long)temp.tiempoDuracion,temp.miniatura,temp.textoDialogo);
						}
						break;
					}
				
			}
			tiempoMensaje+=Time.deltaTime;
			}
			if (Gui_General.swMensaje==true){
				tiempoMensaje=0;
			}
		}

		//TiempoMuerte
		if (estadoChilpilla){
			if (estadoChilpilla.GetVidaActual()<=0){
				tempTiempoMuerto+=Time.deltaTime;
			}else{
				tempTiempoMuerto=0;
			}
			// Once the dead time exceeds tiempoMuerto, Revivir is called every frame until
			// GetVidaActual is above zero, which zeros the counter.
			if (tempTiempoMuerto>tiempoMuerto){
				estadoChilpilla.Revivir();
			}
		}

		//reinicio
		if (Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.LeftAlt) && Input.GetKey(KeyCode.N))
		{
			// Wraps past the last scene: with levelCount 6 and scene 5 loaded, scene 0 loads.
			if (Application.loadedLevel+1 <Application.levelCount){
				Application.LoadLevel(Application.loadedLevel+1);
			}else{
				Application.LoadLevel(0);
			}
		}

		if (Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.LeftAlt) && Input.GetKey(KeyCode.B))
		{
			// Goes back three scenes only if the result is above 0: scene 4 loads 1, scene 3 loads
			// 0.
			if (Application.loadedLevel-3 >0){
				Application.LoadLevel(Application.loadedLevel-3);
			}else{
				Application.LoadLevel(0);
			}
		}
		

	}
}

[System.Serializable]
public class Configuracion_Damage : MonoBehaviour {
	public float valorDamage=1;
	public bool oneShoot;
	public bool desactivaQuieto;
	public bool PiedrasTronco;
	//Start de la escena
	public void Start () {
	
	}
	//Funcion al detectar un collider
	public void OnCollisionEnter (Collision collision)
	{
		// Player contact retags the object only when oneShoot is on and PiedrasTronco is off.
		if (collision.gameObject.tag=="Player" && oneShoot==true && PiedrasTronco==false){
				this.gameObject.tag="Untagged";
		}
	}
	//Funcion en Update de la escena
	public void Update () {
		if (rigidbody){
			// A body slower than 0.01 units per second is retagged unless PiedrasTronco is set.
			if (rigidbody.velocity.magnitude<0.01f && PiedrasTronco==false){
					this.gameObject.tag="Untagged";	
			}
		}
	}
}

// Area de Alud
[System.Serializable]
public class Control_Alud_Habilita_Por_Trigger : MonoBehaviour {
	/// <summary>
	/// Latches so the avalanche is armed only once.
	/// </summary>
	public bool done;
	public Efecto_Alub alud;
	public Collider colision;

	//Start de la escena
	public void Start () {
	
	}
	//Funcion al detectar un collider
	public void OnTriggerEnter (Collider col)
	{
		if (done==false && col.gameObject.tag=="Player"){
			// If either reference is missing, done stays false and later player entries retry.
			if (alud && colision){
				done=true;
				alud.estado=true;
				colision.isTrigger=true;
			}

		}
	}
	//Funcion en Update de la escena
	public void Update () {
	
	}
}

[System.Serializable]
public class Control_Animacion_Cinematica : MonoBehaviour {
	public string nombreVarAnimacion;

	public Control_Cinematica objetoCinematica;
	public Animator animador;
	/// <summary>
	/// The stages make each SetBool happen once; deactivating the object afterwards stops this
	/// Update from running.
	/// </summary>
	private int etapa=0; //0 inicial, 1 cuando empezo la cinematica, 2 cuando realizo la animacion
	//Funcion en Update de la escena
	public void Update () {
	if (!objetoCinematica || !animador){return;}
		if (objetoCinematica.IsPlaying()==true && etapa==0){
			animador.SetBool(nombreVarAnimacion,true);
			etapa=1;
		}else if(objetoCinematica.IsDone()==true && etapa==1){
			animador.SetBool(nombreVarAnimacion,false);
			etapa=2;
			this.gameObject.SetActive(false);
		}
	}
}
// Area de araña
[System.Serializable]
[RequireComponent(typeof(Control_Enemigo_Estado))]
public class Control_Arana_Navegacion : MonoBehaviour {
/// <summary>
/// Current patrol waypoint index; -1 until the first patrol frame sends the agent to arra[0].
/// </summary>
private int i;
 private bool seguimiento=false;
 public Animator _animArana;
 public Animator _animChilpilla;
 /// <summary>
 /// Attack counter raised by velocidad each frame the player is in attack range; starting at 100
 /// makes the first contact attack immediately.
 /// </summary>
 public int retraso_ataque=100;
 private bool dagno_caminar=false;
 public int velocidad=2;
 public NavMeshAgent nav;
 public Transform objetivo;
 public Transform[] arra;
 public float distAtaque=2;
 public float distDetecta=4;
 public float distPersigue=8;
 public AudioSource atacando;
 public AudioSource caminar1;
 public AudioSource caminar2;
 public AudioSource muriendo;
 public AudioSource siendoAtacada;
 Control_Enemigo_Estado estado;
 /// <summary>
 /// Animator state captured at the last collision, restored once the hit animation plays.
 /// </summary>
 int state; //0 nada 1 ataque 2 caminar 3 descanso
//Start de la escena
 public void Start () { //Busco el script
  estado=GetComponent("Control_Enemigo_Estado") as Control_Enemigo_Estado;
  _animArana.SetInteger("Vida",estado.GetVidaActual());
  i=-1;
 }
//Funcion en Update de la escena
 public void Update () {
	if (Gui_General.ActivaMenuEscena){return;}
  if (_animArana.GetBool("Muerte")==false){
  //SI ESTA EN RECORRIDO
  if(seguimiento==false){
	  if(i==-1){
	    nav.destination=arra[0].position;
	    i=0;
	  }
	  float distpunto=Vector3.Distance(arra[i].position, this.transform.position);
	  // A waypoint counts as reached within 0.8 units; the index wraps to 0 after the last one.
	  if(distpunto<0.8f){//llego al punto
	   i++;
	   if(i>=arra.Length)
	    i=0;
	   _animArana.SetBool("Caminar",true);
	   _animArana.SetBool("Descanso",false);
	  }
	  nav.destination=arra[i].position;
	  if(!caminar1.isPlaying) caminar1.Play();
	}else{//SI ESTA EN SEGUIMIENTO
	  if (estado.GetVidaActual()>0){
	  	nav.destination=objetivo.position;
		 if(!caminar1.isPlaying) caminar1.Play();
	  }
	  float distpun=Vector3.Distance(objetivo.position, this.transform.position);
	  // The player is not attacked while their animator has "Defensa" set.
	  if(distpun<=distAtaque && estado.GetVidaActual()>0 && _animChilpilla.GetBool("Defensa")==false){
	
	   nav.Stop();
	   // With velocidad 2 the counter runs 0,2,4...; 96 and 98 hold the attack pose and tag, 100
	   // lunges and resets. Counter values are multiples of velocidad, so the back-step window of
	   // width velocidad matches exactly one frame (6 here).
	   if(retraso_ataque>=95){
	    _animArana.SetBool("Ataque",true);
	    atacando.Play();
	    _animArana.SetBool("Caminar",false);
	    _animArana.SetBool("Descanso",false);
	    this.gameObject.tag="Damage";
	    this.gameObject.transform.LookAt(objetivo);
	    // Lunge a third of a unit toward the target, once per attack as the counter resets. The
	    // step back when the counter passes 5 undoes it.
	    if(retraso_ataque>=100){
	     this.gameObject.transform.Translate(Vector3.forward/3);
	     retraso_ataque=0;
	    }
	   }
	   else{
		    if(retraso_ataque>=5 && retraso_ataque<5+velocidad)
		     this.gameObject.transform.Translate(Vector3.back/3);
		    _animArana.SetBool("Ataque",false);
		    _animArana.SetBool("Caminar",false);
		    _animArana.SetBool("Descanso",false);
		    this.gameObject.tag="Untagged";
	   }
	   retraso_ataque+=velocidad;
	  }
	 
	  // Between distAtaque and distPersigue the spider keeps chasing without attacking.
	  if(distpun>distAtaque && distpun<=distPersigue && estado.GetVidaActual()>0){
	   _animArana.SetBool("Caminar",true);
	   if(!caminar1.isPlaying) caminar1.Play();
	   _animArana.SetBool("Ataque",false);
	   nav.destination=objetivo.position;
	  }
	 
	  // Beyond distPersigue it returns to the first waypoint; with distDetecta 4 and distPersigue
	  // 8 it starts chasing within 4 units and gives up past 8.
	  if(distpun>distPersigue) //regresa a su lugar
	  {
	   i=0;
	   _animArana.SetBool("Caminar",true);
	   _animArana.SetBool("Ataque",false);
	   nav.destination= arra[i].position;
	   seguimiento=false;
	   muriendo.Stop();
	   caminar1.Stop();
	   caminar2.Stop();
	   atacando.Stop();
	   siendoAtacada.Stop();
	  }
	 }
	 
	 if(Vector3.Distance(objetivo.position, this.transform.position) <= distDetecta) // Si el personaje se aplica la araña lo persique
	 {
		seguimiento=true;
	 }
  }else{
	// Dead spiders stop moving and clear every movement bool each frame.
	nav.Stop();
  _animArana.SetBool("Dano",false);
  _animArana.SetBool("Caminar",false);
  _animArana.SetBool("Descanso",false);
  _animArana.SetBool("Ataque",false);
  }
  
  // After a hit, once the animator settles in "Daño", the bool recorded in state is restored and
  // the agent resumes.
  if(dagno_caminar==true && !_animArana.IsInTransition(0)){
   if(_animArana.GetCurrentAnimatorStateInfo(0).IsName("Daño") == true){
   	if (state==1){_animArana.SetBool("Ataque",true);}
   	if (state==2){_animArana.SetBool("Caminar",true);}
   	if (state==3){_animArana.SetBool("Descanso",true);}
   	_animArana.SetBool("Dano",false);
    _animArana.SetBool("Descanso",state==3);
    nav.Resume();
   }
  }
  // While the player's animator is in "Muerte", chasing is cancelled every frame and the spider
  // walks to its current waypoint.
  if(_animChilpilla.GetCurrentAnimatorStateInfo(0).IsName("Muerte")) //deja de seguir si el jugador ha muerto
  {
   seguimiento=false;
   nav.destination= arra[i].position;
   _animArana.SetBool("Caminar",true);
   if(!caminar2.isPlaying) caminar2.Play();
  }
 }
 //Funcion al detectar un collider
 public void OnCollisionEnter (Collision collision)
 {
	// Records the pre-hit animation so it can be restored after the damage animation.
	if (_animArana.GetCurrentAnimatorStateInfo(0).IsName("Ataque") == true){state=1;}
   	if (_animArana.GetCurrentAnimatorStateInfo(0).IsName("Caminar") == true){state=2;}
   	if (_animArana.GetCurrentAnimatorStateInfo(0).IsName("Descanso") == true){state=3;}
 
  if(collision.gameObject.tag=="Shoot"){ //si el ataque del jugador le llega a la araña
	  // estado is first synced from the animator's "Vida", then the animator gets that value minus
	  // valorDagno; the alive check below reads the pre-hit value, and estado itself changes only
	  // through AplicaDagno(1).
	  estado.SetVidaActual(_animArana.GetInteger("Vida"));
	  nav.Stop();
	  _animArana.SetBool("Caminar",false);
	  _animArana.SetBool("Descanso",false);
	  _animArana.SetBool("Ataque",false);
	  _animArana.SetInteger("Vida",estado.GetVidaActual()-estado.valorDagno); //Pierde vida
	  if(estado.GetVidaActual()>0){
	   _animArana.SetBool("Dano",true);
	   siendoAtacada.Play();
	   estado.AplicaDagno(1);
	   _animArana.SetBool("Muerte",false);
	   dagno_caminar=true; // activa Dagno
	  }
	  // Reads estado after AplicaDagno, so a hit that brings it to zero or less triggers death in
	  // the same collision.
	  if(estado.GetVidaActual()<=0){
	   Debug.Log("MUERE");
	   _animArana.SetBool("Muerte",true);
	   nav.Stop();
	   muriendo.Play();
	   siendoAtacada.Stop();
	   caminar1.Stop();
	   caminar2.Stop();
	   atacando.Stop();
	   _animArana.SetBool("Dano",false);
	  }
	 }
 
 }
}
