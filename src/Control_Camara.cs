using UnityEngine;

/// <summary>
/// Third-person follow camera: each LateUpdate picks a target and look point by mode (magic jump,
/// aiming, challenge lock, rail, normal), pulls the position in front of walls, smooths it, adds
/// shake and points at the target.
/// </summary>
public class Control_Camara : MonoBehaviour {
	// Objeto de la camara
	public Transform miCamara;
	// Objeto del personaje
	public Transform miPersonaje;
	// Distancia de la cámara al personaje
	public float distancia = 5.0f;
	// Altura de la cámara respecto al personaje
	public float altura = 1.0f;
	// Suavizado para seguir en velocidad (valores pequeños lento, valores altos muy rapido)
	public float suavizadoSeguir = 1.0f;
	// Suavizado para rotar (en este caso se usa de la misma forma al anterior)
	public float suavizadoRotar = 1.0f;
	// Suavizado para rotar durante los movimientos
	public float suavizadoRotarEnMov = 1.0f;
	// Indica la altura del centro de actividad del personaje, de nuevo respecto a la orientación del personaje, así por ejemplo la cámara apuntará a este punto
	public float centroAltura = 0f;
	// Tiempo que le toma a la cámara colocarse detrás del personaje (en caso de que vea al personaje desde el frente)
	public float tiempoEspera = 2.0f;
	// Indica la cantidad máxima de colisiones que el rayo hará (ayuda a que los colliders transparentes operen bien)
	public int maxVerifOculto = 10;
	// Distancia mínima permitida entre la cámara y el personaje
	public float distanciaCerca = 0.5f;
	// Se utiliza para enfocar la camara hacia el objeto de Salto Mágico
	public Transform objetoSaltoMagicoBase;
	public bool bloqueoDesafio = false;
	public Transform posicionCamaraInicial;
	public Transform objetivoCamaraInicial;
	// Centro de la camara respecto a la ruta a donde apunta
	public Transform objetoMiraPoder;
	// Se utiliza para mostrar el blur (o la mancha para los que no tienen buena tarjeta)
	public Transform objetoMiraPoderAura;
	// Campo de la cámara en movimiento normal
	public float campoNormal = 60f;
	// Campo de la cámara en modo puntería
	public float campoMiraPoder= 30f;

	public Vector3[] RielCamara;
	public float ItemRiel;
	public Transform PuntoInicial;
	public bool SwRielCamara;
	public float IDRiel;
	public bool SwInicioRiel;


	// Internos
	
	// Última posición de la cámara (para interpolar)
	private Vector3 ultimaPos = Vector3.zero;
	// Contador de cámara
	private float esperaCamara = 0f;
	// Hacia dónde mira cuando la cámara hace el tiempo de espera
	private Vector3 atrasCamara = Vector3.zero;
	// Define la distancia actual de la cámara
	private float distanciaActual = 0;
	// Posición a la que se desea llegar, a diferencia de ultimaPos, aquí se realizan nuevos cálculos
	private Vector3 posicionDeseada = Vector3.zero;

	private float varAlturaPlayer = 0f;
	private Vector3 posDeltaPlayer = Vector3.zero;
	private float deltaTiempoAltura = 0f;

	private float tiempoVibrar = 0;
	private float factorVibrar = 0.04f;

	// Utilidad para disparos
	public static Transform targetObjeto;

	private float AnguloActual;

	// Use this for initialization
	public virtual void Start () {
		// Reiniciamos la última posición
		ultimaPos = Vector3.zero;
		esperaCamara = 0;
		atrasCamara = -Vector3.forward;
		distanciaActual = distancia;
		varAlturaPlayer = 0;
		deltaTiempoAltura = 0;
		posDeltaPlayer = Vector3.zero;

		if(objetoMiraPoderAura) objetoMiraPoderAura.position = transform.position + transform.forward;
	}
	// Se usa LateUpdate para evitar conflictos de movimiento con el personaje (en este caso no ocurre forzosamente)
	private bool TrasladaAtras=false;
	private float TrasladaCant=0f;
	private float LRiel = 0f;
	private bool SwMuerteRiel = false;
	private int EstadoCambioCamara=0;

