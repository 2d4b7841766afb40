/*
 * Runs a scripted boss challenge as a frame-by-frame state machine on etapaDesafio. Reaching
 * activador starts an opening cinematic and timed dialogues, followed by the serpent fight,
 * Ruende's scripted attack, a theme image and a video. Then come quiz rounds in which Moldareda's
 * life must fall to 1 before a random perimeter or area triangle puzzle is drawn. The player
 * shapes the triangle with the movement axes, and the result is compared with the target when time
 * runs out or Jump is pressed. A right answer plays the final cinematic and video and loads scene
 * 0; a wrong one resets the pieces and returns to stage 18. Start must run first because it
 * records the rest positions the reset restores, and auxTiempo is one countdown shared by most
 * stages.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class Control_Desafio_Final : MonoBehaviour
{
	/// <summary>
	/// Stage read by every block of Update: 0 waits near activador, then stages advance in order
	/// except that 17 detours through 101, 102 and 103 before 18, and a wrong answer at 23 returns
	/// to 18. The blocks are plain ifs in ascending order, so a block that sets a higher stage lets
	/// the following block run in the same frame.
	/// </summary>
	public int etapaDesafio;
	public Transform miPlayer;
	public Control_Chilpilla_Estado estadoChilpilla;
	public Control_Chilpilla_Movimiento ChilpillaControl;
	public Transform activador;
	/// <summary>
	/// Stage 0 starts the sequence once the player is within this many world units of activador,
	/// inclusive.
	/// </summary>
	public float distActivador = 5;
	public int pistaNormal;
	public int pistaDesafio = 1;
	public Control_Musica_Ambiente musica;
	public Control_Cinematica cimematicaInicio;
	public Control_Cinematica cimematicaDesafio;
	public Control_Video_Por_Cinematica VideoFinal;
	public Transform posInicialChilpilla;
	public string textoMensaje1;
	public Texture2D miniaturaButa;
	public string textoMensaje2;
	public string textoMensaje3;
	public string textoMensaje4;
	public Transform[] grupoEnemigos;
	public string textoMensaje5;
	public string textoMensaje6;
	public string textoMensaje7;
	public string textoMensaje8;
	public Transform moldareda;
	public Control_Enemigo_Estado estadoMoldareda;
	public Control_Moldareda_Movimientos movMoldareda;
	public Transform pos2Chilpilla;
	public Transform serpiente;
	public Control_Enemigo_Estado estadoSerpiente;
	public Control_Serpiente_Auto_IA movSerpiente;
	public Control_Cinematica cinematicaRuende;
	public Transform posChilpillaRuende;
	public Transform posMoldaredaRuende;
	public Control_Chilpilla_Ruende ruendeChilpilla;
	public Transform posInicialRuende;
	public Transform ruende;
	public Control_Ruende_Movimiento movRuende;
	public ParticleSystem magiaRuende;
	public Control_Camara_Basico camaraVibrar;
	public NavMeshAgent nav;
	public Transform target;
	public Transform posChilpillaSacaRuende;
	public Control_Ruende_Movimiento ruendeControl;
	public Control_Enemigo_Estado ruendeEstado;
	public Transform posiRuendeCamina;
	public Transform posiRuendeCorre;
	public Transform posiRuendeAtaca;
	public GUIText TituloDesafio;
	public GUIText ObjetivoDesafio;
	public GUIText LadoA;
	public GUIText LadoB;
	public GUIText LadoC;
	public GUIText Base;
	public GUIText Altura;
	public GUIText Tiempo;
	public Transform trianguloDerecha;
	public Transform trianguloIzquierda;
	public Transform trianguloAlto;
	public Transform gruposEsfera;
	public ParticleSystem magiaFin;
	public Control_Cinematica cinematicaButas;
	public Transform FondoObjetivo;
	/// <summary>
	/// Countdown shared by most waiting stages: a stage sets it as it hands over, and the next
	/// stage subtracts Time.deltaTime until it drops below zero.
	/// </summary>
	public float auxTiempo;
	/// <summary>
	/// Bounds on sumaHoriz and sumaVert in stage 22; a step that would leave the range is refused,
	/// not clamped.
	/// </summary>
	public float Maximo_Valor = 5;
	public float Minimo_Valor = 1;
	public Transform camaraPlayer;
	public Transform camaraDesafio;
	/// <summary>
	/// Seconds on the quiz countdown, copied into Tiempo_Desafio_descuento at stage 20.
	/// </summary>
	public int Tiempo_Desafio = 30;
	/// <summary>
	/// Rest height of FondoObjetivo taken in Start; stage 17 lifts the panel 0.2 above it and stage
	/// 21 eases it back down.
	/// </summary>
	private float alturaFondoObjetivo;
	public Control_Direccion_Personaje Activacion_Buta1;
	public Control_Direccion_Personaje Activacion_Buta2;
	public Control_Direccion_Personaje Activacion_Buta3;
	public Control_Direccion_Personaje Activacion_Buta4;
	public Control_Direccion_Personaje Activacion_Buta5;
	public Control_Direccion_Personaje Activacion_Buta6;
	public Control_Direccion_Personaje Activacion_Buta7;
	public Control_Direccion_Personaje Activacion_Buta8;
	public Control_Direccion_Personaje Activacion_Buta9;
	public Control_Direccion_Personaje Activacion_Buta10;
	public Control_Direccion_Personaje Activacion_Buta11;
	public Control_Direccion_Personaje Activacion_Buta12;
	public Control_Direccion_Personaje Activacion_Pirata1;
	public Control_Direccion_Personaje Activacion_Pirata2;
	public Control_Direccion_Personaje Activacion_Pirata3;
	public Control_Direccion_Personaje Activacion_Pirata4;
	public Control_Direccion_Personaje Activacion_Pirata5;
	public Control_Direccion_Personaje Activacion_Pirata6;
	public Control_Direccion_Personaje Activacion_Pirata7;
	public Control_Direccion_Personaje Activacion_Pirata8;
	public Control_Direccion_Personaje Activacion_Pirata9;
	public Control_Direccion_Personaje Activacion_Pirata10;
	public Control_Direccion_Personaje Activacion_Pirata11;
	public Control_Direccion_Personaje Activacion_Pirata12;
	public Transform Objetos_Muro_Bloqueo;
	public Control_Cinematica cinematicaFinal;
	public Transform Objeto_Cinematica_Final;
	public Control_Mensaje_Desafio Control_Mensaje_Desafio;
	/// <summary>
	/// Separate countdown used only by stage 14 before Moldareda's jump.
	/// </summary>
	private float AuxTiempoSalto;
	/// <summary>
	/// Sub-stage of stage 16: 1 walk, 2 run, 3 attack approach, 4 to 6 finish the scene.
	/// </summary>
	private int estadoActaqueRuede;
	/// <summary>
	/// Drawn from 0..9 at stage 20: 0 to 5, six of ten values, select the perimeter quiz and 6 to 9
	/// the area quiz.
	/// </summary>
	private int TipoDesafio;
	private int DesafioA;
	private int DesafioB;
	/// <summary>
	/// Target shown in ObjetivoDesafio and compared with the player's result at stage 23.
	/// </summary>
	private int DesafioTotal;
	private float anchoTriangulo;
	private float altoTriangulo;
	/// <summary>
	/// Player-chosen base (sumaHoriz) and repeated side or height (sumaVert); both start at 1,
	/// return to 1 after a wrong answer and drop to 0 after a right one.
	/// </summary>
	private float sumaHoriz = 1;
	private float sumaVert = 1;
	private float anchoTrianguloIzq;
	private float anchoTrianguloDer;
	private float anchoTrianguloAlt;
	private float altoTrianguloIzq;
	private float altoTrianguloDer;
	/// <summary>
	/// True while any of the three triangle pieces is still easing toward its target; stage 22
	/// ignores input until all have settled.
	/// </summary>
	private bool swmovimiento;
	private bool swmovimientoIzq;
	private bool swmovimientoDer;
	private bool swmovimientoAlt;
	private object posicionCamaraObjetico;
	private float AlturaInicioCamaraObjetico;
	private float Tiempo_Desafio_descuento;
	private float Altura_inicial_camara_desafio;
	/// <summary>
	/// World positions taken in Start and restored after a wrong answer, so each round starts the
	/// triangle and sphere group from the same place.
	/// </summary>
	private Vector3 lugartrianguloAlto;
	private Vector3 lugartrianguloDerecha;
	private Vector3 lugartrianguloIzquierda;
	private Vector3 lugargruposEsfera;
	public AudioSource AudioChilpilla1;
	public AudioSource AudioChilpilla2;
	public AudioSource AudioMoldareda;
	public AudioSource AudioButas;
	public AudioSource AudioButasInicial;
	public Transform evitaGolpeAJose;
	private float TiempoEsperaMov;
	public Transform FondoEjeTematico;
	public Transform ImagenEjeTematico;
	/// <summary>
	/// Rate at which TiempoImagen climbs toward 10 in stage 101; a factor of 2 keeps the theme
	/// image up for about 5 seconds.
	/// </summary>
	public int factorTiempoImagen;
	public float TiempoImagen;
	public Transform Video;
	/// <summary>
	/// Found on Video in Start; stage 102 sets its etapa to 2 and stage 103 waits for it to reach
	/// 4.
	/// </summary>
	private Control_Video_Desafio controlVideoDesafio;
	public Control_Desafio_Final()
	{
	}

	/// <summary>
	/// Records rest positions and heights before anything moves, then hides the enemies, Ruende,
	/// sphere group, quiz camera, objective panel and theme image until their stages show them. A
	/// missing reference here raises an exception that stops Start before controlVideoDesafio is
	/// assigned.
	/// </summary>
	public virtual void Start()
	{
		lugartrianguloDerecha = trianguloDerecha.transform.position;
		lugartrianguloIzquierda = trianguloIzquierda.transform.position;
		lugartrianguloAlto = trianguloAlto.transform.position;
		lugargruposEsfera = gruposEsfera.transform.position;
		SetEstadoGrupoEnemigos( false );
		ruende.gameObject.SetActive( false );
		gruposEsfera.gameObject.SetActive( false );
		camaraDesafio.gameObject.SetActive( false );
		magiaRuende.Stop();
		FondoObjetivo.gameObject.SetActive( false );
		alturaFondoObjetivo = FondoObjetivo.position.y;
		Altura_inicial_camara_desafio = camaraDesafio.localPosition.y;
		ImagenEjeTematico.gameObject.SetActive( false );
		TiempoImagen = 0;
		controlVideoDesafio = (Control_Video_Desafio)Video.gameObject.GetComponent( typeof( Control_Video_Desafio ) );
	}

	/// <summary>
	/// Shows or hides every transform in grupoEnemigos; they are hidden in Start and shown at stage
	/// 6 as Moldareda starts walking.
	/// </summary>
	public virtual void SetEstadoGrupoEnemigos( bool valor )
	{
		foreach ( Transform enemigo in grupoEnemigos )
		{
			enemigo.gameObject.SetActive( valor );
		}
	}

	/// <summary>
	/// The dialogue durations are cast to long when passed on, so 4.5, 5.5, 10.5 and 3.5 become 4,
	/// 5, 10 and 3; in stages 2 to 5 each following wait is set one higher than the truncated
	/// duration, so the next line starts after the previous one closes.
	/// </summary>
	public virtual void Update()
	{
		float duracionDialogo1 = 4.5f;
		float duracionDialogo2 = 5.5f;
		float duracionDialogo3 = 10.5f;
		float duracionDialogo4 = 3.5f;

		// Check si esta en el activador
		if ( etapaDesafio == 0 && Vector3.Distance( miPlayer.position, activador.position ) <= distActivador )
		{
			etapaDesafio = 1;
		}
		
		if ( etapaDesafio == 1 )
		{
			// Stage 2 runs in this same frame, starting the one-second wait during which
			// FixedUpdate holds the player's velocity at zero.
			cimematicaInicio.Play();
			miPlayer.position = posInicialChilpilla.position;
			miPlayer.rotation = posInicialChilpilla.rotation;
			auxTiempo = 1;
			etapaDesafio = 2;
		}
	
		if ( etapaDesafio == 2 )
		{
			auxTiempo -= Time.deltaTime;

			// Chilpilla Habla
			if ( auxTiempo < 0 )
			{
				AudioChilpilla1.Play();
				Gui_General.MostrarDialogo( (long)duracionDialogo1, estadoChilpilla.miniatura, textoMensaje1, false );
				auxTiempo = 5;
				etapaDesafio = 3;
			}
		}

		// Habla Buta
		if ( etapaDesafio == 3 )
		{
			auxTiempo -= Time.deltaTime;
		
			if ( auxTiempo < 0 )
			{
				Gui_General.MostrarDialogo( (long)duracionDialogo2, miniaturaButa, textoMensaje2, false );
				AudioButasInicial.Play();
				auxTiempo = 6;
				etapaDesafio = 4;
			}
		}
		
		// Chilpilla Habla 2
		if ( etapaDesafio == 4 )
		{
			auxTiempo -= Time.deltaTime;

			if ( auxTiempo < 0 )
			{
				AudioChilpilla2.Play();
				Gui_General.MostrarDialogo( (long)duracionDialogo3, estadoChilpilla.miniatura, textoMensaje3, false );
				auxTiempo = 11;
				etapaDesafio = 5;
			}
		}
		
		// Chilpilla Habla 3
		if ( etapaDesafio == 5 )
		{
			auxTiempo -= Time.deltaTime;

			if ( auxTiempo < 0 )
			{
				Gui_General.MostrarDialogo( (long)duracionDialogo4, estadoChilpilla.miniatura, textoMensaje4, false );
				auxTiempo = 4;
				etapaDesafio = 6;
			}
		}
		
		// Caminar Moldareda
		if ( etapaDesafio == 6 )
		{
			auxTiempo -= Time.deltaTime;
		
			if ( auxTiempo < 0 )
			{
				// Moldareda's state component stays off from here until stage 18 re-enables it.
				estadoMoldareda.enabled = false;
				movMoldareda.EjecutaCaminaMoldareda();
				SetEstadoGrupoEnemigos( true );
				auxTiempo = 1;
				etapaDesafio = 7;
			}
		}
		
		// Activa Buta
		if ( etapaDesafio == 7 )
		{
			auxTiempo -= Time.deltaTime;
		
			if ( auxTiempo < 0 )
			{
				// Switches the ambient music to pistaDesafio, then waits 14 before the serpent
				// appears.
				musica.Play( pistaDesafio );
				AudioButas.Play();
				Gui_General.MostrarDialogo( (long)duracionDialogo4, miniaturaButa, textoMensaje5, false );
				etapaDesafio = 8;
				auxTiempo = 14;
			}
		}
		
		// Activa Serpiente de Agua
		if ( etapaDesafio == 8 )
		{
			auxTiempo -= Time.deltaTime;

			if ( auxTiempo < 0 )
			{
				// No countdown is set here: stage 9 waits for cimematicaInicio to finish instead,
				// and the serpent AI only starts after that.
				AudioMoldareda.Play();
				miPlayer.position = pos2Chilpilla.position;
				miPlayer.rotation = pos2Chilpilla.rotation;
				movMoldareda.EjecutaMagiaSerpiente();
				etapaDesafio = 9;
				Control_Camara.DefineTarjet( serpiente );
				Control_Checkpoint.SetCheck( 1 );
			}
		}

		// Espera Cinematica
		if ( etapaDesafio == 9 && cimematicaInicio.IsDone() )
		{
			etapaDesafio = 10;
			movSerpiente.Activar();
			evitaGolpeAJose.gameObject.SetActive( true );
		}
		
		// Derrota Serpiente
		if ( etapaDesafio == 10 && estadoSerpiente.GetVidaActual() <= 0 )
		{
			// Reached when the serpent's life is zero or less; no timer gates this stage.
			auxTiempo = 5;
			evitaGolpeAJose.gameObject.SetActive( false );
			etapaDesafio = 11;
		}
		
		// Espera cinematica 2 
		if ( etapaDesafio == 11 )
		{
			auxTiempo -= Time.deltaTime;
			
			if ( auxTiempo < 0 )
			{
				// Teleports the player and Ruende to their marks and starts the looping magic
				// effect; stage 13 clears the loop flag and stops the effect on each of its
				// frames.
				miPlayer.position = posChilpillaRuende.position;
				miPlayer.rotation = posChilpillaRuende.rotation;
				ruende.transform.position = posInicialRuende.transform.position;
				ruende.transform.rotation = posInicialRuende.transform.rotation;
				auxTiempo = 4;
				magiaRuende.loop = true;
				magiaRuende.Play();
				ruendeChilpilla.EjecutaMovimientoRuende();
				etapaDesafio = 12;
				camaraVibrar.Vibrar( 12 );
			}
		}
		
		// Espera cinamatica 3
		if ( etapaDesafio == 12 )
		{
			// The movement lock is reapplied every frame of the wait and stays on until stage 103
			// or 18 clears it.
			ChilpillaControl.bloqueoMovimiento = true;
			auxTiempo -= Time.deltaTime;

			if ( auxTiempo < 0 )
			{
				miPlayer.position = posChilpillaSacaRuende.position;
				cinematicaRuende.Play();
				ruende.gameObject.SetActive( true );
				etapaDesafio = 13;
				auxTiempo = 1;
			}
		}
		
		// Saca Ruende y termina "magica cinematica 3"
		if ( etapaDesafio == 13 )
		{
			magiaRuende.loop = false;
			magiaRuende.Stop();
			auxTiempo -= Time.deltaTime;

			if ( auxTiempo < 0 )
			{
				// After Moldareda is moved into place, stage 14 counts its 2-second delay on
				// AuxTiempoSalto instead of auxTiempo.
				moldareda.position = posMoldaredaRuende.position;
				moldareda.rotation = posMoldaredaRuende.rotation;
				etapaDesafio = 14;
				AuxTiempoSalto = 2;
			}
		}
		
		// Ejectua salto
		if ( etapaDesafio == 14 )
		{
			AuxTiempoSalto -= Time.deltaTime;

			if ( AuxTiempoSalto < 0 )
			{
				movMoldareda.EjecutaSaltoMoldareda();
				auxTiempo = 4;
				etapaDesafio = 15;
			}
		}
		
		// Esper aharbaso
		if ( etapaDesafio == 15 )
		{
			auxTiempo -= Time.deltaTime;

			if ( auxTiempo < 0 )
			{
				etapaDesafio = 16;
				ruendeControl.EjecutaCamina();
				estadoActaqueRuede = 1;
			}
		}
		
		// Mueve Ruend
		if ( etapaDesafio == 16 )
		{
			// Each leg moves Ruende by Lerp with a fraction of Time.deltaTime times a speed, so it
			// slows near the mark and never lands exactly; each leg therefore ends at a distance
			// threshold of 0.4, 0.5 or 0.2. At 60 frames per second the walk closes about 1.3% of
			// the gap per frame.
			float distanciaRuende;
			if ( estadoActaqueRuede == 1 )
			{
				distanciaRuende = Vector3.Distance( ruende.position, posiRuendeCamina.position );
				if ( distanciaRuende <= 0.4f )
				{
					// Switching to the run also lets the sub-stage 2 block below take its first
					// step in this frame.
					estadoActaqueRuede = 2;
					ruendeControl.EjecutaCorrer();
					movMoldareda.ActivaMagiaGolpe();
				}
				else
				{
					ruende.position = Vector3.Lerp( ruende.position, posiRuendeCamina.position, Time.deltaTime * 0.8f );
				}
			}
			
			if ( estadoActaqueRuede == 2 )
			{
				distanciaRuende = Vector3.Distance( ruende.position, posiRuendeCorre.position );
				if ( distanciaRuende <= 0.5f )
				{
					estadoActaqueRuede = 3;
					ruendeControl.EjecutaAtaque();
				}
				else
				{
					ruende.position = Vector3.Lerp( ruende.position, posiRuendeCorre.position, Time.deltaTime * 1f );
				}
			}
			
			if ( estadoActaqueRuede == 3 )
			{
				distanciaRuende = Vector3.Distance( ruende.position, posiRuendeAtaca.position );
				if ( distanciaRuende <= 0.2f )
				{
					estadoActaqueRuede = 4;
				}
				else
				{
					ruende.position = Vector3.Lerp( ruende.position, posiRuendeAtaca.position, Time.deltaTime * 1.5f );
				}
			}
			
			// Sub-stages 4, 5 and 6 each hand on to the next in the same frame, so the hit,
			// Ruende's death, its removal and the player's teleport all happen on the frame the
			// attack point is reached.
			if ( estadoActaqueRuede == 4 )
			{
				movMoldareda.EjecutaGolpeMoldareda();
				estadoActaqueRuede = 5;
			}
			
			if ( estadoActaqueRuede == 5 )
			{
				ruendeControl.EjecutaMuere();
				estadoActaqueRuede = 6;
			}
			
			if ( estadoActaqueRuede == 6 )
			{
				ruendeEstado.vidaActual = 0;
				ruendeEstado.EnemigoDesaparecer();
				auxTiempo = 5;
				miPlayer.position = posInicialChilpilla.position;
				miPlayer.rotation = posInicialChilpilla.rotation;
				etapaDesafio = 17;
			}
		}
		
		// Termina Ruende
		if ( etapaDesafio == 17 )
		{
			auxTiempo -= Time.deltaTime;

			if ( auxTiempo < 0 )
			{
				Gui_General.MostrarDialogo( 8L, miniaturaButa, textoMensaje6, false );
				// Lifts the objective panel 0.2 above its rest height so stage 21 can ease it back
				// down as it appears.
				FondoObjetivo.transform.position = new Vector3(FondoObjetivo.transform.position.x, alturaFondoObjetivo + 0.2f, FondoObjetivo.transform.position.z);
				Activacion_Pirata1.EstadoActivacion = true;
				Activacion_Pirata2.EstadoActivacion = true;
				Activacion_Pirata3.EstadoActivacion = true;
				Activacion_Pirata4.EstadoActivacion = true;
				Activacion_Pirata5.EstadoActivacion = true;
				Activacion_Pirata6.EstadoActivacion = true;
				Activacion_Pirata7.EstadoActivacion = true;
				Activacion_Pirata8.EstadoActivacion = true;
				Activacion_Pirata9.EstadoActivacion = true;
				Activacion_Pirata10.EstadoActivacion = true;
				Activacion_Pirata11.EstadoActivacion = true;
				Activacion_Pirata12.EstadoActivacion = true;
				etapaDesafio = 101;
			}
		}
		
		// Termina video ruende
		if ( etapaDesafio == 101 && ImagenEjeTematico )
		{
			// Nothing happens until cimematicaDesafio has finished, and the block also needs
			// ImagenEjeTematico to exist. While the image is up, the fade, control locks and
			// activation are reapplied every frame, and TiempoImagen grows by factorTiempoImagen
			// per second until it reaches 10.
			if ( cimematicaDesafio.IsDone() )
			{
				Gui_General.MostrarDestelloANegro( 1, false );
				Gui_General.swEje = true;
				ChilpillaControl.bloqueoAtaque = true;
				ChilpillaControl.bloqueoMovimiento = true;
				ImagenEjeTematico.gameObject.SetActive( true );
				FondoEjeTematico.gameObject.SetActive( true );
				if ( TiempoImagen < 10 )
				{
					TiempoImagen += factorTiempoImagen * Time.deltaTime;
				}
				else
				{
					TiempoImagen = 0;
					FondoEjeTematico.gameObject.SetActive( false );
					ImagenEjeTematico.gameObject.SetActive( false );
					etapaDesafio = 102;
				}
			}
		}
		
		if ( etapaDesafio == 102 && Video && cimematicaDesafio.IsDone() )
		{
			// Hands control to the video controller; stage 103 polls its etapa on each frame.
			controlVideoDesafio.etapa = 2;
			etapaDesafio = 103;
		}
		
		if ( etapaDesafio == 103 )
		{
			Debug.Log( "Etapa = " + controlVideoDesafio.etapa );
			// Only etapa 4 releases the controls and the theme flag; any other value keeps stage
			// 103 waiting.
			if ( controlVideoDesafio.etapa == 4 )
			{
				Debug.Log( "Susseful" );
				ChilpillaControl.bloqueoAtaque = false;
				ChilpillaControl.bloqueoMovimiento = false;
				Gui_General.swEje = false;
				etapaDesafio = 18;
			}
		}
		
		// Habla moldareda y cinematica 4 empieza
		if ( etapaDesafio == 18 && cimematicaDesafio.IsDone() )
		{
			// Entered after the video and after every wrong answer, so this setup runs once per
			// quiz round: Moldareda's state component is re-enabled, the player is placed at
			// posInicialRuende and all twelve Buta activators are switched on.
			Control_Mensaje_Desafio.SwPlay = true;
			movMoldareda.estado = 1;
			miPlayer.position = posInicialRuende.position;
			miPlayer.rotation = posInicialRuende.rotation;
			estadoMoldareda.enabled = true;
			ChilpillaControl.bloqueoMovimiento = false;
			Activacion_Buta1.EstadoActivacion = true;
			Activacion_Buta2.EstadoActivacion = true;
			Activacion_Buta3.EstadoActivacion = true;
			Activacion_Buta4.EstadoActivacion = true;
			Activacion_Buta5.EstadoActivacion = true;
			Activacion_Buta6.EstadoActivacion = true;
			Activacion_Buta7.EstadoActivacion = true;
			Activacion_Buta8.EstadoActivacion = true;
			Activacion_Buta9.EstadoActivacion = true;
			Activacion_Buta10.EstadoActivacion = true;
			Activacion_Buta11.EstadoActivacion = true;
			Activacion_Buta12.EstadoActivacion = true;
			auxTiempo = 5;
			etapaDesafio = 19;
		}
		
		if ( etapaDesafio == 19 )
		{
			auxTiempo -= Time.deltaTime;

			if ( auxTiempo < 0 )
			{
				// After the 5-second wait, the blocking objects are set active on every frame
				// until Moldareda's life drops.
				Objetos_Muro_Bloqueo.transform.active = true;
				// Waits for life to be 1 or below (hits during the wait can take it past 1) before starting the quiz.
				if ( estadoMoldareda.GetVidaActual() <= 1 )
				{
					movMoldareda.estado = 7;
					// With auxTiempo at 0, stage 20 draws the quiz on its first frame, once
					// deltaTime makes the timer negative.
					auxTiempo = 0;
					etapaDesafio = 20;
				}
			}
		}
		
		// Reaparece Moldareda, Matematicoo dia
		if ( etapaDesafio == 20 )
		{
			auxTiempo -= Time.deltaTime;

			if ( auxTiempo < 0 )
			{
				// Random.Range with ints excludes the upper bound, so TipoDesafio falls in 0..9.
				TipoDesafio = UnityEngine.Random.Range( 0, 10 );
				if ( TipoDesafio <= 5 )
				{
					// Both values are in 1..4. DesafioA is the repeated side and DesafioB the
					// base. That matches the check at stage 23, where sumaVert counts twice and
					// sumaHoriz once.
					DesafioA = UnityEngine.Random.Range( 1, 5 );
					DesafioB = UnityEngine.Random.Range( 1, 5 );
					// Example: DesafioA = 3 and DesafioB = 2 give 2 * 3 + 2 = 8.
					DesafioTotal = 2 * DesafioA + DesafioB;
					TituloDesafio.text = "Obtiene Perimetro";
					ObjetivoDesafio.text = (string.Empty + DesafioTotal);
				}
				
				if ( TipoDesafio > 5 )
				{
					DesafioA = UnityEngine.Random.Range( 1, 5 );
					DesafioB = UnityEngine.Random.Range( 1, 5 );

					// Two odd factors give an odd product that integer halving would cut short, so
					// A is bumped to the next even value: A = 3, B = 1 becomes 4 * 1 / 2 = 2.
					// After this at least one factor is even and the division is exact.
					if ( DesafioA % 2 == 1 && DesafioB % 2 == 1 )
					{
						DesafioA++;
						if ( DesafioA >= 5 )
						{
							DesafioA = 4;
						}
					}
					
					DesafioTotal = DesafioA * DesafioB / 2;
					TituloDesafio.text = "Obtiene Area";
					ObjetivoDesafio.text = (string.Empty + DesafioTotal);
				}
				
				// Targets start at the pieces' current local positions, so nothing moves until the
				// first input in stage 22.
				anchoTrianguloIzq = trianguloIzquierda.localPosition.x;
				anchoTrianguloDer = trianguloDerecha.localPosition.x;
				altoTrianguloIzq = trianguloIzquierda.localPosition.z;
				altoTrianguloDer = trianguloDerecha.localPosition.z;
				anchoTrianguloAlt = trianguloAlto.localPosition.z;
				
				// Area rounds show Base and Altura; perimeter rounds show three side labels, with
				// b and c both reading sumaVert, which the check counts twice.
				if ( TipoDesafio > 5 )
				{
					Base.gameObject.SetActive( true );
					Altura.gameObject.SetActive( true );
					LadoA.gameObject.SetActive( false );
					LadoB.gameObject.SetActive( false );
					LadoC.gameObject.SetActive( false );
					Base.text = ("Base :  " + sumaHoriz);
					Altura.text = ("Altura :  " + sumaVert);
				}
				
				if ( TipoDesafio <= 5 )
				{
					Base.gameObject.SetActive( false );
					Altura.gameObject.SetActive( false );
					LadoA.gameObject.SetActive( true );
					LadoB.gameObject.SetActive( true );
					LadoC.gameObject.SetActive( true );
					LadoA.text = ("Lado a :  " + sumaHoriz);
					LadoB.text = ("b :  " + sumaVert);
					LadoC.text = ("c :  " + sumaVert);
				}
				
				// The countdown starts at the full Tiempo_Desafio, and the player is moved back to
				// pos2Chilpilla.
				Tiempo_Desafio_descuento = Tiempo_Desafio;
				Tiempo.text = (string.Empty + Tiempo_Desafio_descuento);
				miPlayer.position = pos2Chilpilla.position;
				etapaDesafio = 21;
				auxTiempo = 1;
			}
		}
		
		if ( etapaDesafio == 21 )
		{
			auxTiempo -= Time.deltaTime;

			if ( auxTiempo < 0 )
			{
				// The camera switch and placement, 17 units above and 6 along z from Moldareda,
				// repeat on every frame until the panel settles.
				miPlayer.LookAt( moldareda.position );
				camaraPlayer.gameObject.SetActive( false );
				camaraDesafio.gameObject.SetActive( true );
				camaraDesafio.transform.position = moldareda.transform.position + Vector3.up * 17 + new Vector3( 0, 0, 6 );
				camaraDesafio.LookAt( moldareda.position );
				gruposEsfera.position = moldareda.position;
				ChilpillaControl.bloqueoMovimiento = true;
				gruposEsfera.gameObject.SetActive( true );
				FondoObjetivo.gameObject.SetActive( true );
				// Each frame closes 4 * deltaTime of the remaining gap, about 6.7% at 60 frames
				// per second.
				float alturaFondo = Mathf.Lerp( FondoObjetivo.transform.position.y, alturaFondoObjetivo, 4 * Time.deltaTime );
				Vector3 posicionFondo = FondoObjetivo.transform.position;
				FondoObjetivo.transform.position = new Vector3(posicionFondo.x, alturaFondo, posicionFondo.z);
				// The lerp alone stalls a few float steps short of the height, so the stage ends once
				// it lands within 0.001 of it.
				if ( Mathf.Abs( FondoObjetivo.transform.position.y - alturaFondoObjetivo ) < 0.001f )
				{
					// Base height for the quiz camera, which stage 22 raises by half of sumaHoriz
					// + sumaVert.
					AlturaInicioCamaraObjetico = Altura_inicial_camara_desafio;
					posicionCamaraObjetico = new Vector3(camaraDesafio.localPosition.x, AlturaInicioCamaraObjetico + (sumaHoriz + sumaVert) / 2, camaraDesafio.localPosition.z);
					etapaDesafio = 22;
				}
			}
		}
		
		if ( etapaDesafio == 22 )
		{
			camaraDesafio.LookAt( moldareda.position );
			// The shown value truncates the float countdown, so from 30 it reads 0 and ends the
			// round once less than one second remains, after about 29 seconds; the rest of this
			// block still runs, then stage 23 checks the answer in the same frame.
			Tiempo_Desafio_descuento -= Time.deltaTime;
			int tiempoRestante = (int)Tiempo_Desafio_descuento;
			Tiempo.text = (string.Empty + tiempoRestante);
			if ( tiempoRestante <= 0 )
			{
				etapaDesafio = 23;
			}

			// The sphere group is pinned to world height -3 and the player's power is held at 0 on
			// every frame of the quiz.
			int alturaEsfera = -3;
			Vector3 posicionEsfera = gruposEsfera.transform.position;
			gruposEsfera.transform.position = new Vector3(posicionEsfera.x, alturaEsfera, posicionEsfera.z);
			estadoChilpilla.poderActual = 0;
			int horizontal = 0;
			int vertical = 0;
			// The int cast truncates the raw axis toward zero, so only a full press or deflection
			// registers as -1 or 1.
			vertical = (int)Input.GetAxisRaw( "Vertical" );
			horizontal = (int)Input.GetAxisRaw( "Horizontal" );
			TiempoEsperaMov -= Time.deltaTime;
			// Input is taken only when every piece had settled by the previous frame, so holding a
			// direction repeats one step each time the pieces come to rest. A horizontal and a
			// vertical step can both land in one frame because swmovimiento is updated further
			// down.
			if ( (horizontal < -0.1f) && !swmovimiento )
			{
				TiempoEsperaMov = 0.2f;

				// sumaHoriz stays within Minimo_Valor..Maximo_Valor (1..5 by default). The side
				// pieces move only when the value actually changes.
				if ( sumaHoriz - 1 >= Minimo_Valor )
				{
					sumaHoriz -= 1;
					// Each unit moves the two side pieces 0.5 local units along x in opposite
					// directions; targets come from current positions, which are exact because
					// settled pieces are snapped.
					anchoTrianguloIzq = trianguloIzquierda.localPosition.x - 0.5f;
					anchoTrianguloDer = trianguloDerecha.localPosition.x + 0.5f;
					altoTrianguloIzq = trianguloIzquierda.localPosition.z;
					altoTrianguloDer = trianguloDerecha.localPosition.z;
				}
			}
			
			if ( (horizontal > 0.1f) && !swmovimiento )
			{
				TiempoEsperaMov = 0.2f;
				if ( sumaHoriz + 1 <= Maximo_Valor )
				{
					sumaHoriz += 1;
					anchoTrianguloIzq = trianguloIzquierda.localPosition.x + 0.5f;
					anchoTrianguloDer = trianguloDerecha.localPosition.x - 0.5f;
					altoTrianguloIzq = trianguloIzquierda.localPosition.z;
					altoTrianguloDer = trianguloDerecha.localPosition.z;
				}
			}
			
			if ( (vertical > 0.1f) && !swmovimiento )
			{
				TiempoEsperaMov = 0.2f;
				if ( sumaVert + 1 <= Maximo_Valor )
				{
					sumaVert += 1;
					// A vertical step moves the top piece 0.5 along z one way and both side pieces
					// 0.5 along z the other way.
					anchoTrianguloAlt = trianguloAlto.localPosition.z - 0.5f;
					altoTrianguloIzq = trianguloIzquierda.localPosition.z + 0.5f;
					altoTrianguloDer = trianguloDerecha.localPosition.z + 0.5f;
				}
			}
			
			if ( (vertical < -0.1f) && !swmovimiento )
			{
				TiempoEsperaMov = 0.2f;
				if ( sumaVert - 1 >= Minimo_Valor )
				{
					sumaVert -= 1;
					anchoTrianguloAlt = trianguloAlto.localPosition.z + 0.5f;
					altoTrianguloIzq = trianguloIzquierda.localPosition.z - 0.5f;
					altoTrianguloDer = trianguloDerecha.localPosition.z - 0.5f;
				}
			}
			
			if ( TipoDesafio > 5 )
			{
				Base.text = ("Base :  " + sumaHoriz);
				Altura.text = ("Altura :  " + sumaVert);
			}
			
			if ( TipoDesafio <= 5 )
			{
				LadoA.text = ("Lado a :  " + sumaHoriz);
				LadoB.text = ("b :  " + sumaVert);
				LadoC.text = ("c :  " + sumaVert);
			}
			
			// Each piece covers 20% of its remaining gap per frame and snaps within 0.1; a 0.5
			// step leaves 0.5 * 0.8^n, which is 0.105 after seven frames and 0.084 after eight, so
			// a step settles on the eighth frame at any frame rate.
			trianguloIzquierda.localPosition = Vector3.Lerp( trianguloIzquierda.localPosition, new Vector3(anchoTrianguloIzq, trianguloIzquierda.localPosition.y, altoTrianguloIzq), 0.2f );
			float distancia = Vector3.Distance( trianguloIzquierda.localPosition, new Vector3(anchoTrianguloIzq, trianguloIzquierda.localPosition.y, altoTrianguloIzq) );
			if ( distancia <= 0.1f )
			{
				trianguloIzquierda.localPosition = new Vector3(anchoTrianguloIzq, trianguloIzquierda.localPosition.y, altoTrianguloIzq);
				swmovimientoIzq = false;
			}
			else
			{
				swmovimientoIzq = true;
			}
			
			trianguloDerecha.localPosition = Vector3.Lerp( trianguloDerecha.localPosition, new Vector3(anchoTrianguloDer, trianguloDerecha.localPosition.y, altoTrianguloDer), 0.2f );
			distancia = Vector3.Distance( trianguloDerecha.localPosition, new Vector3(anchoTrianguloDer, trianguloDerecha.localPosition.y, altoTrianguloDer) );
			if ( distancia <= 0.1f )
			{
				trianguloDerecha.localPosition = new Vector3(anchoTrianguloDer, trianguloDerecha.localPosition.y, altoTrianguloDer);
				swmovimientoDer = false;
			}
			else
			{
				swmovimientoDer = true;
			}
			
			trianguloAlto.localPosition = Vector3.Lerp( trianguloAlto.localPosition, new Vector3(trianguloAlto.localPosition.x, trianguloAlto.localPosition.y, anchoTrianguloAlt), 0.2f );
			distancia = Vector3.Distance( trianguloAlto.localPosition, new Vector3(trianguloAlto.localPosition.x, trianguloAlto.localPosition.y, anchoTrianguloAlt) );
			if ( distancia <= 0.1f )
			{
				trianguloAlto.localPosition = new Vector3(trianguloAlto.localPosition.x, trianguloAlto.localPosition.y, anchoTrianguloAlt);
				swmovimientoAlt = false;
			}
			else
			{
				swmovimientoAlt = true;
			}
			
			// True if any piece is still moving; gates the next frame's input.
			if ( !swmovimientoIzq && !swmovimientoDer && !swmovimientoAlt )
			{
				swmovimiento = false;
			}
			else
			{
				swmovimiento = true;
			}
			
			// The camera rises half a unit per step of either value; base 3 and side 2 put its
			// target 2.5 above AlturaInicioCamaraObjetico.
			camaraDesafio.localPosition = Vector3.Lerp( camaraDesafio.localPosition, new Vector3(camaraDesafio.localPosition.x, AlturaInicioCamaraObjetico + (sumaHoriz + sumaVert) / 2, camaraDesafio.localPosition.z), 2 * Time.deltaTime );
			// Jump submits early; stage 23 checks the answer in this same frame.
			if ( Input.GetButtonDown( "Jump" ) )
			{
				etapaDesafio = 23;
			}
		}
		
		if ( etapaDesafio == 23 )
		{
			float resultado = 0;
			if ( TipoDesafio > 5 )
			{
				// The area keeps its half: base 3 and height 3 give 4.5, which equals no whole
				// target.
				resultado = sumaHoriz * sumaVert / 2;
			}
			
			if ( TipoDesafio <= 5 )
			{
				// Counting sumaVert twice matches 2 * DesafioA + DesafioB. Only totals are
				// compared, so for a target of 8 both side 3 with base 2 and side 2 with base 4
				// pass.
				resultado = (int)(2 * sumaVert + sumaHoriz);
			}
			
			if ( DesafioTotal == resultado )
			{
				Objeto_Cinematica_Final.transform.position = moldareda.transform.position;
				Gui_General.MostrarDialogo( 3L, miniaturaButa, textoMensaje7, false );
				auxTiempo = 3;
				etapaDesafio = 24;
				AlturaInicioCamaraObjetico = Altura_inicial_camara_desafio;
				sumaHoriz = 0;
				sumaVert = 0;
				FondoObjetivo.gameObject.SetActive( false );
				FondoObjetivo.gameObject.SetActive( false );
			}
			else
			{
				// A wrong or timed-out answer restores the pieces and sphere group to their Start
				// positions, resets Moldareda's life to 5, gives back the player camera and
				// movement, and returns to stage 18, where Moldareda must again be brought to 1
				// life before a new quiz is drawn.
				movMoldareda.estado = 0;
				anchoTriangulo = 0;
				altoTriangulo = 0;
				sumaHoriz = 1;
				sumaVert = 1;
				anchoTrianguloIzq = 0;
				anchoTrianguloDer = 0;
				anchoTrianguloAlt = 0;
				altoTrianguloIzq = 0;
				altoTrianguloDer = 0;
				gruposEsfera.transform.position = lugargruposEsfera;
				trianguloDerecha.transform.position = lugartrianguloDerecha;
				trianguloIzquierda.transform.position = lugartrianguloIzquierda;
				trianguloAlto.transform.position = lugartrianguloAlto;
				AlturaInicioCamaraObjetico = Altura_inicial_camara_desafio;
				Gui_General.MostrarDialogo( 5L, miniaturaButa, textoMensaje8, false );
				estadoMoldareda.SetVidaActual( 5 );
				estadoMoldareda.AsignaGUIActual();
				FondoObjetivo.gameObject.SetActive( false );
				camaraPlayer.gameObject.SetActive( true );
				camaraDesafio.gameObject.SetActive( false );
				gruposEsfera.position = moldareda.position;
				ChilpillaControl.bloqueoMovimiento = false;
				gruposEsfera.gameObject.SetActive( false );
				movMoldareda.estado = 9;
				etapaDesafio = 18;
			}
		}
		
		if ( etapaDesafio == 24 )
		{
			auxTiempo -= Time.deltaTime;
		
			if ( auxTiempo < 0 )
			{
				// Plays the final cinematic and effect 3 seconds after the success dialogue.
				cinematicaFinal.Play();
				magiaFin.Play();
				etapaDesafio = 25;
			}
		}
		
		if ( etapaDesafio == 25 && cinematicaFinal.IsDone() )
		{
			// VideoFinal takes over after the cinematic; once it reports etapa 4, scene index 0 is
			// loaded.
			VideoFinal.play();
			etapaDesafio = 26;
		}
		
		if ( etapaDesafio == 26 && VideoFinal.GetEtapa() == 4 )
		{
			Application.LoadLevel( 0 );
		}
	}

	/// <summary>
	/// Holds the player's rigidbody still only during stage 2, the one-second wait after the
	/// opening cinematic starts and the player is teleported.
	/// </summary>
	public virtual void FixedUpdate()
	{
		if ( etapaDesafio == 2 )
		{
			miPlayer.rigidbody.velocity = new Vector3(0, 0, 0);
		}
	}

	public virtual void Main()
	{
	}
}
