/*
 * Raises or lowers a camera's height while a Player-tagged collider is inside this object's
 * trigger, and restores it on exit. Start stores the camera's altura as the base height. Enter
 * sets a target of base plus varAltura, exit sets the target back to the base, and each starts a
 * coroutine that eases the camera toward that target.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class Control_Variacion_Altura_Camara_Trigger : MonoBehaviour
{
    public float                    varAltura;
    public Control_Camara           camara;
    public float                    factorVelocidad = 1;

    private float                   alturaCamara;
    private bool                    estaIn;
    private float                   alturaDestinoActual;
    private float                   minDistancia = 0.01f;
        
    public virtual void Start ()
    {    
        alturaCamara = camara.altura;
        estaIn = false;
    }
          
    public virtual void OnTriggerEnter (Collider col)
    {
        // The estaIn flag ignores a second enter before an exit, so the target is never stacked to
        // base plus twice varAltura.
        if(col.gameObject.tag == "Player" && !estaIn)
        {
            alturaDestinoActual = alturaCamara+varAltura;
            StartCoroutine("CambiaAltura");
            estaIn = true;
        }
    }

    public virtual void OnTriggerExit (Collider col)
    {
        if(col.gameObject.tag == "Player" && estaIn)
        {
            alturaDestinoActual = alturaCamara;
            StartCoroutine("CambiaAltura");
            estaIn = false;
        }
    }

    public virtual IEnumerator CambiaAltura ()
    {
        // Any coroutine still running reads the same shared target, so all of them converge on the
        // latest one. Each step moves a frame-scaled fraction of the gap: height 5, target 7 and
        // deltaTime*factor of 0.1 give 5.2. The loop ends within minDistancia.
        while (Mathf.Abs(camara.altura-alturaDestinoActual) > minDistancia)
        {
            camara.altura = Mathf.Lerp(camara.altura, alturaDestinoActual, Time.deltaTime*factorVelocidad);
            yield return null;
        }
    }
}
