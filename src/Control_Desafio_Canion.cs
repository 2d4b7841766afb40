/*
 * Runs a cannon-aiming challenge as a frame-by-frame state machine keyed on estadoDesafio. The
 * player nears the start point, an intro cinematic, image and video play, then each shot shows a
 * random target and the player fires while a countdown runs. Update drives the states,
 * verificarTiro decides hit or miss, LanzarBala or LanzarBalaFallida move the shot along a curve
 * built by ajustarTrayectoria, and FixedUpdate places the hit explosion. Most states share the
 * one-shot flag accion: setup runs while it is true, then the state clears it. After the round,
 * verificarExito picks success or failure, and failure saves a PlayerPrefs flag and reloads the
 * scene.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Control_Desafio_Canion : MonoBehaviour {
	
	
	public Transform prefab;                 //Referencia inicial 
	public int estadoDesafio;                //estado del juego iniciado o finalizado
	public bool CorreTiempo;                 //se utiliza para parametrizar el tiempo del proceso
	public int gradosShow;					//angulo aleatorio que se debe shotear
	public bool accion;                     //activar o desactivar procesos
	public Transform chilpilla;              //referencia al game object de chilpilla
	public Animator chilpillaAnimator;       //referencia al animator de chilpilla
	public Control_Chilpilla_Estado estadoChilpilla; 
	
	public Transform inicioDesafio;          // referencia a inicio del desafio
	public float distanciaDesafio;           // distancia a la que se detecta que el personaje esta cerca del reto
	
	public Transform subirCanion;            // objeto que indica el desplazamiento del canion
	public Transform CinematicaDesafio;      // objeto con la cinematica para el desafio
	public Transform objectWithEscena10;     //referencia al objeto que le da el comportamiento al canion
	public Transform controlDerrumbre;		 // referencia a la zona que actuara cuando el proyectil comienzo a averiar
	
	public Transform direccionVista;         //vista de chilpilla
	
	public Transform posicionPuente;         // punto de inicio del reto
	public Transform posicionAbajo;         //punto para detectar que el personaje esta en la parte inferior
	public Transform posicionCanion;         // punto del canion
	public Transform posicionManivela;       // punto para ajustar manivela en caso que se use
	public Transform guiFondo;               // referencia a el objeto del gui del fondo del canion
	public GUIText textoAngulo;              // mensaje indicando el angulo
	public GUIText numeroTiro;               // mensaje indicando el numero de tiro
	public Transform guiReferencia;          //referencia el fondo de la referencia de circulos de tiempo
	public Transform guiReferenciaFondo;	//referencia a fondo de los cirulos de tiempo
	public GUIText guiReferenciaTiempo;		//texto del tiempo
	
	public Transform posicionCamaraInicial;		//camara de inicio
	public Transform objetivoCamaraInicial;		    // objetivo de camara de inicio
	
	public Transform Bala;			// bala 
	public Transform CamaraBala; 		//camara que seguira la bala
	public Transform CamaraChilpilla;  //camara que seguira chilpilla
	public Transform CamaraParticula;	//camara que seguira particula
	public Transform[] trayectoBala;				// referencias a los puntos que trazan la trayectoria de la bala
	public ParticleSystem ParticulaDisparo;			//particula de disparo
	public GameObject[] explosiones;
	public ParticleSystem ParticulaDerrumbe;		//particula del derrumbe al final
	
	
	/// <summary>
	/// Filled by ajustarTrayectoria with sampled curve points that LanzarBala walks in order, with
	/// indiceFnl as the index of the current target point.
	/// </summary>
	private Vector3[] trayectoriaBalaCurva; // Vetor que almacena la trayectoria que recorre la bala
	private Vector3[] posiciones; // posiciones usadas en interpolacion
	
	public float retrasoBala;	//velocidad de la bala
	private int indiceFnl;		//indice que recorre la trayectoria de la bala
	private bool destruir;		//si se debe generar destruccion
	
	public int tiros;      //numero de tiros a disparar por desafio
	public int balas;		//numero de tiros realizado
	/// <summary>
	/// Counts shots fired this round; state 3 ends the round when it reaches tiros, and
	/// verificarExito sets it back to 0.
	/// </summary>
	private int nivel;		// nivel posicional dependiendo de los tiros necesarios
	/// <summary>
	/// Index into angulosDesafio and explosiones for the current target, read from the shuffled
	/// randomNivel.
	/// </summary>
	private int desafio;		//random para seleccionar angulo
	public ItemAngulosGrados[] angulosDesafio;  //arreglo que almacena los angulos de la manivela del canon
	
	public int acertados;      //tiros acertados que deben ser iguale a tiros necesarios

	public enemigoPirata[] enemigosPasan;   // personajes que pasan al terminar el desafio
	
	public GUIStyle estiloGuiDesafio;   //nombre que debe tener el gui
	public EstiloRecOnGUI estiloRecDesafio;		//dimension del guistyle aplicado al gui
	public GUIStyle estiloGuiGrados;  //nombre que debe tener el gui de grados
	public EstiloRecOnGUI estiloRecGrados; 	//dimension del guisytle aplicado al gui de grados

	private float factorGUIDesafio;			//parametro que modifica la velocidad con la que el gui se desplaza hacia abajo 
	private float factorGUIDesafio2;		//parametro que modifica la velocidad de que el gui se desplaza hacia abajo cuando el proyectil cae 
	public float factorGUIDesafio3;			// parametro que modifica el tiempo que demora el gui hacia arriba
	
	private bool seleccionar;		//angulo seleccionado
	
	private Save_Data_escena10 ControlInicio; //referencia a analizador de inputs
	private Control_Cinematica ControlCinematica; //referencia a control cinematica
	private Control_Chilpilla_Movimiento ChilpillaMovimiento; //referencia a la chilpilla
	private Control_Camara ControlCamara;  //referencia a control de las camaras
	private Control_Escena10_Canion ControlEscena10; //referencia a control de las acciones del canon
	private Control_Derrumbe ControlDestruccion; 	//referencia a control de derrumbe
	
	public string mensajeParaInicio;		//mensaje describiendo como se debe realizar la actividad
	public string MensajeDesafio1;			//mensaje indicando el numero de tiempos restantes
	public string MensajeDesafio2;			//mensaje indicando las dificultades
	public string MensajeDesafio3;			//mensaje indicando afuirmativas
	public string MensajeDesafio4;			//mensaje indicando acciones
	public string MensajeIncorrecto;		//mensaje indicando incorrecto
	
	public int ShowMesaje;      //indicador de los mensajes que se deben mostrar
	public bool timeOn;		//bool para desplegar tiempo ya pasado
	public int tiempo;      //tiempo a mostrar en la pantalla
	public float cuenta;		//contador que lleva el tiempo real
	/// <summary>
	/// Permutation of 0 to angulosDesafio.Length-1 built by cargarNivel; state 3 reads it in order
	/// through indexNivel, so angulosDesafio needs at least tiros entries and no angle repeats
	/// within a round.
	/// </summary>
	private int[] randomNivel;					//aleatorio de nivel
	private int[] randomAngulos;				// aleatorio de angulos
	private int indexNivel;						//indice que indica el numero de tiros realizados en el nivel
	public bool GizmosTrayectoria;				//bool de la trayectoria de la bala
	public bool GizmosPuntosAngulos;                   //bool de los puntos de referencia de los angulos
	/// <summary>
	/// Resting Y of the GUI background, captured in Start; state 3 starts the panels 0.2 above it
	/// and eases them down toward it.
	/// </summary>
	private float posYgui;             //indicador de la posicion _y
	public Transform objPostDesafio;    //objetivo de camara despues del desafio
	public int pistaNormal;    //indicador de pista normal
	public int pistaDesafio;     //indicador de pista de desafio
	public Control_Musica_Ambiente AudioMusica;     //indicador audio de musica en el juego

	public GameObject enemigos; 		//game object con enemigos horda
	
	
	/// <summary>
	/// Seconds left for the whole attempt, not per shot; reset to TiempoDesafioSegundos in states 2
	/// and 7 and decremented only while CorreTiempo is true.
	/// </summary>
	private float tiempo_desafio;
	public float TiempoDesafioSegundos;
	public Transform CamaraBalaFallida;			// camara que seguira la bala cuando se pierda
	public float factorTiempoBalaFallida;
	private float factorTiempoDerrumbe;
	private int factorPosicionP;
	public Transform CinematicaFinal;
	private Control_Cinematica controlCinematicaFinal;
	public Transform[] enemigosTran;
	public Animator[] enemigosAnim;
	public NavMeshAgent[] enemigosNavi;
	public ParticleSystem ParticulaDisparoFallido;
	/// <summary>
	/// Flag counters for ActivarCinematicaFinals; they start at 1 and flagging is allowed only
	/// while a counter is at most 2.
	/// </summary>
	private int countActivadosB;
	private int countActivadosM;
	/// <summary>
	/// Indexes into enemigosPasan of the cinematics to play after the round; 300 means none, and
	/// states 8, 9, 13 and 14 test against that value.
	/// </summary>
	private int indiceCinematicaActivar1;
	private int indiceCinematicaActivar2;
	private int indiceB;
	private int sub_indiceB;
	/// <summary>
	/// Flagged group indexes joined with '|' in states 8 and 9, each new one put in front, so the
	/// split order is the reverse of the array order.
	/// </summary>
	private string auxiliar;
	private int indiceCine;
	private int indiceEne;
	public AudioSource audioDisparo;
	public AudioSource audioTrayecto;
	public AudioSource audioLlegada;
	public Control_Mensaje_Desafio Control_Mensaje_Desafio;
	public Transform FondoEjeTematico;
	public Transform ImagenEjeTematico;
	/// <summary>
	/// Rate added to TiempoImagen per second in state 101; the image closes once TiempoImagen
	/// reaches 10, so a rate of 2 shows it for about 5 seconds.
	/// </summary>
	public int factorTiempoImagen;
	public float TiempoImagen;
	public Transform Video;
	private Control_Video_Desafio controlVideoDesafio;
	
	
	
	
	
	
	
	
	
	
	
	/// <summary>
	/// Sets defaults for a new component; Unity then replaces the public serialized fields with
	/// their saved inspector values, while private fields such as the two 300 sentinels and the
	/// counters keep these.
	/// </summary>
	public Control_Desafio_Canion() {
		this.distanciaDesafio = 20;
		this.retrasoBala = 6.0f;
		this.tiros = 4;
		this.tiempo = 10;
		this.GizmosTrayectoria = true;
		this.GizmosPuntosAngulos = true;
		this.pistaDesafio = 1;
		this.TiempoDesafioSegundos = 60;
		this.countActivadosB = 1;
		this.countActivadosM = 1;
		this.indiceCinematicaActivar1 = 300;
		this.indiceCinematicaActivar2 = 300;
	}
	
	
	
	/// <summary>
	/// Caches the components the states use, hides the bullet and GUI panels and shuffles the first
	/// round. The scene objects named Chilpilla and Main_Camera must exist, or the lookups fail.
	/// </summary>
	public virtual void Start() {
		ControlInicio = (Save_Data_escena10)this.prefab.gameObject.GetComponent(typeof(Save_Data_escena10));
		estadoDesafio = 0;
		factorGUIDesafio = 0;
		factorGUIDesafio2 = 0;
		factorGUIDesafio3 = 0;
		ControlCinematica = (Control_Cinematica)CinematicaDesafio.gameObject.GetComponent(typeof(Control_Cinematica));
		controlCinematicaFinal = (Control_Cinematica)CinematicaFinal.gameObject.GetComponent(typeof(Control_Cinematica));
		ChilpillaMovimiento = (Control_Chilpilla_Movimiento)GameObject.Find("Chilpilla").gameObject.GetComponent(typeof(Control_Chilpilla_Movimiento));
		ControlCamara = (Control_Camara)GameObject.Find("Main_Camera").gameObject.GetComponent(typeof(Control_Camara));
		ControlEscena10 = this.objectWithEscena10.gameObject.GetComponent("Control_Escena10_Canion") as Control_Escena10_Canion;
		ControlDestruccion = (Control_Derrumbe)controlDerrumbre.gameObject.GetComponent(typeof(Control_Derrumbe));
		this.Bala.gameObject.SetActive(false);
		accion = true;
		// Read before any panel moves, so later lerps ease toward the panel's original height.
		posYgui = guiFondo.position.y;
		guiFondo.gameObject.SetActive(false);
		guiReferencia.gameObject.SetActive(false);
		guiReferenciaFondo.gameObject.SetActive(false);
		this.cargarNivel();
		// A flag of 1 means the scene was reloaded after a failure, so the approach check is
		// skipped and the challenge restarts at state 1 from checkpoint 5.
		if (PlayerPrefs.GetInt("estadoDesafioFuerte") == 1) {
			estadoDesafio = 1;
			Control_Checkpoint.SetCheck(5);
		}
		ImagenEjeTematico.gameObject.SetActive(false);
		TiempoImagen = 0;
		ChilpillaMovimiento = (Control_Chilpilla_Movimiento)GameObject.Find("Chilpilla").gameObject.GetComponent(typeof(Control_Chilpilla_Movimiento));
		controlVideoDesafio = (Control_Video_Desafio)this.Video.gameObject.GetComponent(typeof(Control_Video_Desafio));
		
		
		
		
	}
	
	
	
	/// <summary>
	/// Advances the challenge one frame. States are tested in source order, so a state set earlier
	/// in the same call runs its block later in that call; for example, 13 set by state 8 is
	/// handled before the frame ends.
	/// </summary>
	public virtual void Update() {
		if (estadoDesafio == 0) {
			enemigos.SetActive(false);
			// Coming within distanciaDesafio (20 by default) of inicioDesafio starts the
			// challenge; enemies stay hidden until then.
			if (!(Vector3.Distance(chilpilla.position, inicioDesafio.position) >= distanciaDesafio)) {
				estadoDesafio = 1;
			}
		}
		// Failure end: stores the flag, then reloads the current scene so Start can read it back.
		if (estadoDesafio == 12) {
			PlayerPrefs.SetInt("estadoDesafioFuerte", 1);
			PlayerPrefs.Save();
			Application.LoadLevel(Application.loadedLevel);
		}
		// Runs for one frame only. It starts the challenge music and intro cinematic, puts the
		// character on the bridge facing direccionVista and releases the movement and camera
		// locks. It clears the saved flag so a later reload starts fresh, then moves to 101.
		if (estadoDesafio == 1) {
			enemigos.SetActive(true);
			AudioMusica.Play(pistaDesafio);
			Control_Camara.DefineTarjet(null);
			PlayerPrefs.SetInt("estadoDesafioFuerte", 0);
			ControlCinematica.Start();
			ControlCinematica.Play();
			chilpilla.position = posicionPuente.position;
			chilpilla.LookAt(direccionVista.position);
			ChilpillaMovimiento.bloqueoAtaque = false;
			ChilpillaMovimiento.bloqueoMovimiento = false;
			ControlCamara.bloqueoDesafio = false;
			ControlCamara.posicionCamaraInicial = null;
			ControlCamara.objetivoCamaraInicial = null;
			estadoDesafio = 101;
		accion = true;
			objectWithEscena10.collider.enabled = true;
		}
		// Waits for the intro cinematic, then locks the character and shows the thematic image
		// until TiempoImagen reaches 10.
		if (estadoDesafio == 101 && ImagenEjeTematico && ControlCinematica.IsDone()) {
			Gui_General.MostrarDestelloANegro(1, false);
			Gui_General.swEje = true;
			ChilpillaMovimiento.bloqueoAtaque = true;
			ChilpillaMovimiento.bloqueoMovimiento = true;
			FondoEjeTematico.gameObject.SetActive(true);
			ImagenEjeTematico.gameObject.SetActive(true);
			if (!(TiempoImagen >= 10)) {
				TiempoImagen += factorTiempoImagen * Time.deltaTime;
			}
			else {
				TiempoImagen = 0;
				FondoEjeTematico.gameObject.SetActive(false);
				ImagenEjeTematico.gameObject.SetActive(false);
				estadoDesafio = 102;
			}
		}
		// Hands control to the video by setting its stage to 2; state 103 waits for that component
		// to report stage 4 before unlocking the character.
		if (estadoDesafio == 102 && Video && ControlCinematica.IsDone()) {
			controlVideoDesafio.etapa = 2;
			estadoDesafio = 103;
		}
		if (estadoDesafio == 103 && controlVideoDesafio.etapa == 4) {
			ChilpillaMovimiento.bloqueoAtaque = false;
			ChilpillaMovimiento.bloqueoMovimiento = false;
			Gui_General.swEje = false;
			estadoDesafio = 2;
		}
		// Shows the instructions once. The first argument is the message length divided by 15 in
		// integer division, so a 60-character message passes 4. SwPlay set here blocks firing in
		// state 3 until it is cleared.
		if (estadoDesafio == 2 && (accion && ControlCinematica.IsDone())) {
			this.Control_Mensaje_Desafio.SwPlay = true;
			Gui_General.MostrarDialogo(this.mensajeParaInicio.Length / 15, estadoChilpilla.miniatura, this.mensajeParaInicio, false, false);
			accion = false;
			ShowMesaje = 0;
			enemigos.SetActive(false);
			tiempo_desafio = TiempoDesafioSegundos;
		}
		// Aiming round: the character is pinned to the cannon every frame, and numeroTiro shows
		// indexNivel, the number of targets drawn so far.
		if (estadoDesafio == 3) {
			objectWithEscena10.collider.enabled = false;
			chilpilla.position = posicionCanion.position;
			numeroTiro.text = indexNivel + string.Empty;
			guiReferencia.gameObject.SetActive(true);
			guiReferenciaFondo.gameObject.SetActive(true);
			// First frame of each shot: raises both GUI panels 0.2 above rest, locks movement and
			// the camera to the cannon view, and starts the countdown.
			if (accion) {
				Vector3 pos;
				pos = guiFondo.position;
				pos.y = posYgui + 0.2f;
				guiFondo.position = pos;
				guiFondo.gameObject.SetActive(true);
				Vector3 pos1;
				pos1 = guiReferenciaFondo.position;
				pos1.y = posYgui + 0.2f;
				guiReferenciaFondo.position = pos1;
				guiReferenciaFondo.gameObject.SetActive(true);
				ChilpillaMovimiento.bloqueoAtaque = true;
					ChilpillaMovimiento.bloqueoMovimiento = true;
				ControlCamara.bloqueoDesafio = true;
				ControlCamara.posicionCamaraInicial = posicionCamaraInicial;
				ControlCamara.objetivoCamaraInicial = objetivoCamaraInicial;
				accion = false;
				CorreTiempo = true;
			}
			if (ShowMesaje == 0) {
				Gui_General.MostrarMensaje(5, MensajeDesafio1);
				ShowMesaje = 1;
			}
			// While fewer than tiros shots have been fired, it draws the next target from
			// randomNivel once, then eases the panels down and waits for fire each frame. After
			// tiros shots it goes to the result check.
			if (nivel < tiros) {
				if (!seleccionar) {
					desafio = randomNivel[indexNivel];
					indexNivel++;
					seleccionar = true;
					factorGUIDesafio = 0;
					textoAngulo.text = angulosDesafio[desafio].Nombre;
				}
				else {
					float posicion_fondo_y;
					// Lerp by deltaTime moves a fraction of the remaining gap each frame, so the
					// panel slows as it nears posYgui.
					posicion_fondo_y = Mathf.Lerp(guiFondo.position.y, posYgui, Time.deltaTime);
					Vector3 posCalDis;
					posCalDis = guiFondo.position;
					posCalDis.y = posicion_fondo_y;
					guiFondo.position = posCalDis;
					float posicion_fondo_yRef;
					posicion_fondo_yRef = Mathf.Lerp(guiReferenciaFondo.position.y, posYgui, Time.deltaTime);
					Vector3 posCalDisRef;
					posCalDisRef = guiReferenciaFondo.position;
					posCalDisRef.y = posicion_fondo_yRef;
					guiReferenciaFondo.position = posCalDisRef;
					factorGUIDesafio += Time.deltaTime * 0.5f;
					if (!(factorGUIDesafio <= 1)) {
						factorGUIDesafio = 1;
					}
					// Fires only on a fresh Jump press, when the cannon component reports it is
					// ready and the instruction message has finished; verificarTiro then picks
					// state 4 or state 5.
					if (Input.GetButtonDown("Jump") && ControlEscena10.isReadyToShoot() && !this.Control_Mensaje_Desafio.SwPlay) {
						Bala.position = trayectoBala[0].position;
						this.audioDisparo.Play();
						this.audioTrayecto.Play();
						nivel++;
						balas++;
						factorGUIDesafio = 0;
						factorGUIDesafio2 = 0;
						this.verificarTiro();
					}
				}
			}
			else {
				estadoDesafio = 7;
				accion = true;
			}
		}
		// Hit flight: hides the countdown GUI, plays the muzzle particle once and moves the bullet
		// each frame. When state 6 sets destruir, it restores the character camera and returns to
		// state 3 with seleccionar cleared, so the next target is drawn.
		if (estadoDesafio == 4) {
			
			float posicion_fondo_y;
			posicion_fondo_y = Mathf.Lerp(guiFondo.position.y, posYgui, Time.deltaTime);
			Vector3 posCalDis;
			posCalDis = guiFondo.position;
			posCalDis.y = posicion_fondo_y;
			guiFondo.position = posCalDis;
			float posicion_fondo_yRef;
			posicion_fondo_yRef = Mathf.Lerp(guiReferenciaFondo.position.y, posYgui + 0.2f, Time.deltaTime);
			Vector3 posCalDisRef;
			posCalDisRef = guiReferenciaFondo.position;
			posCalDisRef.y = posicion_fondo_yRef;
			guiReferenciaFondo.position = posCalDisRef;
			CorreTiempo = false;
			guiReferencia.gameObject.SetActive(false);
			guiReferenciaFondo.gameObject.SetActive(false);
			if (accion) {
				ParticulaDisparo.Play(true);
				accion = false;
			}
			chilpilla.position = posicionCanion.position;
			if (destruir) {
				estadoDesafio = 3;
				accion = true;
				destruir = false;
				CamaraChilpilla.GetComponent<Camera>().enabled = true;
				CamaraBala.GetComponent<Camera>().enabled = false;
				ParticulaDisparo.Stop();
				CamaraBalaFallida.GetComponent<Camera>().enabled = false;
				seleccionar = false;
				indiceFnl = 0;
				
			}
			else {
				this.LanzarBala();
			}
		}
		// Miss: verificarTiro leaves accion false from state 3, so this first flies the bullet;
		// once LanzarBalaFallida sets accion, it shows the miss message unless every target was
		// drawn. factorGUIDesafio2 rises 2 per second and reaches 1 after 0.5 s, then cuenta
		// counts another 0.5 s before state 7, so one miss ends the round.
		if (estadoDesafio == 5) {
			if (!accion) {
				CorreTiempo = false;
				guiFondo.gameObject.SetActive(false);
				guiReferencia.gameObject.SetActive(false);
				guiReferenciaFondo.gameObject.SetActive(false);
				this.LanzarBalaFallida();
			}
			if (accion) {
				// Restores normal speed from the 0.1 set by verificarTiro, in case the flight
				// ended before the ramp in LanzarBalaFallida did.
				Time.timeScale = 1;
				if (indexNivel < tiros) {
					Gui_General.MostrarMensaje(2, MensajeIncorrecto);
				}
				
				factorGUIDesafio2 += Time.deltaTime * 2;
				if (!(factorGUIDesafio2 <= 1)) {
					factorGUIDesafio2 = 1;
					if (!(cuenta < 0.5f)) {
						this.ParticulaDisparoFallido.gameObject.SetActive(false);
						estadoDesafio = 7;
						accion = true;
						seleccionar = false;
						cuenta = 0;
						factorGUIDesafio2 = 0;
						destruir = false;
						CamaraChilpilla.GetComponent<Camera>().enabled = true;
						CamaraBala.GetComponent<Camera>().enabled = false;
						CamaraBalaFallida.GetComponent<Camera>().enabled = false;
						indiceFnl = 0;
					}
					else {
						cuenta += Time.deltaTime;
					}
				}
			}
		}
		// Hit impact: on the first frame, with accion still true, it passes the target sector and
		// point to the destruction controller and returns, so nothing below runs this frame.
		// FixedUpdate clears accion; the state then waits for destruccionEnd, resets it and goes
		// back to 4 with destruir set.
		if (estadoDesafio == 6) {
			if (accion) {
				ControlDestruccion.nombreSector = angulosDesafio[desafio].Nombre;
				ControlDestruccion.accion = true;
				ControlDestruccion.timeOn = true;
				ControlDestruccion.puntoDestruccion = angulosDesafio[desafio].PuntoFinal;
				if (angulosDesafio[desafio].audioDestruir != null) {
					angulosDesafio[desafio].audioDestruir.Play();
				}
				// Places the camera at the second-to-last trajectory point, looking at the last
				// one, which verificarTiro moved onto the target.
				CamaraParticula.position = trayectoBala[trayectoBala.Length - 2].position;
				CamaraParticula.LookAt(trayectoBala[trayectoBala.Length - 1].position);
				CamaraParticula.GetComponent<Camera>().enabled = true;
				ControlCamara.bloqueoDesafio = true;
				CamaraChilpilla.GetComponent<Camera>().enabled = false;
				CamaraBala.GetComponent<Camera>().enabled = false;
				return;
			}
			else {
				if (ControlDestruccion.destruccionEnd) {
					estadoDesafio = 4;
					accion = false;
					destruir = true;
					CamaraChilpilla.GetComponent<Camera>().enabled = true;
					CamaraParticula.GetComponent<Camera>().enabled = false;
					ControlDestruccion.destruccionEnd = false;
				}
			}
		}
		// Round over: resets the countdown and music, stops the timer and lets verificarExito
		// choose 8 or 9; that method sets accion again itself.
		if (estadoDesafio == 7) {
			if (accion) {
				guiReferencia.gameObject.SetActive(false);
				guiReferenciaFondo.gameObject.SetActive(false);
				tiempo_desafio = TiempoDesafioSegundos;
				Control_Checkpoint.SetCheck(4);
				AudioMusica.Play(pistaNormal);
				factorPosicionP = 0;
				factorTiempoDerrumbe = 0;
				CorreTiempo = false;
				this.verificarExito();
			}
		}
		// Success: places the enemy groups flagged activoB at their positions, filling the 13
		// shared agents in order and skipping any extra positions. Each agent is disabled while it
		// is moved and enabled again afterwards.
		if (estadoDesafio == 8) {
			enemigos.gameObject.SetActive(true);
			if (accion) {
				indiceB = 0;
				sub_indiceB = 0;
				auxiliar = string.Empty;
				indiceCine = 0;
				indiceEne = 0;
				for (indiceB = 0; indiceB < enemigosPasan.Length; indiceB++) {
					if (enemigosPasan[indiceB].activoB) {
						auxiliar = indiceB + "|" + auxiliar;
						sub_indiceB = 0;
						for (sub_indiceB = 0; sub_indiceB < enemigosPasan[indiceB].posicion.Length; sub_indiceB++) {
							if (indiceEne < 13) {
								enemigosNavi[indiceEne].enabled=false;
								enemigosTran[indiceEne].transform.position = enemigosPasan[indiceB].posicion[sub_indiceB].position;
								enemigosAnim[indiceEne].SetBool ("Caminar", false);
								enemigosAnim[indiceEne].SetBool ("Pensar", true);
								enemigosNavi[indiceEne].enabled=true;
								// For sub_indiceB 0 the test is 0 > 0, which is false, so a
								// group's first enemy faces destino2; for 1 or more, x > x/2
								// holds, so the rest face destino1.
								if(sub_indiceB>(sub_indiceB/2)) {
										enemigosTran[indiceEne].transform.LookAt(enemigosPasan[indiceB].destino1);
								}
								else{
										enemigosTran[indiceEne].transform.LookAt(enemigosPasan[indiceB].destino2);
								}
								// One enemy, found by its object name, points instead of thinking
								// and always faces destino2.
								if (enemigosTran[indiceEne].gameObject.name == "Jose de Moldareda") {
									enemigosAnim[indiceEne].SetBool ("Pensar", false);
									enemigosAnim[indiceEne].SetBool ("Senalar", true);
										enemigosTran[indiceEne].transform.LookAt(enemigosPasan[indiceB].destino2);
								}
								indiceEne++;
							}
						}
					}
				}
				
				Debug.Log ("auxiliar " + auxiliar);
				// Because indexes were put in front, groups 0 and 2 give auxiliar '2|0|', so
				// cinematic 2 plays first and 0 second. With no group flagged, the state skips to
				// 13.
				string[] distCinema = auxiliar.Split(new char[] {'|'}, System.StringSplitOptions.RemoveEmptyEntries);
				if (distCinema.Length > 0) {
					indiceCinematicaActivar1 = System.Int32.Parse(distCinema[0]) ;
						if(distCinema.Length>1) {
						indiceCinematicaActivar2 = System.Int32.Parse(distCinema[1]) ;
						}
					// The first argument is the message length divided by 6 in integer division,
					// so a 30-character message passes 5.
					Gui_General.MostrarMensaje(this.MensajeDesafio3.Length / 6, this.MensajeDesafio3);
					enemigosPasan[indiceCinematicaActivar1].Cinematica.Start();
					enemigosPasan[indiceCinematicaActivar1].Cinematica.Play();
					accion = false;
				}else{
					estadoDesafio=13;
				}
			}
			// Starts the second cinematic once the first is done, then state 13 waits for it. With
			// a single group, activar2 is still 300 and this moves on at once.
			if (!accion) {
			

				if(indiceCinematicaActivar2 != 300){
					if (enemigosPasan[indiceCinematicaActivar1]. Cinematica.IsDone()) {
						enemigosPasan[indiceCinematicaActivar2]. Cinematica.Start();
						enemigosPasan[indiceCinematicaActivar2]. Cinematica.Play();
						estadoDesafio = 13;
						
					}
				}else{
						estadoDesafio = 13;
				}
			}
		}
		// Failure: the enemy groups flagged activoM walk to destino1. Both cinematic indexes take
		// the same first split entry, so state 14 waits on that one cinematic; with no group
		// flagged it goes straight to state 14.
		if (estadoDesafio == 9) {
			enemigos.gameObject.SetActive(true);
	
			// Placement follows state 8, with the same 13-agent limit, but each agent gets its
			// NavMeshAgent destination only after it is enabled again.
			if (accion) {
				indiceB = 0;
				
				sub_indiceB = 0;
				auxiliar = string.Empty;
				indiceCine = 0;
				indiceEne = 0;
				for (indiceB = 0; indiceB < enemigosPasan.Length; indiceB++) {
					if (enemigosPasan[indiceB].activoM) {
						auxiliar = indiceB + "|" + auxiliar;
						sub_indiceB = 0;
						for (sub_indiceB = 0; sub_indiceB < enemigosPasan[indiceB].posicion.Length; sub_indiceB++) {
							if (indiceEne < 13) {
								enemigosNavi[indiceEne].enabled=false;
								enemigosTran[indiceEne].transform.position = enemigosPasan[indiceB].posicion[sub_indiceB].position;
								enemigosTran[indiceEne].transform.LookAt(enemigosPasan[indiceB].destino1);
								enemigosAnim[indiceEne].SetBool ("Caminar", true);
								enemigosNavi[indiceEne].enabled=true;
								enemigosNavi[indiceEne].destination = enemigosPasan[indiceB].destino1.position;
								indiceEne++;
							}
						}	
					}
				}
				
				string[] distCinema = auxiliar.Split(new char[] {'|'}, System.StringSplitOptions.RemoveEmptyEntries);
				if (distCinema.Length > 0) {
					indiceCinematicaActivar1 = System.Int32.Parse(distCinema[0]) ;
					indiceCinematicaActivar2 = System.Int32.Parse(distCinema[0]) ;
					
					
					enemigosPasan[indiceCinematicaActivar1].Cinematica.Start();
					enemigosPasan[indiceCinematicaActivar1].Cinematica.Play();
					accion = false;
				}else{
					estadoDesafio=14;
				}
			}
			if (!accion) {
				if(indiceCinematicaActivar2 != 300){
					if (enemigosPasan[indiceCinematicaActivar1].Cinematica.IsDone() ) {
						estadoDesafio = 14;
						
					}
				}else{
						estadoDesafio = 14;
				}
			}
		}
		// Success ending: releases the camera toward objPostDesafio. factorGUIDesafio3 then rises
		// 10 per second to 1 in 0.1 s, and cuenta reaches 1.5 at 10 per second in 0.15 s. The
		// character then moves to posicionAbajo, is unlocked and the state becomes 15, which has
		// no branch here, so the machine stops.
		if (estadoDesafio == 10) {
			if (accion) {
				ControlCamara.bloqueoDesafio = false;
				Control_Camara.DefineTarjet(this.objPostDesafio);
				factorGUIDesafio3 = 0;
				cuenta = 0;
				accion = false;
			}
			factorGUIDesafio3 += Time.deltaTime * 10;
			if (!(factorGUIDesafio3 <= 1)) {
				factorGUIDesafio3 = 1;
				if (!(cuenta < 1.5f)) {
					estadoDesafio = 15;
					ChilpillaMovimiento.bloqueoAtaque = false;
					ChilpillaMovimiento.bloqueoMovimiento = false;
					chilpilla.position =posicionAbajo.position;
					chilpilla.rotation = posicionAbajo.rotation;
					cuenta = 0;
				}
				else {
					cuenta += Time.deltaTime * 10;
				}
			}
		}
		// Failure ending: waits like state 10, at most about 0.25 s, then state 12 reloads the
		// scene.
		if (estadoDesafio == 11) {
			factorGUIDesafio2 += Time.deltaTime * 10;
			if (!(factorGUIDesafio2 <= 1)) {
				factorGUIDesafio2 = 1;
				if (!(cuenta < 1.5f)) {
					estadoDesafio = 12;
					cuenta = 0;
				}
				else {
					cuenta += Time.deltaTime * 10;
				}
			}
		}
		// Waits for the second success cinematic, or moves on at once when the 300 sentinel shows
		// there is none.
		if (estadoDesafio == 13) {
			if(indiceCinematicaActivar2 != 300){
				if (
					enemigosPasan[indiceCinematicaActivar2].Cinematica.IsDone() 
				) {
					estadoDesafio = 10;
					accion = true;
				}
			}else{
				estadoDesafio = 10;
				accion = true;
			}
		}
		// When no failure cinematic was chosen the index is still 300, and this proceeds to state
		// 11 at once.
		if (estadoDesafio == 14) {
			if(indiceCinematicaActivar2 != 300){
				if (
					enemigosPasan[indiceCinematicaActivar2].Cinematica.IsDone() 
				) {
					estadoDesafio = 11;
					accion = true;
				}
			}else{
				estadoDesafio = 11;
				accion = true;
			}
		}		
		// The displayed value truncates, so 59.7 shows 59. At zero the round ends early through
		// state 7, and groups 0 and 1 are flagged activoM, so enemigosPasan needs at least two
		// entries.
		if (CorreTiempo) {   // parametro para tiempo el cual se muestra por pantalla
			tiempo_desafio -= Time.deltaTime;
			int showRestTime = (int)tiempo_desafio;
			guiReferenciaTiempo.text = string.Empty + showRestTime;
			if (!(tiempo_desafio > 0)) {
				estadoDesafio = 7;
				accion = true;
				enemigosPasan[0].activoM=true;
				enemigosPasan[1].activoM=true;
			}
		}
	}
	
	
	
	/// <summary>
	/// On a hit, places and shows the explosion paired with the target, then clears accion;
	/// explosiones must be indexed like angulosDesafio.
	/// </summary>
	public virtual void FixedUpdate() {
		if (estadoDesafio == 6 && accion) {
			accion = false;
			explosiones[desafio].transform.position = angulosDesafio[desafio].PuntoFinal.position;
			explosiones[desafio].gameObject.SetActive(true);
		}
	}
	
	
	
	/// <summary>
	/// Samples a Catmull-Rom curve through the trayectoBala points, at 10 steps per segment, into
	/// trayectoriaBalaCurva. The buffer holds 11 slots per segment, so 4 control points give 33
	/// slots.
	/// </summary>
	public virtual void ajustarTrayectoria() {
		posiciones = new Vector3[trayectoBala.Length];
		for (int i = 0; i < trayectoBala.Length; i++) {
			posiciones[i] = trayectoBala[i].position;
		}
		trayectoriaBalaCurva = new Vector3[(posiciones.Length - 1) * 10 + (posiciones.Length - 1)];
		int j = 0;
		IEnumerator enumerator = Interpolate.NewCatmullRom(posiciones, 10, false);
		Vector3 ultimoPunto = posiciones[0];
		Vector3 prevPos = ultimoPunto;
		// Discards the first yielded point; the break stops sampling if the curve comes back to
		// its first control point.
		enumerator.MoveNext();
		while (enumerator.MoveNext()) {
			object currentPoint = enumerator.Current;
			trayectoriaBalaCurva[j] = ((Vector3)(currentPoint));
			j++;
			prevPos = ((Vector3)(currentPoint));
			if (prevPos == ultimoPunto) {
				break;
			}
		}
	}
	
	
	
	/// <summary>
	/// Moves the bullet one frame along the hit curve; each call eases the time scale back up from
	/// 0.1 and clamps it at 1.
	/// </summary>
	public virtual void LanzarBala() {
		if (indiceFnl < trayectoriaBalaCurva.Length) {
			if (!(Time.timeScale >= 1)) {
				Time.timeScale += Time.deltaTime * 0.5f;
			}
			if (!((Time.timeScale <= 1))) {
				Time.timeScale = 1;
			}
			CamaraBala.LookAt(Bala.transform);
			Bala.gameObject.SetActive(true);
			Vector3 posicion;
			posicion = Bala.transform.position;
			Vector3 comparar;
			comparar = trayectoriaBalaCurva[indiceFnl];
			// The Slerp factor is retrasoBala*deltaTime*5; with the default 6 and a 0.02 s frame,
			// it covers 0.6 of the gap. Within 1.5 units, the next curve point becomes the target.
			Bala.position = Vector3.Slerp(posicion, comparar, retrasoBala * Time.deltaTime * 5);
			if (!(Vector3.Distance(Bala.position, comparar) >= 1.5f)) {
				indiceFnl++;
			}
			float distanciaFinal;
			distanciaFinal = Vector3.Distance(Bala.position, trayectoriaBalaCurva[trayectoriaBalaCurva.Length-1]);
			// Arrival is judged against the last curve point, not the current indiceFnl point, so
			// the flight ends within 1.5 units of the end.
			if (!(distanciaFinal >= 1.5f)) {
				estadoDesafio = 6;
				accion=true;
				Bala.gameObject.SetActive(false);
					audioLlegada.Play();
			}
			
			
			
		}
	}
	
	
	
	/// <summary>
	/// Miss flight: follows curve points 0 to 2, then heads for CamaraBalaFallida. Near point 2 it
	/// switches to that camera, within 2.5 units it plays the impact particle and sound, and within
	/// 1.5 units it sets state 5 with accion set.
	/// </summary>
	public virtual void LanzarBalaFallida() {
		if (indiceFnl < trayectoriaBalaCurva.Length) {
			if (!(Time.timeScale >= 1)) {
				Time.timeScale += Time.deltaTime * 0.5f;
			}
			if (!((Time.timeScale <= 1))) {
				Time.timeScale = 1;
			}
			CamaraBala.LookAt(Bala.transform);
			Bala.gameObject.SetActive(true);
			Vector3 posicion;
			posicion = Bala.transform.position;
			Vector3 comparar;
			comparar = default(Vector3);
			if (indiceFnl <= 2) {
				comparar = trayectoriaBalaCurva[indiceFnl];
			}
			if (indiceFnl == 3) {
				comparar = CamaraBalaFallida.position;
			}
			Bala.position = Vector3.Slerp(posicion, comparar, retrasoBala * Time.deltaTime * 5);
			if (!(Vector3.Distance(Bala.position, comparar) >= 1.5f)) {
				indiceFnl++;
			}
			CamaraBalaFallida.LookAt(Bala.position);
			
			if (!(Vector3.Distance(Bala.position,trayectoriaBalaCurva[2])>= 1.5f)) {
				CamaraBalaFallida.GetComponent<Camera>().enabled = true;
				CamaraChilpilla.GetComponent<Camera>().enabled = false;
			}
			if (!(Vector3.Distance(Bala.position,CamaraBalaFallida.position)>= 2.5f)) {
				this.ParticulaDisparoFallido.gameObject.SetActive(true);
				this.ParticulaDisparoFallido.Play(true);
					audioLlegada.Play();
			}
			if (!(Vector3.Distance(Bala.position,CamaraBalaFallida.position)>= 1.5f)) {
				estadoDesafio = 5;
				accion = true;
				Bala.gameObject.SetActive(false);
				

			}
		}
	}
	
	
	
	/// <summary>
	/// Compares the drawn target's Grados with gradosShow. Either way it moves the last trajectory
	/// point onto the target's PuntoFinal, drops time to 0.1 for slow motion, rebuilds the curve
	/// and flags enemy groups. A match also counts a hit and switches to the bullet camera.
	/// </summary>
	public virtual void verificarTiro() {
		if (angulosDesafio[desafio].Grados == gradosShow) {
			Time.timeScale = 0.1f;
			trayectoBala[trayectoBala.Length - 1].position = angulosDesafio[desafio].PuntoFinal.position;
			acertados++;
			indiceFnl = 0;
			estadoDesafio = 4;
			accion = true;
			CamaraBala.LookAt(Bala.position);
			CamaraBala.GetComponent<Camera>().enabled = true;
			CamaraChilpilla.GetComponent<Camera>().enabled = false;
			ajustarTrayectoria();
			ActivarCinematicaFinals("bien");
			factorGUIDesafio=0;
			
		}
		else {
			Time.timeScale = 0.1f;
			trayectoBala[trayectoBala.Length - 1].position = angulosDesafio[desafio].PuntoFinal.position;
			indiceFnl = 0;
			// accion stays as state 3 cleared it, which sends state 5 into its flight branch
			// first.
			estadoDesafio = 5;
			factorGUIDesafio2=0;
			ajustarTrayectoria();
			ActivarCinematicaFinals("mal");
			ParticulaDisparo.Play();
				
		}
		
	}
	
	
	
	/// <summary>
	/// Resets the per-round counters and chooses the outcome: hitting all tiros targets goes to 8
	/// and releases the camera, and otherwise it goes to 9 with the flag counters reset and a fresh
	/// shuffle. ShowMesaje 2 keeps state 3 from repeating its first message.
	/// </summary>
	public virtual void verificarExito() {
		nivel = 0;
		balas = 0;
		cuenta = 0;
		ShowMesaje = 2;
		indexNivel = 0;
		if (acertados == tiros) {
			estadoDesafio = 8;
			accion = true;
			indiceCinematicaActivar1 = 300;
			indiceCinematicaActivar2 = 300;
			factorGUIDesafio3 = 0;
			acertados = 0;
			ControlCamara.bloqueoDesafio = false;
			ControlCamara.posicionCamaraInicial = null;
			ControlCamara.objetivoCamaraInicial = null;	
		}
		else {
			estadoDesafio = 9;
			accion = true;
			indiceCinematicaActivar1 = 300;
			indiceCinematicaActivar2 = 300;
			countActivadosB = 1;
			countActivadosM = 1;
			chilpilla.LookAt(direccionVista.position);
			acertados = 0;
			randomNivel = new int[angulosDesafio.Length];
			this.cargarNivel();
		}
	}
	
	
	
	/// <summary>
	/// Draws spheres at each trajectory control point, the same Catmull-Rom polyline the bullet
	/// follows, and larger spheres at each target point.
	/// </summary>
	public virtual void OnDrawGizmos() {
		if (GizmosTrayectoria) {
			Gizmos.color = Color.green;
			Vector3[] angulos;
			angulos = new Vector3[trayectoBala.Length];
			for (int i = 0; i < trayectoBala.Length; i++) {
				Gizmos.DrawWireSphere(trayectoBala[i].position, 1);
				angulos[i] = trayectoBala[i].position;
			}
			IEnumerator enumerator = Interpolate.NewCatmullRom(angulos, 10, false);
			Vector3 ultimoPunto = angulos[0];
			Vector3 prevPos = ultimoPunto;
			enumerator.MoveNext();
			while (enumerator.MoveNext()) {
				object currentPoint = enumerator.Current;
				Gizmos.DrawLine(prevPos, ((Vector3)(currentPoint)));
				prevPos = ((Vector3)(currentPoint));
				if (prevPos == ultimoPunto) {
					break;
				}
			}
		}
		if (GizmosPuntosAngulos) {
			Gizmos.color = Color.green;
			for (int i = 0; i < angulosDesafio.Length; i++) {
				Gizmos.DrawWireSphere(angulosDesafio[i].PuntoFinal.position, 2);
			}
		}
	}
	
	
	
	/// <summary>
	/// Builds randomNivel as a random permutation by rejection: pick a random slot, take it if
	/// unused, mark it -1 and otherwise retry. For 3 angles, picks 1, 1, 0, 2 give 1, 0, 2.
	/// </summary>
	public virtual void cargarNivel() {
		randomAngulos = new int[angulosDesafio.Length];
		randomNivel = new int[angulosDesafio.Length];
		for (int i = 0; i < randomAngulos.Length; i++) {
			randomAngulos[i] = i;
		}
		int aux;
		aux = 0;
		while (aux < randomAngulos.Length) {
			int random_01 = UnityEngine.Random.Range(0, randomAngulos.Length);
			if (randomAngulos[random_01] != -1) {
				randomNivel[aux] = randomAngulos[random_01];
				randomAngulos[random_01] = -1;
				aux++;
			}
		}
	}
	
	/// <summary>
	/// Flags each enemy group whose Nombre parses to the target's Grados, activoB on a hit and
	/// activoM on a miss. The cap is checked before the loop and the counters start at 1, so each
	/// side flags in at most two calls until reset. Nombre must be numeric, or Int32.Parse throws.
	/// </summary>
	public virtual void ActivarCinematicaFinals(string opcion) {
		int x;
		x = 0;
		if (countActivadosB <= 2 && opcion=="bien") {
			for (x = 0; x < enemigosPasan.Length; x++) {
				if (angulosDesafio[desafio].Grados == System.Int32.Parse(enemigosPasan[x].Nombre)) {
					enemigosPasan[x].activoB = true;
					countActivadosB++;
				}
			}
		}
		if (countActivadosM <= 2 && opcion=="mal") {
			for (x = 0; x < enemigosPasan.Length; x++) {
				if (angulosDesafio[desafio].Grados == System.Int32.Parse(enemigosPasan[x].Nombre)) {
					enemigosPasan[x].activoM = true;
					countActivadosM++;
				}
			}
		}
	}
	public virtual void Main() {
	}
}
