/*
 * Serializable settings for a pirate enemy: a linked cutscene, spawn positions and two
 * destinations.
 */
using System;
using UnityEngine;

[Serializable]
public class enemigoPirata
{
	public string Nombre;
	public Control_Cinematica Cinematica;
	public bool activoB;
	public bool activoM;
	public Transform[] posicion;
	public Transform destino1;
	public Transform destino2;
}
