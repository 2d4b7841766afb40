using UnityEngine;
using System.Collections;

[System.Serializable]
public class Control_Inventario : MonoBehaviour 
{
	//Variables para construir el Inventario Dinamico -->
		//Paneles Inventario
		public Transform panelUsables;
		public Transform panelHabilidades;
		public Transform panelConocimientos;
	
		//Filas y Columnas
		public int cantidadFilas;
		public int cantidadColumnas;
	
		//distanacia entre filas y columnas
		public float DistanciaFilas;
		public float DistanciaColumnas;
	
		//Movimiento de Ajuste de los objetos
		public float ajusteX;
		public float ajusteY;
	
		//Ubicacion Panel
		public Transform ubicaciones;
	
		//Camaras que intervienen dentro del sistema 
		public Transform camaraPlayer;
		public Transform camaraCinematica;

	
		//Plan Seleccion de Inventario
		public Transform planeSeleccion;
	
		//Guarda Mira Seleccion
		public Texture2D mira_objeto;
		public Texture2D FlechaArriba;
		public Texture2D FlechaAbajo;
	
		//Objeto Player
		public Transform MiPlayer;
	
		//Textos Habilidades	
		public GUIStyle estiloTextoHabilidades;
		public GUIText textoActual;	
		public GUIText textoTotal;
		public GUIText textoNombre;
	
		//Posiciones para Texto Nombre
		public Transform posNombreUsable;
		public Transform posNombreHabilidades;
		public Transform posNombreConocimientos;
	
		//Posiciones de Imagenes de Habilidades y Conocimiento
		public Transform ImagenConocimiento;
		public Transform ImagenHabilidad;
	
		//Paginacion del Inventario
		public ItemPaginacion[] listaPaginacion;
	
		//Listas de los Diferentes Inventarios del Player
		public static System.Collections.ArrayList listaObjetos;	
		public static System.Collections.ArrayList listaObjetosHabilidades;
		public static System.Collections.ArrayList listaObjetosConocimiento;
	
		//Publicas Nuevo Objeto
		public static GameObject tempObjetoInventario;
		public static GameObject tempObjetoInventarioHabilidades;
		public static GameObject tempObjetoInventarioConocimiento;
	
		//Publica Flag Muestra Inventario
		public static bool swMuestra;
			
			//Privadas Flag Muestra Inventario
			private int lugar_horizonte;
	
			private bool swMuestraCamUsa;
			private bool swMuestraCamHab;
			private bool swMuestraCamCon;
			private GameObject objeto_menu;
	
			private float sumaFila;
			private float sumaColumna;
		
			private float fila_nicial;
			private float columna_inicial;
	
			private Vector3 lugar_objeto;
		
			private float ubicacion_x;
			private float ubicacion_y;
			private float ubicacion_z;
	
			private int lugar_fil;
			private int lugar_col;
		
			//Flags de Movimiento Seleccion
			private bool ir_derecha;
			private bool ir_izquierda;
			private bool ir_arriba;
			private bool ir_abajo;
	
			private float suma_lugar;
			private Vector3[] lugar_posicion;
		
			//Control Puntero
			private int puntero1;	
			private int puntero2;
	
			//Variables usadas en el control de movimiento de Inventarios!
			private int lugar;
			private int pos;
	
			private int aumenta_fila;
	
			//Flags de las Flechas de uso en los Inventarios
			private bool muestra_flecha_arriba;
			private bool muestra_flecha_abajo;
	
			//Posiciones de Flechas
			private Vector3 lugar_flecha_arriba;
			private Vector3 lugar_flecha_abajo;
	
			//Control del Inventario
			private Inventory_Usable controlInventario;
	
			//Variable temporal del Inventario
			private int lugar_invent_hab;
			private int lugar_invent_con;
	
		//Control de Tiempo para movimientos rapidos
			private float TiempoEsperaMov = 0.0f;
			private float LastRealTime = 0.0f;
			private float RealDeltaTime = 0.0f;
	 
	
	//Incializa las variables y los arreglos!
	public void Start() 
	{	
		//Actualiza el contador de los objetos del Inventario
		swMuestra = false;
		tempObjetoInventario = null;
		tempObjetoInventarioHabilidades = null;
		tempObjetoInventarioConocimiento = null;
		
		//Construye la Lista para el Inventario!
		listaObjetos = new System.Collections.ArrayList();
		listaObjetosHabilidades = new System.Collections.ArrayList();
		listaObjetosConocimiento = new System.Collections.ArrayList();
		
		//A cada N Casillas Incrementa la Horizontal
		fila_nicial = DistanciaFilas * cantidadFilas / 2;
		columna_inicial = DistanciaColumnas * cantidadColumnas / 2;
		
		//Ingresa o Carga las Ubicaciones en el Arreglo de Panel
		ubicacion_x = ubicaciones.position.x;
		ubicacion_y = ubicaciones.position.y;
		ubicacion_z = ubicaciones.position.z;
		
		// This holds one world position per visible cell, in row-major order. MoverArriba and
		// MoverAbajo copy these positions onto whichever rows are currently in view. These values
		// do not include ajusteX or ajusteY.
		lugar_posicion = new Vector3[cantidadFilas*cantidadColumnas];
			
		//Inicio de los Punteros de Movimiento Vertical
		puntero1 = 0;
		puntero2 = cantidadFilas-1;
		
		
		//Construccion de Frames para el Inventario
		for (int i = 0; i < cantidadFilas; i++) 
		{
			sumaColumna = 0;
			sumaFila -= DistanciaFilas;
			
			for (int j = 0; j < cantidadColumnas; j++) 
			{			
				// Slots are named "fila-col". All cursor movement, the arrow positions and the
				// scrolling look slots up by this name with GameObject.Find, so this naming scheme
				// has to stay the same everywhere.
				objeto_menu = new GameObject(i+"-"+j);
				objeto_menu.transform.parent = ubicaciones;
				
				sumaColumna += DistanciaColumnas;
				
				lugar_objeto = new Vector3(sumaColumna+(ubicacion_x-0.5f)-columna_inicial,sumaFila+fila_nicial,ubicacion_z - 1);
				objeto_menu.transform.position = lugar_objeto + Vector3.up * ajusteY + Vector3.left * ajusteX;
				
				lugar_posicion[(int)suma_lugar] = lugar_objeto;
				suma_lugar++;
			}
		}
	
		//Guarda la Ubicación de las Flechas
		lugar_flecha_arriba = GameObject.Find("0-"+cantidadColumnas/2).transform.position;
		lugar_flecha_abajo = GameObject.Find((cantidadFilas-1)+"-"+cantidadColumnas/2).transform.position;
		
		//Incializa las Flechas
		muestra_flecha_arriba = false;
		muestra_flecha_abajo = false;
		
		//Primera Verifica de las Flechas
		verificaFlechas();
	
		//Carga todos los objetos basicos dentro del Inventario!
		StartCoroutine(ActualizaInventarioInicial()); 
	}
	
