/*
 * Plays a timed animation: EjecutaMovimientoRuende sets the Animator integer PoderMuralla to 1 and
 * starts a 12-second countdown, and Update sets it back to 0 once the countdown reaches zero.
 */
using UnityEngine;

[System.Serializable]
public class Control_Chilpilla_Ruende : MonoBehaviour {

    private Animator animador;
    private float tiempoAux;
    private bool swRuende;
	// Use this for initialization
	void Start () {


        animador = transform.GetComponent("Animator") as Animator;
        swRuende = false;


	}
	
	// Update is called once per frame
	void Update () {

        if (tiempoAux <= 0 && swRuende)
        {
            swRuende = false;
            animador.SetInteger("PoderMuralla", 0);
        }
        else if(swRuende)
        {
            tiempoAux -= Time.deltaTime;
        }
	
	}


    public void EjecutaMovimientoRuende()
    {
        tiempoAux = 12;
        swRuende = true;
        animador.SetInteger("PoderMuralla", 1);
    }


}
