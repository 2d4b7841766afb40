/*
 * Hands the player camera over to a camera rail or back, as the player enters a trigger. An entry
 * trigger (EsIngreso) passes the rail's point array from Dibuja_Gizmos_Ruta and a start point to
 * Control_Camara. It also records the rail's instance ID so the same rail is not handed over twice
 * in a row. An exit trigger sends the camera behind the player and clears the rail data and the
 * ID. Each handover is one-shot per entry, because isPlayerAct is cleared once it is done.
 */
using UnityEngine;

public class Control_Riel_Camara : MonoBehaviour {
	public Transform miCamara;
	public Transform RielCamara;
	public Transform PuntoInicial;
	public bool EsIngreso;
	private Control_Camara ControCamaraPlayer;
	private Dibuja_Gizmos_Ruta ControlRielCamara;
	private bool isPlayerAct;
	private Vector3[] ArrayRiel;

	public virtual void Start () {
		ControCamaraPlayer =  this.miCamara.GetComponent ("Control_Camara") as Control_Camara;
		
		ControlRielCamara = this.RielCamara.GetComponent ("Dibuja_Gizmos_Ruta") as Dibuja_Gizmos_Ruta ;
	}
	
	public virtual void OnTriggerEnter(Collider col){
	
		if (col.gameObject.tag == "Player") isPlayerAct =true;
	}
	
	public virtual void OnTriggerExit(Collider col){

		if (col.gameObject.tag =="Player") isPlayerAct = false;	
	}
	
	public virtual void Update () {
		
		// Comparing against IDRiel skips the handover when the camera already follows this rail.
		if( this.EsIngreso == true && this.isPlayerAct == true  && this.RielCamara.GetInstanceID () != this.ControCamaraPlayer.IDRiel  ){
			
			this.isPlayerAct = false;
			this.ControCamaraPlayer.SwRielCamara = true ;
			
			this.ControCamaraPlayer.RielCamara = this.ControlRielCamara.array_posicion ;
			this.ControCamaraPlayer.PuntoInicial = this.PuntoInicial ;
			this.ArrayRiel = this.ControlRielCamara.array_posicion ;
	
			this.ControCamaraPlayer.IDRiel = this.RielCamara.GetInstanceID ();
			// SwInicioRiel signals the camera to start at the new rail's beginning.
			this.ControCamaraPlayer.SwInicioRiel = true;
			
		}else{
			if (this.EsIngreso == false && this.isPlayerAct == true ){

				this.ControCamaraPlayer.TrasladaDetrasPlayer ();
				this.ControCamaraPlayer.RielCamara = null;
				this.ControCamaraPlayer.PuntoInicial = null;
				// An ID of 0 lets any entry trigger take the camera next.
				this.ControCamaraPlayer.IDRiel = 0;
				
				this.ControCamaraPlayer.SwRielCamara = false;
				
				this.isPlayerAct = false;
			}				
		}
	}
}
