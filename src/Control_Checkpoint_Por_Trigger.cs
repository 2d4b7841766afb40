/*
 * On the first entry of a "Player"-tagged collider, reports numeroCheckpoint to Control_Checkpoint
 * and, when a rail is assigned, copies the rail's positions for Control_Checkpoint to read.
 */
using UnityEngine;

public class Control_Checkpoint_Por_Trigger : MonoBehaviour {
	public bool done = false;
	public int numeroCheckpoint = 0;
	public bool DentroDeRiel;
	public Transform RielCamara;
	public Vector3[] ArrayRielCamara;
	private Dibuja_Gizmos_Ruta ControlRielCamara;

	// Use this for initialization
	public virtual void Start () {
		if(RielCamara){
			ControlRielCamara = RielCamara.GetComponent("Dibuja_Gizmos_Ruta") as Dibuja_Gizmos_Ruta;
		}
	}
	public virtual void OnTriggerEnter(Collider col){
		if(done == false && col.gameObject.tag == "Player"){
			// Marks the trigger used, so later entries are ignored.
			done = true;
			// Activamos el checkpoint
			Control_Checkpoint.SetCheck(numeroCheckpoint);

			if(RielCamara){
				// Same guard as Start, where ControlRielCamara is only fetched when RielCamara is
				// set.
				ArrayRielCamara = ControlRielCamara.array_posicion;
			}

		}
	}
	public virtual void Update () {
	}
}
