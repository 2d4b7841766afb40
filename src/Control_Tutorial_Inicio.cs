/*
 * Runs the opening tutorial as a series of GUI hint pictures, each with a pulsing flash texture
 * behind it. Once the ControlVideo object is inactive and Gui_General.posBarra is 0, Update shows
 * steps 1 to 3 in turn, each ending after its textura.tiempo frames or a Jump press. After step 3
 * it re-enables CotrolEscena and retargets the camera. Steps 4, 5 and 6 fire once each, when a
 * dialogue, a message or baculoActual 1 first appears. Update sets estado, the Mostrar flags and
 * the rectangles through Destellar; OnGUI only draws from them.
 */
using System;
using UnityEngine;

/// <summary>
/// One hint: cs is the picture, destello the flash behind it, done marks a one-shot step as used,
/// and tiempo is the duration in frames, since the counter rises by 1 per Update.
/// </summary>
[Serializable]
public class textura {
	public  String Nombre ;
	public Texture2D cs ;
	public Texture2D destello ;
	public bool done ;
	public int tiempo = 200;
}	

[Serializable]
public class Control_Tutorial_Inicio : MonoBehaviour
{
	/// <summary>
	/// Set while a hint is shown; static, so one value is shared by every instance.
	/// </summary>
	[NonSerialized]
	public static bool bloqueo;
			 
	/// <summary>
	/// Indexed by estado − 1 (0 life, 1 power, 2 arrow, 3 dialogue, 4 message, 5 magic); indices 0
	/// to 5 are read directly.
	/// </summary>
	public textura[] tutorial;
		
	public Administrador_Escena CotrolEscena;
	public Transform ControlVideo;
	
	public Gui_General ControlGui;
	
	public Control_Chilpilla_Estado ControlEstado;
	
	public Transform Target;
	
	public int tiempoDuracion = 200;
	
	/// <summary>
	/// On every factorMod-th frame of a hint, the flash is drawn slightly larger, producing the
	/// pulse.
	/// </summary>
	public int factorMod = 13;
	
	public int factorDestello = 80;
	
	/// <summary>
	/// Frame counter of the current hint, reset to 0 when a hint ends; static and shared across
	/// instances.
	/// </summary>
	[NonSerialized]
	public static float fatorMostrarEfecto;
	
	private bool MostrarVida;
	
	private bool MostrarPoder;
		
	private bool MostrarFlecha;
	
	private bool MostrarDialogo;
	
	private bool MostrarMensaje;
	
	private bool MostrarMagia;
	
	private bool MostrarMenu;
	
	public bool expe;
	
	public int estado = 0;//0 nada, 1 vida, 2 poder, 3 flecha, 4 dialogo, 5 mensaje, 6 magia
	
	private Rect tamano;
	
	private Rect tamanoDestello;
	
	private bool DesactivarEscena;
	
	private bool DesactivoVideo;
	
	/// <summary>
	/// Seconds first accumulated to disable CotrolEscena after 1 s, then reused as the show delay
	/// of steps 4 to 6.
	/// </summary>
	private float factorDesactivar;
	
	public void  Start ()
	{
	}
	
