/*
 * Runs the start screen. A splash image shows for tiempoPresenta seconds, then the title, a
 * keyboard or joystick reference and a three-entry main menu appear, with an optional level list.
 * The menu is driven by the Vertical and Horizontal axes and by Jump or AccionMouse. The string
 * resp1 is the mode: Start sets "2", the first frame after the splash passes it through
 * Verificar_Activacion to "1", the menu mode, and MostrarMenu, MostrarActicacion and
 * swShowLicencia change it from outside. A level entry is locked by comparing its ItemEscena with
 * the EscenaActual value kept in PlayerPrefs.
 */
using UnityEngine;

/// <summary>
/// One main-menu entry: Menu is the plain look and MenuSelect the highlighted look, and the menu
/// loop keeps exactly one of the two active.
/// </summary>
[System.Serializable]
public class ItemMenuPrincipal
{
	public Transform Menu;
	public Transform MenuSelect;
}

/// <summary>
/// One level-list entry. ItemEscena is both the level index loaded on confirm and the value
/// compared with the saved EscenaActual. EscenaBloquea is rewritten each frame the list is open and
/// stops the cursor from stepping onto the entry.
/// </summary>
[System.Serializable]
public class ItemMenuEscena
{
	public Transform Menu;
	public Transform MenuSelect;
	public Transform MenuBloqueo;
	public int ItemEscena;
	public bool EscenaBloquea;
}

[System.Serializable]
public class EstilosRec
{
	public float Alto;
	public float Ancho;
}

[System.Serializable]
public class Control_Inicio_Menu : MonoBehaviour 
{
	public string txtMenu;
	public Color colorFondo;
	public GUIText textoGUI;
	public GUITexture tituloGUI;
	public GUITexture refTecladoGUI;
	public GUITexture refJoystickGUI;
	public GUITexture fondoGUI;
	public GUITexture presentaGUI;

	public float factorVelTexto=1;
	public float tiempoPresenta=5;

	private float tiempoTexto;
	private float deltaEfecto;
	private float alfa;
	private bool swPresenta;
	private float screenRatio;
	/// <summary>
	/// Mode: "1" runs the menu, "0" and "3" hide text and background and raise showGui, "2" goes
	/// through Verificar_Activacion, and empty leaves everything after the splash idle.
	/// </summary>
	private string resp1;
	private bool serialActivo=true;
	public string txtActivar;
	public GUIText textoGUIActivar;
	private bool showGui;
	private int error;

	public GUIStyle estiloGUI;
	public EstilosRec estiloRec;

	// Codigo que activa la licencia
	public int factorTiempo=20;
	public float tiempo =1;
	private string colorvLink="";
	public string colorLink="2290fe";
	public string colorHover="0000ff";
	public Color colorLink2;
	public Color colorHover2;
	// Controles de los menu relacionado con la seleccion de los niveles
	// Cursor
	public Texture2D cursorTexture;
	public CursorMode cursorMode = CursorMode.Auto;

	public ItemMenuPrincipal[] listaMenuPincipal;
	public ItemMenuEscena[] listaMenuEscena;
	public GUITexture MenuMedalla;
	public GUITexture MenuGeneral;
	public GUITexture MenuEscena;
	public AudioSource audioMenu;
	public bool AccionMouse;
	/// <summary>
	/// Highlighted main entry, 0 to 2: 0 loads level 1, 1 is the level-list slot, 2 quits.
	/// </summary>
	public int LugarMenuGeneral;
	/// <summary>
	/// Highlighted level entry. Navigation wraps over indices 0 to 7, so listaMenuEscena needs at
	/// least eight items.
	/// </summary>
	public int LugarMenuEscena;
	public bool swMenuEscena;
	public Activacion Activacion;
	public bool swShowLicencia;
	/// <summary>
	/// Counts down each menu frame. A move is accepted only below zero and then resets it to 0.2 s,
	/// so a held direction steps about five times a second.
	/// </summary>
	private float TiempoEsperaMov;
	
