using UnityEngine;

[System.Serializable]
public class ClaseDialogo
{
	public int hecho = 0;
	public float tiempoInicio = 0;
	public float tiempoDuracion = 0;
	public string textoDialogo ;
	public AudioSource sonido;
	public Texture2D miniatura ;
	public bool PermiteSalir = false ;
	public bool bloqueoDeDialogo = true;
}