	//Actualiza el Inventario con los elementos por defecto!
	public IEnumerator ActualizaInventarioInicial()
	{
		string nombreCVS="";
		string[] nombre;
		
		//Carga el Inventario Inicial, si Existe!
		nombreCVS = PlayerPrefs.GetString("inventario_inicial");
		
		//Actualiza el Inventario con los Objetos que se encuentran dentro de la Lista!
		PlayerPrefs.SetString("inventario_inicial",string.Empty);
		Debug.Log(nombreCVS);
		
		nombre = nombreCVS.Split(","[0]);
		
		for(int i=1; i < nombre.Length; i++)
		{
			GameObject objeto;
			objeto = Instantiate(Resources.Load(nombre[i])) as GameObject;
			Debug.Log(nombre[i]);
			objeto.gameObject.name = nombre[i];
			
			yield return new WaitForSeconds(0.3f);
			
			Inventory_Usable inventarioOI;
			inventarioOI = (Inventory_Usable)objeto.GetComponent(typeof(Inventory_Usable));
			inventarioOI.AgregaInventarioInicial();
		}
		
		//Habilidades!
		string nombreCVSHabi="";
		
		PlayerPrefs.SetString("inventario_habilidad",string.Empty);
		nombreCVSHabi = ",Habilidad_Salto,Habilidad_Precision,Habilidad_Muralla,Habilidad_Levitacion";
		
		if(nombreCVSHabi.Length >= 1)
		{
			string[] nombre1;
			nombre1 = nombreCVSHabi.Split(","[0]);
			
			for(int i=1; i < nombre1.Length; i++)
			{
				GameObject objeto;
				objeto = Instantiate(Resources.Load(nombre1[i])) as GameObject;
				objeto.gameObject.name = nombre1[i];
				
				yield return new WaitForSeconds(0.4f);
				
				Inventory_Habilidades inventarioOI;
				inventarioOI = (Inventory_Habilidades)objeto.GetComponent(typeof(Inventory_Habilidades));
				inventarioOI.AgregaInventarioInicial();
			}
		}
		
		//Conocimientos!
		string nombreCVSCono="";
		
		PlayerPrefs.SetString("inventario_inicial_conocimiento",string.Empty);
		nombreCVSCono = ",Conocimiento_Cuadrantes";
		
		if(nombreCVSCono.Length >= 1)
		{
			string[] nombre2;
			nombre2 = nombreCVSCono.Split(","[0]);
			
			for(int i=1; i < nombre2.Length; i++)
			{
				GameObject objeto;
				objeto = Instantiate(Resources.Load(nombre2[i])) as GameObject;
				objeto.gameObject.name = nombre2[i];
				
				yield return new WaitForSeconds(0.5f);
				
				Inventory_Conocimiento inventarioOI;
				inventarioOI = (Inventory_Conocimiento)objeto.GetComponent(typeof(Inventory_Conocimiento));
				inventarioOI.AgregaInventarioInicial();
			}
		}
	}
	
	public void ActualizaInventarioUsables()
	{
		//Actualiza Lista de los Prefabs de Usables
		string nombre = null;
	
		//Actualiza el Inventario con los Objetos que se encuentran dentro de la Lista!
		PlayerPrefs.SetString("inventario_inicial",string.Empty);
				
		foreach(GameObject objeto in listaObjetos)
		{
			nombre = nombre + "," + objeto.gameObject.name;
		}
		
		PlayerPrefs.SetString("inventario_inicial",nombre);
	}
	
	public void ActualizaInventarioHabilidades(object nombre)
	{
		//Actualiza Lista de los Prefabs de Habilidades
	
		//Actualiza el Inventario con los Objetos que se encuentran dentro de la Lista!
		string habilidadesActual;
		
		// Names are appended, never replaced, so this key grows by ",name" for each habilidad that
		// arrives.
		habilidadesActual = PlayerPrefs.GetString("inventario_habilidad");
		habilidadesActual = habilidadesActual + "," + nombre;
		
		PlayerPrefs.SetString("inventario_habilidad",string.Empty);
		PlayerPrefs.SetString("inventario_habilidad",habilidadesActual);
	}
	
	public void ActualizaInventarioConocimientos(object nombre)
	{
		//Actualiza Lista de los Prefabs de Conocimientos
	
		//Actualiza el Inventario con los Objetos que se encuentran dentro de la Lista!
		string conocimientoActual;
		
		conocimientoActual = PlayerPrefs.GetString("inventario_inicial_conocimiento");
		conocimientoActual = conocimientoActual + "," + nombre;
		
		PlayerPrefs.SetString("inventario_inicial_conocimiento",string.Empty);
		PlayerPrefs.SetString("inventario_inicial_conocimiento",conocimientoActual);
	}
	
