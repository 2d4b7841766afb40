/*
 * Walks a character by NavMeshAgent to Target_Personaje, then loops it through randomly chosen
 * Barra1, Barra2 or Barra3 animations, each held for TiempoAux_Barra seconds. EstadoAnimacion is
 * the state: 0 means walking and 1 to 3 select the animation. EstadoActivacion gates the whole
 * behaviour. With BloqueoBarra set, the character instead just faces Target_Personaje_Destino on
 * arrival and switches itself off.
 */
using System;
using UnityEngine;

[Serializable]
public class Control_Direccion_Personaje : MonoBehaviour
{
	public bool EstadoActivacion;
	public int EstadoAnimacion;
	public int EstadoAleatorio;
	public Animator AnimadorPersonaje;
	public Transform Personaje;
	public NavMeshAgent AgentePersonaje;
	public Transform Target_Personaje;
	public Transform Target_Personaje_Destino;
	public float TiempoAux_Barra = 5f;
	public bool BloqueoBarra;
	private float TiempoAux_Barra_Descuento;
	
	public virtual void Start()
	{
		EstadoAnimacion = 0;
	}
	
	public virtual void Update()
	{
		if(EstadoActivacion == true){
			// caminando a lugar
			if(EstadoAnimacion == 0){
				AgentePersonaje.destination = Target_Personaje.transform.position;
				AnimadorPersonaje.SetBool("Walk", true);
				float distanciaDestino = Vector3.Distance(Personaje.transform.position, Target_Personaje.transform.position);
				// The arrival radius is 0.5 units. The timer is loaded here so the first animation
				// lasts a full TiempoAux_Barra.
				if(distanciaDestino <= 0.5f){
					AgentePersonaje.Stop();	
					AnimadorPersonaje.SetBool("Walk", false);
					TiempoAux_Barra_Descuento = TiempoAux_Barra;
					if(!BloqueoBarra)
						CambiaBarra();	
					else{
						Personaje.LookAt(Target_Personaje_Destino);
						EstadoActivacion = false;
					}
				}	
			}
			if(EstadoAnimacion == 1){
				AnimadorPersonaje.SetBool("Barra1", true);				
				// With the default of 5, Barra1 stays true for about 5 s before a new state is
				// drawn. The draw can pick the same state, in which case the bool is set true
				// again on the next frame.
				TiempoAux_Barra_Descuento -= Time.deltaTime;
				if(TiempoAux_Barra_Descuento <= 0){
					AnimadorPersonaje.SetBool("Barra1", false);
					TiempoAux_Barra_Descuento = TiempoAux_Barra;
					CambiaBarra();
				}
			}
			if(EstadoAnimacion == 2){
				AnimadorPersonaje.SetBool("Barra2", true);
				TiempoAux_Barra_Descuento -= Time.deltaTime;
				if(TiempoAux_Barra_Descuento <= 0){
					AnimadorPersonaje.SetBool("Barra2", false);
					TiempoAux_Barra_Descuento = TiempoAux_Barra;
					CambiaBarra();
				}
			}				
			if(EstadoAnimacion == 3){
				AnimadorPersonaje.SetBool("Barra3", true);
				TiempoAux_Barra_Descuento -= Time.deltaTime;
				if(TiempoAux_Barra_Descuento <= 0){
					AnimadorPersonaje.SetBool("Barra3", false);
					TiempoAux_Barra_Descuento = TiempoAux_Barra;
					CambiaBarra();
				}
			}				
		}
	}
	
	public virtual void CambiaBarra()
	{
		Personaje.LookAt(Target_Personaje_Destino);
		// The integer Range excludes its maximum, so values run from 1 to 14. Values 1–5 give
		// state 1 and 6–10 give state 2 (5 in 14 each), while 11–14 give state 3 (4 in 14).
		EstadoAleatorio = UnityEngine.Random.Range(1, 15);
		if(EstadoAleatorio <= 5)
			EstadoAnimacion = 1;
		if(EstadoAleatorio > 5 && EstadoAleatorio <= 10)
			EstadoAnimacion = 2;	
		if(EstadoAleatorio > 10 && EstadoAleatorio < 15)
			EstadoAnimacion = 3;
	}
}
