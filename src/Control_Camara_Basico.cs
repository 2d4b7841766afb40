using UnityEngine;

/// <summary>
/// Shakes its own object directly, or hands the shake to a Control_Camara on the same object so it
/// is applied after that camera positions itself.
/// </summary>
public class Control_Camara_Basico : MonoBehaviour {
	// Variable que define el factor d vibración
	public float factorVibrar = 0.04f;
	// Variable interna que maneja el tiempo de vibración
	private float tiempoVibrar = 0;
	// Control de cámara
	private Control_Camara controlCamara;

	// Use this for initialization
	public virtual void Start () {
		tiempoVibrar = 0;
		controlCamara = gameObject.GetComponent("Control_Camara") as Control_Camara;
	}
	public virtual void Update () {
	}

	public virtual void LateUpdate () {
		if(tiempoVibrar>0 && controlCamara==null){
			Vector3 posicion = transform.position;
			tiempoVibrar -= Time.deltaTime;
			posicion += new Vector3(Random.Range(-factorVibrar,factorVibrar),Random.Range(-factorVibrar,factorVibrar),Random.Range(-factorVibrar,factorVibrar));
			transform.position = posicion;
		} else if(tiempoVibrar>0 && controlCamara!=null){
			controlCamara.Vibrar(tiempoVibrar,factorVibrar);
			// The time is passed once and cleared, so the shake is not restarted every frame.
			tiempoVibrar = 0;
		}
	}
	public virtual void Vibrar(float tiempo){
		tiempoVibrar = tiempo;
	}
}
