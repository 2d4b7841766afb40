using UnityEngine;

public class Control_Audio_Por_Trigger : MonoBehaviour {
	public bool done; // para controlar si es que uno se mete trig2
	public float retardo;
	void OnTriggerEnter(Collider col){
		// done makes the sound play only for the first Player entry.
		if(!done)
		if(col.gameObject.tag == "Player")
		{
			done = true;
			
			audio.PlayDelayed(retardo);
		}
	}
	void Start(){
		done = false;
	}
}
