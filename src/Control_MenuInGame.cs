/*
 * Serializable data for the in-game menu: named angle entries with an end point and sound, and
 * rectangle layout settings.
 */
using System;
using UnityEngine;

[Serializable]
public class ItemAngulosGrados 
{
	public string Nombre;
	public int Grados;
	public Transform PuntoFinal;
	public AudioSource audioDestruir;

}

[Serializable]
public class EstiloRecOnGUI 
{
	public float Alto;
	public float Ancho;
	public bool CentrarX;
	public float EjeX;
	public bool EfectoBajando;
	public float EjeY;
}