	public virtual void LateUpdate () {
		// Calculamos la posición de la cámara
		Control_Chilpilla_Salto_Magico 		 	controlMagico 		= miPersonaje.GetComponent ("Control_Chilpilla_Salto_Magico") as Control_Chilpilla_Salto_Magico;
		Control_Chilpilla_Estado 		 		controlEstado 		= miPersonaje.GetComponent ("Control_Chilpilla_Estado") as Control_Chilpilla_Estado;
		Control_Chilpilla_Movimiento			controlMovimiento	= miPersonaje.GetComponent("Control_Chilpilla_Movimiento") as Control_Chilpilla_Movimiento;

		// On death, rail state is taken from the checkpoint: without a rail the rail camera is
		// dropped; with one, the rail is reloaded and the camera jumps to the checkpoint so the
		// node search starts from there.
		if(controlEstado.cantidadVidaActual<=0 && Control_Checkpoint.VerificaCheckEnRiel() != true) SwRielCamara=false;
		if(controlEstado.cantidadVidaActual<=0 && Control_Checkpoint.VerificaCheckEnRiel()== true){
			RielCamara = Control_Checkpoint.ArrayRiel();
			SwInicioRiel=true;
			SwRielCamara=true;
			SwMuerteRiel=true;

			miCamara.transform.position= (Vector3)Control_Checkpoint.LugarCheckActual();

		}

		// -Vector3.forward is the marker Start leaves, so the first frame replaces it with the
		// character's real back direction.
		if(atrasCamara == -Vector3.forward)
			atrasCamara = -miPersonaje.forward;
		// Detectar video y dejar de ejecutar si es que existe
		if(Control_Video_Por_Cinematica.isPlaying) return;
		// Si está en su estado original
		if(ultimaPos==Vector3.zero){
			miCamara.position = miPersonaje.position + atrasCamara*distancia + Vector3.up*altura;
			miCamara.LookAt(miPersonaje.position+Vector3.up*centroAltura);
			// Asignacion de ultima posicion
			ultimaPos = miCamara.position;
		}
		// Este if se utiliza para cuando no exista este objeto delante
		if(!miCamara || !miPersonaje)
			return;
		// Solo si es que se está moviendo el personaje
		float eje_v = Input.GetAxisRaw("Vertical");
		float eje_h = Input.GetAxisRaw("Horizontal");
		// esperaCamara counts how long movement input has been held; any axis beyond the 0.1 dead
		// zone keeps it growing and releasing resets it.
		if(eje_h<=-0.1f || eje_h>0.1f || eje_v<=-0.1f || eje_v>=0.1f){
			esperaCamara+=Time.deltaTime;
		} else {
			esperaCamara = 0;
		}
		Vector3 apuntar = miPersonaje.position+Vector3.up*centroAltura;
		Vector3 posicionCamara = miCamara.position;
		float distanciaTope;
		if(controlEstado.poderActual==1 && controlMagico.GetEtapaSaltoMagico()>=1 && controlEstado.GetVidaActual()>0){
			camera.fieldOfView = campoNormal;
			objetoMiraPoderAura.gameObject.SetActive(false);
			// Apunta al punto ente el Talan y el Objeto
			apuntar = (miPersonaje.position + Vector3.up*centroAltura + objetoSaltoMagicoBase.position)/2;
			// Posición de la cámara
			float nDistancia = Vector3.Distance(miPersonaje.position,objetoSaltoMagicoBase.position);
			// The camera backs off and rises in proportion to the character-to-object distance, so
			// both stay in view; at nDistancia 7 the back-off equals distancia.
			posicionCamara = apuntar + atrasCamara*distancia*nDistancia/7f + Vector3.up*altura*nDistancia/2f + Vector3.up;
		} else if(controlEstado.poderActual==2){
			apuntar = objetoMiraPoder.position;
			// Aiming puts the camera at one and a half times the character's centre height and
			// half a unit in front of it, looking at objetoMiraPoder.
			posicionCamara = miPersonaje.position + miPersonaje.up*controlMovimiento.deltaCentroPersonajeY*3/2 + miPersonaje.forward*0.5f;
			objetoMiraPoderAura.gameObject.SetActive(true);
			// Movimiento del campo de vision de la cámara
			camera.fieldOfView = Mathf.Lerp(camera.fieldOfView,campoMiraPoder,Time.deltaTime);
		} else if(bloqueoDesafio){
			posicionCamara=posicionCamaraInicial.position;
			apuntar=objetivoCamaraInicial.position;
			miCamara.camera.fieldOfView=85f;
		}else if(SwRielCamara==true){
			// Rail mode: the camera sits on a node of RielCamara and ItemRiel is moved along the
			// rail to keep the character at about distancia from it.
			int Item1=0;
			int Item2=0;
			float Da=0f;
			float Db=0f;
			float Dc=0f;
			Vector3 LadoB =new Vector3();
			Vector3 LadoC =new Vector3();
			float Angulo=0f;

			if(SwInicioRiel==true){//Busqueda Inicial de Nodo en Riel
				int ArrayTotal=RielCamara.Length;
				int Centralizador= ArrayTotal / 2;
				// The search halves the step each pass and moves towards the nearer neighbour, so
				// it assumes the node distances to the camera fall then rise along the rail.
				float DistMenor=100f;

				ArrayTotal=ArrayTotal/2;
				while (ArrayTotal>1){
					ArrayTotal=ArrayTotal/2;
					ItemRiel=Centralizador;
					if(Centralizador>=RielCamara.Length-1)
						DistMenor=Vector3.Distance(RielCamara[Centralizador],miCamara.position) - Vector3.Distance(RielCamara[Centralizador-1],miCamara.position);
					else
						DistMenor=Vector3.Distance(RielCamara[Centralizador],miCamara.position) - Vector3.Distance(RielCamara[Centralizador -1],miCamara.position);

					if(DistMenor>0)
						Centralizador=Centralizador - ArrayTotal;
					else
						Centralizador=Centralizador + ArrayTotal;

				}
				ItemRiel=Centralizador;
				SwInicioRiel=false;
				Debug.Log ("PASO Inicio Riel");
			}
			if(SwInicioRiel==false){//Busqueda Continua Nodo en Riel
				// The neighbours checked are one node plus 40 nodes per second of frame time away,
				// so a slow frame looks further along the rail.
				Item1=(int)(ItemRiel - 1 - Time.deltaTime * 40) ;
				Item2=(int)(ItemRiel + 1 + Time.deltaTime * 40);

				// Indices past either end wrap round, treating the rail as a loop for the
				// neighbour check.
				if(Item2>RielCamara.Length-1)
					Item2=0;
				if(Item1<0)
					Item1=RielCamara.Length-1;

				Da=Vector3.Distance(RielCamara[(int)ItemRiel],miPersonaje.position);
				Db=Vector3.Distance(RielCamara[Item1],miPersonaje.position);
				Dc=Vector3.Distance(RielCamara[Item2],miPersonaje.position);

				if(Da<distancia && Db<distancia && Dc<distancia){
				}
				else{

					// When only the forward neighbour is within distancia, the index moves to a
					// neighbour that is closer and inside distancia.
					if(Da>distancia && Db>distancia & Dc < distancia){
						if(TrasladaAtras==false){
							if(Db < Da && Db<Dc && Db< distancia )
								ItemRiel=Item1;
							if(Dc < Da && Dc<Db && Dc< distancia)
								ItemRiel=Item2;
						}
					}else{
						// When every candidate is beyond distancia, the index moves to the
						// nearest neighbour, bringing the camera closer along the rail.
						if(Da > distancia && Db > distancia && Dc > distancia){
							if(TrasladaAtras==false){
								if(Db < Da && Db < Dc )
									ItemRiel=Item1;
								if(Dc < Da && Dc < Db )
									ItemRiel=Item2;
							}
						}
					}
				}
				// && binds before ||, so esperaCamara only limits the vertical-positive case; any
				// other held input enters this block.
				if( eje_h<=-0.1f || eje_h>0.1f || eje_v<=-0.1f || eje_v>=0.1f && esperaCamara<=tiempoEspera) {
					LadoB= new Vector3(miCamara.forward.x,0,miCamara.forward.z);
					LadoC= new Vector3(miPersonaje.forward.x,0,miPersonaje.forward.z);
					Angulo=Vector3.Angle(LadoC,LadoB);

					// A turn of more than 90 degrees between camera and character facing starts
					// sliding the camera along the rail, towards the side whose neighbour is
					// nearer.
					if(EstadoCambioCamara==0 && Angulo > 90 && TrasladaAtras==false){
						AnguloActual=Angulo;
						TrasladaAtras=true;
						if(Db < Dc)
							TrasladaCant=20;else{
							TrasladaCant=-20;
						}
						// EstadoCambioCamara: 0 idle, 2 sliding until the node is within distancia
						// plus 0.05, 3 done; releasing input returns to 0.
						EstadoCambioCamara=2;
					}
					if(EstadoCambioCamara==1
					   &&
					   Angulo < 90)
						EstadoCambioCamara=2;
					if(EstadoCambioCamara==2)
						if(Da >
						   distancia+0.05)
							TrasladaAtras=true;
						else
							EstadoCambioCamara=3;
					if(EstadoCambioCamara==3)
						TrasladaAtras=false;

				} else {
					EstadoCambioCamara=0;
					TrasladaAtras=false;
				}

				if(TrasladaAtras==true){
					Debug.Log(Angulo + "***" + Da+ "**"+distancia);
					if ( TrasladaCant<=0)
						ItemRiel=ItemRiel+1;
					else
						ItemRiel=ItemRiel-1;

					// During a slide ItemRiel is held inside the array bounds rather than wrapped.
					if(ItemRiel> RielCamara.Length-1)
						ItemRiel=ItemRiel-1;
					if(ItemRiel<0)
						ItemRiel=ItemRiel+1;

				}
					posicionCamara=RielCamara[(int)ItemRiel];
					apuntar = miPersonaje.position+Vector3.up*centroAltura  ;

					// Height change is tracked here too so normal mode does not resume with a
					// stale jump since the last frame.
					varAlturaPlayer = Mathf.Lerp(varAlturaPlayer,miPersonaje.position.y-posDeltaPlayer.y,0.1f);
					posDeltaPlayer = miPersonaje.position;
			}

		}else {
			// Mientras no se presente ninún poder se regora a la cámara normal
			camera.fieldOfView = campoNormal;
			if(objetoMiraPoderAura)
				objetoMiraPoderAura.gameObject.SetActive(false);
			// Apuntamos hacia un punto un poco más arriba del personaje, ya que es el centro de interés
			apuntar = miPersonaje.position + Vector3.up*centroAltura;
			posicionCamara = miPersonaje.position + atrasCamara*distancia + Vector3.up*altura;

			// Se verifica que exista delta de movimiento
			if(posDeltaPlayer != Vector3.zero){
				varAlturaPlayer = Mathf.Lerp(varAlturaPlayer,miPersonaje.position.y-posDeltaPlayer.y,0.1f);
				posDeltaPlayer = miPersonaje.position;
			} else {
				posDeltaPlayer = miPersonaje.position;
			}
		}

		// Distancia tope es la distancia máxima a la cual la cámara puede llegar
		distanciaTope = distancia;
		// Realizamos la verificación varias veces (según lo determinemos)
		for(int i=0 ; i<maxVerifOculto ; i++){
			float distanciaVerificada = CheckCameraPoints((miPersonaje.position + Vector3.up*centroAltura),posicionCamara);
			if(distanciaVerificada < distanciaTope)
				distanciaTope = distanciaVerificada;
		}
		// Verificamos que la distancia sea permitida, de lo contrario usamos una predeterminada
		if(distanciaTope < distanciaCerca && distanciaTope!=-1 && SwRielCamara!=true){
			distanciaTope = distanciaCerca;
		}
		// Solo cambia lo que sea necesario
		if(distanciaTope != -1 && SwRielCamara!=true){
			if(distanciaTope<distancia){
				// Se amplía tócalo colocandole un poco más lejos
				distanciaTope -=miCamara.camera.nearClipPlane*2;
				// Height scales with the shortened distance: at half of distancia the camera sits
				// halfway between centroAltura and altura.
				posicionCamara = miPersonaje.position + atrasCamara*distanciaTope + Vector3.up*centroAltura + (Vector3.up*altura-Vector3.up*centroAltura)*distanciaTope/distancia;
			}
		}
		if(distanciaTope < distanciaCerca && distanciaTope!=-1 && SwRielCamara!=true){
			// When still closer than distanciaCerca, the camera is lifted 0.7 units to look over
			// the character.
			posicionCamara += miPersonaje.up*0.7f;
		}
		// Asignamos la posicion de la cámara
		if(ultimaPos!=Vector3.zero){
			// Si su suavizado es muy pequeño entonces no utilizamos interpolación
			if(suavizadoSeguir < 0.01f)
				suavizadoSeguir = 0.01f;
			// Interpola la posición de la cámara evitando un caminado brusco
			posicionCamara=Vector3.Lerp(ultimaPos,posicionCamara,suavizadoSeguir*Time.deltaTime);
			if(suavizadoRotar < 0.01f && SwRielCamara!=true)
				suavizadoRotar = 0.01f;
			// La cámara rota detrás del personaje si es que éste tiene un cierto tiempo de quieto
			if(esperaCamara > tiempoEspera){
				atrasCamara = Vector3.Normalize(Vector3.Lerp(atrasCamara,-miPersonaje.forward,suavizadoRotar*Time.deltaTime));
			} else {
				// Interpolamos también el movimiento durante el tiempo de espera
				atrasCamara = Vector3.Normalize(Vector3.Lerp(atrasCamara,-miPersonaje.forward,suavizadoRotarEnMov*Time.deltaTime));
			}
		}
		// Si existe una vibración activa
		if(tiempoVibrar > 0){
			tiempoVibrar -= Time.deltaTime;
			// Shake is added after smoothing and stored in ultimaPos, so the next frame starts
			// from the shaken position.
			posicionCamara += new Vector3(Random.Range(-factorVibrar,factorVibrar),Random.Range(-factorVibrar,factorVibrar),Random.Range(-factorVibrar,factorVibrar));
		}
		ultimaPos = posicionCamara;
		miCamara.position = posicionCamara;
		miCamara.LookAt(apuntar);
		// Asignacion de variable para la flecha de guia
		if(targetObjeto){
			Gui_General.anguloFlecha = CalculaAngulo(transform, targetObjeto.position);									// Se le asigna un angulo a la flecha con el objeto que necesite
		}else{
			Gui_General.anguloFlecha = 0;																				// En caso no esté en otra función especial, apunta hacia el frente (se puede cambiar para que el objetivo sea otro)
		}
	}
	// Función que calcula el angulo de giro, utilizado para la flecha de guia y otros
	public static float CalculaAngulo(Transform referencia, Vector3 objetivo){
		// Tomamos una diferencia para el movimiento desde la referencia (en este caso la cámara) hacia el objetivo (cama o cuarto, por ejemplo)
		Vector3 delta = objetivo - referencia.position;
		// Se le resta el componente "y", ya que lo que queremos es movimiento en el plano "x,z" (horizontal)
		delta = delta - Vector3.up * (objetivo.y-referencia.position.y);
		// Como ahora queremos un angulo entre dos vectores vamos a definir el vector forward de la referencia sin su componente "y" corregimos el vector
		Vector3 forward = referencia.forward - Vector3.up * referencia.forward.y;
		// Se calcula el angulo entre los dos vectores (la función da un valor de entre 0 y 180)
		float angle = Vector3.Angle(delta,forward);
		// --- Ahora requerimos calcular el sentido de giro "derecha" o "izquierda"
		// Hallamos la perpendicular a los anteriores dos vectores
		Vector3 perp = Vector3.Cross(forward,delta);
		// Realizamos una restricción lineal (hyper-plano) para obtener el sentido en el cual gira
		float direction = Vector3.Dot(perp,Vector3.up);
		// Colocamos el ángulo en el sentido correcto, +180 izquierda, -180 derecha
		float classify = 0;
		if(direction > 0.0)
			classify = 1.0f;
		if(direction < 0.0)
			classify = -1.0f;
		// Retornamos el valor
		return (angle*classify);
	}
	// Se utiliza para el seguimiento de un objeto por la cámara (util con la flecha)
	public static void DefineTarjet(Transform objeto){
		targetObjeto = objeto;
		// Apuntamos hacia el objetivo
		Gui_General.efectoFlecha(true);
	}
	public virtual void TrasladaDetrasPlayer(){

	}