	public void  Update ()
	{
		// While the menu is up, only the menu backdrop is drawn and no step advances.
		if(!ControlGui.MenuActivo())
		{
			MostrarMenu = false;
		}
		if(ControlGui.MenuActivo())
		{
			MostrarMenu = true;
		}else{			
			// With the inventory open, no step advances and OnGUI draws nothing.
			if(Control_Inventario.swMuestra)
				return;
		     
			// One second into unpaused play, CotrolEscena is disabled; the end of step 3 turns it
			// back on.
			if(DesactivarEscena==false)
			{
				factorDesactivar+=Time.deltaTime;
				if(factorDesactivar>=1)
				{
					CotrolEscena.enabled = false;
					DesactivarEscena = true;	
					factorDesactivar =0;			
				}
			}
			// The opening chain starts once, after the ControlVideo object has been deactivated
			// and the bar sits at 0.
			if(DesactivoVideo==false)
			if(ControlVideo.gameObject.active==false)
			if(Gui_General.posBarra ==0){
				estado = 1;
				bloqueoTutorial();
				DesactivoVideo = true;
			}
			
			
			// Each one-shot step is flagged done when triggered, so it runs at most once; the
			// trigger overwrites whatever estado held.
			if( tutorial[3].done==false)
			if(Gui_General.swDialogo==true)
			{
				estado = 4;		
				tutorial[3].done = true;
				
			}
			if( tutorial[4].done==false)
			if(Gui_General.swMensaje==true)
			{
				estado = 5;				
				tutorial[4].done = true;				
			
			}
			if( tutorial[5].done==false)
			if(ControlEstado.baculoActual ==1)
			{
				estado = 6;				
				tutorial[5].done = true;
				
			}
			
			// The rectangles are rebuilt by Destellar each frame; when no step calls it they stay
			// empty.
			tamano = new Rect();
			tamanoDestello = new Rect();
			if(estado ==0)
			{				
					MostrarVida=false;
					MostrarPoder=false;					
					MostrarFlecha=false;					
					MostrarDialogo=false;					
					MostrarMensaje=false;					
					MostrarMagia=false;
			}			
			if(estado ==1)
			{
				tiempoDuracion = tutorial[0].tiempo;
				fatorMostrarEfecto+=1;
				Destellar(270,50,170,150,tutorial[0].destello.width,tutorial[0].destello.height,tutorial[0].cs.width,tutorial[0].cs.height);
				MostrarVida=true;
				if(fatorMostrarEfecto>=tiempoDuracion)
				{
					MostrarVida=false;
					estado = 2;					
					fatorMostrarEfecto = 0;
				}
				if(Input.GetButtonDown("Jump"))
				{
					MostrarVida =false;
					estado = 2;
					
					fatorMostrarEfecto= 0;
				}
			}
			
			if(estado == 2)
			{
				tiempoDuracion = tutorial[1].tiempo;
				fatorMostrarEfecto+=1;
				Destellar((tutorial[1].destello.width/2)+25,-5,-10,40,tutorial[1].destello.width,tutorial[1].destello.height,tutorial[1].cs.width,tutorial[1].cs.height);
				MostrarPoder=true;
				if(fatorMostrarEfecto>=tiempoDuracion)
				{
					MostrarPoder=false;
					estado = 3;					
					fatorMostrarEfecto = 0;
				}
				// Step 2 is entered with its counter at 1 on the frame of a step-1 Jump press, so
				// requiring 2 stops that same press from skipping it.
				if(fatorMostrarEfecto>=2)
					if(Input.GetButtonDown("Jump"))
					{
						MostrarPoder =false;
						estado = 3;
						
						fatorMostrarEfecto= 0;
					}
			}
			
			if(estado == 3)
			{					
				tiempoDuracion = tutorial[2].tiempo;
				fatorMostrarEfecto+=1;
				Destellar((tutorial[2].destello.width/2)+26,-37,-10,40,tutorial[2].destello.width,tutorial[2].destello.height,tutorial[2].cs.width,tutorial[2].cs.height);
				MostrarFlecha=true;
				if(fatorMostrarEfecto>=tiempoDuracion)
				{
					MostrarFlecha=false;
					// End of the opening chain: the camera goes to Target and the scene controller
					// resumes. estado -1 matches no step, so nothing shows until a one-shot
					// trigger.
					Control_Camara.DefineTarjet (Target);
					CotrolEscena.enabled = true;
					fatorMostrarEfecto = 0;
					estado = -1;
					desBloqueoTutorial();
					
				}
				if(fatorMostrarEfecto>=2)
					if(Input.GetButtonDown("Jump"))
					{
						MostrarFlecha =false;
						Control_Camara.DefineTarjet (Target);
						CotrolEscena.enabled = true;
						fatorMostrarEfecto= 0;
						estado = -1;
						desBloqueoTutorial();
					}
			}
			
			if(estado == 4)
			{
				// Waits 0.5 s before showing; the hint then closes on timeout, on Jump, or as soon
				// as the dialogue itself closes.
				factorDesactivar+=Time.deltaTime;
				if(factorDesactivar>=0.5f)
				{
					tiempoDuracion = tutorial[3].tiempo;
					fatorMostrarEfecto+=1;
					// Uses a fixed 416 × 95 flash size rather than the destello texture's size.
					Destellar(407,160,0,230,416,95,tutorial[3].cs.width,tutorial[3].cs.height);
					MostrarDialogo=true;
					bloqueoTutorial();
					if(fatorMostrarEfecto>=tiempoDuracion)
					{
						MostrarDialogo=false;					
						fatorMostrarEfecto = 0;
						factorDesactivar =0;
						desBloqueoTutorial();
						estado = -1;
					}
					if(Gui_General.swDialogo==false)
					{
						MostrarDialogo =false;					
						fatorMostrarEfecto= 0;
						factorDesactivar = 0;
						desBloqueoTutorial();
						estado = -1;
					}
					if(fatorMostrarEfecto>=2)
						if(Input.GetButtonDown("Jump"))
						{
							MostrarDialogo =false;					
							fatorMostrarEfecto= 0;
							factorDesactivar = 0;
							desBloqueoTutorial();
							estado = -1;
						}
				}
			}
			
			if(estado == 5)
			{
				factorDesactivar+=Time.deltaTime;
				if(factorDesactivar>=0.5f)
				{
					tiempoDuracion = tutorial[4].tiempo;
					fatorMostrarEfecto+=1;
					Destellar(10,160,-180,230,426,95,tutorial[4].cs.width,tutorial[4].cs.height);
					MostrarMensaje=true;
					bloqueoTutorial();
					if(fatorMostrarEfecto>=tiempoDuracion)
					{
						MostrarMensaje=false;					
						fatorMostrarEfecto = 0;
						factorDesactivar =0;
						desBloqueoTutorial();
						estado = -1;
					}
					if(Gui_General.swMensaje==false)
					{
						MostrarMensaje =false;					
						fatorMostrarEfecto= 0;
						factorDesactivar = 0;
						desBloqueoTutorial();
						estado = -1;
					}
					if(fatorMostrarEfecto>=2)
						if(Input.GetButtonDown("Jump"))
						{
							MostrarMensaje =false;					
							fatorMostrarEfecto= 0;	
							factorDesactivar = 0;
							desBloqueoTutorial();
							estado = -1;
						}
				}
			}
			if(estado == 6)
			{
				factorDesactivar+=Time.deltaTime;
				// The magic hint waits 4 s before showing.
				if(factorDesactivar>=4)
				{
					tiempoDuracion = tutorial[5].tiempo;
					fatorMostrarEfecto+=1;
					Destellar(-105,50,-200,150,tutorial[5].destello.width,tutorial[5].destello.height,tutorial[5].cs.width,tutorial[5].cs.height);
					MostrarMagia=true;
					bloqueoTutorial();
					if(fatorMostrarEfecto>=tiempoDuracion)
					{
						MostrarMagia=false;					
						fatorMostrarEfecto = 0;	
						factorDesactivar = 0;
						desBloqueoTutorial();
						estado = -1;
					}
					if(fatorMostrarEfecto>=2)
						if(Input.GetButtonDown("Jump"))
						{
							MostrarMagia =false;					
							fatorMostrarEfecto= 0;
							factorDesactivar = 0;
							desBloqueoTutorial();
							estado = -1;
						}
				}
			}
			
		}
	}
	/// <summary>
	/// The flash is drawn before the picture, so the picture sits on top.
	/// </summary>
	public void  OnGUI ()
	{
		if (Control_Inventario.swMuestra)
			return;
		if(MostrarVida){
			GUI.DrawTexture(tamanoDestello,tutorial[0].destello);
			GUI.DrawTexture(tamano,tutorial[0].cs);				
		}
		if(MostrarPoder){
			GUI.DrawTexture(tamanoDestello,tutorial[1].destello);
			GUI.DrawTexture(tamano,tutorial[1].cs);	
		}
		if(MostrarFlecha){
			GUI.DrawTexture(tamanoDestello,tutorial[2].destello);
			GUI.DrawTexture(tamano,tutorial[2].cs);	
		}
		
		if(MostrarDialogo){
			GUI.DrawTexture(tamanoDestello,tutorial[3].destello);
			GUI.DrawTexture(tamano,tutorial[3].cs);	
		}
		if(MostrarMensaje){
			GUI.DrawTexture(tamanoDestello,tutorial[4].destello);
			GUI.DrawTexture(tamano,tutorial[4].cs);	
		}
		if(MostrarMagia){
			GUI.DrawTexture(tamanoDestello,tutorial[5].destello);
			GUI.DrawTexture(tamano,tutorial[5].cs);	
		}
		if(MostrarMenu){
			GUI.DrawTexture(new Rect(-10,-10,Screen.width+10,Screen.height+10),ControlGui.FondoMenuInferior);
		}
	}
	/// <summary>
	/// Places both rectangles by offsets from the screen's horizontal centre and bottom edge, moved
	/// down by Gui_General.posBarra. For example, Screen.width 1024 and xD 270 put the flash at x
	/// 512 − 270 = 242. When the integer counter is a multiple of factorMod (0, 13, 26…), the flash
	/// grows by deltaTime × factorDestello, such as 0.02 × 80 = 1.6 pixels, and shifts up and left
	/// by that amount. Past tiempoDuracion, estado returns to 0, which clears every flag.
	/// </summary>
	public virtual void  Destellar (int xD,int yD,int xM,int yM,int anchoD,int altoD,int anchoM,int altoM)
	{
		if(fatorMostrarEfecto<=tiempoDuracion)
		if((int)fatorMostrarEfecto%factorMod==0)
		{
			tamanoDestello.height = altoD+(Time.deltaTime*factorDestello);
			tamanoDestello.width = anchoD+(Time.deltaTime*factorDestello);
			tamanoDestello.x = (Screen.width /2)-xD-(Time.deltaTime*factorDestello);
			tamanoDestello.y = Mathf.Floor(Screen.height)-altoD-yD+Gui_General.posBarra-(Time.deltaTime*factorDestello);
		}else{
			tamanoDestello.height = altoD;
			tamanoDestello.width = anchoD;
			tamanoDestello.x = (Screen.width /2)-xD;
			tamanoDestello.y = Mathf.Floor(Screen.height)-altoD-yD+Gui_General.posBarra;
		}else{
			fatorMostrarEfecto = 0;
			estado = 0;
		}
		tamano.height = altoM;
		tamano.width = anchoM;
		tamano.x = (Screen.width /2)-xM;
		tamano.y = Mathf.Floor(Screen.height)-altoM-yM+Gui_General.posBarra;
	}
	
	/// <summary>
	/// Static, so these toggle the one shared bloqueo flag.
	/// </summary>
	public static void bloqueoTutorial()
	{
		bloqueo = true;
	}
	
	public static void desBloqueoTutorial()
	{
		bloqueo = false;
	}
}
