/*
 * Draws the game's on-screen HUD and runs the pause menu. Other scripts drive it through static
 * methods such as MostrarDialogo, MostrarMensaje, MostrarDamage and MostrarFadeANegro. These
 * methods only set static timers and contents, which the next Update and OnGUI read. Update
 * handles the Start button, moving through and animating the menu panel, counting down timers, and
 * showing or sliding the dialog and message GUIText panels. OnGUI first draws full-screen colour
 * overlays, then the power icons, life and magic fills, compass arrow, cinematic bars and power
 * effects. Start must run before the others, because it resets the shared statics and caches
 * positions and the player state component.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Gui_General : MonoBehaviour
{
	//********************************************************//
	// Interface Publica
	//********************************************************//

	// Estado de los poderes
	public String[] textoPoderes;	

	/// <summary>
	/// Drawn top-left and top-right only when both textures are assigned; both slide upward as the
	/// cinematic bars come in.
	/// </summary>
	public Texture2D imagenProducido;
	public Texture2D imagenVersion;

	/// <summary>
	/// Frame and overlay images for the bottom bar; each is skipped in OnGUI when left unassigned.
	/// </summary>
	public Texture2D imagenBaseVidaMagia;
	public Texture2D imagenBasePoderes;
	public Texture2D imagenEstadoVidaMagia;
	public Texture2D imagenEstadoVidaActual;
	public Texture2D imagenEstadoMagiaActual;

	/// <summary>
	/// For each power, the Visible image is drawn when the power is unlocked but not selected, and
	/// the Activo image when poderActual equals that power's number.
	/// </summary>
	public Texture2D poder1Visible;
	public Texture2D poder1Activo;
	public Texture2D poder2Visible;
	public Texture2D poder2Activo;
	public Texture2D poder3Visible;
	public Texture2D poder3Activo;
	public Texture2D poder4Visible;
	public Texture2D poder4Activo;
	
	/// <summary>
	/// Background and label for the selected power's name; the label text is
	/// textoPoderes[poderActual].
	/// </summary>
	public Transform objFondoNombrePoder;
	public GUIText objNombrePoder;
	
	
	/// <summary>
	/// Message panel: the Solo text is used when the message has no image, the Imagen text and
	/// texture when it has one. Each ancho value is the pixel width FormateaTexto wraps at.
	/// </summary>
	public Transform objFondoMensaje;
	public GUIText objTextoMensajeSolo;
	public GUIText objTextoMensajeImagen;
	public GUITexture objImagenMensaje;
	public int anchoMensajeSolo = 200;
	public int anchoMensajeImagen = 200;
	
	/// <summary>
	/// Dialog panel; objPermiteDialogo is shown only when the dialog may be closed with Jump.
	/// </summary>
	public Transform objFondoDialogo;
	public GUIText objTextoDialogo;
	public GUITexture objImagenDialogo;
	public Transform objPermiteDialogo;
	public int anchoDialogo = 300;
	
	/// <summary>
	/// Must carry a Control_Chilpilla_Estado component; Start reads it and OnGUI uses it without
	/// null checks.
	/// </summary>
	public Transform miPersonaje;

	/// <summary>
	/// Fraction of screen height each cinematic bar covers when posBarra is 1; with 0.125 on a
	/// 720-pixel screen, each bar is 90 pixels tall.
	/// </summary>
	public float factorBarra = 0.125f;
	public Color colorBarra;
	public Color colorDamage;
	public Color colorDestello;
	
	/// <summary>
	/// Always drawn in OnGUI, so it must be assigned; it is rotated by anguloFlecha around its
	/// centre.
	/// </summary>
	public Texture2D imagenFlecha;

	/// <summary>
	/// Sliding panel of the pause menu; Start moves it 0.5 units left of its scene x, and Update
	/// eases it between that spot and its scene x.
	/// </summary>
	public Transform MenuEscena;

        /*Menu General */
            public ItemMenuSalir[] listaMenu;

            /// <summary>
            /// Confirmation entries; choosing index 0 quits the application, and any other index
            /// closes the confirmation.
            /// </summary>
            public ItemMenuSalirOk[] listaMenuSalir;
        /*---*/
	
	public Transform MenuMedalla;
	/// <summary>
	/// Objects toggled through the legacy active property while the pause menu is open;
	/// FondoCompleto follows the Start button.
	/// </summary>
	public Transform MenuFondo;
	public Transform MenuFondoSalir;
	public AudioSource audioMenu;
	public Texture2D FondoMenuInferior;	
	public Transform FondoCompleto;

	/// <summary>
	/// Textures for the compass pulse and the square pulse around the selected power icon.
	/// </summary>
	public Texture2D efectoBrujula;
	public Texture2D efectoCuadrado;
	/// <summary>
	/// Length of both pulse effects, counted in OnGUI calls rather than seconds.
	/// </summary>
	public int tiempoDuracionBrujula = 100;
	
	/// <summary>
	/// Every factorMod-th OnGUI call draws the pulse 10 pixels larger; with 13, calls 13, 26, 39
	/// and so on are large, which gives the flicker.
	/// </summary>
	public int factorMod = 13;
	
    /// <summary>
    /// Inventory summary and its counters, hidden whenever a cinematic, the inventory or the
    /// cinematic bars cover the screen.
    /// </summary>
    public GUITexture guiResumenInventario;
    public GUIText txtBotonInventario;
    public GUIText txtCantidadInv;
    public GUIText txtCantidadHab;
    public GUIText txtCantidadCon;
    
    /// <summary>
    /// Control hint images; Update shows at most one, chosen by joystick presence and platform.
    /// </summary>
    public GUITexture interfazControlKey;
    public GUITexture interfazControlJoy;
    public GUITexture interfazControlMac;

	//********************************************************//
	// Interface Privada
	//********************************************************//

	//********************************************************//
	// Efecto de poder
	//********************************************************//
	[System.NonSerialized]public static bool mostrarEfectoBrujula = false;
	[System.NonSerialized]public static bool mostrarEfectoPoder = false;
	[System.NonSerialized]public static bool activaEfecto = false;
	
	/// <summary>
	/// One counter shared by both pulse effects; efectoFlecha and efectoPoder reset it to zero.
	/// </summary>
	[System.NonSerialized]public static float fatorMostrarEfecto = 0;
	/// <summary>
	/// Rect the pulse is drawn in; OnGUI rewrites its position and size before each draw.
	/// </summary>
	[System.NonSerialized]public static Rect efecto;
	
	// Largo de los poderes
	[System.NonSerialized]public static int largoPoderes;
	
	//********************************************************//
	// Mensajes
	//********************************************************//
	[System.NonSerialized]public static bool estadoDialogo = true;
	/// <summary>
	/// Dialog state: tiempoDialogo is the seconds left, and deltaDialogo eases toward 1 while time
	/// remains and toward 0 afterward. The panel stays up while deltaDialogo is above 0.1.
	/// </summary>
	[System.NonSerialized]public static bool swDialogo = false;
	[System.NonSerialized]public static float tiempoDialogo = 0;
	[System.NonSerialized]public static float deltaDialogo = 0;
	[System.NonSerialized]public static Texture imagenDialogoContenido1;
	[System.NonSerialized]public static Texture imagenDialogoContenido2;
	[System.NonSerialized]public static Texture imagenDialogoContenido3;
	[System.NonSerialized]public static int imagenDialogoTamano = 0;
	[System.NonSerialized]public static String textoDialogoContenido;
	[System.NonSerialized]public static float tiempoTextoDialogo;
	/// <summary>
	/// When true, holding Jump zeroes tiempoDialogo so the dialog slides out.
	/// </summary>
	[System.NonSerialized]public static bool permiteSalirDialogo;
	/// <summary>
	/// Set while the pause menu is open or by the five-argument MostrarDialogo; cleared once the
	/// dialog is hidden and the menu is closed.
	/// </summary>
	[System.NonSerialized]public static bool bloqueoDialogo;
	
	// Mensajes
	[System.NonSerialized]public static bool estadoMensaje = true;
	/// <summary>
	/// Same timer-and-ease scheme as the dialog, but messages cannot be dismissed with Jump.
	/// </summary>
	[System.NonSerialized]public static bool swMensaje = false;
	[System.NonSerialized]public static float tiempoMensaje = 0;
	[System.NonSerialized]public static float deltaMensaje = 0;
	[System.NonSerialized]public static Texture imagenMensajeContenido1;
	[System.NonSerialized]public static Texture imagenMensajeContenido2;
	[System.NonSerialized]public static Texture imagenMensajeContenido3;
	[System.NonSerialized]public static int imagenMensajeTamano = 0;
	[System.NonSerialized]public static String textoMensajeContenido;
	[System.NonSerialized]public static float tiempoTextoMensaje;
	
	// Barra
	[System.NonSerialized]public static bool swBarra = false;
	/// <summary>
	/// Cinematic bar progress from 0 to 1, moving one unit per second. All HUD offsets multiply
	/// deltaY by it, so the HUD slides away as the bars appear.
	/// </summary>
	[System.NonSerialized]public static float posBarra = 0;
	
	/// <summary>
	/// For each timed overlay, muestraTiempo holds the full length and tiempo holds what is left;
	/// OnGUI turns their ratio into alpha.
	/// </summary>
	[System.NonSerialized]public static float muestraTiempoDamage = 1;
	[System.NonSerialized]public static float tiempoDamage;
	
	[System.NonSerialized]public static float muestraTiempoDestello = 1;
	[System.NonSerialized]public static float tiempoDestello;
	
	/// <summary>
	/// With tipoDestelloANegro or tipoFadeANegro set, the screen stays black after the timer runs
	/// out instead of clearing.
	/// </summary>
	[System.NonSerialized]public static float muestraTiempoDestelloANegro = 1;
	[System.NonSerialized]public static float tiempoDestelloANegro;
	[System.NonSerialized]public static bool tipoDestelloANegro = false;
	
	[System.NonSerialized]public static float muestraTiempoFadeANegro = 1;
	[System.NonSerialized]public static float tiempoFadeANegro;
	[System.NonSerialized]public static bool tipoFadeANegro = false;
	
	// The 1×1 textures TexturaColor recolours, and how many are in use since OnGUI last began.
	private static System.Collections.Generic.List<Texture2D> texturasColor = new System.Collections.Generic.List<Texture2D>();
	/// <summary>
	/// Reset to zero at the top of every OnGUI call, so the pool only grows to the largest number
	/// of overlays drawn in one call.
	/// </summary>
	private static int usadasColor = 0;
	//********************************************************//
	
	[System.NonSerialized]public static float anguloFlecha = 0;
	
	private Control_Chilpilla_Estado estadoChilpilla;
	
	/// <summary>
	/// Pixels the top and bottom HUD elements move off screen when posBarra reaches 1.
	/// </summary>
	private float deltaY = 140;
	/// <summary>
	/// Overwritten in Start with the panels' scene x, which is their fully shown position.
	/// </summary>
	private float posXMensaje = 0.5f;
	private float posXDialogo = 0.5f;
	
	//Menu General
		[System.NonSerialized]public static bool ActivaMenuEscena = false;
		/// <summary>
		/// True while the menu panel is sliding back out after closing; cleared when it arrives.
		/// </summary>
		private bool DesactivaMenuEscena = false;
		/// <summary>
		/// x position of MenuEscena when fully shown.
		/// </summary>
		private float Lugar_Menu;
		private bool SwMovimiento = false;
		/// <summary>
		/// Selected entry in the main menu (0 to 2) and in the quit confirmation (0 or 1).
		/// </summary>
		private int LugarMenuGeneral;
		private int LugarMenuSalir;
		/// <summary>
		/// True while the quit confirmation is shown; up and down are then ignored, and left and
		/// right move between its two entries.
		/// </summary>
		private bool swMenuEscena = false;
	//---
	
	private float TiempoEsperaMov;
	
	/// <summary>
	/// Real-time clock for the menu. Time.timeScale is 0 while paused, so Time.deltaTime would not
	/// advance the animation or the repeat delay.
	/// </summary>
	private float LastRealTime = 0.0f;
	private float RealDeltaTime = 0.0f;
	
	/// <summary>
	/// When set, OnGUI stops after the full-screen overlays and draws no HUD.
	/// </summary>
	[System.NonSerialized]public static bool swEje;
	
    public virtual void Start()
    {
    	// These fields are static, so they keep their values across scene loads unless reset here.
    	estadoDialogo = true;
    	swDialogo = false;
    	tiempoDialogo = 0;
    	deltaDialogo = 0;
    	swBarra = false;
    	posBarra = 0;
    	estadoMensaje = true;
    	swMensaje = false;
    	tiempoMensaje = 0;
    	tiempoDestelloANegro = 0;
    	tiempoFadeANegro = 0;
    	tiempoDestello = 0;
    	tipoDestelloANegro = false;
    	tipoFadeANegro = false;
    	
		largoPoderes = textoPoderes.Length;
    	
    	posXMensaje = objFondoMensaje.position.x;
    	posXDialogo = objFondoDialogo.position.x;
    	
    	//Menu General
			Lugar_Menu = MenuEscena.position.x;
			Vector3 posMenu = MenuEscena.position;
			posMenu.x = (MenuEscena.position.x - 0.5f);
			MenuEscena.position = posMenu;
		//--
		
    	estadoChilpilla = miPersonaje.GetComponent("Control_Chilpilla_Estado") as Control_Chilpilla_Estado;
    }

    // Update is called once per frame
    public virtual void Update()
    {
    	
    	// Fire3 replays the power pulse, but only while the scene reports it is playable.
    	if(Administrador_Escena.EsJugable()){
    		if(Input.GetButtonDown("Fire3")){
    			efectoPoder(true);
    		}
    	}
    	
    	float delta = 0;
    	
    	// Opening the menu is refused while the inventory is shown; in any other case the press
    	// goes to the closing branch.
    	if(Input.GetButtonDown("Start")){
		    //Menu General
				if(!ActivaMenuEscena && !Control_Inventario.swMuestra){
					FondoCompleto.active = true;
					delta = 0;
					swMenuEscena = false;
					bloqueoDialogo = true;
					LugarMenuGeneral = 0;
					// Pauses game time. LastRealTime is reset so the first real-time delta
					// measured while paused is near zero.
					Time.timeScale = 0.0f;
					LastRealTime = Time.realtimeSinceStartup;
					ActivaMenuEscena = true;
				}else{
					FondoCompleto.active = false;
					delta = 0;
					ActivaMenuEscena = false;
					Time.timeScale = 1.0f;
					DesactivaMenuEscena = true;
				}
			//---
    	}
    	
    	// Picks the control hint only when nothing else covers the screen; otherwise the later
    	// block hides all three.
    	if(!ActivaMenuEscena && !Control_Video_Por_Cinematica.isPlaying && !Control_Inventario.swMuestra && !(posBarra > 0)){
    		// Any reported joystick name counts as a connected joystick; otherwise the Mac image
    		// is used on macOS players and the keyboard image elsewhere.
    		if((Input.GetJoystickNames().Length >= 1)){
    			interfazControlJoy.gameObject.SetActive(true);
    			interfazControlKey.gameObject.SetActive(false);
    			interfazControlMac.gameObject.SetActive(false);
    		}else{
    			interfazControlJoy.gameObject.SetActive(false);
    			if(Application.platform == RuntimePlatform.OSXPlayer){
    				interfazControlKey.gameObject.SetActive(false);
    				interfazControlMac.gameObject.SetActive(true);
    			}else{
    				interfazControlMac.gameObject.SetActive(false);
    				interfazControlKey.gameObject.SetActive(true);
    			}
    		}
    	}
    	
    	//Menu General
    		 if(ActivaMenuEscena == true){
		    	int j = 0;
				
				// Real seconds since the previous Update, used in place of deltaTime while paused.
				RealDeltaTime = Time.realtimeSinceStartup - LastRealTime;
				LastRealTime = Time.realtimeSinceStartup;
				
		    	MenuMedalla.active = true;
		    	MenuFondo.active = true;
		    	guiResumenInventario.gameObject.SetActive(false);
		    	interfazControlJoy.gameObject.SetActive(false);
		    	interfazControlKey.gameObject.SetActive(false);
		    	interfazControlMac.gameObject.SetActive(false);
				j = 0;
		    	while(j <= (listaMenu.Length - 1)){
		    		listaMenu[j].Menu.active = true;
		    		j++;
		    	}
		    	
				// Input is read only once the panel has arrived. The distance includes y and z, so
				// MenuEscena must sit at y 0.5 and z 0 or this never settles.
				delta = Vector3.Distance(MenuEscena.position,new Vector3(Lugar_Menu, 0.5f, 0));
				if(delta <= 0.001f){
		    		//Menu Sin Salir
				    	int i1 = 0;
				    	int MovMenuV = 0;
				    	int MovMenuH = 0;
				    	// The cast truncates, so an analog axis only counts at full deflection
				    	// (for example 0.9 becomes 0), and the values seen are -1, 0 or 1.
				    	MovMenuV = (int)Input.GetAxisRaw("Vertical");
				    	MovMenuH = (int)Input.GetAxisRaw("Horizontal");
				    	
				    	// Repeat delay: after each move the selection is locked for 0.2 real
				    	// seconds.
				    	TiempoEsperaMov -= RealDeltaTime;
				    	
				    	// Up moves the selection toward 0 and wraps from 0 to 2, which assumes
				    	// three main entries.
				    	if((MovMenuV > 0.1f) && (TiempoEsperaMov < 0)){
				    		if(!swMenuEscena){
					    		TiempoEsperaMov = 0.2f;
					    		if(LugarMenuGeneral == 0){
					    			audioMenu.Play();
					    			LugarMenuGeneral = 2;
					    		}else{
					    			audioMenu.Play();
					    			LugarMenuGeneral -= 1;
					    		}
				    		}
				    	}else if((MovMenuV < -0.1f) && (TiempoEsperaMov < 0)){
				    		// Down wraps from 2 back to 0.
				    		if(!swMenuEscena){
					    		TiempoEsperaMov = 0.2f;
					    		if(LugarMenuGeneral == 2){
					    			audioMenu.Play();
					    			LugarMenuGeneral = 0;
					    		}else{
					    			audioMenu.Play();
					    			LugarMenuGeneral += 1;
					    		}
				    		}
				    	}else if((MovMenuH > 0.1f) && (TiempoEsperaMov < 0)){
				    		// With only two confirmation entries, right and left both flip between
				    		// 0 and 1.
				    		if(swMenuEscena == true){
					    		TiempoEsperaMov = 0.2f;
					    		if(LugarMenuSalir == 0){
					    			audioMenu.Play();
					    			LugarMenuSalir = 1;
					    		}else{
					    			audioMenu.Play();
					    			LugarMenuSalir -= 1;
					    		}
				    		}
				    	}else if((MovMenuH < -0.1f) && (TiempoEsperaMov < 0) && swMenuEscena == true){
				    		TiempoEsperaMov = 0.2f;
				    		if(LugarMenuSalir == 1){
				    			audioMenu.Play();
				    			LugarMenuSalir = 0;
				    		}else{
				    			audioMenu.Play();
				    			LugarMenuSalir += 1;
				    		}
				    	}
				    	
				    	// Exactly one entry of the active list shows its MenuSelect object, and
				    	// the rest show their plain Menu object.
				    	if(!swMenuEscena){
					    	i1 = 0;
					    	while(i1 <= (listaMenu.Length - 1)){
					    		if(LugarMenuGeneral == i1){
					    			listaMenu[i1].MenuSelect.active = true;
					    			listaMenu[i1].Menu.active = false;
					    		}else{
					    			listaMenu[i1].Menu.active = true;
					    			listaMenu[i1].MenuSelect.active = false;
					    		}
					    		i1++;
					    	}
					    }else{
					    	i1 = 0;
					    	while(i1 <= (listaMenuSalir.Length - 1)){
					    		if(LugarMenuSalir == i1){
					    			listaMenuSalir[i1].MenuSelect.active = true;
					    			listaMenuSalir[i1].Menu.active = false;
					    		}else{
					    			listaMenuSalir[i1].Menu.active = true;
					    			listaMenuSalir[i1].MenuSelect.active = false;
					    		}
					    		i1++;
					    	}
					    }
				    	
				    	if(Input.GetButtonDown("Jump"))
				    	{
				    		if(!swMenuEscena){
						    	switch(LugarMenuGeneral){
						    		// Resume: the same steps as pressing Start while the menu is
						    		// open.
						    		case 0:
						    			FondoCompleto.active = false;
										delta = 0;
										ActivaMenuEscena = false;
										Time.timeScale = 1.0f;
										DesactivaMenuEscena = true;
						    		break;
						    		case 1:
										// timeScale is global and outlives the scene, so it is
										// restored before loading scene index 0.
										Time.timeScale = 1.0f;
						    			ActivaMenuEscena = false;
						    			Application.LoadLevel(0);
						    		break;
						    		case 2:
										// Opens the confirmation with entry 0 preselected, which
										// means a second Jump right away quits.
										swMenuEscena = true;
										
										MenuFondoSalir.active = true;
										
										LugarMenuSalir = 0;
								    	i1 = 0;
								    	while(i1 <= (listaMenuSalir.Length - 1)){
								    		listaMenuSalir[i1].Menu.active = true;
								    		i1++;
								    	}
						    		break;
						    	}
					    	}else{
						    	switch(LugarMenuSalir){
									case 0:
										Application.Quit();
									break;
									
									default:
										// Cancel hides every confirmation object and returns
										// control to the main entries.
										swMenuEscena = false;
								    	i1 = 0;
								    	while(i1 <= (listaMenuSalir.Length - 1)){
								    		listaMenuSalir[i1].MenuSelect.active = false;
								    		listaMenuSalir[i1].Menu.active = false;
								    		i1++;
								    	}
								    	
										MenuFondoSalir.active = false;
									break;
								}
					    	}
				    	}
		    	}else{
		    		// Exponential ease: each frame covers RealDeltaTime*5 of the gap, about 8% at
		    		// 60 frames per second, so it only gets close and relies on the 0.001
		    		// threshold.
		    		float novo_lugar = Mathf.Lerp(MenuEscena.position.x, Lugar_Menu, RealDeltaTime*5);
		    	    Vector3 v = MenuEscena.position;
				    v.x = novo_lugar;
				    MenuEscena.position = v;
		    	}
			}
			//---
			
  		//Menu General	
  			delta = Vector3.Distance(MenuEscena.position,new Vector3(Lugar_Menu-0.5f, 0.5f, 0));
  			if(DesactivaMenuEscena == true){
				// Within 0.1 the panel snaps to the hidden spot and the menu objects are cleared,
				// since the ease alone would only approach it.
				if(delta <= 0.1f){
			    	int i0 = 0;
			    	while(i0 <= (listaMenu.Length - 1)){
			    		listaMenu[i0].MenuSelect.active = false;
			    		i0++;
			    	}
			    	
			    	i0 = 0;
			    	while(i0 <= (listaMenuSalir.Length - 1)){
			    		listaMenuSalir[i0].MenuSelect.active = false;
			    		listaMenuSalir[i0].Menu.active = false;
			    		i0++;
			    	}
			    	
			    	MenuFondoSalir.active = false;
			    	guiResumenInventario.gameObject.SetActive(true);
			    	
					Vector3 posMenu = MenuEscena.position;
					posMenu.x = (Lugar_Menu-0.5f);
					MenuEscena.position = posMenu;
					DesactivaMenuEscena = false;
					bloqueoDialogo = false;
				}else{
		    		// Time.timeScale is already back to 1 here, so scaled deltaTime drives the
		    		// slide-out.
		    		float novo_lugar = Mathf.Lerp(MenuEscena.position.x, (Lugar_Menu-0.5f), Time.deltaTime*5);
		    	    Vector3 v = MenuEscena.position;
				    v.x = novo_lugar;
				    MenuEscena.position = v;
		    	}
  			}
  		//---
    	
		
		if(!(tiempoDamage <= 0)) tiempoDamage = tiempoDamage - Time.deltaTime;
		if(!(tiempoDestello <= 0)) tiempoDestello = tiempoDestello - Time.deltaTime;
		if(!(tiempoDestelloANegro <= 0)) tiempoDestelloANegro = tiempoDestelloANegro - Time.deltaTime;
		if(!(tiempoFadeANegro <= 0)){
			tiempoFadeANegro = tiempoFadeANegro - Time.deltaTime;
			Debug.Log("Fade A Muerto");
		}
		
		// Hides the inventory summary and control hints while a cinematic, the inventory or the
		// cinematic bars are showing.
		if(Control_Video_Por_Cinematica.isPlaying || Control_Inventario.swMuestra || posBarra > 0){
			guiResumenInventario.gameObject.SetActive(false);
			interfazControlJoy.gameObject.SetActive(false);
			interfazControlKey.gameObject.SetActive(false);
			interfazControlMac.gameObject.SetActive(false);
		}else{
			guiResumenInventario.gameObject.SetActive(true);
		}

		// During a cinematic, the dialog, message, bar and power-name logic below is skipped, so
		// their timers pause.
		if(Control_Video_Por_Cinematica.isPlaying) return;
		
		//****************************************************************************************//
		if(!(tiempoDialogo <= 0)) tiempoDialogo = tiempoDialogo - Time.deltaTime;
		if(!(tiempoDialogo <= 0)){swDialogo = true;}else{swDialogo = false;}
		// The ease rate is 10 per second, about 16% of the remaining gap each frame at 60 frames
		// per second.
		if(swDialogo){deltaDialogo = Mathf.Lerp(deltaDialogo, 1, Time.deltaTime*10);}else{deltaDialogo = Mathf.Lerp(deltaDialogo, 0, Time.deltaTime*10);}
		if(!(deltaDialogo <= 0.1f) && estadoDialogo){
			if(Input.GetButton("Jump")){if(permiteSalirDialogo){tiempoDialogo = 0;}}
			// The text is laid out and the parts activated only on the first frame the panel
			// appears; while it stays up, its contents are not rebuilt.
			if(!objFondoDialogo.gameObject.activeInHierarchy){
				if(imagenDialogoContenido1){
					FormateaTexto(objTextoDialogo, textoDialogoContenido, anchoDialogo);
					objImagenDialogo.texture = imagenDialogoContenido1;
					objTextoDialogo.gameObject.SetActive(true);
					objImagenDialogo.gameObject.SetActive(true);
				}else{
					FormateaTexto(objTextoDialogo, textoDialogoContenido, anchoDialogo);
					objTextoDialogo.gameObject.SetActive(true);
				}
				if(permiteSalirDialogo){
					objPermiteDialogo.gameObject.SetActive(true);
				}
				
				objFondoDialogo.gameObject.SetActive(true);
			}
			
			// Slides in from the left: deltaDialogo 0 puts it 0.6 units left of its home x, and
			// 0.5 puts it 0.3 units left.
			float delta_x = posXDialogo - (0.6f) * (1 - deltaDialogo);
    	    Vector3 v = objFondoDialogo.position;
		    v.x = delta_x;
		    objFondoDialogo.position = v;
		}
		else{
			objFondoDialogo.gameObject.SetActive(false);
			objTextoDialogo.gameObject.SetActive(false);
			objImagenDialogo.gameObject.SetActive(false);
			objPermiteDialogo.gameObject.SetActive(false);
			// bloqueoDialogo stays set while the pause menu is open, since opening the menu also
			// sets it.
			if(!ActivaMenuEscena){
				bloqueoDialogo = false;
			}
		}
		
		//*****************************************************************************************//
		if(!(tiempoMensaje <= 0)) tiempoMensaje = tiempoMensaje - Time.deltaTime;
		if(!(tiempoMensaje <= 0)){swMensaje = true;}else{swMensaje = false;}
		if(swMensaje){deltaMensaje = Mathf.Lerp(deltaMensaje, 1, Time.deltaTime*10);}else{deltaMensaje = Mathf.Lerp(deltaMensaje, 0, Time.deltaTime*10);}
		if(!(deltaMensaje <= 0.1f) && estadoMensaje){
			if(!objFondoMensaje.gameObject.activeInHierarchy){
				if(imagenMensajeContenido1){
					FormateaTexto(objTextoMensajeImagen, textoMensajeContenido, anchoMensajeImagen);
					objImagenMensaje.texture = imagenMensajeContenido1;
					objTextoMensajeImagen.gameObject.SetActive(true);
					objImagenMensaje.gameObject.SetActive(true);
				}else{
					FormateaTexto(objTextoMensajeSolo, textoMensajeContenido, anchoMensajeSolo);
					objTextoMensajeSolo.gameObject.SetActive(true);
				}
				
				objFondoMensaje.gameObject.SetActive(true);
			}
			
			// The message slides in from the right, starting 0.5 units past its home x.
			float delta_x = posXMensaje + (0.5f) * (1 - deltaMensaje);
    	    Vector3 v = objFondoMensaje.position;
		    v.x = delta_x;
		    objFondoMensaje.position = v;
		}
		else{
			objFondoMensaje.gameObject.SetActive(false);
			objTextoMensajeSolo.gameObject.SetActive(false);
			objTextoMensajeImagen.gameObject.SetActive(false);
			objImagenMensaje.gameObject.SetActive(false);


		}
		//*****************************************************************************************//
		
		if(swBarra == true){
			posBarra = posBarra + Time.deltaTime;
			if(posBarra > 1){posBarra = 1;}
		}else{
			posBarra = posBarra - Time.deltaTime;
			if(posBarra < 0){posBarra = 0;}
		}
		
		// The name background appears only when a power is selected and neither the bars nor a
		// dialog are up; it is hidden again when poderActual returns to 0.
		if(textoPoderes.Length > 0 && estadoChilpilla.poderActual > 0 && !swBarra && !swDialogo && !objFondoNombrePoder.gameObject.activeInHierarchy){
			objFondoNombrePoder.gameObject.SetActive(true);
		}else if(estadoChilpilla.poderActual == 0 && objFondoNombrePoder.gameObject.activeInHierarchy){
			objFondoNombrePoder.gameObject.SetActive(false);
		}
		// textoPoderes needs an entry for every value poderActual can take, starting at 0.
		objNombrePoder.text = textoPoderes[estadoChilpilla.poderActual];
		
		// Shows which key opens the inventory, following the same joystick test as the control
		// hints.
		if((Input.GetJoystickNames().Length >= 1)) //Si tengo un joystick conectado lo uso sino uso el teclado
			txtBotonInventario.text = "B";
		else
			txtBotonInventario.text = "Z";
			
		// A list that does not exist yet is shown as a count of 0.
		if(Control_Inventario.listaObjetos != null)
			txtCantidadInv.text = Control_Inventario.listaObjetos.Count+"";
        else
            txtCantidadInv.text = "0";

		if(Control_Inventario.listaObjetos != null)
			txtCantidadInv.text = Control_Inventario.listaObjetos.Count+"";
        else
            txtCantidadInv.text = "0";

		if(Control_Inventario.listaObjetosHabilidades != null)
			txtCantidadHab.text = Control_Inventario.listaObjetosHabilidades.Count+"";
        else
            txtCantidadHab.text = "0";

		if(Control_Inventario.listaObjetosConocimiento != null)
			txtCantidadCon.text = Control_Inventario.listaObjetosConocimiento.Count+"";
        else
            txtCantidadCon.text = "0";
    
    }

	/// <summary>
	/// Greedy word wrap based on the width the GUIText actually renders at. Words are added one at
	/// a time, and when the rendered width exceeds ancho, the last word is moved onto a new line.
	/// texto must not be null, since Split is called on it.
	/// </summary>
	public static void FormateaTexto(GUIText objeto, String texto, int ancho)
	{
		String[] aTexto = null;
	    String texto_temp = String.Empty;
	    int ancho_temp;
	    
		// Splits on single spaces only, so runs of spaces give empty words, which are still joined
		// with a space.
		aTexto = texto.Split(' ');
		objeto.text = String.Empty;
	    for (int i = 0; i < aTexto.Length; i++){
	        String sTexto = aTexto[i].Trim();
	        if (i == 0)
	            texto_temp = sTexto;
	        else
	            texto_temp = texto_temp + " " + sTexto;
	        objeto.text = texto_temp;
	        
	        // GetScreenRect measures the widest line, and only the last line grows, so this test
	        // effectively checks that line.
	        ancho_temp = (int)objeto.GetScreenRect().width;
	        	
	        if (ancho_temp > ancho)
	        {
	            // Cuts the word but keeps the joining space, so each broken line ends with a
	            // space. If the very first word is too wide, the text begins with a line break.
	            texto_temp = texto_temp.Substring(0, texto_temp.Length - sTexto.Length);
	            texto_temp = texto_temp + "\n" + sTexto;
	            objeto.text = texto_temp;
	        }
	    }
	}
	
	/// <summary>
	/// Number of entries in textoPoderes, cached in Start.
	/// </summary>
	public static int LargoPoderes()
	{
		return largoPoderes;
	}
	
	/// <summary>
	/// Recolours the next unused 1×1 texture, made the first time it is needed; each OnGUI of
	/// Gui_General starts again from the first. GUI.DrawTexture stretches it over the whole rect.
	/// </summary>
	public static Texture2D TexturaColor(Color coloT, float alfa)
	{
		// Pool grows by one only when every texture is in use. Example: a flash plus damage in one
		// call uses two, and later calls reuse those two.
		if(usadasColor == texturasColor.Count) texturasColor.Add(new Texture2D(1, 1));
		Texture2D textura = texturasColor[usadasColor++];
		Color colorT = coloT;
		colorT.a = alfa;
		int i;
		int j;
	
		// The texture is 1×1, so this sets a single pixel.
		for(i = 0; i < textura.height; i++){
			for(j = 0; j < textura.width; j++){
				textura.SetPixel(i, j, colorT);
			}
		}
		// Apply uploads the pixel to the GPU; without it the old colour would be drawn.
		textura.Apply();
		return textura;
	}
    public virtual void OnGUI()
    {
    	Rect fondo = new Rect();
    	Rect posImagen = new Rect();
    	float fat = 0;
    	// OnGUI can run several times per frame, and each run starts reusing the colour pool from
    	// the first texture.
    	usadasColor = 0;
    	
    	//****************************************************************************//
    	//Parte de Damage y Destellos
    	//*********************************************************//
    		if(!(tiempoDestello <= 0))
    			GUI.DrawTexture(new Rect(-10, -10, Screen.width + 10, Screen.height + 10), TexturaColor(colorDestello, (tiempoDestello / muestraTiempoDestello)));
    	//*********************************************************//
    	
    	//*********************************************************//
    		if(tiempoDestelloANegro > 0 || tipoDestelloANegro == true){
    			if(!(tiempoDestelloANegro <= (muestraTiempoDestelloANegro*0.5f)))
	    			GUI.DrawTexture(new Rect(-10, -10, Screen.width + 10, Screen.height + 10), TexturaColor(colorDestello, ((muestraTiempoDestelloANegro - tiempoDestelloANegro)/(muestraTiempoDestelloANegro*0.5f))));
	    		else{
	    			GUI.DrawTexture(new Rect(-10, -10, Screen.width + 10, Screen.height + 10), TexturaColor(Color.black, 1));
	    			GUI.DrawTexture(new Rect(-10, -10, Screen.width + 10, Screen.height + 10), TexturaColor(colorDestello, (tiempoDestelloANegro/(muestraTiempoDestelloANegro*0.5f))));
	    		}
    		}
    		
    	//*********************************************************//
    		if(tiempoFadeANegro > 0 || tipoFadeANegro == true){
    			// Fades to black over the first half and back over the second. With T = 2, both t
    			// = 1.5 and t = 0.5 give alpha 0.5. With indefinido it stays black after the first half.
    			if(!(tiempoFadeANegro <= (muestraTiempoFadeANegro*0.5f))){
	    			GUI.DrawTexture(new Rect(-10, -10, Screen.width + 10, Screen.height + 10), TexturaColor(Color.black, ((muestraTiempoFadeANegro - tiempoFadeANegro)/(muestraTiempoFadeANegro*0.5f))));
	    		}else{
	    			GUI.DrawTexture(new Rect(-10, -10, Screen.width + 10, Screen.height + 10), TexturaColor(Color.black, tipoFadeANegro ? 1 : (tiempoFadeANegro)/(muestraTiempoFadeANegro*0.5f)));
	    		}
    		}
    	//*********************************************************//
    	
    	if(swEje){
    		return;
    	}
    	
		if(Control_Video_Por_Cinematica.isPlaying) return;
		if(Control_Inventario.swMuestra) return;
		//****************************************************************************//
		//Parte de arriba
		//*********************************************************//
		if(imagenProducido && imagenVersion){
			fondo.height = imagenProducido.height;
			fondo.width = imagenProducido.width;
			fondo.x = 10;
			fondo.y = 15 - (deltaY * posBarra);
			GUI.DrawTexture(fondo, imagenProducido);
			
			fondo.height = imagenVersion.height;
			fondo.width = imagenVersion.width;
			fondo.x = Screen.width - (imagenVersion.width + 10);
			fondo.y = 15 - (deltaY * posBarra);
			GUI.DrawTexture(fondo, imagenVersion);
		}
		//*********************************************************//
		
		//*********************************************************//
		if(imagenBasePoderes){
	    	fondo.height = imagenBasePoderes.height;
	    	fondo.width = imagenBasePoderes.width;
	    	fondo.x = Screen.width/2 - (imagenBasePoderes.width / 2) - 21;
	    	fondo.y = Screen.height - imagenBasePoderes.height + (deltaY * posBarra);
	    	GUI.DrawTexture(fondo,imagenBasePoderes);
		}
		
		//**Poder1*****************************************************************
		if(estadoChilpilla.estadoSaltoMagico && poder1Visible && poder1Activo){
			if(estadoChilpilla.poderActual == 1){	
	    	fondo.height = poder1Activo.height;
	    	fondo.width = poder1Activo.width;
	    		fondo.x = Screen.width/2 - (poder1Activo.width / 2) - 134;
	    		fondo.y = Screen.height - poder1Activo.height + (deltaY * posBarra);
	    		GUI.DrawTexture(fondo,poder1Activo);
	    	}else{
		    	fondo.height = poder1Visible.height;
		    	fondo.width = poder1Visible.width;
	    		fondo.x = Screen.width/2 - (poder1Visible.width/2) - 134;
		    	fondo.y = Screen.height - poder1Visible.height + (deltaY * posBarra);
		    	GUI.DrawTexture(fondo,poder1Visible);
	    	}
    	}
		
		//**Poder2*****************************************************************
    	if(estadoChilpilla.estadoMiraPoder && poder2Visible && poder2Activo){
    		if(estadoChilpilla.poderActual == 2){
		    	fondo.height = poder2Activo.height;
		    	fondo.width = poder2Activo.width;
	    		fondo.x = Screen.width/2 - (poder2Activo.width / 2) - 79;
	    		fondo.y = Screen.height - poder2Activo.height + (deltaY * posBarra);
	    		GUI.DrawTexture(fondo,poder2Activo);
	    	}else{
		    	fondo.height = poder2Visible.height;
		    	fondo.width = poder2Visible.width;
	    		fondo.x = Screen.width/2 - (poder2Visible.width/2) - 79;
		    	fondo.y = Screen.height - poder2Visible.height + (deltaY * posBarra);
		    	GUI.DrawTexture(fondo,poder2Visible);
	    	}
    	}
    	
    	//**Poder3*****************************************************************
    	if(estadoChilpilla.estadoLevitar && poder3Visible && poder3Activo){
    		if(estadoChilpilla.poderActual == 3){
		    	fondo.height = poder3Activo.height;
		    	fondo.width = poder3Activo.width;
	    		fondo.x = Screen.width/2 - (poder3Activo.width / 2) + 31;
	    		fondo.y = Screen.height - poder3Activo.height + (deltaY * posBarra);
	    		GUI.DrawTexture(fondo,poder3Activo);
    		}else{
		    	fondo.height = poder3Visible.height;
		    	fondo.width = poder3Visible.width;
    			fondo.x = Screen.width/2 - (poder3Visible.width/2) + 31;
 		   		fondo.y = Screen.height - poder3Visible.height + (deltaY * posBarra);
		    	GUI.DrawTexture(fondo, poder3Visible);
    		}
    	}
    	
    	//**Poder4*****************************************************************
    	
    	if(estadoChilpilla.estadoMuralla && poder4Visible && poder4Activo){
    		if(estadoChilpilla.poderActual == 4){
		    	fondo.height = poder4Activo.height;
		    	fondo.width = poder4Activo.width;
	    		fondo.x = Screen.width/2 - (poder4Activo.width / 2) + 85;
	    		fondo.y = Screen.height - poder4Activo.height + (deltaY * posBarra);
	    		GUI.DrawTexture(fondo,poder4Activo);
    		}else{
		    	fondo.height = poder4Visible.height;
		    	fondo.width = poder4Visible.width;
    			fondo.x = Screen.width/2 - (poder4Visible.width/2) + 85;
 		   		fondo.y = Screen.height - poder4Visible.height + (deltaY * posBarra);
		    	GUI.DrawTexture(fondo, poder4Visible);
    		}
    	}
		
		//*********************************************************//
		if(imagenEstadoVidaMagia && imagenEstadoVidaActual && imagenEstadoMagiaActual){
	    	
			fondo.height = imagenEstadoVidaMagia.height;
	    	fondo.width = imagenEstadoVidaMagia.width;
	    	fondo.x = Mathf.Floor(Screen.width / 2) - 207 - Mathf.Floor(imagenEstadoVidaMagia.width / 2);
	    	fondo.y = Mathf.Floor(Screen.height) - imagenEstadoVidaMagia.height + 30 + (deltaY * posBarra);
	    	GUI.DrawTexture(fondo, imagenEstadoVidaMagia);
	    	
	    	fondo.height = imagenEstadoVidaMagia.height;
	    	fondo.width = imagenEstadoVidaMagia.width;
	    	fondo.x = Mathf.Floor(Screen.width / 2) + 170 - Mathf.Floor(imagenEstadoVidaMagia.width / 2);
	    	fondo.y = Mathf.Floor(Screen.height) - imagenEstadoVidaMagia.height + 30 + (deltaY * posBarra);
	    	GUI.DrawTexture(fondo, imagenEstadoVidaMagia);
	    	
	    	fondo.height = imagenEstadoVidaActual.height;
	    	fondo.width = imagenEstadoVidaActual.width;
	    	fondo.x = Mathf.Floor(Screen.width / 2) - 207 - Mathf.Floor(imagenEstadoVidaMagia.width / 2);
	    	float hp = estadoChilpilla.GetVidaActual();
	    	float hpTotal = estadoChilpilla.vidaTotal;
	    	// fat is half the fill height. yMin and yMax then make a rect 2·fat tall, centred on
	    	// the image's middle. With a 100-pixel image and half life, fat = 25, giving a
	    	// 50-pixel band around the centre.
	    	fat = Mathf.Floor(imagenEstadoVidaActual.height * (hp / hpTotal) / 2);
	    	fondo.y = Mathf.Floor(Screen.height) - fat + 30 + (deltaY * posBarra);
			fondo.yMin = Mathf.Floor(Screen.height) - fat + 30 - (imagenEstadoVidaActual.height / 2) + (deltaY * posBarra);
			fondo.yMax = Mathf.Floor(Screen.height) + fat + 30 - (imagenEstadoVidaActual.height / 2) + (deltaY * posBarra);
	    	// ScaleAndCrop keeps the texture's aspect and crops what does not fit, so the fill
	    	// image is clipped rather than squashed.
	    	GUI.DrawTexture (fondo, imagenEstadoVidaActual, ScaleMode.ScaleAndCrop);
	    	
	    	// The magic fill is drawn only when baculoActual is above 0.
	    	if(estadoChilpilla.baculoActual > 0){
		    	fondo.height = imagenEstadoMagiaActual.height;
		    	fondo.width = imagenEstadoMagiaActual.width;
		    	fondo.x = Mathf.Floor(Screen.width / 2) + 170 - Mathf.Floor(imagenEstadoMagiaActual.width / 2);
		    	// The 0.92 factor means a full reserve fills 92% of the image height.
		    	float water = estadoChilpilla.GetPoderActual() * 0.92f;
		    	float waterTotal = estadoChilpilla.poderTotal;
		    	fat = Mathf.Floor(imagenEstadoMagiaActual.height * (water / waterTotal) / 2);
		    	fondo.y = Mathf.Floor(Screen.height) - fat + 30 + (deltaY * posBarra);
				fondo.yMin = Mathf.Floor(Screen.height) - fat + 30 - (imagenEstadoMagiaActual.height / 2) + (deltaY * posBarra);
				fondo.yMax = Mathf.Floor(Screen.height) + fat + 30 - (imagenEstadoMagiaActual.height / 2) + (deltaY * posBarra);
		    	GUI.DrawTexture (fondo, imagenEstadoMagiaActual, ScaleMode.ScaleAndCrop);
			}
		}
	
		// Drawn after the fills, so it covers them.
		if(imagenBaseVidaMagia){
	    	fondo.height = imagenBaseVidaMagia.height;
	    	fondo.width = imagenBaseVidaMagia.width;
	    	fondo.x = Screen.width/2 - (imagenBaseVidaMagia.width / 2);
	    	fondo.y = Screen.height - imagenBaseVidaMagia.height + (deltaY * posBarra);
	    	GUI.DrawTexture(fondo,imagenBaseVidaMagia);
		}
		
		//******************************************************************
		//Flecha
		fondo.height = imagenFlecha.height;
    	fondo.width = imagenFlecha.width;
    	fondo.x = Screen.width/2 - (imagenFlecha.width / 2) - 25;
    	fondo.y = Screen.height - imagenFlecha.height + (deltaY * posBarra);
		// RotateAroundPivot changes GUI.matrix for every later draw. The opposite rotation
		// afterward restores it, so later elements are not turned.
		GUIUtility.RotateAroundPivot(anguloFlecha, new Vector2(fondo.x + imagenFlecha.width / 2, fondo.y + imagenFlecha.height / 2));
    	GUI.DrawTexture(fondo,imagenFlecha);
		GUIUtility.RotateAroundPivot(-anguloFlecha, new Vector2(fondo.x + imagenFlecha.width / 2, fondo.y + imagenFlecha.height / 2));
    	//******************************************************************
    	
    	if(!(posBarra <= 0)){
    		// The top bar grows down from the top edge and the bottom bar grows up from the bottom
    		// edge, each fat pixels tall.
    		fat = posBarra * factorBarra * Screen.height;
    		GUI.DrawTexture(new Rect(-1, -1, Screen.width+1, fat), TexturaColor(colorBarra, 1));
    		GUI.DrawTexture(new Rect(-1, Screen.height - fat, Screen.width+1, fat + 1), TexturaColor(colorBarra, 1));
    	}
    	
    	// Damage tint starts at alpha 0.5 and fades to 0 over its duration.
    	if(!(tiempoDamage <= 0))GUI.DrawTexture(new Rect(-10, -10, Screen.width + 10, Screen.height + 10), TexturaColor(colorDamage, ((tiempoDamage/muestraTiempoDamage)*0.5f) ) );
    	
    	//*********************************************************//
    	
    	//Menu General...
    		if(ActivaMenuEscena == true){
    			// Drawn last among the HUD, so the menu backdrop covers everything above.
    			GUI.DrawTexture(new Rect(-10, -10, Screen.width + 10, Screen.height + 10), FondoMenuInferior);
    		}
    	//
    	
    	//Efecto de Poderes...
    		if(mostrarEfectoBrujula && posBarra == 0){
	    		fatorMostrarEfecto = fatorMostrarEfecto + 1;
	    		
	    		if(fatorMostrarEfecto <= tiempoDuracionBrujula){
		    		efecto.x = Screen.width/2 - 45 - 25;
		    		efecto.y = Screen.height - 70 + (deltaY * posBarra);
		    		if(fatorMostrarEfecto % factorMod == 0){
			    		efecto.height = 99;
			    		efecto.width = 101;
		    			efecto.x = Screen.width/2 - 50 - 25;
		    			efecto.y = Screen.height - 80 + (deltaY * posBarra);
		    		}else{
			    		efecto.height = 89;
			    		efecto.width = 91;
		    			efecto.x = Screen.width/2 - 45 - 25;
		    			efecto.y = Screen.height - 70 + (deltaY * posBarra);
		    		}
		    		GUI.DrawTexture(efecto , efectoBrujula);
		    	}else{
		    		// Once the counter passes tiempoDuracionBrujula, the effect switches itself
		    		// off.
		    		mostrarEfectoBrujula = false;
		    	}
		    }
		    
		    // When both effects are active, they add to the same counter, so each call advances it
		    // twice.
		    if(mostrarEfectoPoder && estadoChilpilla.poderActual != 0){
	    		fatorMostrarEfecto = fatorMostrarEfecto + 1;
	    		
	    		if(fatorMostrarEfecto <= tiempoDuracionBrujula){
		    		efecto.x = Screen.width/2 - 45 - 25;
		    		efecto.y = Screen.height - 70 + (deltaY * posBarra);
		    		if(fatorMostrarEfecto % factorMod == 0){
			    		efecto.height = 62;
			    		efecto.width = 67;
			    		if(estadoChilpilla.poderActual == 1) efecto.x = Screen.width/2 - 33 - 134;
			    		if(estadoChilpilla.poderActual == 2) efecto.x = Screen.width/2 - 33 - 79;
			    		if(estadoChilpilla.poderActual == 3) efecto.x = Screen.width/2 - 33 + 31;
			    		if(estadoChilpilla.poderActual == 4) efecto.x = Screen.width/2 - 33 + 85;
		    			efecto.y = Screen.height - 52 + (deltaY * posBarra);
		    		}else{
			    		efecto.height = 52;
			    		efecto.width = 57;
			    		if(estadoChilpilla.poderActual == 1) efecto.x = Screen.width/2 - 28 - 134;
			    		if(estadoChilpilla.poderActual == 2) efecto.x = Screen.width/2 - 28 - 79;
			    		if(estadoChilpilla.poderActual == 3) efecto.x = Screen.width/2 - 28 + 31;
			    		if(estadoChilpilla.poderActual == 4) efecto.x = Screen.width/2 - 28 + 85;
		    			efecto.y = Screen.height - 52 + (deltaY * posBarra);
		    		}
		    		GUI.DrawTexture(efecto, efectoCuadrado, ScaleMode.ScaleAndCrop, true, 0.1f);
		    	}else{
		    		mostrarEfectoPoder = false;
		    	}
		    }
		//
    }
    
    /// <summary>
    /// Starts or stops the compass pulse and restarts the shared counter. The rect values set here
    /// are replaced before the next draw.
    /// </summary>
    public static void efectoFlecha(bool mostrar){
    	mostrarEfectoBrujula = mostrar;
    	fatorMostrarEfecto = 0;
    	efecto.height = 89;
    	efecto.width = 91;
    	efecto.x = 91;
    	efecto.y = 70;
    }
    
    /// <summary>
    /// Starts or stops the pulse around the selected power icon; it is drawn only while poderActual
    /// is not 0.
    /// </summary>
    public static void efectoPoder(bool mostrar){
    	mostrarEfectoPoder = mostrar;
    	fatorMostrarEfecto = 0;
    	efecto.height = 52;
    	efecto.width = 57;
    	efecto.x = 57;
    	efecto.y = 52;
    }

	/// <summary>
	/// Shorter overloads pass true for permiteSalir.
	/// </summary>
	public static void MostrarDialogo(long tiempo, String texto)
	{
		MostrarDialogo(tiempo, texto, true);
	}
	
	public static void MostrarDialogo(long tiempo, String texto, bool permiteSalir)
	{
		// Ignored while a dialog is still visible, including while one slides out, so the first
		// dialog wins. tiempo is in seconds.
		if(!(deltaDialogo <= 0.1f)) return;
		textoDialogoContenido = texto;
		imagenDialogoContenido1 = null;
		imagenDialogoContenido2 = null;
		imagenDialogoContenido3 = null;
		imagenDialogoTamano = 0;
		tiempoDialogo = tiempo;
		permiteSalirDialogo = permiteSalir;
	}
	
	public static void MostrarDialogo(long tiempo, Texture imagen, String texto)
	{
		MostrarDialogo(tiempo, imagen, texto, true);
	}
	
	public static void MostrarDialogo(long tiempo, Texture imagen, String texto, bool permiteSalir)
	{
		if(!(deltaDialogo <= 0.1f)) return;
		textoDialogoContenido = texto;
		imagenDialogoContenido1 = imagen;
		imagenDialogoContenido2 = null;
		imagenDialogoContenido3 = null;
		imagenDialogoTamano = 0;
		tiempoDialogo = tiempo;
		permiteSalirDialogo = permiteSalir;
	}
	/// <summary>
	/// Only this overload changes bloqueoDialogo; the others leave its value as it was.
	/// </summary>
	public static void MostrarDialogo(long tiempo, Texture imagen, String texto, bool permiteSalir, bool bloqueoPlayer)
	{
		if(!(deltaDialogo <= 0.1f)) return;
		textoDialogoContenido = texto;
		imagenDialogoContenido1 = imagen;
		imagenDialogoContenido2 = null;
		imagenDialogoContenido3 = null;
		imagenDialogoTamano = 0;
		tiempoDialogo = tiempo;
		permiteSalirDialogo = permiteSalir;
		bloqueoDialogo = bloqueoPlayer;
	}
	
	public static void MostrarMensaje(long tiempo, String texto)
	{
		// Same rule as dialogs: a new message is dropped until the current one has eased below
		// 0.1.
		if(!(deltaMensaje <= 0.1f)) return;
		textoMensajeContenido = texto;
		imagenMensajeContenido1 = null;
		imagenMensajeContenido2 = null;
		imagenMensajeContenido3 = null;
		imagenMensajeTamano = 0;
		tiempoMensaje = tiempo;
	}
	
	public static void MostrarMensaje(long tiempo, Texture imagen, String texto)
	{
		if(!(deltaMensaje <= 0.1f)) return;
		textoMensajeContenido = texto;
		imagenMensajeContenido1 = imagen;
		imagenMensajeContenido2 = null;
		imagenMensajeContenido3 = null;
		imagenMensajeTamano = 0;
		tiempoMensaje = tiempo;
	}
	
	/// <summary>
	/// Zeroing the timer starts the slide-out. New dialogs are accepted again once deltaDialogo
	/// drops to 0.1.
	/// </summary>
	public static void OcultarDialogo()
	{
		tiempoDialogo = 0;
	}
	public static void OcultarMensaje()
	{
		tiempoMensaje = 0;
	}
	/// <summary>
	/// Update then moves posBarra toward 1 or 0 at one unit per second.
	/// </summary>
	public static void MostrarBarraCinematica()
	{
		swBarra = true;
	}
	public static void OcultarBarraCinematica()
	{
		swBarra = false;
	}
	
	/// <summary>
	/// A tiempo of zero or less draws nothing, because the timer already counts as finished.
	/// </summary>
	public static void MostrarDamage(float tiempo)
	{
		muestraTiempoDamage = tiempo;
		tiempoDamage = muestraTiempoDamage;
	}
	
	public static void MostrarDestello(float tiempo)
	{
		muestraTiempoDestello = tiempo;
		tiempoDestello = muestraTiempoDestello;
	}
    
    /// <summary>
    /// indefinido keeps the screen black after the sequence ends, until this is called again with
    /// false and the timer runs out.
    /// </summary>
    public static void MostrarDestelloANegro(float tiempo, bool indefinido)
    {
    	tipoDestelloANegro = indefinido;
    	muestraTiempoDestelloANegro = tiempo;
    	tiempoDestelloANegro = muestraTiempoDestelloANegro;
    }
    
    public static void MostrarFadeANegro(float tiempo, bool indefinido)
    {
    	tipoFadeANegro = indefinido;
    	muestraTiempoFadeANegro = tiempo;
    	tiempoFadeANegro = muestraTiempoFadeANegro;
    }
    
    /// <summary>
    /// Reads the static flag, so every instance gives the same answer.
    /// </summary>
    public virtual bool MenuActivo()
    {
    	return ActivaMenuEscena;
    }

}
