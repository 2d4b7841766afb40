/*
 * Fades out and sinks a wall once swDesaparece is true and the activation flag read from
 * Control_Desafio_Muralla_Gnomos is set. After a delay, the alpha of every material under muro
 * drops each frame and the collider is turned off two seconds in. Once alpha reaches 0, the wall
 * moves down along its own up axis.
 */
using UnityEngine;
using System;

	[Serializable]
	public class Control_Muralla_Desaparece_Gnomos : MonoBehaviour {

		
		public Transform muro;
		public Control_Desafio_Muralla_Gnomos controlMurallaGnomos;	
		public bool activarDesaparecer;
		public float tiempoDesaparece = 3;
		public float factorDesaparicion = 0.3f;
		private float tiempoAux = 2; //espera para desactivacion del coillider
		private float alfaColor  = 1;
		public float tiempoActualDesaparece;
		private float variacionAlturaMuerte;
		private bool muestraGUI;
		public bool swDesaparece;
		// Use this for initialization
		public virtual void  Start () {
				
			if(controlMurallaGnomos)
				activarDesaparecer = controlMurallaGnomos.GetActivaDesaparecer();
			tiempoActualDesaparece = tiempoDesaparece;
		}
		
		// Update is called once per frame
		public virtual void  Update (){
		
			if(swDesaparece && activarDesaparecer)
			Desaparecer();
				
		}
		
		public virtual  void  Desaparecer (){
				
			// Example with the defaults: the wait runs about 3 seconds and continues until the
			// timer goes negative, because the test is >=0. Alpha then falls 0.3 per second and
			// reaches 0 after about 3.3 seconds, after which the wall sinks 0.3 units per second
			// with no end.
			if(tiempoActualDesaparece>=0)
				tiempoActualDesaparece-=Time.deltaTime;				
			else{
				
			muestraGUI = false;
				
			Debug.Log("DESAPARECE");
			tiempoAux -= Time.deltaTime;
			
			if(tiempoAux<=0)
			{
			 if(muro.collider)
			  muro.collider.enabled = false;
			  
			}	
			
		alfaColor -= Time.deltaTime*factorDesaparicion;
		

		CambiaAlfaColorObjeto(muro.transform,alfaColor);
		variacionAlturaMuerte += Time.deltaTime* factorDesaparicion;
		
		if(alfaColor<=0)
			muro.transform.position = muro.transform.position  - muro.transform.up*Time.deltaTime*factorDesaparicion;
		}
		 Debug.Log(tiempoActualDesaparece);
		}
		
		
		/// <summary>
		/// Recurses through every child so nested renderers fade together.
		/// </summary>
		public virtual  void  CambiaAlfaColorObjeto (Transform transf , float alfa){
			
			  CambiaAlfaColorRenderer(transf.renderer,alfa);
						
    	      foreach(Transform child in transf) {
    	      	CambiaAlfaColorObjeto(child,alfa);
					
			  }     			
			
		}
		
		
		
		public virtual  void  CambiaAlfaColorRenderer (Renderer rend , float alfa){
			if(rend){
				foreach(Material  matTemp  in rend.materials) {
			     Color colorTemp = matTemp.color;
			     colorTemp.a =alfa;
			     matTemp.color = colorTemp;
			     
			     }
		  
			}
						
			
		}
		
	}
