/*
 * Runs a scripted challenge with a gnome king as a state machine advanced once per frame through
 * the integer EstadoDesafio: an intro cutscene and dialogue, a themed image, then a video, then
 * rounds where the player raises walls whose perimeter or area must match a random target, then
 * closing cutscenes and two doors. The blocks are checked in ascending order within one call, so a
 * forward jump to a later-checked state can run that state in the same frame, while a jump back
 * (11 to 8, 13 to 5) waits for the next frame. The player's movement, wall and state components,
 * the camera, music and GUI are shared through the inspector references resolved in Start.
 */
using UnityEngine;
using System;

/// <summary>
/// Controla los desafios de chilpilla demostracion
/// </summary>
[Serializable]
[RequireComponent(typeof(Control_Chilpilla_Estado))]
[RequireComponent(typeof(Control_Chilpilla_Muralla))]
[RequireComponent(typeof(Control_Camara_Basico))]
[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(Control_Chilpilla_Movimiento))]
public class Control_Desafio_Muralla_Gnomos : MonoBehaviour {

	public Transform  miPersonaje;
	public Transform  Gnomo;
	public Transform  Guardianes;
	public Transform  posCerrarPuerta;
	public Transform  posCerrarPuertaFinal;
	public int   DistanciaActivacion=10;
	/// <summary>
	/// Current step of the challenge; 0 becomes 1 on the first frame, and 27 is the last state set,
	/// where no block acts any more.
	/// </summary>
	public int  EstadoDesafio = 0;
	public Control_Cinematica cinematicaInicial;
	public Control_Cinematica cinematicaFinal;
	public Control_Cinematica cinematicaGuardianes;
	public Camera CamaraPlayer;
	public Texture2D MiniaturaNomo;
	public string[] Mensaje;

	public string Dialogo1;
	public string Dialogo2;
	public string DialogoFinal1;
	public string DialogoFinal2;
	public string DialogoGuardianes;

	public AudioSource AudioInicio;
	public AudioSource AudioFinal;
	public AudioSource AudioGuardianes;
	public string MensajeCorrecto;
	public string MensajeIncorrecto;

	public Transform GuiFondo;
	public GUIText TextoDesafios ;
	public Control_Puerta ControlPuerta;
	public Control_Puerta_Final ControlPuertaFinal;
	public Transform posInicial;
	public int pistaNormal=0;
	public int pistaDesafio=1;
	public Control_Musica_Ambiente ControlMusica;
	public Transform posFinal;
	public Transform posPergamino;
	public Transform pergamino;
	public Transform huesoGnomo;
	public Transform targetFinal;
	public int numMurallas=6;
	public AudioSource AudioAldea;
	public bool resDesaparecer=false;
	public Control_Mensaje_Desafio Control_Mensaje_Desafio;


	/// <summary>
	/// Index into Mensaje, advanced only on a correct wall, so Mensaje needs at least numMurallas
	/// entries.
	/// </summary>
	int indiceMensaje=0;
	/// <summary>
	/// Last wall count read from the player's wall component; a new wall is only evaluated when
	/// that count moves away from this value.
	/// </summary>
	int MurallaActual=0;

	Control_Chilpilla_Movimiento controlPersonaje=null;
	Control_Chilpilla_Estado estadoChilpilla;
	Control_Camara_Basico ControlCamaraPlayer;
	Control_Chilpilla_Muralla ControlMurallaChilpilla;
	bool Termino_Desafio=false;
	float auxTiempoDialogo=0;
	/// <summary>
	/// Even values ask for a perimeter and odd values for an area; it only advances on a correct
	/// answer, so the question type alternates per solved wall.
	/// </summary>
	int Contador=0;
	int Resultado;
	int Perimetro=0;
	int Area=0;
	int Calculo=0;
	int ladoA=0;
	int ladoB=0;
	string patronTexto;
	int ContadorMurallas=0;
	int MurallaActualAux=0;
	/// <summary>
	/// Resting height of the GUI panel, cached in Start; the panel is raised 0.2 above it and eased
	/// back down.
	/// </summary>
	float alturaGui=0;
	/// <summary>
	/// One countdown reused by states 10, 14, 150 and 22, each reloading it before counting down.
	/// </summary>
	float AuxTiempo=0;
	bool swAcierto=false;
	float AuxTiempoPuerta=0;
	float AuxTiempoEsperaMuro=0;
	Animator animador;
	private bool RespuestaMuralla=false;
	
	public Transform FondoEjeTematico;
	public Transform ImagenEjeTematico;
	public int factorTiempoImagen;
	public float TiempoImagen;
	
	#region Video_desafio
	public Transform Video;	
	#endregion

