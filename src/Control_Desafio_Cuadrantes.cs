/*
 * Runs a quadrant-hitting challenge as a frame-by-frame state machine held in estadoDesafio.
 * Update hides the quadrants and waits for the player to come near lanzador, then plays an intro
 * cinematic with timed steps. It shows an image and waits for the video component to reach etapa
 * 4, then plays rounds of random quadrant sequences. Each round's targets sit in secuencia and are
 * cleared one hit at a time through the flags of the four Control_Desafio_Cuadrantes_unico
 * components, which are reset by calling their Start. After lugarTotal rounds it kills the enemy,
 * moves the characters, and plays the closing cinematic, dialogues and music.
 */
using UnityEngine;
using System.Collections;

public class Control_Desafio_Cuadrantes : MonoBehaviour {
	public Transform lanzador;
	public Transform InvunchePosFinal;
	public float distanciaPlayer=10;
	public Control_Chilpilla_Movimiento chilpilla;
	public Control_Chilpilla_Estado chilpillaEstado;
	public Control_Invunche invunche;
	public Control_Enemigo_Estado invuncheEstado;
	public Control_Duende_Humilde duendeEstado;
	public Control_Arana_Navegacion ControlArana;
	public Control_Mensaje_Desafio Control_Mensaje_Desafio;


	/// <summary>
	/// Counts rounds started; compared with lugarTotal in state 5 to decide between another round
	/// and the ending.
	/// </summary>
	private int lugarActual;
	/// <summary>
	/// Sum of the four cantidadSec values, so with the defaults 1+2+3+4 there are 10 rounds.
	/// </summary>
	private int lugarTotal;
	/// <summary>
	/// Holds quadrant numbers 1 to 4 as boxed ints; the last element is the current target and is
	/// removed on each correct hit, so an empty list means the round is cleared.
	/// </summary>
	private ArrayList secuencia;
	/// <summary>
	/// Grows from 0 to 1 at half a unit per second, sliding the GUI background from 0.3 above its
	/// start down to its original height over two seconds.
	/// </summary>
	private float factorGUIDesafio=0;
	/// <summary>
	/// Branches in Update are tested in order within one frame, so a step that sets the next value
	/// lets that next branch run in the same frame (0 then 1, 5 then 6).
	/// </summary>
	public int estadoDesafio;
	private Transform miPlayer;
	public string mensajeDesafio;
	public string dialogoDuendeFinal;
	public string dialogoDuendeFinal2;

	public string textoPrimer;
	public string textoSegundo;
	public string textoTercer;
	public string textoCuarto;

	public Transform posicionPlayer,limites;
	public Control_Cinematica cinematica,cinematicaFinal;
	public Transform posDuende,posChilpillaFinal;

	public Control_Desafio_Cuadrantes_unico cuadrante1,cuadrante2,cuadrante3,cuadrante4;
	public int cantidadSec1=1;
	public int cantidadSec2=2;
	public int cantidadSec3=3;
	public int cantidadSec4=4;
	public Transform duende,guiCuadrantes;
	public GUIStyle estiloGUI;
	public Transform guiFondo;
	public GUIText guiSecuencia;

	//musica
	public int pistaDesafio=1;
	public int pistaBosque;
	public Control_Musica_Ambiente controlMusica;

	//penalizador
	public int checkPointInicio=1;
	public float factorLanzarDefensa=0.5f;
	public float factorLanzarOtro=0.01f;

	//audio
	public AudioSource DuenteAudio1,DuenteAudio2,DuenteAudio3,DuenteAudio4,DialogoChilpilla;
	/// <summary>
	/// Countdown shared by states 2, 3, 8, 9 and 11; each state that starts a wait sets it first.
	/// </summary>
	private float auxTiempo;

	//gui
	private float alturaFondoOrig;
	//gui
	public Transform ImagenEjeTematico; // Imagen desafio
	public Transform FondoEjeTematico;  // Fondo
	public int factorTiempoImagen;      // Factor de tiempo opcional
	public float TiempoImagen;
	public Transform Video;            // Video asociado al desafio
	
	private Control_Video_Desafio controlVideoDesafio;
	
	//asignacion referencia movimiento player
	private Control_Chilpilla_Movimiento ChilpillaMovimiento;

