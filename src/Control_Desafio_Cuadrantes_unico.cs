/*
 * Latches a hit flag when a collider tagged Shoot enters; calling Start clears the flag.
 */
using UnityEngine;

public class Control_Desafio_Cuadrantes_unico : MonoBehaviour {
	private bool golpeado;
	void OnCollisionEnter(Collision col){
		if(col.gameObject.tag=="Shoot")
			golpeado=true;
	}
	public bool GetGolpeado(){
		return golpeado;	
	}
	public void Start (){
		golpeado=false;	
	}
}
