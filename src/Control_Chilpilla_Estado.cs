/*
 * Tracks a character's life and power, shows a message when either runs low, plays the death state
 * at zero life, and lets the player cycle the selected power while the second staff is held.
 * Update does the work each frame: first the low-value alerts, then one of death, the revive
 * countdown, or normal play. In normal play, DefineBaculo shows the matching staff and sets
 * swPoderes, which gates power switching. Other code changes the shared counters through
 * IncrementaVida, IncrementaPoder, GastaPoder and AplicarDamage, and trigger contacts collect
 * inventory items or the staff.
 */
using System;
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(Animator))]
public class Control_Chilpilla_Estado : MonoBehaviour {

	public Texture2D miniatura;

	public  bool isGrounded;// controla si el estado de piso
	public bool jumping; // controla si el estado esta saltando
	public bool inAir; // realiza otra accion en el aire


	/// <summary>
	/// 0 shows objetoBaculoNormal; 1 shows objetoBaculoSagrado and enables power switching through
	/// DefineBaculo.
	/// </summary>
	public int baculoActual = 0;

	public Transform objetoBaculoNormal;

	public Transform objetoBaculoSagrado;


	//salud
	public int vidaTotal = 5;

	//estados
	public bool estadoDefensa = false;


	public bool estadoSaltoMagico = false;

	public bool estadoMiraPoder = false;


	public bool estadoLevitar = false;

	public bool estadoMuralla = false;

	/// <summary>
	/// Revive countdown in seconds; while above zero, Update grows the x and z scale instead of
	/// running normal play.
	/// </summary>
	public float estadoRevivir = 0;


	public int poderTotal = 50;
	/// <summary>
	/// Rewritten every frame by DefineBaculo, so setting it elsewhere has no lasting effect.
	/// </summary>
	public bool swPoderes = false;

	/// <summary>
	/// Index of the selected power; Update keeps it in the range from 0 to
	/// Gui_General.LargoPoderes() minus one.
	/// </summary>
	public int poderActual = 0;

	public bool bloqueaCambioPoder = false;

	public float tiempoIncrementaPoder = 1;


	public string textoPoderAlerta;
	public string textoPoderCritico;

	public string textoVidaAlerta;
	public string textoVidaCritico;


	private  bool cambioPoderL;
	private  bool cambioPoderR;

	/// <summary>
	/// Seconds since the last power switch; a new switch needs more than 0.5, and the value is
	/// capped at 2.
	/// </summary>
	private float tiempoInterPoder;

	private Animator animador;

	public int cantidadVidaActual;
	private int cantidadPoderActual;

	private float tiempoActualFantasma;
	private float etapa1Fantasma;
	private float etapa2Fantasma;


	private Inventory_Usable controlInventario;


	private float tiempoRevivir;

	private Inventory_Habilidades controlInvetHabilidades;
	private Inventory_Conocimiento controlInvetConocimiento;

	private float  auxTiempoPoder ;



	//swtich de alertas

	private int swAlertaPoder;

	private int swAlertaVida;

	private float porcentajePoder;

	private float porcentajeVida;


	// Use this for initialization
	public virtual void Start () {
		this.isGrounded = false;

		this .etapa1Fantasma = 0;
		this .etapa2Fantasma = 0;

		// Revivir calls Start again, so this also refills life and power on revive.
		cantidadVidaActual=vidaTotal;
		cantidadPoderActual=poderTotal;

		animador = (Animator) this.transform.GetComponent(typeof(Animator));

		tiempoRevivir = 0;

		bloqueaCambioPoder = false;
	}

