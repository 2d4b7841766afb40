/*
 * Runs a hostile elf that charges and throws a magic orb and, after defeat, hands over a scroll.
 * PrepararseAtaque clones transMagiaDuende into the hand, and LanzarAtaque starts the throw.
 * Update then carries the orb through stages: detach, fly from above the elf to pos1, fly to above
 * the target, become a damage collider, stop emitting, destroy. recibeGolpeExitoso and
 * DesaparecePoder cut the orb short, and auxTiempo, zeroed by attacks and hits, tells
 * isListoParaAtaque when the next attack may start. The scroll uses a timed estadoEntrega
 * sequence, and reaching 5 stops all of Update.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(Animator))]
public class Control_Duende_Malo  : MonoBehaviour
{
	public Transform huesoMano;
	public Transform pergamino;
	public Transform posPergamino;
	public float tiempoInicioPergamino = 2f;
	public float tiempoFinPergamino = 2f;
	public float tiempoPreparado = 5f;
	public Transform transMagiaDuende;
	public ParticleSystem magiaDuende;
	public Light luzMagia;
	public ParticleSystem defensa;
	public float tiempoPoderVel = 1f;
	public float factorAvancePoder = 1f;
	public float deltaYOrigen = 1f;
	public float deltaYDestino = 1f;
	
	private Animator animador;
	private AnimatorStateInfo estadoAnimacion;
	private int estadoEntrega;
	private float auxTiempo;
	private ParticleSystem tempMagia;
	private float actualTiempoPoderVel;
	private bool swPoderLanza;
	private int etapaLanza;
	private float avancePoder;
	private Vector3 pos1;
	private Transform pos2;
	private bool desaparece;
	private bool desactivaDefensa;
	/// <summary>
	/// These hashes match full state paths against nameHash, which clears lanza and golpeado once
	/// the animator has entered those states, so each bool fires only once.
	/// </summary>
	private int atacandoEstado = Animator.StringToHash("CapaBase.duende02_malo_ataque2");
	private int golpeadoEstado = Animator.StringToHash("CapaBase.duende_malo_Golpeado");
	
	public virtual void OnCollisionEnter(Collision collision)
	{
		// Each collision from an object tagged Shoot plays the defence effect unless
		// SetEstadoDefensa(true) has been called.
		if(collision.gameObject.tag == "Shoot" && !desactivaDefensa)
			defensa.Play();
	}
	
	public virtual void Start()
	{
		animador = (Animator)GetComponent(typeof(Animator));
	
		pergamino.gameObject.SetActive(false);
		transMagiaDuende.gameObject.SetActive(false);
	}
	
	public virtual void Update()
	{
		Inventory_Conocimiento conocimiento = (Inventory_Conocimiento)pergamino.GetComponent(typeof(Inventory_Conocimiento));
		if(estadoEntrega == 5)
			return;
		// auxTiempo is zeroed while an orb is in flight, on launch and on a hit. isListoParaAtaque
		// therefore turns true only after more than tiempoPreparado seconds (5 by default) without
		// any of these.
		auxTiempo += Time.deltaTime;
		estadoAnimacion = animador.GetCurrentAnimatorStateInfo(0);
		if(!animador.IsInTransition(0) && estadoAnimacion.nameHash == atacandoEstado)
			animador.SetBool("lanza", false);		
		if(!animador.IsInTransition(0) && estadoAnimacion.nameHash == golpeadoEstado)
			animador.SetBool("golpeado", false);		
		if(estadoEntrega == 1){
			tiempoInicioPergamino -= Time.deltaTime;
			if(tiempoInicioPergamino < 0)
				estadoEntrega = 2;
		}
		if(estadoEntrega == 2){
			pergamino.position = huesoMano.position;
			pergamino.rotation = huesoMano.rotation;
			pergamino.parent = huesoMano;
			conocimiento.enabled = false;
			pergamino.gameObject.SetActive(true);
			estadoEntrega = 3;
		}
		if(estadoEntrega == 3){
			tiempoFinPergamino -= Time.deltaTime;
			if(tiempoFinPergamino < 0)
				estadoEntrega = 4;
		}
		if(estadoEntrega == 4){
			pergamino.parent = null;
			conocimiento.enabled = true;
			pergamino.position = posPergamino.position;
			pergamino.rotation = posPergamino.rotation;
			conocimiento.Start();
			estadoEntrega = 5;
		}
		if(swPoderLanza)
		{
			auxTiempo = 0;
			actualTiempoPoderVel += Time.deltaTime;
			// Cancelling jumps to the fade stage once. Starting avancePoder at 0.5 makes the Stop
			// in stage 3 happen immediately.
			if(desaparece){
				actualTiempoPoderVel = tiempoPoderVel;
				etapaLanza = 3;
				avancePoder = 0.5f;
				desaparece = false;
			}
			// Movement waits tiempoPoderVel seconds after launch and needs a live orb. The else
			// branch below ends the throw when no orb exists.
			if(actualTiempoPoderVel >= tiempoPoderVel && tempMagia)
			{
				// On the first eligible frame the orb is only unparented from the hand and its
				// progress reset, so it starts moving on the next frame.
				if(tempMagia.gameObject.transform.parent){
					tempMagia.gameObject.transform.parent = null;
					avancePoder = 0;
				}else{		
					if(etapaLanza == 0){
						// avancePoder rises by factorAvancePoder per second, so each leg takes
						// 1/factorAvancePoder seconds, which is 1 s with the default.
						tempMagia.gameObject.transform.position = Vector3.Lerp(transform.position + Vector3.up * deltaYOrigen,pos1,avancePoder);
						avancePoder += Time.deltaTime * factorAvancePoder;
						if(avancePoder >= 1)
						{
							etapaLanza = 1;
							avancePoder = 0;
						}
					}
					if(etapaLanza == 1){
						// pos2 is a Transform read each frame, so this leg follows the target as
						// it moves.
						tempMagia.gameObject.transform.position = Vector3.Lerp(pos1,pos2.position + Vector3.up * deltaYDestino, avancePoder);
						avancePoder += Time.deltaTime * factorAvancePoder;
						if(avancePoder >= 1)
						{
							etapaLanza = 2;
							avancePoder = 0;
						}
					}
					if(etapaLanza == 2){
						// The BoxCollider and the Damage tag are added only on arrival, so the orb
						// can hurt only at its end point during the last stages.
						tempMagia.gameObject.AddComponent(typeof(BoxCollider));
						tempMagia.gameObject.tag = "Damage";
						etapaLanza = 3;
						avancePoder = 0;
					}
					// The orb plays on 0.5 s, then stops emitting, and is destroyed 0.5 s after
					// that; avancePoder restarts at 0 for stage 4, so the total is about 1 s.
					if(etapaLanza == 3){
						avancePoder += Time.deltaTime;
						if(avancePoder >= 0.5f)
						{
							tempMagia.Stop();
							etapaLanza = 4;			
							avancePoder = 0;
						}					
					}
					if(etapaLanza == 4){
						avancePoder += Time.deltaTime;
						if(avancePoder >= 0.5f)
						{
							UnityEngine.Object.Destroy(tempMagia.gameObject);
							tempMagia = null;
							swPoderLanza = false;
							desaparece = false;
						}					
					}
				}
			}else if(actualTiempoPoderVel >= tiempoPoderVel && !tempMagia)
			{
				tempMagia = null;
				swPoderLanza = false;
				desaparece = false;
			}
		}
	}
	
	public virtual void SetEstadoDefensa(bool valor)
	{
		desactivaDefensa = valor;
	}
	
	public virtual void recibeGolpeExitoso()
	{
		animador.SetBool("golpeado", true);
		auxTiempo = 0;
		// Destroying the orb and clearing swPoderLanza stops the flight at once, whatever stage it
		// had reached.
		if(tempMagia)
			UnityEngine.Object.Destroy(tempMagia.gameObject);
		tempMagia = null;
		swPoderLanza = false;
		desaparece = false;
	}
	
	public virtual void EntregaPergamino()
	{
		// Clears the combat bools before starting the handover, unlike EntregarPergamino, which
		// only sets pergamino.
		animador.SetBool("golpeado", false);
		animador.SetBool("prepara", false);
		animador.SetBool("lanza", false);
		animador.SetBool("pergamino", true);
		estadoEntrega = 1;
	}
	
	public virtual void PrepararseAtaque()
	{
		animador.SetBool("prepara", true);
		// The template is deactivated in Start, so the clone inherits that state and is activated
		// explicitly. The template must carry a ParticleSystem.
		GameObject obj = UnityEngine.Object.Instantiate(transMagiaDuende.gameObject) as GameObject;
		tempMagia = obj.GetComponent(typeof(ParticleSystem)) as ParticleSystem;
		tempMagia.gameObject.transform.parent = huesoMano;
		tempMagia.gameObject.transform.localPosition = Vector3.zero;
		tempMagia.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// pos1 is the mid-air point the orb first flies to, and miPersonaje is the transform it then
	/// homes in on.
	/// </summary>
	public virtual void LanzarAtaque(Vector3 posDeseada,Transform miPersonaje)
	{
		animador.SetBool("lanza", true);
		auxTiempo = 0;
		swPoderLanza = true;
		actualTiempoPoderVel = 0;
		etapaLanza = 0;
		pos1 = posDeseada;
		pos2 = miPersonaje;
	}
	
	public virtual void DesaparecePoder()
	{
		desaparece = true;
	}
	
	public virtual void EntregarPergamino()
	{
		estadoEntrega = 1;
		animador.SetBool("pergamino", true);		
	}
	
	public virtual bool isListoParaAtaque()
	{
		// The comparison is strict, so exactly tiempoPreparado seconds is not yet enough.
		return (auxTiempo <= tiempoPreparado)? false : true;
	}
}