	void Start () {
		estadoDesafio=0;
		lugarTotal=cantidadSec1+cantidadSec2+cantidadSec3+cantidadSec4;
		lugarActual=0;	
		secuencia=new ArrayList();
		factorGUIDesafio=0;
		miPlayer=chilpilla.gameObject.transform;
		// Stored so state 6 can offset the background relative to its starting height each frame.
		alturaFondoOrig=guiFondo.transform.position.y;
		guiFondo.gameObject.SetActive(false);
		
		//gui
		ImagenEjeTematico.gameObject.SetActive(false);
		FondoEjeTematico.gameObject.SetActive(false);
		TiempoImagen=0;
		
		// Looked up by object name, separately from the chilpilla field; used to lock and unlock
		// player movement and attacks around the image and video.
		ChilpillaMovimiento = (Control_Chilpilla_Movimiento) GameObject.Find("Chilpilla").gameObject.GetComponent(typeof(Control_Chilpilla_Movimiento));
		
		controlVideoDesafio = (Control_Video_Desafio) Video.gameObject.GetComponent(typeof(Control_Video_Desafio));
	}
	
	void OnGUI(){
	}

	void Update () {
		//estados del desafio(desbloqueo>inicio>muestra secuecia>espera entrada>fin) 
		if(estadoDesafio==0){
			limites.gameObject.SetActive(false);
			cuadrante1.gameObject.SetActive(false);
			cuadrante2.gameObject.SetActive(false);
			cuadrante3.gameObject.SetActive(false);
			cuadrante4.gameObject.SetActive(false);
			guiCuadrantes.gameObject.SetActive(false);
			invunche.TomarDuende(duende);
			estadoDesafio=1;
			guiFondo.gameObject.SetActive(false);
			Control_Camara.DefineTarjet (lanzador);
		}
		// Triggers once the player is within distanciaPlayer of lanzador; the player is snapped to
		// posicionPlayer before the intro cinematic starts.
		if(estadoDesafio==1 && Vector3.Distance(miPlayer.position,lanzador.position)< distanciaPlayer){
			limites.gameObject.SetActive(true);
			miPlayer.position=posicionPlayer.position;
			miPlayer.rotation=posicionPlayer.rotation;
			cinematica.Start();
			cinematica.Play();
			ControlArana.gameObject.SetActive(false);
			estadoDesafio=2;
			auxTiempo=0;
			controlMusica.Play(pistaDesafio);
			Control_Camara.DefineTarjet (null);
		}
		if(estadoDesafio==2){
			// auxTiempo was set to 0 in state 1, so the first decrement makes it negative and the
			// attack fires on the next frame, followed by a 2 second wait in state 3.
			auxTiempo-=Time.deltaTime;	
			if(auxTiempo<0){
				chilpilla.EjecutarAtaque1();
				auxTiempo=2;
				estadoDesafio=3;
			}
		}
		if(estadoDesafio==3){
			auxTiempo-=Time.deltaTime;	
			if(auxTiempo<0){
				invunche.Rotar();
				DuenteAudio1.Play();
				estadoDesafio=4;
				// Message duration uses integer division, e.g. a 40 character message gives 5.
				Gui_General.MostrarMensaje(mensajeDesafio.Length/8,mensajeDesafio);
			}
		}
		if(estadoDesafio==4 && cinematica.IsDone()==true ){
			cuadrante1.gameObject.SetActive(true);
			cuadrante2.gameObject.SetActive(true);
			cuadrante3.gameObject.SetActive(true);
			cuadrante4.gameObject.SetActive(true);
			DuenteAudio2.Play();
			this.Control_Mensaje_Desafio.SwPlay = true;
			estadoDesafio=101;
			invunche.MirarPlayer(miPlayer);
			chilpillaEstado.estadoMiraPoder=true;
			int p=chilpillaEstado.GetPoderActual();
			// Passes the negated gap to 100; with p = 30 the argument is -70.
			chilpillaEstado.GastaPoder((100-p)*-1);
			Control_Checkpoint.SetCheck(checkPointInicio);
		}
		
		if (estadoDesafio==101 && ImagenEjeTematico)
		{
			if (cinematica.IsDone())
			{
				Gui_General.MostrarDestelloANegro(1,false);
				Gui_General.swEje = true;
				
				//control player
				ChilpillaMovimiento.bloqueoAtaque = true;
				ChilpillaMovimiento.bloqueoMovimiento = true;
				
				ImagenEjeTematico.gameObject.SetActive(true);
				FondoEjeTematico.gameObject.SetActive(true);
				if (TiempoImagen<10)
				{
					// With factorTiempoImagen = 2 the counter reaches 10 and the image closes
					// after about 5 seconds.
					TiempoImagen += factorTiempoImagen * Time.deltaTime;
				}
				else
				{
					TiempoImagen = 0;
					ImagenEjeTematico.gameObject.SetActive(false);
					FondoEjeTematico.gameObject.SetActive(false);
					estadoDesafio = 102;
				}
			}
		}

		if (estadoDesafio==102 && Video)
		{
			if (cinematica.IsDone())
			{
				// Hands control to the video component; state 103 polls its etapa each frame until
				// it reports 4, then unlocks the player.
				controlVideoDesafio.etapa=2;
				estadoDesafio =103;
			}
		}
		if (estadoDesafio==103)
		{
			Debug.Log("Etapa = "+controlVideoDesafio.etapa);
			if (controlVideoDesafio.etapa==4)
			{
				Debug.Log("Susseful");
				//control player
				ChilpillaMovimiento.bloqueoAtaque = false;
				ChilpillaMovimiento.bloqueoMovimiento = false;
				Gui_General.swEje = false;
				estadoDesafio = 5;
				auxTiempo=0;
			}
		}
		
		if(estadoDesafio==5){
			// Round length depends on lugarActual; with the defaults round 1 has 1 target, rounds
			// 2–3 have 2, 4–6 have 3 and 7–10 have 4. Random.Range with ints excludes 5, giving 1
			// to 4.
			if(lugarActual<lugarTotal){
				lugarActual++;
				secuencia.Clear();
				// Reseeds from elapsed real seconds truncated to an int.
				Random.seed=(int)Time.realtimeSinceStartup;
				if(lugarActual<=cantidadSec1)secuencia.Add(Random.Range(1,5));
				else if(lugarActual<=cantidadSec1+cantidadSec2){
					secuencia.Add(Random.Range(1,5));
					secuencia.Add(Random.Range(1,5));
				}else if(lugarActual<=cantidadSec1+cantidadSec2+cantidadSec3){ 
					secuencia.Add(Random.Range(1,5));
					secuencia.Add(Random.Range(1,5));
					secuencia.Add(Random.Range(1,5));
				}else if(lugarActual<=cantidadSec1+cantidadSec2+cantidadSec3+cantidadSec4){
					secuencia.Add(Random.Range(1,5));
					secuencia.Add(Random.Range(1,5));
					secuencia.Add(Random.Range(1,5));
					secuencia.Add(Random.Range(1,5));
				}
				estadoDesafio=6;
				factorGUIDesafio=0;
			}else estadoDesafio=7;
		}
		if(estadoDesafio==6){
			//control tomar y lanzar elemento
			lanzador.transform.position=InvunchePosFinal.position;
			
			string mensajeNuevo=string.Empty;
			// Built from the end so the current target is listed first, one per line.
			for(int i=secuencia.Count-1; i>=0;i--){
				if(i!=secuencia.Count-1)mensajeNuevo+="\n";
				if(secuencia[i].ToString()=="1")mensajeNuevo+="- "+textoPrimer;
				if(secuencia[i].ToString()=="2")mensajeNuevo+="- "+textoSegundo;
				if(secuencia[i].ToString()=="3")mensajeNuevo+="- "+textoTercer;
				if(secuencia[i].ToString()=="4")mensajeNuevo+="- "+textoCuarto;
			}
			guiFondo.gameObject.SetActive(true);
			Vector3 posFondo=guiFondo.position;
			posFondo.y=alturaFondoOrig+(1-factorGUIDesafio)*0.3f;
			guiFondo.position=posFondo;
			guiSecuencia.text=mensajeNuevo;
			// The quadrant GUI and hit checking only apply while poderActual is 2.
			if(chilpillaEstado.poderActual==2)guiCuadrantes.gameObject.SetActive(true);
			else guiCuadrantes.gameObject.SetActive(false);
			factorGUIDesafio+=Time.deltaTime*0.5f;
			if(factorGUIDesafio>1)factorGUIDesafio=1;
			if(secuencia.Count>0 && chilpillaEstado.poderActual==2){
				// && binds tighter than ||, so this is true when the quadrant matching the current
				// target has been hit.
				if((int)(secuencia[secuencia.Count-1])==1 && cuadrante1.GetGolpeado()==true || 
				   (int)(secuencia[secuencia.Count-1])==2 && cuadrante2.GetGolpeado()==true || 
				   (int)(secuencia[secuencia.Count-1])==3 && cuadrante3.GetGolpeado()==true || 
				   (int)(secuencia[secuencia.Count-1])==4 && cuadrante4.GetGolpeado()==true){
					
					secuencia.RemoveAt(secuencia.Count-1);
					// The reaction depends on which quadrants are flagged: 1 and 4 call
					// RecibeGolpe1, 2 and 3 call RecibeGolpe2.
					if(cuadrante1.GetGolpeado()==true)invunche.RecibeGolpe1();
					if(cuadrante2.GetGolpeado()==true)invunche.RecibeGolpe2();
					if(cuadrante3.GetGolpeado()==true)invunche.RecibeGolpe2();
					if(cuadrante4.GetGolpeado()==true)invunche.RecibeGolpe1();
					
					// Clears all four flags so one hit is counted once.
					cuadrante1.Start();cuadrante2.Start();cuadrante3.Start();cuadrante4.Start();
					Debug.Log("Acierto");
				}else if (cuadrante1.GetGolpeado()==true || cuadrante2.GetGolpeado()==true || cuadrante3.GetGolpeado()==true || cuadrante4.GetGolpeado()==true){
					cuadrante1.Start();cuadrante2.Start();cuadrante3.Start();cuadrante4.Start();
					invunche.EjecutaDefensa();
					DuenteAudio3.Play();
					
					if(Random.value<factorLanzarDefensa && Administrador_Escena.EsJugable())invunche.TomarLanzarElemento();
				}
			}else if (secuencia.Count>0){
				// With another power active, a hint may be shown each frame with chance
				// factorLanzarOtro*0.7 when no message is up; the gamepad text is used if any
				// joystick name is reported.
				if(Gui_General.swMensaje==false && Random.value< factorLanzarOtro*0.7f && Administrador_Escena.EsJugable()){
					string TextoPlus 	= this.Control_Mensaje_Desafio.listaMensGamePadTeclado[0].MensajeGamePag;
					string TextoBasico  = this.Control_Mensaje_Desafio.listaMensGamePadTeclado[0].MensajeTeclado;
					if(Input.GetJoystickNames().Length >=1)
						Gui_General.MostrarMensaje (8, TextoPlus);
					else
						Gui_General.MostrarMensaje (8, TextoBasico);
				}
				// Hits while the power is not 2 are only blocked and never remove a target.
				if(cuadrante1.GetGolpeado()==true || cuadrante2.GetGolpeado()==true || cuadrante3.GetGolpeado()==true || cuadrante4.GetGolpeado()==true){
					cuadrante1.Start();cuadrante2.Start();cuadrante3.Start();cuadrante4.Start();
					invunche.EjecutaDefensa();
					if(Random.value<factorLanzarDefensa && Administrador_Escena.EsJugable())invunche.TomarLanzarElemento();
				}else if(Random.value<factorLanzarOtro && Administrador_Escena.EsJugable())invunche.TomarLanzarElemento();
			}else{
				// Empty list means the round was completed; state 5 then starts the next round or,
				// once lugarActual equals lugarTotal, moves to 7.
				estadoDesafio=5;
				Debug.Log("Pasa a siguente secuencia");
			}
		}
		if(estadoDesafio==7){
			guiFondo.gameObject.SetActive(false);
			guiCuadrantes.gameObject.SetActive(false);
			cuadrante1.gameObject.SetActive(false);
			cuadrante2.gameObject.SetActive(false);
			cuadrante3.gameObject.SetActive(false);
			cuadrante4.gameObject.SetActive(false);
			Debug.Log("Fin");
			limites.gameObject.SetActive(false);
			invunche.Morir();
			invunche.MirarPlayer(null);
			invunche.SoltarDuende();
			estadoDesafio=8;
			// Five second pause before repositioning and the final cinematic in state 8.
			auxTiempo=5;
			controlMusica.Stop();
			chilpillaEstado.estadoMiraPoder=false;
		}
		if(estadoDesafio==8){
			auxTiempo-=Time.deltaTime;	
			if(auxTiempo<=0){
				estadoDesafio=9;
				duende.position=posDuende.position;
				duende.rotation=posDuende.rotation;
				miPlayer.position=posChilpillaFinal.position;
				miPlayer.rotation=posChilpillaFinal.rotation;
				duendeEstado.Levantarse();
				duendeEstado.EntregarPergamino();
				cinematicaFinal.Start();
				cinematicaFinal.Play();
				chilpillaEstado.poderActual=0;
				// Wait in seconds uses integer division, e.g. a 70 character dialogue gives 5, the
				// same value passed as the dialogue duration.
				auxTiempo=dialogoDuendeFinal.Length/14;
				DuenteAudio4.Play();
				Gui_General.MostrarDialogo(dialogoDuendeFinal.Length/14,duendeEstado.miniatura,dialogoDuendeFinal,false);
			}
		}
		if(estadoDesafio==9){
			auxTiempo-=Time.deltaTime;	
			if(auxTiempo<=0)
				estadoDesafio=10;
		}
		if(estadoDesafio==10){
			
			// Called every frame while in state 10, until the final cinematic finishes.
			Gui_General.MostrarDialogo(dialogoDuendeFinal2.Length/12,duendeEstado.miniatura,dialogoDuendeFinal2,false);
			if(cinematicaFinal.IsDone()==true){
				// Enemy health is set to 0 only after the final cinematic is done.
				invuncheEstado.SetVidaActual(0);
				controlMusica.Play(pistaBosque);
				estadoDesafio=11;
				auxTiempo=2;
			}
		}
		if(estadoDesafio==11){
			auxTiempo-=Time.deltaTime;	
			if(auxTiempo<=0){
				// State 12 matches no branch, so Update does nothing further.
				DialogoChilpilla.Play();
				//fin del capitulo
				estadoDesafio=12;
			}
		}
	}
}