	public IEnumerator AgregaHabilidades()
	{
		string nombreCVSHabi="";
		
		//Habilidades!
		nombreCVSHabi = ",Habilidad_Salto,Habilidad_Precision,Habilidad_Muralla,Habilidad_Levitacion";
		
		if(nombreCVSHabi.Length >= 1)
		{
			string[] nombre1;
			nombre1 = nombreCVSHabi.Split(","[0]);
			
			for(int i=1; i < nombre1.Length; i++)
			{
				GameObject objeto;
				objeto = Instantiate(Resources.Load(nombre1[i])) as GameObject;
				objeto.gameObject.name = nombre1[i];
				
				yield return new WaitForSeconds(0.4f);
				
				Inventory_Habilidades inventarioOI;
				inventarioOI = (Inventory_Habilidades)objeto.GetComponent(typeof(Inventory_Habilidades));
				inventarioOI.AgregaInventarioInicial();
			}
		}
	}
	
	public void Update()
	{
		//Recorre las Paginaciones!
		for(int i=0; i <= listaPaginacion.Length - 1; i++)
		{
			//Activa los Botones de Paginación!
			if(Input.GetJoystickNames().Length >= 1)
			{
				//Play Station 2
				listaPaginacion[i].PagL1R1.active = true;
				listaPaginacion[i].PagXC.active = false;
			}
			else
			{
				//Xbox 360
				listaPaginacion[i].PagXC.active = true;
				listaPaginacion[i].PagL1R1.active = false;
			}
		}
		
		//Calcula el Tiempo Real que ha De Pasar!
		RealDeltaTime = Time.realtimeSinceStartup - LastRealTime;
		LastRealTime = Time.realtimeSinceStartup;
		
		//Controla el Movimiento Vertical y Horizontal dentro de la Matriz de Inventario!
		int movHorizontal;
		int movVertical;
		
		movHorizontal = 0;
		movVertical = 0;
		
		//Flechas del Teclado!
		movVertical = (int)Input.GetAxisRaw("Vertical");
		movHorizontal = (int)Input.GetAxisRaw("Horizontal");
		
		//Temporizador para Movimientos Dentro del Inventario!
		TiempoEsperaMov -= RealDeltaTime;
				
		//Verificar si esta activado el Inventario, de lo contrario lo Desactiva!
		if(Input.GetButtonDown("Fire4") && !Control_Inventario.swMuestra && !Gui_General.swBarra && !Gui_General.ActivaMenuEscena)
		{
			Time.timeScale = 0;
			swMuestra = true;
			swMuestraCamUsa = true;
		}
		else if(Input.GetButtonDown("Fire4") && swMuestra == true)
		{
			Time.timeScale = 1;
			swMuestra = false;
			
			lugar_horizonte = 0;
			lugar_col = 0;
		}
	
		//Controles Horizontales
		else if(Input.GetButtonDown("Fire6") && swMuestra == true)
		{
			//Mueve la Posicion de Camara Dependiendo del Caso!
			if(lugar_horizonte == 1)
			{
				swMuestraCamUsa = false;
				swMuestraCamHab = true;
				swMuestraCamCon = false;
			}
			else if(lugar_horizonte == 2)
			{
				swMuestraCamUsa = false;
				swMuestraCamHab = false;
				swMuestraCamCon = true;
			}
			else if(lugar_horizonte == 3)
			{
				swMuestraCamUsa = true;
				swMuestraCamHab = false;
				swMuestraCamCon = false;
			}
		}
		else if(Input.GetButtonDown("Fire5") && swMuestra == true)
		{
			//Mueve la Posicion de Camara Dependiendo del Caso!
			if(lugar_horizonte == 1)
			{
				swMuestraCamUsa = false;
				swMuestraCamHab = false;
				swMuestraCamCon = true;
			}
			else if(lugar_horizonte == 2)
			{
				swMuestraCamUsa = true;
				swMuestraCamHab = false;
				swMuestraCamCon = false;
			}
			else if(lugar_horizonte == 3)
			{
				swMuestraCamUsa = false;
				swMuestraCamHab = true;
				swMuestraCamCon = false;
			}
		}
		
		//Mover El Cursos de Seleccion Horizontal
		else if(movHorizontal > 0.1f  && swMuestra == true && lugar_horizonte == 1 && TiempoEsperaMov < 0)
		{
			TiempoEsperaMov = 0.2f;
			
			if(lugar_col < cantidadColumnas - 1 && GameObject.Find(lugar_fil+"-"+lugar_col))
			{
				lugar_col = lugar_col + 1;
				
				ir_derecha = true;
				ir_izquierda = false;
				ir_arriba = false;
				ir_abajo = false;
			}
		}
		else if(movHorizontal < -0.1f && swMuestra == true && lugar_horizonte == 1 && TiempoEsperaMov < 0)
		{
			TiempoEsperaMov = 0.2f;
			
			if(lugar_col < cantidadColumnas && GameObject.Find(lugar_fil+"-"+lugar_col))
			{
				lugar_col = lugar_col-1;
	            
				if(lugar_col < 0)
				{
					lugar_col = 0;
				}
				
				ir_derecha = false;
				ir_izquierda = true;
				ir_arriba = false;
				ir_abajo = false;
			}
		}
	
		//Mover Cursos Lateral Habilidades!
		else if(movHorizontal > 0.1f  && swMuestra == true && lugar_horizonte == 2 && TiempoEsperaMov < 0)
		{
			TiempoEsperaMov = 0.2f;
		
			// Skill and knowledge indices are kept between 0 and Count-1 here. The panel drawing
			// below indexes the list directly with them.
			if(listaObjetosHabilidades.Count-1 >= lugar_invent_hab + 1)
			{
				lugar_invent_hab++;
			}
		}
		else if(movHorizontal < -0.1f  && swMuestra == true && lugar_horizonte == 2 && TiempoEsperaMov < 0)
		{
			TiempoEsperaMov = 0.2f;
		
			if(lugar_invent_hab-1 >= 0)
			{
				lugar_invent_hab--;
			}
		}
	
		//Mover Cursos Lateral Conocimiento!
		else if(movHorizontal > 0.1f  && swMuestra == true && lugar_horizonte == 3 && TiempoEsperaMov < 0)
		{
			TiempoEsperaMov = 0.2f;
		
			if(listaObjetosConocimiento.Count-1 >= lugar_invent_con + 1)
			{
				lugar_invent_con++;
			}
		}
		else if(movHorizontal < -0.1f  && swMuestra == true && lugar_horizonte == 3 && TiempoEsperaMov < 0)
		{
			TiempoEsperaMov = 0.2f;
		
			if(lugar_invent_con-1 >= 0)
			{
				lugar_invent_con--;
			}
		}
		
		//Mover El Cursor De Seleccion Vertical
		else if(movVertical > 0.1f  && swMuestra == true  && lugar_horizonte == 1 && TiempoEsperaMov < 0)
		{
			TiempoEsperaMov = 0.2f;
			
			if(lugar_fil-1 < puntero1 && lugar_fil-1 >= 0)
			{
				MoverArriba();
			}
			
			
			if(lugar_fil > puntero1 && GameObject.Find(lugar_fil+"-"+lugar_col))
			{
				lugar_fil = lugar_fil-1;
	            
				if(lugar_fil < 0)
				{
					lugar_fil = 0;
				}
			
				ir_derecha = false;
				ir_izquierda = false;
				ir_arriba = true;
				ir_abajo = false;
			}
			
			//Verifica las Flechas de Apoyo!
			verificaFlechas();
		}
		else if(movVertical < -0.1f && swMuestra == true && lugar_horizonte == 1 && TiempoEsperaMov < 0)
		{
			TiempoEsperaMov = 0.2f;
			
			//No permitet que el Fila Siguiente sea Mayor a la Cantidad de Filas Permitidas en el Arreglo de Inventario
			if(lugar_fil + 1 >= (aumenta_fila + cantidadFilas))
			{
				return;
			}
			
			if(lugar_fil + 1 > puntero2)
			{	
				MoverAbajo();
			}
			
			if(lugar_fil < puntero2 && GameObject.Find(lugar_fil+"-"+lugar_col))
			{
				lugar_fil = lugar_fil+1;
			
				ir_derecha = false;
				ir_izquierda = false;
				ir_arriba = false;
				ir_abajo = true;
			}
			
			//Verifica las Flechas de Apoyo!
			verificaFlechas();	
		}

		//Boton para Usar el Objeto del Inventario - Solamente para Panel de Usables
		else if(Input.GetButtonDown("Jump") && swMuestra == true && lugar_horizonte == 1)
		{
			Debug.Log(listaObjetos.Count);
			
			//Actualiza la Lista de los Objetos
			int objetoRecorrer;	
			objetoRecorrer = 0;
			
			if(listaObjetos.Count > lugar_fil*cantidadColumnas+lugar_col)
			{
				GameObject padreInventario;
				padreInventario = listaObjetos[lugar_fil*cantidadColumnas+lugar_col] as GameObject;
			
				foreach(System.Object objetoPadre in listaObjetos)
				{
					GameObject inventario;
					inventario = objetoPadre as GameObject;
				
					//Recorre la Lista y Busca el elemento Seleccionado!
					if(inventario.GetInstanceID() == padreInventario.GetInstanceID())
					{
						//Control del Inventario - Objeto Seleccionado!
						controlInventario = (Inventory_Usable)inventario.gameObject.GetComponent(typeof(Inventory_Usable));
					
						//Verifica si el objeto tiene puntos de Vida, en caso de ser positivo agregar la vida tomada o 
						//descontarle a la que tiene!
						Control_Chilpilla_Estado miChilpillaEstado;
						miChilpillaEstado = (Control_Chilpilla_Estado)MiPlayer.gameObject.GetComponent(typeof(Control_Chilpilla_Estado));
						
						int sobranteVida;
						
						if(controlInventario.valorVida > 0)
						{
							sobranteVida = miChilpillaEstado.IncrementaVida(controlInventario.valorVida);
						
							//Verifica el Sobrante a Utilizar -> Asigna a la Variable!
							if(sobranteVida == 0)
							{
								DetieneMov();
							
								//Borra y Reasigna!
								listaObjetos.RemoveAt(lugar_fil*cantidadColumnas+lugar_col);
								Destroy(inventario);
							
								//Reacomoda los Elementos de la Lista!
								OrdenarArreglo();
							}
							else
							{
								controlInventario.valorVida = sobranteVida;
							}
						}
						
						if(controlInventario.valorMagia > 0)
						{
							sobranteVida = miChilpillaEstado.IncrementaPoder(controlInventario.valorMagia);
						
							//Verifica el Sobrante a Utilizar -> Asigna a la Variable!
							if(sobranteVida == 0)
							{
								DetieneMov();
							
								//Borra y Reasigna!
								listaObjetos.Remove(inventario);
								Destroy(inventario);
							
								//Reacomoda los Elementos de la Lista!
								OrdenarArreglo();
							}
							else
							{
								controlInventario.valorMagia = sobranteVida;
							}
						}
						
						//Verifica que los Objetos Sean Devueltos a la Escena y que los Valores de Magia y Vida, Sean IGUALES (0)
						if(controlInventario.devolver == true)
						{
							//Asigna el objeto Devuelto si es Totalmente Usado y Valores de los Mismos en Vida y Magia = 0
							if(controlInventario.valorVida == 0 && controlInventario.valorMagia == 0)
							{
								inventario.transform.parent = null;
								inventario.transform.position = MiPlayer.transform.position + MiPlayer.forward*1;
						
								//Modifica la Posicion del Objeto a 0.4 de altura
								Vector3 nuevaPosicion;
								nuevaPosicion = inventario.transform.position;
								nuevaPosicion.y = nuevaPosicion.y + 0.4f;
								
								inventario.transform.position = nuevaPosicion;
								
								//Mueve de Layers!!
								controlInventario.CambiaCapa(inventario,LayerMask.NameToLayer("Default"));
						
								//Reinicia la Clase del Objeto!
								controlInventario.Start();
							
								//Crea Magia del Objeto - Shuriken Cambia Emisión
								Transform shuriken;
								shuriken = (Transform)Instantiate(controlInventario.magiaTomado);
								
								//Obtiene la Clase del Efecto del Objeto Tomado
								Efecto_Objeto_Tomado efectoMateria = null;
							
								//Invocar el Shuriken Activo
								efectoMateria = shuriken.GetComponent("Efecto_Objeto_Tomado") as Efecto_Objeto_Tomado;
								efectoMateria.activarEmision(inventario.gameObject);
						
								//Reactiva el Collider
								controlInventario.collider.enabled = true;
								
								//Activa la Particula del Objeto
								controlInventario.particleSystem.Play();
						
								//Borra y Reasigna!
								listaObjetos.RemoveAt(lugar_fil*cantidadColumnas+lugar_col);
					
								//Reacomoda los Elementos del Array!
								OrdenarArreglo();
							}
						}
						
						//Actualiza el Inventario
						ActualizaInventarioUsables();

						return;
					}
				
					objetoRecorrer++;
				}
			}
		}
		
		//Movimiento del Plane de Seleccion Horizontal
		if(ir_derecha == true && swMuestra == true)
		{
			planeSeleccion.position = Vector3.Lerp(planeSeleccion.position,GameObject.Find(lugar_fil+"-"+lugar_col).transform.position,RealDeltaTime*5);
		}
		if(ir_izquierda == true && swMuestra == true)
		{
			planeSeleccion.position = Vector3.Lerp(planeSeleccion.position,GameObject.Find(lugar_fil+"-"+lugar_col).transform.position,RealDeltaTime*5);
		}
		
		//Movimiento del Plane de Seleccion Vertical
		if(ir_arriba == true && swMuestra == true)
		{
			planeSeleccion.position = Vector3.Lerp(planeSeleccion.position,GameObject.Find(lugar_fil+"-"+lugar_col).transform.position,RealDeltaTime*5);
		}
		if(ir_abajo == true && swMuestra == true)
		{
			planeSeleccion.position = Vector3.Lerp(planeSeleccion.position,GameObject.Find(lugar_fil+"-"+lugar_col).transform.position,RealDeltaTime*5);
		}
		
		//Mueve Camara Inventario - Panel Usables
		if(swMuestraCamUsa == true)
		{
			lugar_horizonte = 1;
			
			textoActual.gameObject.SetActive(false);
			textoTotal.gameObject.SetActive(false);
			
			//Movimiento Horizontal del Panel!
			float movHori;
			Vector3 ubi;
			
			// Only the camera's x is eased toward the panel, at a rate of 5 per real second, so
			// paging slides the view sideways.
			movHori = Mathf.Lerp(camera.transform.position.x,panelUsables.position.x,RealDeltaTime*5);
			ubi = camera.transform.position;
			ubi.x = movHori;
			
			camera.transform.position = ubi;
			
			if(lugar_fil*cantidadColumnas+lugar_col < listaObjetos.Count)
			{
				GameObject padreInventario;
				padreInventario = listaObjetos[lugar_fil*cantidadColumnas+lugar_col] as GameObject;
				
				Inventory_Usable inventario;
				inventario = padreInventario.GetComponent("Inventory_Usable") as Inventory_Usable;
				
				//Descubre que Posicion tiene el Nombre del Objeto
				if(inventario != null)
				{
					Vector2 pos = camera.WorldToScreenPoint(posNombreUsable.position);
					textoNombre.gameObject.SetActive(true);
					textoNombre.text = inventario.nombreInventario;
					textoNombre.pixelOffset = new Vector2(pos.x, textoNombre.pixelOffset.y);
					textoNombre.pixelOffset = new Vector2(textoNombre.pixelOffset.x, pos.y);
				}
			}
			else
			{
				textoNombre.gameObject.SetActive(false);
			}
		}
		
		//Mueve Camara Inventario - Panel Habilidades
		if(swMuestraCamHab == true)
		{
			lugar_horizonte = 2;
			
			//Posiciona el Texto!
			textoActual.gameObject.SetActive(true);
			textoTotal.gameObject.SetActive(true);
			
			//Movimiento Horizontal del Panel!
			float movHori;
			Vector3 ubi;
			
			movHori = Mathf.Lerp(camera.transform.position.x,panelHabilidades.position.x,RealDeltaTime*5);
			ubi = camera.transform.position;
			ubi.x = movHori;
			
			camera.transform.position = ubi;
		
			Vector3 posGameObject;
			// The current/total counter is placed at the object named "Habilidad-2", and the total
			// is drawn 0.84 units to its right.
			posGameObject = GameObject.Find("Habilidad-2").transform.position;
			
			Vector2 pos = camera.WorldToScreenPoint(posGameObject);
			
			//Actualiza Posicion y Cantidad Activos
			textoActual.text = (lugar_invent_hab + 1) + "";
			textoActual.pixelOffset = new Vector2(pos.x, textoActual.pixelOffset.y);
			textoActual.pixelOffset = new Vector2(textoActual.pixelOffset.x, pos.y);
			
			pos = camera.WorldToScreenPoint(posGameObject + Vector3.right * 0.84f);
			textoTotal.text = listaObjetosHabilidades.Count + "";
			textoTotal.pixelOffset = new Vector2(pos.x, textoTotal.pixelOffset.y);
			textoTotal.pixelOffset = new Vector2(textoTotal.pixelOffset.x, pos.y);
			
			if(listaObjetosHabilidades.Count > 0)
			{
				ImagenHabilidad.active = true;

				GameObject padreInventario;
				padreInventario = listaObjetosHabilidades[lugar_invent_hab] as GameObject;
			
				Inventory_Habilidades inventario;
				inventario = padreInventario.GetComponent("Inventory_Habilidades") as Inventory_Habilidades;
				
					Vector2 pos2 = camera.WorldToScreenPoint(posNombreHabilidades.position);
					textoNombre.gameObject.SetActive(true);
					textoNombre.text = inventario.nombreInventario;
					textoNombre.pixelOffset = new Vector2(pos2.x, textoNombre.pixelOffset.y);
					textoNombre.pixelOffset = new Vector2(textoNombre.pixelOffset.x, pos2.y);
			}
			else
			{
				ImagenHabilidad.active = false;
				textoNombre.gameObject.SetActive(false);
			}
		}
		
		//Mueve Camara Inventario - Panel Conocimiento
		if(swMuestraCamCon == true)
		{
			lugar_horizonte = 3;
			
			//Posiciona el Texto!
			textoActual.gameObject.SetActive(true);
			textoTotal.gameObject.SetActive(true);
			
			//Movimiento Horizontal del Panel!
			float movHori;
			Vector3 ubi;
			
			movHori = Mathf.Lerp(camera.transform.position.x,panelConocimientos.position.x,RealDeltaTime*5);
			ubi = camera.transform.position;
			ubi.x = movHori;
			
			camera.transform.position = ubi;
			
			Vector3 posGameObject;
			posGameObject = GameObject.Find("Conocimiento-2").transform.position;
			
			Vector2 pos = camera.WorldToScreenPoint(posGameObject);
			
			//Actualiza Posicion y Cantidad Activos
			textoActual.text = (lugar_invent_con + 1) + "";
			textoActual.pixelOffset = new Vector2(pos.x, textoActual.pixelOffset.y);
			textoActual.pixelOffset = new Vector2(textoActual.pixelOffset.x, pos.y);
			
			pos = camera.WorldToScreenPoint(posGameObject + Vector3.right * 0.84f);
			textoTotal.text = listaObjetosConocimiento.Count + "";
			textoTotal.pixelOffset = new Vector2(pos.x, textoTotal.pixelOffset.y);
			textoTotal.pixelOffset = new Vector2(textoTotal.pixelOffset.x, pos.y);
			
			if(listaObjetosConocimiento.Count > 0)
			{
				ImagenConocimiento.active = true;
				
				GameObject padreInventario;
				padreInventario = listaObjetosConocimiento[lugar_invent_con] as GameObject;
			
				Inventory_Conocimiento inventario;
				inventario = padreInventario.GetComponent("Inventory_Conocimiento") as Inventory_Conocimiento;
				
					Vector2 pos2 = camera.WorldToScreenPoint(posNombreConocimientos.position);
					textoNombre.gameObject.SetActive(true);
					textoNombre.text = inventario.nombreInventario;
					textoNombre.pixelOffset = new Vector2(pos2.x, textoNombre.pixelOffset.y);
					textoNombre.pixelOffset = new Vector2(textoNombre.pixelOffset.x, pos2.y);
			}
			else
			{
				ImagenConocimiento.active = false;
				textoNombre.gameObject.SetActive(false);
			}
		}
		
		//Activa la Camara del Inventario
		if((swMuestra == true) && (camera.enabled == false))
		{
			camera.enabled = true;
			camaraPlayer.camera.enabled = false;
			
			if(camaraCinematica)
			{
				camaraCinematica.camera.enabled = false;
			}	
			
			//Cambia Posicion a Usables!
			ir_derecha = true;
		}
		
		//Desactiva la Camara del Inventario
		if((swMuestra == false) && (camera.enabled == true))
		{
			swMuestraCamUsa = false;
			swMuestraCamHab = false;
			swMuestraCamCon = false;
			
			camera.enabled = false;
			camaraPlayer.camera.enabled = true;
			
			if(camaraCinematica)
			{
				camaraCinematica.camera.enabled = false;
			}	
		}
		
		//Verifica si Existe un Objeto para Ingresar a La pintura
		if(tempObjetoInventario != null)
		{	
			if(listaObjetos.Count == cantidadFilas*cantidadColumnas+aumenta_fila*cantidadColumnas)
			{
				//Incrementa las Filas para completarlas!				
				aumenta_fila++;
				
				//Construccion de Frames para el Inventario					
				for (int k = 0; k < cantidadColumnas; k++) 
				{			
					objeto_menu = new GameObject( (cantidadFilas + aumenta_fila - 1) + "-"+k);
					objeto_menu.transform.parent = ubicaciones;
				}
				
				//Verifica Flechas de Apoyo
				verificaFlechas();
			}
			
			//Incrementa la Lista!
			listaObjetos.Add(tempObjetoInventario.gameObject);
			
			ActualizaInventarioUsables();
				
			//Limpia la Variable
			tempObjetoInventario = null;
		
			//Agrega los Objetos del Inventario dentro de los Cuadrantes
			int i;
			int j;
			
			i= 0;
			
			foreach(System.Object objeto in listaObjetos)
			{
				GameObject nuevoObjeto;
				nuevoObjeto = objeto as GameObject;
				
				j = 0;
				
				foreach(System.Object tranParent in ubicaciones)
				{
					Transform tran;
					tran = tranParent as Transform;
				
					if(i == j)
					{
						//Hijo del Objeto Padre
						nuevoObjeto.transform.parent = tran;
						
						//Posicionar en cero el Hijo!
						nuevoObjeto.transform.localPosition = Vector3.zero;
					
						break;
					}
				
					j++;
				}
				
				i++;
			}
			
		}
		
		//Verifica si Existe un Objeto para Ingresar a La Habilidades
		if(tempObjetoInventarioHabilidades != null)
		{	
			//Incrementa la Lista!
			listaObjetosHabilidades.Add(tempObjetoInventarioHabilidades.gameObject);
			
			ActualizaInventarioHabilidades(tempObjetoInventarioHabilidades.gameObject.name);
				
			//Limpia la Variable
			tempObjetoInventarioHabilidades = null;
		}
		
		//Verifica si Existe un Objeto para Ingresar a La Conocimiento
		if(tempObjetoInventarioConocimiento != null)
		{	
			//Incrementa la Lista!
			listaObjetosConocimiento.Add(tempObjetoInventarioConocimiento.gameObject);
			
			ActualizaInventarioConocimientos(tempObjetoInventarioConocimiento.gameObject.name);
				
			//Limpia la Variable
			tempObjetoInventarioConocimiento = null;
		}
	}
	
