using UnityEngine;

[System.Serializable]
public class EscenaOrigen
{
	public int numeroEscena ;
	public Transform lugarAparecer ;
	
	public int checkActivo = 0 ;
}
