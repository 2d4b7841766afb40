/*
 * Each physics step pushes the rigidbody forward with a force proportional to the Animator float
 * parameter named by strVelocidad, scaled by factor and frame time; without an Animator it does
 * nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class Control_Velocidad_Animator : MonoBehaviour
{
    public string   strVelocidad;
    public float    factor = 100;
    
   	public virtual void FixedUpdate ()
   	{
        Animator animator = GetComponent( "Animator") as Animator;
        if(animator)
        {
           rigidbody.AddForce(transform.forward*animator.GetFloat(strVelocidad)*Time.deltaTime*factor);
        }
   	}     
}
