/*
 * Trigger that advances the cannon challenge from state 0 to 1 when miPlayer enters, then
 * deactivates its own game object, so it fires once.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class SuibirCanion : MonoBehaviour
{
    public Transform miPlayer = null;
    
    public Control_Desafio_Canion ControlCanion = null;
    
    public virtual void Start()
    {
    }
    
    public virtual void Update()
    {
    }
    
    public virtual void OnTriggerEnter(Collider other)
    {
        // Colliders other than the player's, or any later state, are ignored.
        if ( other.transform == this.miPlayer && this.ControlCanion.estadoDesafio == 0 )
        {
            this.ControlCanion.estadoDesafio = 1;
            this.gameObject.active = false;
        }
    }
    
    public virtual void Main()
    {
    }
}