	// Update is called once per frame
	public virtual void Update () {
		// Recomputed each frame for the alert checks, e.g. 10 of 50 power gives 0.2 and shows the
		// warning.
		porcentajePoder = (float)cantidadPoderActual/(float)poderTotal;
		porcentajeVida = (float)cantidadVidaActual/(float)vidaTotal;

		//poderes
		if(cantidadPoderActual>0){
			if(swAlertaPoder==0 && porcentajePoder<=0.2f){
				swAlertaPoder = 1;
				// The message time is the text length integer-divided by 4; a 22-character text
				// gets 5.
				Gui_General.MostrarMensaje(textoPoderAlerta.Length/4,textoPoderAlerta);
			}

			if(swAlertaPoder==1 && porcentajePoder<=0.1f){
				swAlertaPoder = 2;
				Gui_General.MostrarMensaje(textoPoderCritico.Length/4,textoPoderCritico);
			}

			// These lines step the stage back as the value rises, so each message shows again only
			// after recovery past its threshold.
			if(swAlertaPoder==2 && porcentajePoder>0.1f) 
				swAlertaPoder = 1;
			if(swAlertaPoder==1  && porcentajePoder>0.2f) 
				swAlertaPoder = 0;
		}

		//fin poderes

		//vida
		if(cantidadVidaActual>0){
			if(swAlertaVida==0 && porcentajeVida<=0.2f){
				swAlertaVida = 1;
				Gui_General.MostrarMensaje(textoVidaAlerta.Length/4,textoVidaAlerta);
			}

			if(swAlertaVida==1 && porcentajeVida<=0.1f){
				swAlertaVida = 2;
				Gui_General.MostrarMensaje(textoVidaCritico.Length/4,textoVidaCritico);
			}

			if(swAlertaVida==2 && porcentajeVida>0.1f) 
				swAlertaVida = 1;
			if(swAlertaVida==1  && porcentajeVida>0.2f) 
				swAlertaVida = 0;
		}
		//fin vida

		if(cantidadVidaActual<=0){
			// Runs every frame while life is at or below zero, and starts a fade to black when
			// none is running.
			EjecutaMuerte();
			
			if(Gui_General.tiempoFadeANegro<=0)
				Gui_General.MostrarFadeANegro(4, false);
			
		}else{

			if(estadoRevivir>0){

				Vector3 escala = this.transform.localScale;
				escala.x = 1-(estadoRevivir/tiempoRevivir);
				this.transform.localScale = escala;

				escala = this.transform.localScale;
				escala.z = 1-(estadoRevivir/tiempoRevivir);
				this.transform.localScale = escala;

				estadoRevivir-=Time.deltaTime;

				this.transform.gameObject.SetActive(true);


			}else{

				DefineBaculo();


				if(Input.GetButtonDown("Fire3") && tiempoInterPoder>0.5f && !bloqueaCambioPoder && swPoderes == true && Administrador_Escena.EsJugable()){
					Debug.Log("Cambia Poder");
					cambioPoderR = true;
					tiempoInterPoder =0;
				}else if(Input.GetButtonDown("Fire7") && tiempoInterPoder>0.5f && !bloqueaCambioPoder && swPoderes == true && Administrador_Escena.EsJugable()){
					Debug.Log("Cambia Poder");

					// Going left from slot 0 first jumps to 5, so the decrement lands on 4 and the
					// selection wraps backwards.
					if(poderActual==0) poderActual = 5;

					cambioPoderL = true;
					tiempoInterPoder =0;
				}else
					tiempoInterPoder +=Time.deltaTime;


				if(cambioPoderR == true) 
					poderActual ++;
				if(cambioPoderL == true) 
					poderActual --;
				
				// Locked powers are skipped by checking ascending slots when moving right and
				// descending slots when moving left, so skips chain. Example: moving left from 0
				// with only estadoMiraPoder true goes 5, 4, 3, then stops at 2.
				if(estadoSaltoMagico == false && poderActual == 1 && cambioPoderR)
					poderActual++;
				if(estadoMiraPoder== false && poderActual == 2  && cambioPoderR)
					poderActual++;
				if(estadoLevitar== false && poderActual == 3  && cambioPoderR)
					poderActual++;
				if(estadoMuralla== false && poderActual == 4 && cambioPoderR)
					poderActual++;
				if(estadoMuralla== false && poderActual == 4 && cambioPoderL)
					poderActual--;
				if(estadoLevitar== false && poderActual == 3 && cambioPoderL)
					poderActual--;
				if(estadoMiraPoder== false && poderActual == 2 && cambioPoderL)
					poderActual--;
				if(estadoSaltoMagico == false && poderActual == 1 && cambioPoderL)
					poderActual--;
								
				cambioPoderR = false;
				cambioPoderL = false;
				
				if(poderActual>=Gui_General.LargoPoderes()) poderActual = 0;
				if(poderActual<0) poderActual = 0;
				
				if(tiempoInterPoder>2) tiempoInterPoder = 2;

				if(poderActual == 0){
					// With slot 0 selected, the x and z components of the rotation quaternion are
					// cleared.
					Quaternion rotacion = transform.rotation;
					rotacion.x = 0;
					transform.rotation = rotacion;

					rotacion = transform.rotation;
					rotacion.z = 0;
					transform.rotation = rotacion;
				}

				//poderes
				if(auxTiempoPoder>tiempoIncrementaPoder && cantidadPoderActual<poderTotal){
					cantidadPoderActual ++;
					auxTiempoPoder = 0;
				}
				
				auxTiempoPoder +=Time.deltaTime;


			}

		}

	}



