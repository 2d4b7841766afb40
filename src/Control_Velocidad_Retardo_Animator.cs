/*
 * Pauses the Animator for aplicaRetardoInicio seconds once it reaches the state named
 * nombreEstado, then resumes it, optionally with a new playback speed.
 */
using System;
using UnityEngine;

[Serializable]
public class Control_Velocidad_Retardo_Animator : MonoBehaviour
{
    public string               nombreEstado;
    public float                aplicaRetardoInicio;
    public bool                 changeSpeed;
    public float                speed = 1;
   
    private Animator            animador;
    private int                 estado;  
    private AnimatorStateInfo   estadoAnimacion;
    
    public virtual void Start () 
    {   
        animador = GetComponent( "Animator") as Animator;
        if(animador && nombreEstado!=String.Empty)
        {
            // If nombreEstado is empty, estado stays at its default of zero.
            estado = Animator.StringToHash(nombreEstado);
        }
    }
      
    public virtual void Update ()
    {    
        // By operator precedence this reads as: no Animator, or (delay already below zero and
        // Animator running). So it exits early once the pause has ended and playback has resumed.
        if(!animador || !(aplicaRetardoInicio >= 0) && animador.enabled)
        {
            return;
        }
        
        // Only layer 0 is checked.
        estadoAnimacion = animador.GetCurrentAnimatorStateInfo(0);           
        if(estadoAnimacion.nameHash == estado && aplicaRetardoInicio > 0 && animador.enabled)
        {
            animador.enabled = false; 
        }
        
        // The delay counts down only while the Animator is on the named state.
        if(estadoAnimacion.nameHash == estado) aplicaRetardoInicio -= Time.deltaTime;
        // Example: with a delay of 2, the Animator is switched off on the first frame in the
        // state. The delay then counts down and the Animator is switched back on in the first
        // frame the delay drops below zero. From then on the early return stops all further work.
        if(estadoAnimacion.nameHash == estado && aplicaRetardoInicio < 0 && !animador.enabled)
        {
             animador.enabled = true;
             if(changeSpeed)
            {
                animador.speed = speed;
            }
        }
    }
}
