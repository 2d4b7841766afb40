using System;
using UnityEngine;

[Serializable]
public class Control_Sonido_Por_Animator : MonoBehaviour
{
	public Animator animador;
	public float valorEsperado;
	public string nombreCampo;
	public void  Start ()
	{
	}
	
	/// <summary>
	/// Exact float comparison. While the parameter stays equal, the clip plays through, then again.
	/// </summary>
	public void  Update ()
	{
		if(animador.GetFloat(nombreCampo) == valorEsperado && !audio.isPlaying)
		{
			audio.Stop();
			audio.Play();
		}
	}
}