	public virtual void OnTriggerEnter ( Collider col){

		// All three lookups run on every contact; a missing component yields null, and the checks
		// below skip it.
		controlInventario = (Inventory_Usable) col.gameObject.GetComponent(typeof(Inventory_Usable));

		controlInvetHabilidades = (Inventory_Habilidades) col.gameObject.GetComponent(typeof(Inventory_Habilidades));

		controlInvetConocimiento = (Inventory_Conocimiento) col.gameObject.GetComponent(typeof(Inventory_Conocimiento));

		if(col.gameObject.tag=="Inventory"){
			if(controlInventario)
				controlInventario.AgregaInventario();

			if(controlInvetHabilidades)
				controlInvetHabilidades.AgregaInventario();

			if(controlInvetConocimiento)
				controlInvetConocimiento.AgregaInventario();

		}
		
		else if(col.gameObject.tag=="Baculo"){
			
			// Picking up the staff sets baculoActual to 1, which DefineBaculo turns into swPoderes
			// on the next normal frame.
			controlInventario.DesapareceBaculo();		
			baculoActual = 1;
			
		}
	}

	//region Vida

	public virtual  int IncrementaVida(int cantidad){

		int valor = 0;

		cantidadVidaActual+=cantidad;
			
			valor = 0;
			
			if(cantidadVidaActual>vidaTotal){
				
				valor =cantidadVidaActual-vidaTotal;
				
				cantidadVidaActual = vidaTotal;
				// The overflow is returned only when none of the amount was absorbed. With a
				// maximum of 5, going from 4 to 7 with 3 added returns 0; going from 5 to 7 with 2
				// added returns 2.
				if(valor<cantidad) valor = 0;
			}
			
		return valor;

	}

	public virtual int GetVidaActual(){

		return cantidadVidaActual;
	}

	//endregion


	//region Poder

	public virtual int IncrementaPoder(int cantidad){



		
		int valor = 0;

		cantidadPoderActual+=cantidad;
		
		valor = 0;
		
		if(cantidadPoderActual>poderTotal){
			
			valor =cantidadPoderActual-poderTotal;
			
			cantidadPoderActual = poderTotal;
			if(valor<cantidad) valor = 0;
		}
		
		return valor;

	
	}

	public virtual void GastaPoder(int valor){
		// Clamped at zero, so spending more than is left simply empties power.
		cantidadPoderActual -=valor;
		if(cantidadPoderActual<0) cantidadPoderActual = 0;

	}

	public virtual int GetPoderActual(){

		return cantidadPoderActual;
	}

	//endregion

	public virtual void EjecutaMuerte(){

		// Also clears the other action flags so the animator cannot leave the death state for an
		// attack, jump or fall.
		animador.SetBool("Muerto",true);
		
		animador.SetBool("Ataque1",false);
		animador.SetBool("Ataque2",false);
		animador.SetBool("Golpeado",false);
		animador.SetBool("Defensa",false);
		animador.SetBool("Salto",false);

		animador.SetBool("AtaqueBasico",false);

		
		animador.SetFloat("Velocidad",0);
		animador.SetBool("Cayendo",false);
		animador.SetBool("Piso",true);
		
	}

	public virtual void CambiaMaterialRenderer(Renderer  rend, Material mat){
	
		if(rend != null){
			
			rend.material = mat;
			// The full materials array is replaced so every slot gets mat, not only the first.
			Material[] temp = rend.materials;
			
			for(int ig = 0 ; ig<rend.materials.Length;ig++)
				temp[ig] = mat;

			rend.materials =temp;
		}
		
	}
	
	public virtual void CambiaMaterialObjeto(Transform transf, Material mat){
		
			// Recurses through all children; CambiaMaterialRenderer ignores objects without a
			// renderer.
			CambiaMaterialRenderer(transf.renderer,mat);

			foreach(Transform t in transf){
				CambiaMaterialObjeto(t,mat);
			}

	}

	public virtual void AplicarDamage(int dagno){

		// Life can go below zero here; Update treats any value of zero or less as death.
		cantidadVidaActual -=dagno;

	}

	public virtual void DefineBaculo(){

				//baculos

		if(objetoBaculoNormal != null && baculoActual == 0)
			objetoBaculoNormal.gameObject.SetActive(true);
		else if(objetoBaculoNormal != null)
			objetoBaculoNormal.gameObject.SetActive(false);
		
			if(objetoBaculoSagrado != null && baculoActual == 1){
				swPoderes = true;
				objetoBaculoSagrado.gameObject.SetActive(true);
				
			}else{
				if(objetoBaculoSagrado != null)
					objetoBaculoSagrado.gameObject.SetActive(false);
				swPoderes = false;
			}

	}

	public virtual void Revivir(){

		// Reruns Start to refill the counters, then hides the object and loads the revive
		// countdown before notifying Control_Checkpoint.
		Start();

		this.transform.gameObject.SetActive(false);

		estadoRevivir = tiempoRevivir;

		Control_Checkpoint.ActivaCheck();
	}

	//region Propiedades Poder
	public virtual bool GetActivaDesapareceMuro(){

		return estadoMuralla;

	}
	//endRegion
}
