using UnityEngine;
using System;

/// <summary>
/// Const, para no estar detectando el salto
/// </summary>
[Serializable]
public class Control_Detecta_Piso : MonoBehaviour {

private  bool isGrounded; 
	
	public bool  IsGrounded (){
	
		return isGrounded;
	}
	
	public void  Start (){
		isGrounded = false;
		
	}
	
	/// <summary>
	/// Leaving any one surface clears the flag even if another is still touched.
	/// </summary>
	public void  OnTriggerExit (Collider col){
		if(col.gameObject.tag!="Player")
			isGrounded = false;
	}
	
	/// <summary>
	/// The player's own collider is ignored so it cannot count as ground.
	/// </summary>
	public void  OnTriggerEnter (Collider col){
		if(col.gameObject.tag!="Player")
			isGrounded = true;
	}

	// Update is called once per frame
	public void  Update (){
	
	}
}
