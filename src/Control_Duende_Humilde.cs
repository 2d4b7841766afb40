/*
 * Hands over a scroll through a timed sequence that EntregarPergamino starts. After
 * tiempoInicioPergamino seconds the scroll appears attached to the hand bone with its
 * Inventory_Conocimiento disabled. After tiempoFinPergamino more seconds it is detached, placed at
 * posPergamino, re-enabled and has its Start run again. estadoEntrega steps from 1 to 5 and then
 * stays at 5.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(Animator))]
public class Control_Duende_Humilde : MonoBehaviour
{
	public Transform huesoMano;
	public Transform pergamino;
	public Transform posPergamino;
	public float tiempoInicioPergamino = 2f;
	public float tiempoFinPergamino = 2f;
	public Texture2D miniatura;
	
	private Animator animador;
	private AnimatorStateInfo estadoAnimacion;
	private int estadoEntrega;
	
	public virtual void Start()
	{
		animador = (Animator)GetComponent(typeof(Animator));
		pergamino.gameObject.SetActive(false);
	}
	
	public virtual void Update()
	{
		// pergamino must carry an Inventory_Conocimiento, since the result is used without a null
		// check in steps 2 and 4.
		Inventory_Conocimiento conocimiento = (Inventory_Conocimiento)pergamino.GetComponent(typeof(Inventory_Conocimiento));
		if(estadoEntrega == 1){
			// Both timers are decremented in place and never restored, so calling
			// EntregarPergamino a second time skips both waits.
			tiempoInicioPergamino -= Time.deltaTime;
			if(tiempoInicioPergamino < 0)
				estadoEntrega = 2;
		}
		if(estadoEntrega == 2){
			pergamino.position = huesoMano.position;
			pergamino.rotation = huesoMano.rotation;
			// Parenting to the bone makes the scroll follow the hand animation until step 4
			// detaches it.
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
	}
	
	public virtual void Levantarse()
	{
		animador.SetBool("Levantarse", true);
	}
	
	public virtual void EntregarPergamino()
	{
		estadoEntrega = 1;
	}
}
