/*
 * Plays a short two-emitter particle burst at a picked-up object's position and then destroys
 * itself. activarEmision records the position and starts the timer. Update pins this object there,
 * turns both emitters on first, turns them off once the timer falls below zero, and destroys the
 * object when neither emitter has particles left.
 */
using System;
using UnityEngine;

[Serializable]
public class Efecto_Objeto_Tomado : MonoBehaviour
{
    public float            duracionEmision = 2;
    public ParticleEmitter  emision1;
    public ParticleEmitter  emision2;
    
    private Vector3         posicion = Vector3.zero;
    private float           tiempo;
    private Boolean         activo;
		   
    public virtual void Start ()
    {
        emision1.emit = false;
        emision2.emit = false;
    }
    
    public virtual void Update ()
    {
        // Before activarEmision is called, posicion is Vector3.zero, so the object sits at the
        // origin.
        transform.position = posicion;
        
        if(!activo)
        {
            return;
        }
        
        // Exact equality holds only on the first active frame, because the timer starts equal to
        // duracionEmision and is decremented below.
        if(tiempo == duracionEmision)
        {
            emision1.emit = true;
            emision2.emit = true;
        }
        else if(tiempo < 0 && emision1.emit == true && emision2.emit == true)
        {
            emision1.emit = false;
            emision2.emit = false;
        }
        else if(tiempo < 0 && emision1.emit == false && emision2.emit == false && emision1.particleCount == 0 && emision2.particleCount == 0)
        {
            Destroy(gameObject);
        }
        
        // Example: with a duration of 2, the emitters run for about two seconds before being
        // turned off.
        tiempo -= Time.deltaTime;
    }
    
    public virtual void activarEmision (GameObject objeto)
    {
        posicion = objeto.transform.position;
        tiempo = duracionEmision;
        activo = true;
    }
}
