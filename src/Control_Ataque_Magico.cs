using UnityEngine;

/// <summary>
/// Enemy magic shot: lives tiempoVida seconds, homes once toward the nearest tagged target ahead,
/// then explodes and is destroyed 5 seconds after its life ends.
/// </summary>
public class Control_Ataque_Magico : MonoBehaviour {
	public float tiempoVida=5;
	public ParticleSystem particulaPoder;//La primera particula
	public ParticleSystem particulaFinal;//La explosion al final
	public float tamInicialPoder=1;
	public float tamFinalPoder=1;
	public float tiempoTamanoPoder=1;


	public string tagEnemigo="Enemigo";
	public float distMaxEnemigo=2;
	public float anguloMaxEnemigo=5;// Angulo de cono para 
	
	public AudioSource sonidoEtapa1;
	public AudioSource sonidoEtapa2;
	public AudioSource sonidoEtapa3;
	
	private bool swVerif;
	bool termina;
	float auxTiempoTamano;
	int capaPlayer;
	void Start () {
		if(particulaPoder){
			particulaPoder.Play ();
			sonidoEtapa1.Play();
			particulaPoder.loop = true;
		}
		if(particulaFinal){
			particulaFinal.Stop ();
			particulaFinal.loop =false;
		}
		termina = false;
		auxTiempoTamano = 0;
		
		capaPlayer = LayerMask.NameToLayer("Player");
	}
	//-------------- CONTROL DE CURVAS VIA LAAS COLISIONES -----------------
	void OnCollisionEnter(Collision col){
		// Touching anything not tagged Player ends the flight at once by zeroing the lifetime.
		if(col.gameObject.tag!="Player")
		{
			Debug.Log("Choca");
			tiempoVida =0; // en cero todo termina
		}
	}
	//-------------------- CONTROL DE LA PARTICULAS----------------
	void Update () {
		
		
		
			
		
		
		
		
			
			// termina makes the explosion, sound swap and light boost happen once, even though
			// tiempoVida keeps going further below zero.
			if(tiempoVida<=0 && !termina){// Decisivo, indica que termino su rango de trayectoria y le incorpora efecto final
				if(!rigidbody.isKinematic)
					rigidbody.velocity =Vector3.zero;
				// Disabling the collider and freezing the body keeps the explosion in place and
				// stops further collisions.
				collider.enabled =false;
				rigidbody.isKinematic =true;
				particulaFinal.Play ();
				
				sonidoEtapa2.Stop();
				sonidoEtapa3.Play();
				if(light)
					light.intensity *=5;
				termina = true;
			}
			
			// With a 5x boost fading at 6 per second, a light of intensity 1 goes dark under one
			// second after impact.
			if(tiempoVida<0)// puede utilizarse
				if(light)
					light.intensity -=Time.deltaTime*6;// Exclusivo del Final
			
			if( tiempoVida<-1)
				if(particulaPoder)
					particulaPoder.Stop();
			
			if(tiempoVida <-5){// Termino la vida total del proyectil (lo destruye)
				
				Destroy(gameObject);}
				
			
			// SOUND CONTROL
			
			if(tiempoVida>0)
				if( sonidoEtapa1.isPlaying)// Si es que esta sonando primero
					if( sonidoEtapa1.time > 0.9f)
						if( !sonidoEtapa2.isPlaying)
							sonidoEtapa2.Play();
			
			
			auxTiempoTamano +=Time.deltaTime;// Tiempo para el cambio del tamaño, es casero, pero sirve
			// Clamped so startSize stops at tamFinalPoder; e.g. sizes 1 to 3 over 2 s give 2 at 1
			// s.
			if(auxTiempoTamano>=tiempoTamanoPoder)
				auxTiempoTamano = tiempoTamanoPoder;
			
			if(particulaPoder)
			if(tiempoTamanoPoder > 0)			
				particulaPoder.startSize = tamInicialPoder + (tamFinalPoder - tamInicialPoder) * auxTiempoTamano / tiempoTamanoPoder;
			
			
			tiempoVida -=Time.deltaTime;
		
	}
	//------------ CONTROL DE BUSQUEDA DE ENEMIGO-----------------
	void FixedUpdate(){
		//------------------ CONTROL DE SEGUIMIENTO AUTOMATICO-----------------
		if(tiempoVida>0){
			if(!swVerif)
			{
				// Homing is decided in the first physics step only; later steps keep the chosen
				// heading.
				swVerif = true;//Solo comprueba la presencia una vez
				
				// Busca todos los enemigos de la escena
				GameObject[] enemigos = GameObject.FindGameObjectsWithTag (tagEnemigo);
				
				Transform posEnemigo = null;// Donde se guardara el enemigo mas primero
				float mejorDistancia = Mathf.Infinity;
				foreach(GameObject enemigo in enemigos)
				{
					Vector3 posActual = enemigo.transform.position;
					float distancia = Vector3.Distance(transform.position,posActual);
					
					Vector3 dirToTarget = posActual - transform.position;
					float angle = Vector3.Angle(dirToTarget,transform.forward);
					// A target closer to the point behind than one unit ahead lies behind, and
					// adding 360 puts it past any cone limit.
					if( Vector3.Distance(posActual,transform.position+transform.forward) > Vector3.Distance(posActual,transform.position) )// Considera la vision en cono
					angle += 360;// En caso de que se a detras el angulo se aumenta en ciclo completo
					
					
					if( distancia < distMaxEnemigo)// Si es que esta lo suficientemente cerca del enemigo
					if( distancia < mejorDistancia)// Si es que es mas cerca que otro enemigo
					if( angle < anguloMaxEnemigo){
						// --------- CONTROL DE linea entre  Player y enemigo -------------- (RayCast){{{
						// The ray runs from the shot to the target and leaves out the Player layer and the
						// target's own; a target with something in between is not taken.
							
							if(!Physics.Raycast(transform.position,dirToTarget,distancia,~(1 << capaPlayer | 1 << enemigo.layer))){// No considera esta linea al omitir by capaPlayer
								posEnemigo = enemigo.transform;
								mejorDistancia = distancia;
							}
							
						// -------------------}}}
						
					}
				}
				
				//------------ CONTROL DE APUNTAR AL ENEMIGO -----------------
				if(posEnemigo){// Si es que encuentra algun enemigo
						// Keeps the current speed and only turns the velocity toward the target,
						// aiming slightly above its pivot.
						float mag =Vector3.Magnitude(rigidbody.velocity);// Obtiene razon de distancia
						transform.LookAt(posEnemigo.position + posEnemigo.up*0.3f);// Como sigue curvo, siempre mantiene la velocidad (y le suma una curvatura)
						rigidbody.velocity = transform.forward * mag;
						
				}
			}
		}
	}
}
