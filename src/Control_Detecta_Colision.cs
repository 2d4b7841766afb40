using UnityEngine;
using System;

/// <summary>
/// Detecta la colision con un objeto/// </summary>
[Serializable]
public class Control_Detecta_Colision : MonoBehaviour {

public bool estado_colision;

	
	/// <summary>
	/// Any trigger contact sets the flag; there is no filter by tag.
	/// </summary>
	public void  OnTriggerEnter (){
		
		estado_colision = true;
	
	}
	
	
	/// <summary>
	/// With several overlapping objects the first exit clears the flag while others remain.
	/// </summary>
	public void  OnTriggerExit (){
		
		estado_colision = false;
	
	}
}
