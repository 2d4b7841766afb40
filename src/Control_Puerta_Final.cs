/*
 * Swings a two-leaf door open or shut about y, at factorRotacion degrees per second for
 * tiempoApertura seconds. AbrirPuerta works only while swEstadoPuerta is true and CerrarPuerta
 * only while it is false. EstadoPuerta holds 0 for idle, 1 for opening and 2 for closing. When the
 * swing ends, the flag flips so that only the opposite request is taken next.
 */
using UnityEngine;

public class Control_Puerta_Final : MonoBehaviour {
	public bool swEstadoPuerta;
	public Transform objetoPuertaIzquierda;
	public Transform objetoPuertaDerecha;
	public int EstadoPuerta;
	public float tiempoApertura=5;
	public float factorRotacion=10;
	private float AuxTiempoPuerta;
	
	public virtual void Start () {
		
	}
	
	public virtual void Update () {
		
		if(EstadoPuerta == 1 )	
		{
			Debug.Log("Abrir Puerta");
			AuxTiempoPuerta += Time.deltaTime;
			objetoPuertaIzquierda.transform.Rotate(0, -Time.deltaTime*factorRotacion,0);
			objetoPuertaDerecha.transform.Rotate(0,Time.deltaTime*factorRotacion,0);
			// The check follows the frame's rotation, so the last frame may overshoot by one step.
			if(AuxTiempoPuerta > tiempoApertura)
			{
				AuxTiempoPuerta = 0;
				EstadoPuerta = 0;
				swEstadoPuerta = false;
			}
		}
		if(EstadoPuerta == 2 )	
		{
			Debug.Log("Cerrar Puerta");
			AuxTiempoPuerta += Time.deltaTime;
			objetoPuertaIzquierda.transform.Rotate(0, Time.deltaTime*factorRotacion,0);
			objetoPuertaDerecha.transform.Rotate(0,-Time.deltaTime*factorRotacion,0);
			if(AuxTiempoPuerta > tiempoApertura)
			{
				AuxTiempoPuerta = 0;
				EstadoPuerta = 0;
				swEstadoPuerta = true;
			}
		}
	}
	
	public virtual void  AbrirPuerta (){
		if(swEstadoPuerta == true)
		{
			EstadoPuerta = 1;
		}
	}
	
	
	public virtual void  CerrarPuerta (){
		if(swEstadoPuerta == false)
		{
			EstadoPuerta = 2;
		}
	}
}
