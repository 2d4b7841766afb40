/*
 * Fades out and sinks a wall the same way as Control_Muralla_Desaparece_Gnomos, with no second
 * switch needed. The activation flag is read from Control_Chilpilla_Estado only once in Start, so
 * a later change there has no effect unless activarDesaparecer is set directly.
 */
using UnityEngine;
using System;

	[Serializable]
	public class Control_Muralla_Playa : MonoBehaviour {

		
		public Transform muro;
		public Control_Chilpilla_Estado controlMuralla;	
		public bool activarDesaparecer;
		public float tiempoDesaparece = 3;
		public float factorDesaparicion = 0.3f;
		private float tiempoAux = 2; //espera para desactivacion del coillider
		private float alfaColor  = 1;
		private float tiempoActualDesaparece;
		private float variacionAlturaMuerte;
		private bool muestraGUI;
		// Use this for initialization
		public virtual void  Start (){
			activarDesaparecer = controlMuralla.GetActivaDesapareceMuro();
			tiempoActualDesaparece = tiempoDesaparece;
		}
		
		// Update is called once per frame
		public virtual void  Update (){
			if(activarDesaparecer)
			Desaparecer();
				
		}
		
		public virtual  void  Desaparecer (){
				
			// While waiting, the rigidbody is set kinematic every frame so physics forces cannot
			// move the wall before it fades. The wait ends when the timer reaches 0, not when it
			// goes below 0.
			if(tiempoActualDesaparece>0){
				tiempoActualDesaparece-=Time.deltaTime;
				if(muro.rigidbody)
					muro.rigidbody.isKinematic=true;
			}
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
		/// Walks the whole hierarchy under muro so every renderer gets the same alpha.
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