	/// <summary>
	/// This stops all cursor easing. It is called when an item is removed, so the cursor does not
	/// keep moving toward a cell that has just changed.
	/// </summary>
	public void DetieneMov()
	{
		ir_derecha = false;
			ir_izquierda = false;
			ir_arriba = false;
			ir_abajo = false;
	}
	
	/// <summary>
	/// This reparents every usable item to the slot that matches its list index. After a RemoveAt,
	/// the later items shift one cell back and so fill the gap.
	/// </summary>
	public void OrdenarArreglo()
	{
		//Agrega los Objetos del Inventario dentro de los Cuadrantes
		int i;
		int j;
		
		i= 0;
			
		foreach(System.Object objeto in listaObjetos)
		{
			GameObject nuevoObjeto;
			nuevoObjeto = objeto as GameObject;
			
			j = 0;
				
			foreach(System.Object tranParent in ubicaciones)
			{
				Transform tran;
				tran = tranParent as Transform;
				
				if(i == j)
				{
					//Hijo del Objeto Padre
					nuevoObjeto.transform.parent = tran;
						
					//Posicionar en cero el Hijo!
					nuevoObjeto.transform.localPosition = Vector3.zero;
					
					break;
				}
				
				j++;
			}
				
			i++;
		}
	}
	
	/// <summary>
	/// The up arrow shows when rows are hidden above the view (puntero1 &gt; 0). The down arrow
	/// shows when puntero2 is before the last row, counting rows that were added.
	/// </summary>
	public void verificaFlechas()
	{
		//Verifica la Muestra de las Flechas Arriba y Abajo!
		if(puntero1 > 0)
		{
			muestra_flecha_arriba = true;
		}
		else
		{
			muestra_flecha_arriba = false;
		}
		
		if(puntero2 < cantidadFilas+aumenta_fila-1)
		{
			muestra_flecha_abajo = true;
		}
		else
		{
			muestra_flecha_abajo = false;
		}
	}
	