	// Función que calcula el punto y lo verifica en la cámara
	public virtual float CheckCameraPoints(Vector3 from, Vector3 to){
		// Distancia corregida del objeto en proteger
		float corrected = -1;
		// Variables temporales
		RaycastHit point = new RaycastHit();
		// Puntos extras para la verificación
		ClipPlanePoints extras = null;
		// Verificar si el objeto existe
		if(!miCamara)
			return 0;
		// Crear cruz para detectar objetivo
		extras = ClipPlaneAtNear(to,miCamara.camera);
		Debug.DrawLine(from,to+transform.forward*-miCamara.camera.nearClipPlane,Color.red);
		Debug.DrawLine(from,extras.UpperLeft);
		Debug.DrawLine(from,extras.LowerLeft);
		Debug.DrawLine(from,extras.UpperRight);
		Debug.DrawLine(from,extras.LowerRight);
		Debug.DrawLine(extras.UpperLeft,extras.LowerLeft);
		Debug.DrawLine(extras.LowerLeft,extras.LowerRight);
		Debug.DrawLine(extras.LowerRight,extras.UpperRight);
		Debug.DrawLine(extras.UpperRight,extras.UpperLeft);
		// Verificar todos los puntos extras
		if(Physics.Linecast(from,extras.UpperLeft,out point)){
			if(EsAfectadoCamaraTag(point.collider.tag))
				corrected = point.distance;
		}
		if(Physics.Linecast(from,extras.LowerLeft,out point)){
			if(EsAfectadoCamaraTag(point.collider.tag))
				if(point.distance < corrected || corrected == -1)
					corrected = point.distance;
		}
		if(Physics.Linecast(from,extras.UpperRight,out point)){
			if(EsAfectadoCamaraTag(point.collider.tag))
				if(point.distance < corrected || corrected == -1)
					corrected = point.distance;
		}
		if(Physics.Linecast(from,extras.LowerRight,out point)){
			if(EsAfectadoCamaraTag(point.collider.tag))
				if(point.distance < corrected || corrected == -1)
					corrected = point.distance;
		}
		if(Physics.Linecast(from,to+transform.forward*-miCamara.camera.nearClipPlane,out point)){
			if(EsAfectadoCamaraTag(point.collider.tag))
				if(point.distance < corrected || corrected == -1)
					corrected = point.distance;
		}
		return corrected;
	}
	// Nombres en los tags que afectan a la cámara
	public virtual bool EsAfectadoCamaraTag(string nombre){
		if(nombre=="Player") return false;
		if(nombre=="NoAfectaCamara") return false;
		return true;
	}
	// Función que define la vibración de la cámara
	public virtual void Vibrar(float tiempo,float factor){
		tiempoVibrar = tiempo;
		factorVibrar = factor;
	}
	// Función que calcula el area del clipping "near" de la cámara
	public virtual ClipPlanePoints ClipPlaneAtNear(Vector3 pos, Camera camara){
		// Creamos un objeto de CLipPlanePoints
		ClipPlanePoints clip = new ClipPlanePoints();
		if(camara==null)
			return clip;
		// Definimos un Transform para tomar la orientación de la cámara en el mundo
		Transform xform = camara.transform;
		// Calculamos el "field of view" del cono de visión (teniendo en cuenta que debe ser la mitad)
		float fov = camara.fieldOfView/2 * Mathf.Deg2Rad;
		// Calculamos el aspecto de la cámara
		float aspecto = camara.aspect;
		// Mostramos donde se supone que está el clipping
		float nearer = camara.nearClipPlane;
		// A partir de la distancia restante de la cámara (el near clipping) calculamos la distancia de la orilla del clipping hasta su centro
		float distY = nearer * Mathf.Tan(fov);
		// Calculamos la distancia de la orilla del clipping hasta su centro con respecto al eje x
		float distX = distY * aspecto;
		// Definimos las diferentes posiciones de las esquinas del clipping
		clip.LowerRight = pos + xform.right*distX;
		clip.LowerRight -= xform.up * distY;
		clip.LowerRight += xform.forward * nearer;

		clip.LowerLeft = pos - xform.right*distX;
		clip.LowerLeft -= xform.up * distY;
		clip.LowerLeft += xform.forward * nearer;

		clip.UpperRight = pos + xform.right*distX;
		clip.UpperRight += xform.up * distY;
		clip.UpperRight += xform.forward * nearer;

		clip.UpperLeft = pos - xform.right*distX;
		clip.UpperLeft += xform.up * distY;
		clip.UpperLeft += xform.forward * nearer;
		return clip;
	}
}
