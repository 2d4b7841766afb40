/*
 * Holds a reference to a data object and a challenge state number for the inspector; its lifecycle
 * methods do nothing.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class Save_Data_escena10 : MonoBehaviour
{
    public GameObject Datos = null;
    
    public int estadoDesafio = 0;
    
    public virtual void Start()
    {
    }
    
    public virtual void Update()
    {
    }
    
    public virtual void Main()
    {
    }
}