	/// <summary>
	/// Iniciamos las variables
	/// </summary>
	public void  Start (){

		GuiFondo.gameObject.SetActive(false);
		controlPersonaje = (this.miPersonaje.GetComponent(typeof(Control_Chilpilla_Movimiento))as Control_Chilpilla_Movimiento);
		ControlMurallaChilpilla = (this.miPersonaje.GetComponent(typeof(Control_Chilpilla_Muralla))as Control_Chilpilla_Muralla);
		estadoChilpilla = (this.miPersonaje.GetComponent(typeof(Control_Chilpilla_Estado))as Control_Chilpilla_Estado);
		
		ControlCamaraPlayer = (this.CamaraPlayer.GetComponent(typeof(Control_Camara_Basico))as Control_Camara_Basico);
		// Must be read before any state moves the panel, otherwise the raised position would
		// become the rest height.
		alturaGui=GuiFondo.position.y;
		AudioAldea.Play();
		ImagenEjeTematico.gameObject.SetActive(false);
		TiempoImagen=0;
		#region Video_desafio
		controlVideoDesafio = (Control_Video_Desafio)this.Video.gameObject.GetComponent(typeof(Control_Video_Desafio));
		#endregion
	}
	

	// Update is called once per frame
	public void Update (){
		DesafioMurallaGnomos();

	}
	/// <summary>
	/// Mantiene el Desafio frente al Rey Gnomo
	/// </summary>
	public void DesafioMurallaGnomos (){

		if((EstadoDesafio==0)&&(Termino_Desafio==false))
			EstadoDesafio = 1;


		// Starts the challenge when the player comes within DistanciaActivacion of the gnome; the
		// player is snapped to posInicial so the cutscene framing matches.
		if((EstadoDesafio==1)&&(Vector3.Distance(this.miPersonaje.transform.position,this.Gnomo.transform.position)<DistanciaActivacion)){
			cinematicaInicial.Play();
			miPersonaje.position = posInicial.position;
			miPersonaje.rotation = posInicial.rotation;
			ControlMusica.Play(pistaDesafio);
			Control_Camara.DefineTarjet(null);
			EstadoDesafio = 2;
			estadoChilpilla.estadoMuralla=true;
		}

		if(EstadoDesafio==2){
			Gui_General.MostrarDialogo(9,MiniaturaNomo,Dialogo1,false);
			AudioInicio.PlayDelayed(2);
			// Second intro dialogue appears 10 seconds after the first.
			auxTiempoDialogo=10;
			EstadoDesafio = 3;
		}

		if(EstadoDesafio==3){
			auxTiempoDialogo-=Time.deltaTime;
			if(auxTiempoDialogo<=0){
				Gui_General.MostrarDialogo(7,MiniaturaNomo,Dialogo2,false);
				auxTiempoDialogo=1;
				EstadoDesafio = 101;
			}
		}

		// Needs ImagenEjeTematico assigned; while shown, the player can neither move nor attack.
		if((EstadoDesafio==101)&&(ImagenEjeTematico)&&(cinematicaInicial.IsDone())){
			Gui_General.MostrarDestelloANegro(1,false);
			Gui_General.swEje=true;
			controlPersonaje.bloqueoAtaque=true;
			controlPersonaje.bloqueoMovimiento=true;
			ImagenEjeTematico.gameObject.SetActive(true);
			FondoEjeTematico.gameObject.SetActive(true);
			// With factorTiempoImagen 2 the image stays about 5 seconds (10 / 2); a factor of 0
			// would hold this state indefinitely.
			if(TiempoImagen<10){
				TiempoImagen+=factorTiempoImagen*Time.deltaTime;
			}else{
				TiempoImagen=0;
				ImagenEjeTematico.gameObject.SetActive(false);
				FondoEjeTematico.gameObject.SetActive(false);
				EstadoDesafio = 102;
			}
		}

		if((EstadoDesafio==102)&&(Video)&&(cinematicaInicial.IsDone())){
			// Hands off to the video component and then polls its etapa until it reports 4 before
			// giving back control.
			controlVideoDesafio.etapa=2;
			EstadoDesafio = 103;
		}

		if(EstadoDesafio==103){
			Debug.Log("Etapa = "+controlVideoDesafio.etapa);
			if(controlVideoDesafio.etapa==4){
				Debug.Log("Susseful");
				controlPersonaje.bloqueoAtaque=false;
				controlPersonaje.bloqueoMovimiento=false;
				Gui_General.swEje=false;
				EstadoDesafio = 4;
			}
		}

		if((EstadoDesafio==4)&&(cinematicaInicial.IsDone())){
			this.Control_Mensaje_Desafio.SwPlay=true;
			// Random.Range with ints excludes the upper bound, so each side is 1 to 5.
			ladoA = UnityEngine.Random.Range(1,6);
			ladoB = UnityEngine.Random.Range(1,6);
			EstadoDesafio = 5;
		}

		if(EstadoDesafio==5){
			if(Contador%2==0){
				// Example: ladoA 3, ladoB 4 gives a perimeter target of 14 (an area round would
				// give 12); perimeters span 4 to 20 and areas 1 to 25.
				Calculo = 2*(ladoA+ladoB);
				Debug.Log("Perimetro"+Calculo);
				EstadoDesafio = 6;
			}else if(Contador%2==1){
				Calculo = ladoA*ladoB;
				Debug.Log("Area"+Calculo);
				EstadoDesafio = 7;
			}
		}

		if(EstadoDesafio==6){
			GuiFondo.gameObject.SetActive(true);
			Vector3 posicionGui = GuiFondo.transform.position;
			posicionGui.y = alturaGui+0.2f;
			GuiFondo.transform.position = posicionGui;
			// Every lowercase x in the message is replaced by the target number.
			patronTexto = Mensaje[indiceMensaje].Replace("x",Calculo.ToString());
			Gui_General.FormateaTexto(TextoDesafios,patronTexto,450);
			EstadoDesafio = 8;
		}

		if(EstadoDesafio==7){
			GuiFondo.gameObject.SetActive(true);
			Vector3 posicionGui = GuiFondo.transform.position;
			posicionGui.y = alturaGui+0.2f;
			GuiFondo.transform.position = posicionGui;
			patronTexto = Mensaje[indiceMensaje].Replace("x",Calculo.ToString());
			Gui_General.FormateaTexto(TextoDesafios,patronTexto,450);
			EstadoDesafio = 8;
		}

		if(EstadoDesafio==8){
			Vector3 posicionGui = GuiFondo.transform.position;
			// Eases the panel back toward its rest height while waiting for the player's next
			// wall.
			posicionGui.y = Mathf.Lerp(GuiFondo.transform.position.y,alturaGui,2*Time.deltaTime);
			GuiFondo.transform.position = posicionGui;
			// A wall is only graded once the wall component reports a new count and its power
			// active; its area and perimeter are captured at that moment.
			if((MurallaActual!=ControlMurallaChilpilla.getContadorMuralla())&&(ControlMurallaChilpilla.getActivarPoder())){
				Area = ControlMurallaChilpilla.getAreaActual();
				Perimetro = ControlMurallaChilpilla.getPerimetroActual();
				MurallaActual = ControlMurallaChilpilla.getContadorMuralla();
				AuxTiempo=3;
				EstadoDesafio = 9;
			}
		}

		if(EstadoDesafio==9){
			// Only the measure matching the current round counts: in an area round a matching
			// perimeter is still wrong.
			if((Calculo==Area)&&(Contador%2==1)){
				ContadorMurallas++;
				Contador++;
				indiceMensaje++;
				GuiFondo.gameObject.SetActive(false);
				swAcierto=true;
				resDesaparecer=false;
				Debug.Log("DESACTIVAR DESAPARECER"+resDesaparecer);
			}else if((Calculo==Perimetro)&&(Contador%2==0)){
				ContadorMurallas++;
				Contador++;
				indiceMensaje++;
				GuiFondo.gameObject.SetActive(false);
				swAcierto=true;
				resDesaparecer=false;
				Debug.Log("DESACTIVAR DESAPARECER"+resDesaparecer);
			}else{
				swAcierto=false;
				// Exposed through GetActivaDesaparecer; it stays true for the 3-second wait and is
				// cleared in state 11.
				resDesaparecer=true;
				Debug.Log("ACTIVAR DESAPARECER"+resDesaparecer);
			}
			EstadoDesafio = 10;
		}

		if(EstadoDesafio==10){
			AuxTiempo-=Time.deltaTime;
			// After the 3 seconds set in state 8, a correct wall goes to the praise dialogue and a
			// wrong one to the retry dialogue.
			if(AuxTiempo<0){
				if(swAcierto)
					EstadoDesafio = 12;
				else
					EstadoDesafio = 11;
			}
			if(swAcierto){
				Vector3 posicionGui = GuiFondo.transform.position;
				posicionGui.y = Mathf.Lerp(GuiFondo.transform.position.y,alturaGui+0.2f,2*Time.deltaTime);
				GuiFondo.transform.position = posicionGui;
			}
		}

		if(EstadoDesafio==11){
			// Dialogue duration grows with text length through integer division, e.g. 60
			// characters give 3; a retry returns to state 8 with the same target.
			Gui_General.MostrarDialogo(MensajeIncorrecto.Length/20,MiniaturaNomo,MensajeIncorrecto,false);
			resDesaparecer=false;
			EstadoDesafio = 8;
		}

		if(EstadoDesafio==12){
			Gui_General.MostrarDialogo(MensajeCorrecto.Length/20,MiniaturaNomo,MensajeCorrecto,false);
			EstadoDesafio = 13;
		}

		if(EstadoDesafio==13){
			// Compared with ==, so the challenge ends exactly when the solved-wall count reaches
			// numMurallas; otherwise new sides start another round.
			if(ContadorMurallas==numMurallas){
				EstadoDesafio = 14;
				AuxTiempo=5;
			}else{
				ladoA = UnityEngine.Random.Range(1,6);
				ladoB = UnityEngine.Random.Range(1,6);
				EstadoDesafio = 5;
			}
		}

		if(EstadoDesafio==14){
			AuxTiempo-=Time.deltaTime;
			if(AuxTiempo<0){
				cinematicaFinal.Play();
				// The player is repositioned at posInicial for the final cutscene, as for the
				// intro.
				miPersonaje.position = posInicial.position;
				miPersonaje.rotation = posInicial.rotation;
				Gui_General.MostrarDialogo(5,MiniaturaNomo,DialogoFinal1,false);
				AudioFinal.PlayDelayed(1);
				AuxTiempo=6;
				EstadoDesafio = 150;
			}
		}

		if(EstadoDesafio==150){
			AuxTiempo-=Time.deltaTime;
			if(AuxTiempo<0){
				// Second closing dialogue, 6 seconds after the first.
				Gui_General.MostrarDialogo(8,MiniaturaNomo,DialogoFinal2,false);
				EstadoDesafio = 15;
			}
		}

		// Once the final cutscene ends, music, camera target and the player's wall mode are
		// restored before the first door opens.
		if((EstadoDesafio==15)&&(cinematicaFinal.IsDone())){
			EstadoDesafio = 16;
			ControlMusica.Play(pistaNormal);
			Control_Camara.DefineTarjet(posFinal);
			estadoChilpilla.estadoMuralla=false;
		}

		if(EstadoDesafio==16){
			ControlPuerta.AbrirPuerta();
			EstadoDesafio = 17;
		}

		// The door closes behind the player once they come within DistanciaActivacion of
		// posCerrarPuerta.
		if((EstadoDesafio==17)&&(Vector3.Distance(this.miPersonaje.transform.position,this.posCerrarPuerta.transform.position)<DistanciaActivacion))
			EstadoDesafio = 18;

		if(EstadoDesafio==18){
			ControlPuerta.CerrarPuerta();
			EstadoDesafio = 19;
		}

		if((EstadoDesafio==19)&&(Vector3.Distance(this.miPersonaje.transform.position,this.Guardianes.transform.position)<DistanciaActivacion))
			EstadoDesafio = 20;

		if(EstadoDesafio==20){
			cinematicaGuardianes.Play();
			// Approaching the guardians plays their cutscene with the player placed at posFinal.
			miPersonaje.position = posFinal.position;
			miPersonaje.rotation = posFinal.rotation;
			EstadoDesafio = 21;
		}

		if(EstadoDesafio==21){
			// Dialogue duration here uses length / 10, so it is twice as long per character as the
			// praise and retry dialogues.
			Gui_General.MostrarDialogo(DialogoGuardianes.Length/10,MiniaturaNomo,DialogoGuardianes,false);
			AudioGuardianes.PlayDelayed(1);
			EstadoDesafio = 22;
			AuxTiempo=7;
		}

		if(EstadoDesafio==22){
			AuxTiempo-=Time.deltaTime;
			if(AuxTiempo<=0){
				// The parchment is placed and shown 7 seconds into the guardian scene.
				pergamino.position = posPergamino.position;
				pergamino.rotation = posPergamino.rotation;
				pergamino.gameObject.SetActive(true);
				EstadoDesafio = 23;
			}
		}

		// The final door only opens after the guardian cutscene finishes and the camera is moved
		// to targetFinal.
		if((EstadoDesafio==23)&&(cinematicaGuardianes.IsDone())){
			EstadoDesafio = 24;
			Control_Camara.DefineTarjet(targetFinal);
		}

		if(EstadoDesafio==24){
			ControlPuertaFinal.AbrirPuerta();
			EstadoDesafio = 25;
		}

		if((EstadoDesafio==25)&&(Vector3.Distance(this.miPersonaje.transform.position,this.posCerrarPuertaFinal.transform.position)<DistanciaActivacion))
			EstadoDesafio = 26;

		if(EstadoDesafio==26){
			ControlPuertaFinal.CerrarPuerta();
			EstadoDesafio = 27;
		}
		
	}
	/// <summary>
	/// Read by other components to know when a wrong wall should fade; true only between a failed
	/// grade and the retry dialogue.
	/// </summary>
	public bool  GetActivaDesaparecer (){
	
		return resDesaparecer;
	}
	#region Video_desafio
		/// <summary>
		/// Resolved from Video in Start; states 102 and 103 write and poll its etapa.
		/// </summary>
		private Control_Video_Desafio controlVideoDesafio;
	#endregion
}
