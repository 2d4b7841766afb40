/*
 * Serializable data pairing a transform with a delay and a time factor.
 */
using UnityEngine;

[System.Serializable]
public class ItemPosicionCamara
{

    
        public Transform posicion;
        public float retardo;
        public float factor_tiempo = 1;
    
} 
