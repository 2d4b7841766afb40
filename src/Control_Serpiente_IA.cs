/*
 * Drives a snake enemy that turns toward playerTrans every frame and then follows one of two
 * behaviours chosen by esControlable. When esControlable is true, it holds the alert animation
 * until AtacarDesafio starts a scripted jump. The jump is a three-second hiss, a two-second lerp
 * from posCentro to a point in front of the player, and a two-second lerp back. When esControlable
 * is false, it strafes left or right around its spawn point within radioMaximo, keeping near
 * distPlayer from the player, and now and then launches a timed tail strike through the
 * CharacterMotor. swAnimacion carries the movement choice from CambioAnimacion and the strike
 * steps to the animation and audio blocks at the end of Update, which run every frame in that
 * branch.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class Control_Serpiente_IA : MonoBehaviour
{
	/// <summary>
	/// True selects the scripted challenge mode driven by AtacarDesafio; false selects the
	/// autonomous wander and strike.
	/// </summary>
	public bool esControlable=true;
	public AnimationClip animAlerta;
	public float velAnimAlerta = 1f;
	public AnimationClip animIzquierda;
	public float velAnimIzquierda = 1f;
	public AnimationClip animDerecha;	
	public float velAnimDerecha = 1f;
	public AnimationClip animAtaqueCola;	
	public float velAnimAtaqueCola = 1f;
	public AnimationClip animSaltoOK;
	public float velAnimSaltoOK = 1f;
	public AnimationClip animSaltoFalla;
	public float velAnimSaltoFalla = 1f;
	
	/// <summary>
	/// Movement and animation mode: 0 idle in the alert clip, 1 strafes along +x with animDerecha,
	/// 2 along -x with animIzquierda, 3 tail strike.
	/// </summary>
	private int swAnimacion;
	/// <summary>
	/// Spawn position, copied in Start; the centre for the radioMaximo check and the point that
	/// both kinds of attack return to.
	/// </summary>
	private Vector3 posCentro;
	public Transform playerTrans;
	/// <summary>
	/// Turn direction for this frame, -1, 0 or 1, multiplied by velRotacion in MirarPlayer.
	/// </summary>
	private float seRota;
	
	public float velRotacion = 1f;
	public Transform muroTrans;			
	private Animation _animation;
	private CharacterMotor _motor;
	public float tiempoCambioAnim =1f;
	/// <summary>
	/// Countdown in seconds to the next CambioAnimacion call; its expiry is also the only moment a
	/// tail strike may begin.
	/// </summary>
	private float auxTiempoCambio;
	
	/// <summary>
	/// Position on the previous frame, used to tell whether the snake is currently moving away from
	/// posCentro.
	/// </summary>
	private Vector3 tempPosActual=new Vector3(0,0,0);								
	public float factorMov =0.5f;
	public float factorQuieto = 0.5f;
	public float factorMantenerMov = 0.8f;
	public float tiempoAnimTrans = 1f;
	public float radioMaximo = 5f;
	// dist player
	
	public float distPlayer = 5;
	
	// ataque
	private float tempImpulso;

	public float factorAtaque=0.2f ;

	private float auxTiempoAtaque;
	/*
	0 no esta atacando
	1 lanzar ataque
	2 esperar antes de atacar
	3 ir hacia el player
	4 volver a la posicion inicial
	*/	
	private int swAtaque =0;
	/// <summary>
	/// Signed sideways offset of the player from the snake's forward line, rounded to tenths by
	/// MirarPlayer; positive means the player is to the right.
	/// </summary>
	private float estaEnFrente;
	/// <summary>
	/// Movement input in the snake's local frame (x sideways, z forward), rotated by
	/// transform.rotation before it reaches the motor.
	/// </summary>
	private Vector3 directionVector = new Vector3();
	
	public AudioClip audioCola;
	public AudioClip audioSiseo;
	public AudioClip audioAtaqueDirecto;
	public AudioClip audioAtaqueCola;
	
	public void  Start ()
	{
		swAnimacion=0;
		_animation = GetComponent(typeof(Animation)) as Animation;
		_motor = GetComponent("CharacterMotor") as CharacterMotor;
		// posCentro and tempPosActual both start at the spawn position, so the first frame's
		// distance change is zero.
		posCentro = new Vector3(0,0,0);
		posCentro.x =transform.position.x;
		posCentro.y =transform.position.y;
		posCentro.z =transform.position.z;										
	    tempPosActual = new Vector3(0,0,0);
		tempPosActual.x =transform.position.x;
		tempPosActual.y =transform.position.y;
		tempPosActual.z =transform.position.z;	
		// ataque 
		directionVector = Vector3.zero; 
		ataqueDesafio = 0;
	}
	
	// Ataque de desafio
	private int ataqueDesafio ;
	/*
	0	Termina el ataque y vuelve a los ataques normales
	1	Empieza ataque
	2	Espera carga
	3	Ataque, lanza anim del ataque
	4	Mueve la serp hacia el player
	5	Vuelve al centro
	*/
	private float tiempoAtaqueDesafio = 0f;
	private bool tipoSaltoDesafio;
	public void  Update ()
	{
		
		// Rotation runs before either branch, so the snake keeps facing the player during the
		// scripted jump and the tail strike too.
		MirarPlayer();
		if(esControlable==true)
		{
			// ataque de desafio
			if(ataqueDesafio>0)
			{
				/*
				0	Termina el ataque y vuelve a los ataques normales
				1	Empieza ataque
				2	Espera carga
				3	Ataque, lanza anim del ataque
				4	Mueve la serp hacia el player
				5	Vuelve al centro
				*/			
				if(ataqueDesafio==1)
				{
					// The steps are consecutive ifs, so a state set here is handled in the same
					// frame: 1 passes straight into 2, and 3 into 4.
					ataqueDesafio = 2;
					tiempoAtaqueDesafio = 3;
				}
				if(ataqueDesafio==2)
				{
					// Hisses while waiting, restarting the clip whenever it ends; after 3 seconds
					// of countdown the jump fires.
					if(audioSiseo!=null && audio.isPlaying==false)
					{
						audio.clip = audioSiseo;
						audio.Play();
					}					
					tiempoAtaqueDesafio -= Time.deltaTime;
					if(tiempoAtaqueDesafio<0)
						ataqueDesafio = 3;
				}
				if(ataqueDesafio==3)
				{
					
					if(audioAtaqueDirecto != null)
					{
						audio.clip = audioAtaqueDirecto;						
						audio.Play();
					}
					// tipoSaltoDesafio false uses animSaltoOK and lands 1 unit in front of the
					// player; true uses animSaltoFalla and stops 4 units in front.
					if(tipoSaltoDesafio==false)
					{
						_animation[animSaltoOK.name].speed = velAnimSaltoOK;
						_animation.CrossFade(animSaltoOK.name);
						_animation[animSaltoOK.name].wrapMode=WrapMode.Loop;
					}
					else
					{
						_animation[animSaltoFalla.name].speed = velAnimSaltoFalla;
						_animation.CrossFade(animSaltoFalla.name);
						_animation[animSaltoFalla.name].wrapMode=WrapMode.Loop;						
					}
					ataqueDesafio = 4;
					tiempoAtaqueDesafio = 0;
				}
				if(ataqueDesafio ==4)
				{
					
					// Adding 0.5 per second, the lerp takes 2 seconds (about 120 frames at 60
					// fps). The clamp makes the value exactly 1, so the equality test below can
					// end the step. The target is recomputed each frame, so it follows the player
					// as they move.
					tiempoAtaqueDesafio += Time.deltaTime*0.5f;
					if(tiempoAtaqueDesafio>1)
						tiempoAtaqueDesafio=1f;
					if(tipoSaltoDesafio==true)
						transform.position = Vector3.Lerp(posCentro,playerTrans.position+playerTrans.up*1.5f+playerTrans.forward*4f,tiempoAtaqueDesafio);						
					else
						transform.position = Vector3.Lerp(posCentro,playerTrans.position+playerTrans.up*1.5f+playerTrans.forward*1f,tiempoAtaqueDesafio);
						
					if(tiempoAtaqueDesafio==1)
					{
						ataqueDesafio = 5;
						tiempoAtaqueDesafio = 0;
					}
				}
				// Return leg: loops the tail clip and lerps from the point in front of the player
				// back to posCentro over another 2 seconds. ataqueDesafio 0 then hands control
				// back to the alert branch.
				if(ataqueDesafio==5)
				{
					_animation[animAtaqueCola.name].speed = velAnimAtaqueCola;
					_animation.CrossFade(animAtaqueCola.name,tiempoAnimTrans);
					_animation[animAtaqueCola.name].wrapMode=WrapMode.Loop;	
		
					tiempoAtaqueDesafio += Time.deltaTime*0.5f;	
					if(tiempoAtaqueDesafio>1)
						tiempoAtaqueDesafio=1f;	
					if(tipoSaltoDesafio == true)
						transform.position = Vector3.Lerp(playerTrans.position+playerTrans.up*1.5f+playerTrans.forward*4f,posCentro ,tiempoAtaqueDesafio);
					else
						transform.position = Vector3.Lerp(playerTrans.position+playerTrans.up*1.5f+playerTrans.forward*1f,posCentro ,tiempoAtaqueDesafio);
							
					if(tiempoAtaqueDesafio==1)
						ataqueDesafio = 0;
				}
			
			}
			else
			{
				// Between challenge attacks the motor gets no input, so only MirarPlayer's
				// rotation moves the snake.
				_motor.inputMoveDirection = Vector3.zero;
				if(_animation.name != animAlerta.name)
				{
					_animation[animAlerta.name].speed = velAnimAlerta;
					_animation.CrossFade(animAlerta.name,tiempoAnimTrans);
					_animation[animAlerta.name].wrapMode=WrapMode.Default;	
				}	

				
			}				
		}
		else{	
			
			// The autonomous branch needs both components; without them Update stops here, after
			// MirarPlayer has already turned the snake.
			if(!_animation)
				return;
			if(!_motor)
				return;

			auxTiempoCambio-=Time.deltaTime;
			// cambio de animacion
			if(auxTiempoCambio<0 && swAtaque==0 && Random.value<=factorAtaque )
			{			
			// The player must sit within 0.3 units of the forward line. This tests the sideways
			// offset only, so a player straight behind passes as well.
			if(estaEnFrente>-0.3 && estaEnFrente <0.3){
				swAtaque=1;
				// auxTiempoAtaque 0 drops below zero at this frame's decrement, so step 1 passes
				// to step 2 at once.
				auxTiempoAtaque =0;

			}}


			
			// Strike steps, each timed by auxTiempoAtaque: 1 stop, 2 wait 0.2 s, 3 charge forward
			// for 1 s, 4 drift back toward posCentro for 1 s, then -1.
			if(swAtaque>0)
			{
				auxTiempoAtaque-=Time.deltaTime;
				if(swAtaque==1)
				{
					if(auxTiempoAtaque<0){
					swAnimacion=0;
					swAtaque=2;
					auxTiempoAtaque =0.2f;
					directionVector = Vector3.zero;
					}
				}
				// esperar
				if(swAtaque==2)
				{
					if(auxTiempoAtaque<0){
					swAnimacion=3;
					swAtaque=3;
					auxTiempoAtaque =1f;
					// avanzar hacia el player
					directionVector.z = 1;
					directionVector.x = 0;
					// The muroTrans object stays inactive through the charge and the return, and
					// is reactivated only when step 4 ends.
					muroTrans.gameObject.SetActive(false);//muro
					if(audioAtaqueCola!=null)
					{
						audio.clip = audioAtaqueCola;
						// The 0.5 s delay starts the tail sound partway into the charge.
						audio.PlayDelayed(0.5f);
					}
					}
				}
				if(swAtaque==3)
				{
					// Jump input starts 0.1 s into the charge and stays true through step 4, until
					// the strike ends.
					if(auxTiempoAtaque<0.9f){
					_motor.inputJump = true;
					}
					if(auxTiempoAtaque<0){
					swAnimacion=3;
					swAtaque=4;
					auxTiempoAtaque =1;
					directionVector = Vector3.zero; 
					_motor.inputJump = true;
					directionVector.x = 0;
					}
				}
				// volver
				if(swAtaque==4)
				{
					if(auxTiempoAtaque<0){
					swAnimacion=0;
					// -1 keeps the strike test above false and makes EstaAtacando report -1. It
					// lasts until auxTiempoCambio, reset below, expires and the wander branch sets
					// swAtaque back to 0.
					swAtaque=-1;
					auxTiempoCambio = tiempoCambioAnim;
					auxTiempoAtaque=0;
					directionVector = Vector3.zero; 			
					muroTrans.gameObject.SetActive(true);//muro
					_motor.inputJump = false;
					}
					if(swAtaque==4){
					// Closes 2·deltaTime of the remaining gap each frame, an ease-out that slows
					// near posCentro; the guard skips it on the frame the step ends.
					transform.position = Vector3.Lerp(transform.position,posCentro,2 * Time.deltaTime);
					}
				}
				
				_motor.inputMoveDirection = transform.rotation * directionVector;
			}
			else{
			// cambio de animacion
			if(auxTiempoCambio<0)
			{
				// Clears the -1 left by a finished strike before the next movement is chosen.
				swAtaque=0;
				CambioAnimacion();
				auxTiempoCambio = tiempoCambioAnim;
			}
			// Control del radio
			float distTemp = 0;
			// Positive when this frame moved the snake farther from posCentro than last frame; for
			// example, 5.2 now against 5.1 before gives 0.1.
			distTemp = Vector3.Distance(posCentro,transform.position) - Vector3.Distance(posCentro,tempPosActual);
			tempPosActual.x =transform.position.x;
			tempPosActual.y =transform.position.y;
			tempPosActual.z =transform.position.z;
			//dist inicio
			if(Vector3.Distance(posCentro, transform.position)> radioMaximo){
				if(swAnimacion ==1)
				{
					if(distTemp>0)
						swAnimacion = 2;
				}
				else if(swAnimacion == 2)
				{				
					if(distTemp>0)
						swAnimacion = 1;
				}
			}						
			// provocar mov
			if(swAnimacion ==1)
				directionVector.x = 1;
			else if(swAnimacion == 2)
				directionVector.x = -1;
			else
				directionVector = Vector3.zero;
			// dist player
			if(Vector3.Distance(playerTrans.position,transform.position)>distPlayer){
				// While strafing, z pulls toward the player beyond distPlayer and away from them
				// inside it, keeping the path near that distance. At exactly distPlayer, z keeps
				// last frame's value.
				if(swAnimacion ==1 || swAnimacion == 2)
				{				
					directionVector.z = 1;
				}
			}
			
			if(Vector3.Distance(playerTrans.position,transform.position)<distPlayer){
				if(swAnimacion ==1 || swAnimacion == 2)
				{				
					directionVector.z = -1;
				}
			}			
			// Example: x 1 and z 1 give length 1.414, and dividing yields (0.707, 0, 0.707). The
			// length is then capped at 1 and squared to 1, so the diagonal input keeps unit
			// length. The result is stored back, and z carries into the next frame unless
			// overwritten.
			if (directionVector != Vector3.zero) {
				// Get the length of the directon vector and then normalize it
				// Dividing by the length is cheaper than normalizing when we already have the length anyway
				float directionLength = directionVector.magnitude;
				directionVector = directionVector / directionLength;
				
				// Make sure the length is no bigger than 1
				directionLength = Mathf.Min(1, directionLength);
				
				// Make the input vector more sensitive towards the extremes and less sensitive in the middle
				// This makes it easier to control slow speed when using analog sticks
				directionLength = directionLength * directionLength;
				
				// Multiply the normalized direction vector by the modified length
				directionVector = directionVector * directionLength;
			}
			tempImpulso+= Time.deltaTime*4;
			_motor.inputMoveDirection = transform.rotation * directionVector;
			}
			// These blocks run every frame of the autonomous branch, strikes included. They
			// re-issue CrossFade for the clip matching swAnimacion and start its sound only when
			// the AudioSource is idle.
			if(swAnimacion ==0 )
			{
				if(animAlerta!=null)
				{
					_animation[animAlerta.name].speed = velAnimAlerta;
					_animation.CrossFade(animAlerta.name,tiempoAnimTrans);
					_animation[animAlerta.name].wrapMode=WrapMode.Default;	
				
					if(audioCola!=null)
						if(audio.isPlaying==false)
						{
							audio.clip = audioCola;										
							audio.Play();
						}
				}
			}
				
			if(swAnimacion ==1)
			{
				if(animDerecha!=null)
				{
					_animation[animDerecha.name].speed = velAnimDerecha;
					_animation.CrossFade(animDerecha.name,tiempoAnimTrans);
					_animation[animDerecha.name].wrapMode=WrapMode.Default;	
				
					if(audioSiseo!=null)
						if(audio.isPlaying==false)
						{
							audio.clip = audioSiseo;
					
							audio.Play();
						}
				}
			
			}
			if(swAnimacion ==2)
			{
				if(animIzquierda!=null)
				{
					_animation[animIzquierda.name].speed = velAnimIzquierda;
					_animation.CrossFade(animIzquierda.name,tiempoAnimTrans);
					_animation[animIzquierda.name].wrapMode=WrapMode.Default;	
				
					if(audioCola!=null)
						if(audio.isPlaying==false)
						{
							audio.clip = audioCola;
		
							audio.Play();
						}
				}
			
			}
			// Mode 3 is set only by the strike steps; its clip loops until the mode changes.
			if(swAnimacion ==3)
			{
				if(animAtaqueCola!=null)
				{
					_animation[animAtaqueCola.name].speed = velAnimAtaqueCola;
					_animation.CrossFade(animAtaqueCola.name,tiempoAnimTrans);
					_animation[animAtaqueCola.name].wrapMode=WrapMode.Loop;			
				}
				
			}				
			
			
				
			
		}
		
	}
	
	/// <summary>
	/// Starts the challenge only from state 0, but the jump type is stored on every call, so a call
	/// during a jump moves the landing point mid-lerp.
	/// </summary>
	public void AtacarDesafio(bool salto){
		if(ataqueDesafio==0)
		{
			ataqueDesafio = 1;
		}
		tipoSaltoDesafio = salto;		
	}
	
	/// <summary>
	/// Returns the strike step: 0 none, 1 to 4 in progress, -1 finished but not yet cleared.
	/// </summary>
	public int EstaAtacando ()
	{
		return swAtaque;
	}
	/*
	| 	Controla las animaciones en general
	 */
	public void CambioAnimacion ()
	{
		// From idle, the snake starts strafing with probability 1 − factorQuieto, picking a side
		// at even odds. While strafing, one roll stops it with probability 1 − factorMov;
		// otherwise a second roll above factorMantenerMov re-picks a side, possibly the same one.
		// With factorMov 0.5 and factorMantenerMov 0.8: stop 50%, re-pick 10%, keep 40%. Mode 3 is
		// never changed here.
		if(swAnimacion ==0)
		{
			if(Random.value > factorQuieto)
			{
				if(Random.value > 0.5f)
				{ 
					swAnimacion =1;
				}
				else				
				{
					swAnimacion =2;
				}
			}
		}
		else
		{
			if(swAnimacion ==1 || swAnimacion ==2)
			{
				if(Random.value > factorMov)
				{
					//quieto
					swAnimacion =0;
				}
				else if(Random.value > factorMantenerMov)
				{
					if(Random.value > 0.5f)
					{ 
						swAnimacion =1;
					}
					else				
					{
						swAnimacion =2;
					}
				}
			}
		}
	}
	/*
	|	Orienta la serpiente hacia el player
	*/
	public void  MirarPlayer ()
	{
		
		// The up component of forward × (player − snake) is the player's perpendicular distance
		// from the forward line, positive on the right in Unity's axes.
		Vector3 temp = Vector3.Cross(transform.forward, playerTrans.position - transform.position);
		
		estaEnFrente = Vector3.Dot(temp, transform.up);		
		
		// Rounding to tenths makes a dead zone: offsets smaller than 0.05 become 0 and turning
		// stops. For example, 0.04 becomes 0 and 0.26 becomes 0.3.
		estaEnFrente = Mathf.Round(estaEnFrente * 10) / 10;
		if (estaEnFrente < 0)
			seRota = -1;
		else if (estaEnFrente > 0)
			seRota = 1;
		else
			seRota = 0;
		
		// Turns a fixed velRotacion degrees per frame about local y, not scaled by deltaTime.
		transform.Rotate(0,seRota*velRotacion,0); 	
		
		
	}
}
