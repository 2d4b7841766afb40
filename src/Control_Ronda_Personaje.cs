/*
 * Walks a NavMeshAgent around the Arra waypoints in order, looping back to the first. It moves on
 * to the next point once within 0.9 units of the current one.
 */
using UnityEngine;

public class Control_Ronda_Personaje : MonoBehaviour {
	public NavMeshAgent nav;
	public Animator _AnimLobo;
	public Transform[] Arra;
	private int i;
	
	public virtual void  Start (){
		
		Debug.Log( "usado : " + this.gameObject.name);
		this.nav.destination = this.Arra[this.i].transform.position;
		
	}
	
	public virtual void  Update (){
		
		float Distancia = Vector3.Distance (this.Arra[this.i].transform.position,this.transform.position);
		
		if (Distancia < 0.9f ){	
			// With three points, index 2 becomes 3, then wraps to 0 before use.
			if (this.i <  this.Arra.Length) this.i++;
			if (this.i ==  this.Arra.Length) this.i=0;
			
			this.nav.destination = this.Arra[this.i].transform.position;
		}
	}
}
