/*
 * Runs a scripted conversation between the player and a character. Each frame it decides whether
 * the dialogue starts: after a countdown, on proximity, or on holding Jump within range. Once
 * started, it snaps both characters to set poses, plays an optional cinematic, holds animator
 * bools true and feeds the listaDialogos entries to Gui_General one at a time. A static flag
 * shared by all instances records that the player is near a button-started dialogue, and OnGUI
 * draws the button prompt while it holds. Setting previusTarget chains dialogues so this one waits
 * until the earlier one is inactive.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Control_Dialogo_Personaje : MonoBehaviour
{
	public bool done;
	public bool activo;
	public bool swTiempo;
	public float tiempoActivacion;
	public bool swProximidad;
	public float distanciaProximidad = 1f;
	public bool swBoton;
	public float distanciaBoton;
	public Transform iconoDialogo;
	public Texture2D imagenBoton;
	public float retardoInicio;
	public bool esperaJugable = true;
	public Control_Cinematica cinematica;
	public Transform miPlayer;
	public Transform miPersonaje;
	public Transform posPlayer;
	public Transform posPersonaje;
	public string accionPersonajeAnimatorBoolTrue;
	public string accionPlayerAnimatorBoolTrue;
	public ClaseDialogo[] listaDialogos;
	public Camera camara;
	public Transform posPlayerFinal;
	public bool disableEnd;
	public bool aplicaNextTarget;
	public Control_Dialogo_Personaje previusTarget;
	public Transform nextTarget;
	
	[NonSerialized]
	public static bool estadoProximoDialogo = false;
	private bool localProximoDialogo;
	private Animator animadorPlayer;
	private Animator animadorPersonaje;
	private float tiempoDialogo;
	private bool swPosiciones;
	private bool activoBoton;
	
	public virtual void Start()
	{
		gameObject.tag = "Dialogo";
		// miPlayer and miPersonaje must be assigned before Start, because these lookups
		// dereference them unconditionally.
		animadorPlayer = (Animator)miPlayer.GetComponent(typeof(Animator));
		animadorPersonaje = (Animator)miPersonaje.GetComponent(typeof(Animator));
		swPosiciones = false;
		activoBoton = false;
	}
	
	public virtual void Update()
	{	
		// While the earlier dialogue in the chain is active, this one hides its icon and skips all
		// of its own logic.
		if (previusTarget != null  && previusTarget.activo){
			iconoDialogo.gameObject.SetActive(false);			
		} else {
			if(done)
				iconoDialogo.gameObject.SetActive(false);		
			if( swTiempo && !activo){
				// The field itself is decremented and never restored, so the delay runs only once.
				// For example, 3 at 60 fps is reached after about 180 frames.
				tiempoActivacion -= Time.deltaTime;
				if(tiempoActivacion <= 0)
					activo = true;
			}
			// Written as !(distance > limit), so a distance exactly equal to the limit counts as
			// in range.
			if( swProximidad &&  !activo && !(Vector3.Distance(miPersonaje.position, miPlayer.position) > distanciaProximidad))
				activo = true;
			if( swBoton && !activo){
				if(!(Vector3.Distance(miPersonaje.position, miPlayer.position) > distanciaBoton)){
					estadoProximoDialogo = true;
					localProximoDialogo = true;
					activoBoton = true;
					// GetButton is true for every frame Jump is held, not just the press, so
					// holding it while walking into range also starts the dialogue.
					if(Input.GetButton("Jump"))
						activo = true;
				} else {
					activoBoton = false;								
					if(localProximoDialogo){
						estadoProximoDialogo = false;
						localProximoDialogo = false;
					}
				}					
			}
			// done overrides any trigger set earlier in the same frame, so a finished dialogue
			// never restarts.
			if(done)
				activo = false;
			if(done && disableEnd)
				gameObject.SetActive(false);	
			if(!activo){
				if(animadorPersonaje!=null && accionPersonajeAnimatorBoolTrue != string.Empty)
					animadorPersonaje.SetBool(accionPersonajeAnimatorBoolTrue, false);			
				if(animadorPlayer!=null && accionPlayerAnimatorBoolTrue != string.Empty)
					animadorPlayer.SetBool(accionPlayerAnimatorBoolTrue, false);			
			}else{	
				// swPosiciones is never reset, so the snap to posPlayer and posPersonaje happens
				// only on the first active frame.
				if(!swPosiciones){
					swPosiciones = true;
					if(miPlayer!=null && posPlayer!=null){
						miPlayer.position = posPlayer.position;
						miPlayer.rotation = posPlayer.rotation;
					}
					if(miPersonaje!=null && posPersonaje!=null){
						miPersonaje.position = posPersonaje.position;
						miPersonaje.rotation = posPersonaje.rotation;
					}
				}
				
				if(cinematica != null){
					// The cinematic is started whenever it is neither playing nor finished. When
					// it reports done, the dialogue is marked done and the camera is optionally
					// retargeted.
					if(!cinematica.IsPlaying() && !cinematica.IsDone())
						cinematica.Play();
					if(!cinematica.IsPlaying() && cinematica.IsDone()){
						done = true;
						if(aplicaNextTarget)
							Control_Camara.DefineTarjet(nextTarget);
					}		
				}		
				if(accionPersonajeAnimatorBoolTrue != string.Empty && animadorPersonaje!=null){				
					if(!animadorPersonaje.GetBool(accionPersonajeAnimatorBoolTrue))
					animadorPersonaje.SetBool(accionPersonajeAnimatorBoolTrue, true);			
				}	
				if(accionPlayerAnimatorBoolTrue != string.Empty && animadorPlayer!=null){				
					if(!animadorPlayer.GetBool(accionPlayerAnimatorBoolTrue))
					animadorPlayer.SetBool(accionPlayerAnimatorBoolTrue, true);			
				}	
				// Entries are issued only while no dialogue box is open and estadoDialogo is true.
				// The loop takes the first entry with hecho == 0 and stops there.
				if(!Gui_General.swDialogo && Gui_General.estadoDialogo == true){
					bool existe = false;
					foreach (ClaseDialogo datosDialogo in listaDialogos){		
						if(datosDialogo.hecho == 0){
							existe = true;
							// The entry is shown only once tiempoDialogo strictly exceeds its
							// tiempoInicio. For example, with tiempoInicio 1.5 it appears on the
							// first frame more than 1.5 s after the previous box closed.
							if(!(datosDialogo.tiempoInicio >= tiempoDialogo)){
								datosDialogo.hecho = 1;
								Gui_General.MostrarDialogo((long)datosDialogo.tiempoDuracion,datosDialogo.miniatura,datosDialogo.textoDialogo,false);
								if(audio!= null && audio.clip!=null)
									audio.PlayDelayed(3f);
							}
							break;
						}
					}	
					// When no pending entry is left and there is no cinematic, the dialogue ends
					// here. With a cinematic, activo drops only after IsDone, and done is set by
					// the cinematic branch above.
					if(!existe && !Gui_General.swDialogo && Gui_General.estadoDialogo == true){		
						if(cinematica != null){
							if(cinematica.IsDone() == true)
								activo = false;
						} else {
							done = true;
							activo = false;				
						}
						if(!activo && posPlayerFinal!=null){
							miPlayer.position = posPlayerFinal.position;
							miPlayer.rotation = posPlayerFinal.rotation;						
						}
					}
					// The timer grows only while no box is open and is zeroed below on every frame
					// one is, so each tiempoInicio counts from the moment the previous box closed.
					tiempoDialogo += Time.deltaTime;
				}
				if(Gui_General.swDialogo == true)
					tiempoDialogo = 0f;
			}		
		}
	}
	
	public virtual void OnGUI()
	{
		// The prompt appears only for an armed button dialogue that has not started or finished,
		// and only while no box is open. While it is drawn, the world-space icon is hidden.
		if(estadoProximoDialogo && !Gui_General.swDialogo && imagenBoton != null
				 && camara != null && activoBoton && !done && !activo){
			Vector2 posPantalla = camara.WorldToScreenPoint(miPersonaje.position + miPersonaje.up * 2f);
      		// WorldToScreenPoint measures y from the bottom of the screen, while GUI measures it
      		// from the top.
      		posPantalla.y = Screen.height - posPantalla.y;  
			// For example, a 100×100 texture projected at (400,300) is drawn in the rect
			// (350,200,80,80).
			GUI.DrawTexture(new Rect((posPantalla.x - (imagenBoton.width / 2)),(posPantalla.y - imagenBoton.height),(imagenBoton.width * 0.8f),(imagenBoton.height * 0.8f)),imagenBoton,ScaleMode.ScaleToFit, true);
			if(iconoDialogo != null)
				iconoDialogo.gameObject.SetActive(false);
		} else if(iconoDialogo!=null && !iconoDialogo.gameObject.active && !done && !(previusTarget != null && previusTarget.activo)){
			iconoDialogo.gameObject.SetActive(true);
		}
	}
	
	public static bool EstoyProximoADialogo()
	{
		return estadoProximoDialogo;
	}
}
