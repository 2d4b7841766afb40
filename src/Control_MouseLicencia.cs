/*
 * Handles a click on a licence-screen button whose role is set by three flags: show the licence
 * panel, hide it, or open the exit layer. The flags are checked independently, so one object can
 * do several of these.
 */
using UnityEngine;
using System;

	[Serializable]
	public class Control_MouseLicencia : MonoBehaviour {
		public Activacion Activacion;
		public Control_Inicio_Menu  Control_Inicio_Menu;
		
		public bool swShowLicencia ;	
		public bool swHideLicencia = false ;
		public bool CerrarJuego = false;
		public Transform CapaSalir;
		
		// Use this for initialization
		public virtual  void  Start (){
		}
		
		// Update is called once per frame
		public virtual  void  Update (){
		}
	
		public virtual  void  OnMouseDown (){
			if(swShowLicencia )		{
				Activacion.DesactivarLicencia = true;
				Activacion.error = 0;  //limpiando datos de registro
				Control_Inicio_Menu.swShowLicencia=true;
			}
			
			 // Hiding the panel returns to the menu only once both Registro_Email and
			 // Registro_Serial hold a non-empty stored value.
			 if(swHideLicencia )		{
				Activacion.DesactivarLicencia = false;
				
				Control_Inicio_Menu.swShowLicencia = false;
				//Valida registro
				if(PlayerPrefs.GetString("Registro_Email") != string.Empty &&
					PlayerPrefs.GetString("Registro_Serial")!=string.Empty){
						Control_Inicio_Menu.MostrarMenu();						
				}
					
			}	
			
			if( CerrarJuego){
				Activacion.showSalir = true;
				CapaSalir.gameObject.SetActive(true);
			}
				
		}
}