	public void Start()
	{
		textoGUI.gameObject.SetActive(false);
		textoGUIActivar.gameObject.SetActive(false);
		tituloGUI.gameObject.SetActive(false);
		refTecladoGUI.gameObject.SetActive(false);
		refJoystickGUI.gameObject.SetActive(false);
		fondoGUI.gameObject.SetActive(false);
		// The splash starts as a zero-size inset at the screen centre.
		presentaGUI.gameObject.SetActive(true);
		Rect insetPresenta = presentaGUI.pixelInset;
		insetPresenta.x=Screen.width/2;
		insetPresenta.y=Screen.height/2;
		insetPresenta.width=0;
		insetPresenta.height=0;
		presentaGUI.pixelInset = insetPresenta;
		
		swPresenta=false;
		// The three inventory strings are emptied each time the menu starts.
		PlayerPrefs.SetString("inventario_inicial","");
		PlayerPrefs.SetString("inventario_habilidad","");
		PlayerPrefs.SetString("inventario_inicial_conocimiento","");

		// Inicialmente para paso directo a la escena
		resp1="2";
		// Seeded only when absent, so saved progress survives. With 1, every unselected entry
		// whose ItemEscena is 1 or more shows as locked.
		if(!PlayerPrefs.HasKey("EscenaActual"))
			PlayerPrefs.SetInt("EscenaActual",1);

	}

