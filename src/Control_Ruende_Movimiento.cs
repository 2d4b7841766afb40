/*
 * Starts animations on request. Each Ejecuta method sets its stage to 1, and Update then sets the
 * matching animator bool to true every frame while that stage is 1. Nothing in this class sets a
 * stage or bool back, so an animation once requested stays requested. Walking, running, attacking
 * and dying are independent, so several can be true at once.
 */
using UnityEngine;

public class Control_Ruende_Movimiento : MonoBehaviour {
	public int etapaCamina ;
	public int etapaCorre;
	public int etapaAtaque;
	public int etapaMuere;
	public Transform Ruende;
	private Animator animador;
	private float TiempoCamina ;
	private float TiempoCorre ;
		
	public virtual void  Start () {
		
		// The Animator is taken from this object itself.
		this.animador = this.transform.GetComponent ("Animator") as Animator;
	}
	
	public virtual void  Update () {
		
		if (this.etapaCamina > 0  ) this.UpdateCamina ();
		if (this.etapaCorre > 0  ) this.UpdateCorre ();
		if (this.etapaAtaque > 0  ) this.UpdateAtaque ();
		if (this.etapaMuere > 0  ) this.UpdateMuere ();
		
	}
	
	
	
	public virtual void  UpdateCamina () {
		
		
		if (this.etapaCamina == 1  ) this.animador.SetBool ("RuendeCamina", true) ;
		
	}
	
	public virtual void  UpdateCorre () {
		
		if (this.etapaCorre == 1  ) this.animador.SetBool ("RuendeCorre", true) ;
	}
	
	public virtual void  UpdateAtaque () {
		
		if (this.etapaAtaque == 1  ) this.animador.SetBool ("RuendeAtaque", true) ;
	}
	
	public virtual void  UpdateMuere () {
		
		if (this.etapaMuere == 1  ) this.animador.SetBool ("RuendeMuere", true) ;
	}
	
	
	
	public virtual void  EjecutaCamina () {
		this.etapaCamina = 1 ;
	}
	
	public virtual void  EjecutaCorrer () {
		
		this.etapaCorre = 1 ;
	}
	
	public virtual void  EjecutaAtaque () {
		
		this.etapaAtaque = 1 ;
	}
	
	public virtual void  EjecutaMuere () {
		
		this.etapaMuere = 1 ;
	}
	
	
	
}