	/// <summary>
	/// This scrolls the view up one row. Rows from puntero2 down are parked at (0,0,-8) out of
	/// view, and then the rows from puntero1 onward are laid onto the stored cell positions.
	/// </summary>
	public void MoverArriba()
	{
		//Mueve el Puntero de Muestra!
		lugar = 0;
		
		puntero1 = puntero1-1;
		puntero2 = puntero2-1;
					
		pos = puntero1;
		lugar_fil = puntero1;
		for (int i = puntero2; i < cantidadFilas+aumenta_fila; i++) 
		{
			for (int j = 0; j < cantidadColumnas; j++) 
			{	
				objeto_menu = GameObject.Find(i+"-"+j);
				objeto_menu.transform.position = new Vector3(0,0,-8);
			}
		}
		
		//Ordenamiento del Mover Arriba
		for (int k = 0; k < lugar_posicion.Length; k++) 
		{
			if(lugar == cantidadColumnas)
			{
				lugar = 0;
				pos++;
			}
			
			objeto_menu = GameObject.Find(pos+"-"+lugar);
			objeto_menu.transform.position = lugar_posicion[k];
			
			lugar= lugar + 1;
		}
	}
	
	/// <summary>
	/// This scrolls the view down one row. Rows above puntero1 are parked at (0,0,-8), and the rows
	/// from puntero1 onward take the stored cell positions.
	/// </summary>
	public void MoverAbajo()
	{
		//Mueve el Puntero de Muestra!
		lugar = 0;
		
		puntero1 = puntero1+1;
		puntero2 = puntero2+1;
	
		pos = puntero1;
		lugar_fil = puntero1;
		
		for (int i = 0; i < puntero1; i++) 
		{
			for (int j = 0; j < cantidadColumnas; j++) 
			{	
				objeto_menu = GameObject.Find(i+"-"+j);
				objeto_menu.transform.position = new Vector3(0,0,-8);
			}
		}
		
		//Ordenamiento del Mover Abajo
		for (int k = 0; k < lugar_posicion.Length; k++) 
		{	
			if(lugar == cantidadColumnas)
			{
				lugar = 0;
				pos++;
			}
			
			objeto_menu = GameObject.Find(pos+"-"+lugar);
			objeto_menu.transform.position = lugar_posicion[k];
			
			lugar= lugar + 1;
		}
	}
	