	public void Update()
	{
		if (swShowLicencia)
		{
			// Emptying resp1 on each frame keeps the splash-to-title step and all menu logic below
			// from running.
			resp1="";
			MenuMedalla.active = false;
			MenuGeneral.active = false;
			MenuEscena.active = false;
			for (int i=0;i<=listaMenuPincipal.Length-1;i++)
			{
				listaMenuPincipal[i].MenuSelect.active = false;
				listaMenuPincipal[i].Menu.active = false;
			}
			for (int i=0;i<=listaMenuEscena.Length-1;i++)
			{
				listaMenuEscena[i].MenuSelect.active = false;
				listaMenuEscena[i].Menu.active = false;
				listaMenuEscena[i].MenuBloqueo.active = false;

			}
			swMenuEscena=false;
		}
		float wallPaperWidthReDo = 0;
		float wallPaperHeightReDo = 0;
		float wallPaperPosReDox = 0;
		float wallPaperPosReDoy = 0;
		float centroY = 0;
		screenRatio = Screen.width / Screen.height;

		tiempoTexto+=Time.deltaTime;

		tiempoPresenta-=Time.deltaTime;
		// Runs once, guarded by swPresenta, on the first frame after the splash time runs out.
		if(tiempoPresenta<0 && !swPresenta && resp1!="")
		{

			swPresenta=true;
			presentaGUI.gameObject.SetActive(false);
			tituloGUI.gameObject.SetActive(true);

			fondoGUI.texture=Gui_General.TexturaColor(colorFondo,colorFondo.a);
			wallPaperWidthReDo = (fondoGUI.texture.width/fondoGUI.texture.height);
			wallPaperHeightReDo = 50;
			wallPaperPosReDox = Screen.width;
			wallPaperPosReDoy = Screen.width/2;
			centroY = Screen.height*0.3f-wallPaperHeightReDo/2;
			// With an even screen width and a height of 600, centroY is 155 and the inset gets x
			// 0, y 130, width 0 and height -550. The text offset below becomes x 0 and y 155 - 300
			// = -145.
			Rect insetFondo = fondoGUI.pixelInset;
			insetFondo.x         = wallPaperPosReDoy - wallPaperPosReDox/2;
			insetFondo.y         = centroY - wallPaperHeightReDo/2;
			insetFondo.width     = (wallPaperPosReDox-Screen.width);
			insetFondo.height     = (wallPaperHeightReDo-Screen.height);
			fondoGUI.pixelInset = insetFondo;
			wallPaperPosReDoy = Screen.width/2;
			centroY = Screen.height*0.3f-25;
			wallPaperPosReDox  = wallPaperPosReDoy - Screen.width/2;

			Vector2 offsetTexto = textoGUI.pixelOffset;
			offsetTexto.x        = wallPaperPosReDox;
			wallPaperPosReDoy = centroY - Screen.height/2;
			offsetTexto.y        = wallPaperPosReDoy;
			textoGUI.pixelOffset = offsetTexto;
		}

		// Revisamos y revisamos los controles
		if(tiempoPresenta<0 && resp1!="")
		{
			// The reference image follows whether any joystick name is reported.
			if(Input.GetJoystickNames().Length>=1)
			{
				refJoystickGUI.gameObject.SetActive(true);
				refTecladoGUI.gameObject.SetActive(false);
			}
			else
			{
				refJoystickGUI.gameObject.SetActive(false);
				refTecladoGUI.gameObject.SetActive(true);

			}

			if(resp1=="0")
			{
				textoGUI.gameObject.SetActive(false);
				fondoGUI.gameObject.SetActive(false);
				error=0;
				showGui=true;
			}
			if(resp1=="1")
			{
				error=0;
				showGui=false;
				// Muestra los menu de medalla y menu general
				MenuMedalla.active = true;
				MenuGeneral.active = true;
				// Controles (revisamos los controles del joystick) y teclado
				int i=0,horizontal=0,vertical=0;
				// Para realizar la comprobación de movimiento de los controles para no enviar 20 señales por cada frame
				// Restamos el tiempo y lo comprobamos después de realizar el movimiento en X o Y
				
				vertical=(int)Input.GetAxisRaw("Vertical"); // 1 o -1
				horizontal=(int)Input.GetAxisRaw("Horizontal"); // 1 o -1
				TiempoEsperaMov-=Time.deltaTime;

				// On the levels slot, Right opens the level picker and Left closes it.
				if(horizontal>0.1f && TiempoEsperaMov<0)
				{
					TiempoEsperaMov=0.2f;
					if(LugarMenuGeneral==1)	{ audioMenu.Play(); swMenuEscena=true; }
				}
				else if(horizontal<-0.1f && TiempoEsperaMov<0)
				{
					TiempoEsperaMov=0.2f;
					if(LugarMenuGeneral==1)
					{
						audioMenu.Play();
						swMenuEscena=false;
					}
				}	
				else if(vertical>0.1f && TiempoEsperaMov<0)
				{
					TiempoEsperaMov=0.2f;
					// Up moves the highlight back, wrapping from 0 to 2 in the main menu.
					if(swMenuEscena==false)
					{
						if(LugarMenuGeneral==0)
						{
							audioMenu.Play();
							LugarMenuGeneral=2;
						}
						else
						{
							audioMenu.Play();
							LugarMenuGeneral= LugarMenuGeneral-1;
						}
					}
					else
					{
						// In the level list, Up wraps from 0 to 7. It moves only if the target
						// entry is not locked, otherwise the highlight stays put.
						if(LugarMenuEscena==0)
						{
							if(listaMenuEscena[7].EscenaBloquea==false)
							{
								audioMenu.Play();
								LugarMenuEscena = 7;
							}
						}
						else
						{
							if(listaMenuEscena[LugarMenuEscena-1].EscenaBloquea==false)
							{
								audioMenu.Play();
								LugarMenuEscena= LugarMenuEscena-1;
							}
						}
						
					}
				}	
				else if(vertical<-0.1f && TiempoEsperaMov<0)
				{
					TiempoEsperaMov=0.2f;
					// Down mirrors Up: 2 wraps to 0 in the main menu, 7 wraps to 0 in the level
					// list, and it is again refused onto locked entries.
					if(swMenuEscena==false)
					{
						if(LugarMenuGeneral==2)
						{
							audioMenu.Play();
							LugarMenuGeneral=0;
						}
						else
						{
							audioMenu.Play();
							LugarMenuGeneral= LugarMenuGeneral+1;
						}
					}
					else
					{
						if(LugarMenuEscena==7)
						{
							if(listaMenuEscena[0].EscenaBloquea==false)
							{
								audioMenu.Play();
								LugarMenuEscena =0;
							}
						}
						else
						{
							if(listaMenuEscena[LugarMenuEscena+1].EscenaBloquea==false)
							{
								audioMenu.Play();
								LugarMenuEscena= LugarMenuEscena+1;
							}
						}
						
					}
				}	
				if(swMenuEscena==true)
				{
					MenuEscena.active = true;
				}
				if(swMenuEscena==false)
				{
					MenuEscena.active = false;
					// Closing the list hides every level entry so none stay drawn over the main
					// menu.
					for (i=0;i<=listaMenuEscena.Length-1;i++)
					{
						listaMenuEscena[i].MenuSelect.active = false;
						listaMenuEscena[i].Menu.active = false;
						listaMenuEscena[i].MenuBloqueo.active = false;
						
					}
					
				}
				if(swMenuEscena==false)
					
				{
					for (i=0;i<=listaMenuPincipal.Length-1;i++)
					{
						if(LugarMenuGeneral==i)
						{
							listaMenuPincipal[i].MenuSelect.active = true;
							listaMenuPincipal[i].Menu.active = false;
						}
						else
						{
							listaMenuPincipal[i].Menu.active = true;
							listaMenuPincipal[i].MenuSelect.active = false;
						}
						
					}
				}
				else
				{
					for (i=0;i<=listaMenuEscena.Length-1;i++)
					{
						if(LugarMenuEscena==i)
						{
							// The highlighted entry is always shown as selectable and unlocked,
							// whatever the progress test would say.
							listaMenuEscena[i].MenuSelect.active = true;
							listaMenuEscena[i].Menu.active = false;
							listaMenuEscena[i].MenuBloqueo.active = false;
							listaMenuEscena[i].EscenaBloquea = false;

						}
						else
						{
							// Lock test: with EscenaActual 3, entries with ItemEscena 3 or higher
							// are locked and those with 2 or lower are open.
							if(PlayerPrefs.GetInt("EscenaActual")<= listaMenuEscena[i].ItemEscena)
							{
								listaMenuEscena[i].Menu.active = false;
								listaMenuEscena[i].MenuSelect.active = false;
								listaMenuEscena[i].MenuBloqueo.active = true;
								listaMenuEscena[i].EscenaBloquea = true;
							}
							else
							{
								listaMenuEscena[i].Menu.active = true;
								listaMenuEscena[i].MenuSelect.active = false;
								listaMenuEscena[i].EscenaBloquea = false;
								listaMenuEscena[i].MenuBloqueo.active = false;
							}
							
						}
						
					}
					
				}
				// Comprobamos el Mouse, de existir un click hacemos como si se le diera Jump, en este caso con Space o Enter.
				if(Input.GetButtonDown("Jump") || AccionMouse==true)
				{
					// The mouse flag is consumed here, so one click confirms once.
					AccionMouse=false;
					if(swMenuEscena==false)
					{
						// MenuGeneral
						if(LugarMenuGeneral==0)
						{
							Application.LoadLevel(1);
						}
						
						// Confirming entry 1 does nothing in this branch; entry 2 quits.
						if(LugarMenuGeneral==2)
						{
							Application.Quit();
						}
					}
					else
					{
						//MenuEscena
						int valorEscena=  listaMenuEscena[LugarMenuEscena].ItemEscena;
						// Loads the level index held in the highlighted entry's ItemEscena.
						Application.LoadLevel(valorEscena);
					}
					
				} 				
			}
			if(resp1=="3")
			{
				textoGUI.gameObject.SetActive(false);
				fondoGUI.gameObject.SetActive(false);
				// showGui is raised only once the splash step has activated the title.
				if(tituloGUI.gameObject.active==true)showGui=true;
			}

		}

		// Mode "2" is checked after the blocks above. On the first frame past the splash, the
		// title is laid out first, then this call switches to menu mode for the next frame.
		if(tiempoPresenta<0 && resp1=="2")
		{
			// Verifica la activacion de la licencia.
			Verificar_Activacion();

		}
		
		
		
	}// Fin de la rutina Update

	// Verifica si la licencia debe ser activada
	public void Verificar_Activacion()
	{
		{
			// Switches to menu mode and clears both request flags on Activacion with no condition.
			resp1="1";
			this.Activacion.ActivarLicencia=false;
			this.Activacion.DesactivarLicencia=false;
		}
	}
	public void MostrarMenu()
	{
		resp1="1";
	}
	
	public void MostrarActicacion()
	{
		// "2" does not last: once tiempoPresenta is below zero, the next Update passes it to
		// Verificar_Activacion, which returns to "1".
		resp1="2";
	}
	
}// Fin de la clase
