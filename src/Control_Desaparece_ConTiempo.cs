using UnityEngine;
using System;

/// <summary>
/// Desactiva los elementos pasado un periodo de tiempo
/// </summary>
[Serializable]
public class Control_Desaparece_ConTiempo : MonoBehaviour {

	public bool swDesaparecer;
	public float factorDesaparicion=0.005f;
	public float tiempoActualDesaparece=15;
	public Transform piso;
	private float tiempoAux=2;
	private float alfaColor=1;

	private float variacionAlturaMuerte;
	Transform disparo;
	private bool swDesaparecerPiso;

	/// <summary>
	/// Iniciamos las variables y les asignamos los datos correspondientes
	/// </summary>
	public void  Start (){
		disparo = this.gameObject.transform;
	}
	

	// Update is called once per frame
	public void  Update (){
		if (swDesaparecer && swDesaparecerPiso){
			Debug.Log("Comiensa a Desaparecer");
			if(tiempoActualDesaparece > 0)
			{
				tiempoActualDesaparece = tiempoActualDesaparece - Time.deltaTime;
			}else
			{
				Debug.Log("Desaparece");
				tiempoAux = tiempoAux - Time.deltaTime;
				if(tiempoAux <= 0)
				{
					// The collider is disabled only after tiempoAux runs out.
					if (collider) disparo.collider.enabled=false;
				}
				alfaColor-= Time.deltaTime*factorDesaparicion;
				CambiaAlfaColorObjeto(disparo.transform,alfaColor);
				if (alfaColor <= 0){
					disparo.transform.position-= disparo.transform.up *  Time.deltaTime*factorDesaparicion;
				}
						
				// Once faded it sinks as fast as it faded, and goes when it has sunk one unit.
				if (alfaColor <= -1) Destroy(disparo.gameObject);
			}

		}
	}
	/// <summary>
	/// recorremos los hijo del GUI cambiando su alfa
	/// </summary>
	public void  CambiaAlfaColorObjeto (Transform transf,float alfa){
		// Recursion covers the whole child hierarchy; objects without a renderer are skipped.
		CambiaAlfaColorRenderer(transf.renderer,alfa);
		foreach(Transform trans in transf)
		{
    		CambiaAlfaColorObjeto(trans,alfa);
		}
	}
	/// <summary>
	/// Cambias el alfa del gui segun el parametro enviado
	/// </summary>
	public void  CambiaAlfaColorRenderer (Renderer rend,float alfa){


		if(rend)
		{

				// Reading renderer.materials creates per-object material instances, so other
				// objects sharing the material are not faded.
				foreach (Material mat in rend.materials)

				{
    						mat.color = new Color(mat.color.r,mat.color.g,mat.color.b,alfa);
				}

		}
	}
	/// <summary>
	/// deteca que objeto ha chocado
	/// </summary>
	public void  OnCollisionEnter (Collision col){

		if (swDesaparecer){
			// The floor is matched by name, so any object sharing that name also triggers the
			// fade.
			if(col.gameObject.name == piso.gameObject.name)
				swDesaparecerPiso= true;
		}
	}
}