	//Dispara el método al Terminar la Carga de Toda la Escena!
	public static void AgregaInventario(GameObject objeto) 
	{
		tempObjetoInventario = objeto;
	}
	
	//Agrega la Habilidad dentro de la Lista de Inventario!
	public static void AgregaInventarioHabilidades(GameObject objeto) 
	{
		tempObjetoInventarioHabilidades = objeto;
	}
	
	//Agrega el Conocimiento dentro de la Lista de Inventario!
	public static void AgregaInventarioConocimiento(GameObject objeto) 
	{
		tempObjetoInventarioConocimiento = objeto;
	}
	
	//Muestra los Objetos
	public void OnGUI()
	{
		//Muestra la Seleccion Usables!
		if(swMuestra == true && lugar_horizonte == 1)
		{
			Vector2 pos = camera.WorldToScreenPoint(planeSeleccion.position);
			
			pos.y = Screen.height - pos.y;
			GUI.DrawTexture(new Rect(pos.x - Screen.width/7/2,pos.y - Screen.height/7/2,Screen.width/7,Screen.height/7),mira_objeto,ScaleMode.ScaleToFit,true);
		}
		
		//Muestra el Icono de la Flecha Arriba
		if(muestra_flecha_arriba == true && swMuestra == true && lugar_horizonte == 1)
		{
			Vector2 miFlecha;
			miFlecha = camera.WorldToScreenPoint(lugar_flecha_arriba);
			
			miFlecha.y = Screen.height - miFlecha.y - Screen.height/7;
			miFlecha.x = Screen.height - Screen.width/15;
			
			GUI.DrawTexture(new Rect( miFlecha.x - Screen.width/2, miFlecha.y - Screen.height/10/2, Screen.width, Screen.height/10),FlechaArriba,ScaleMode.ScaleToFit,true);
		}
		
		//Muestra el Icono de la Flecha Abajo
		if(muestra_flecha_abajo == true && swMuestra == true && lugar_horizonte == 1)
		{
			Vector2 miFlecha;
			miFlecha = camera.WorldToScreenPoint(lugar_flecha_abajo);
			
			miFlecha.y = Screen.height - miFlecha.y + Screen.height/7;
			miFlecha.x = Screen.height - Screen.width/15;
			
			GUI.DrawTexture(new Rect( miFlecha.x - Screen.width/2, miFlecha.y - Screen.height/10/2, Screen.width, Screen.height/10),FlechaAbajo,ScaleMode.ScaleToFit,true);
		}
		
		//Dibuja la Textura de la Habilidad
		if(swMuestra == true && lugar_horizonte == 2)
		{
			int i;
			i = 0;
			
			foreach(System.Object objetoPadre in listaObjetosHabilidades)
			{
				if(lugar_invent_hab == i)
				{
					GameObject inventarioPadre;
					inventarioPadre = objetoPadre as GameObject;
					
					Inventory_Habilidades inventario;
					inventario = (Inventory_Habilidades)inventarioPadre.gameObject.GetComponent(typeof(Inventory_Habilidades));
					
					Texture2D imageHab;
					imageHab = inventario.imagenInventario;
				
					ImagenHabilidad.gameObject.renderer.material.mainTexture = imageHab;
				}
				
				i++;
			}
		}
		
		//Dibuja la Textura del Conocimiento
		if(swMuestra == true && lugar_horizonte == 3)
		{
			int i;
			i = 0;
			
			foreach(System.Object objetoPadre in listaObjetosConocimiento)
			{
				if(lugar_invent_con == i)
				{
					GameObject inventarioPadre;
					inventarioPadre = objetoPadre as GameObject;
					
					Inventory_Conocimiento inventario;
					inventario = (Inventory_Conocimiento)inventarioPadre.gameObject.GetComponent(typeof(Inventory_Conocimiento));
					
					Texture2D imageCon;
					imageCon = inventario.imagenInventario;
				
					ImagenConocimiento.gameObject.renderer.material.mainTexture = imageCon;
				}
				
				i++;
			}
		}
	}
	
	//Limpia el Array
	public static void LimpiaArrayUsable()
	{
		Debug.Log("Hola Mundo");
		
		foreach(System.Object objeto in listaObjetos)
		{
			//Objeto
			GameObject n;
			n = objeto as GameObject;
			
			Destroy(n);
		}
		
		//Pinta Lista Nueva!
		listaObjetos = new System.Collections.ArrayList();
	}
	
	//Verifica si el Objeto ya Existe dentro del Inventario!
	public static bool EstaInventariado(GameObject objetoI)
	{
		int i;
		i = 0;
		
		GameObject n = null;
		
		//Busca dentro del Inventario Usables!
		foreach(System.Object objeto in listaObjetos)
		{
			//Objeto
			n = objeto as GameObject;
			
			//Asigna la Nueva UBICACION
			if(objetoI.GetInstanceID() == n.GetInstanceID())
			{
				return true;
			}
			
			i++;
		}
		
		i= 0;
		
		//Busca dentro del Inventario Habilidades!
		foreach(System.Object objeto in listaObjetosHabilidades)
		{
			//Objeto
			n = objeto as GameObject;
			
			//Asigna la Nueva UBICACION
			if(objetoI.GetInstanceID() == n.GetInstanceID())
			{
				return true;
			}
			
			i++;
		}
		
		i= 0;
		
		//Busca dentro del Inventario Conocimientos!
		foreach(System.Object objeto in listaObjetosConocimiento)
		{
			//Objeto
			n = objeto as GameObject;
			
			//Asigna la Nueva UBICACION
			if(objetoI.GetInstanceID() == n.GetInstanceID())
			{
				return true;
			}
			
			i++;
		}
		
		return false;
	}
}
