using UnityEngine;



/// <summary>
/// Player magic shot; same lifecycle as the enemy shot, aimed at objects tagged tagEnemigo.
/// </summary>
public class Control_Ataque_Player : MonoBehaviour {
	public float tiempoVida=5;
	public ParticleSystem particulaPoder;//La primera particula
	public ParticleSystem particulaFinal;//La explosion al final
	public float tamInicialPoder=1;
	public float tamFinalPoder=1;
	public float tiempoTamanoPoder=1;


	
	public string tagEnemigo="Player";
	public float distMaxEnemigo=2;
	public float anguloMaxEnemigo=5; // Verifica que este enemigo este en un angulo respecto a donde dispara
	public int VelSeguimiento;
	
	public AudioSource sonidoEtapa1;
	public AudioSource sonidoEtapa2;
	public AudioSource sonidoEtapa3;
	
	private bool swVerif;
	bool termina;
	float auxTiempoTamano;
	int capaEnemigo;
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
		
		capaEnemigo = LayerMask.NameToLayer("Enemigo");
	}
	//-------------- CONTROL DE CURVAS VIA LAAS COLISIONES -----------------
	void OnCollisionEnter(Collision col){
		// Any contact except an object tagged Enemigo ends the flight.
		if(col.gameObject.tag!="Enemigo")
			tiempoVida =0; // en cero todo termina
	}
	//-------------------- CONTROL DE LA PARTICULAS----------------
	void Update () {
		
		
		
			
		
		
		
		
			
			if(tiempoVida<=0 && !termina){// Decisivo, indica que termino su rango de trayectoria y le incorpora efecto final
				if(!rigidbody.isKinematic)
					rigidbody.velocity =Vector3.zero;
				collider.enabled =false;
				rigidbody.isKinematic =true;
				particulaFinal.Play ();
				
				sonidoEtapa2.Stop();
				sonidoEtapa3.Play();
				if(light)
					light.intensity *=5;
				termina = true;
			}
			
			if(tiempoVida<0)// puede utilizarse
				if(light)
					light.intensity -=Time.deltaTime*6;// Exclusivo del Final
			
			if( tiempoVida<-1)
				if(particulaPoder)
					particulaPoder.Stop();
			
			// Destroyed 5 seconds after the lifetime reaches zero, leaving time for the explosion
			// and fade.
			if(tiempoVida <-5)// Termino la vida total del proyectil (lo destruye)
				Destroy(gameObject);

				
			// SOUND CONTROL
			
			if(tiempoVida>0)
				if( sonidoEtapa1.isPlaying)// Si es que esta sonando primero
					if( sonidoEtapa1.time > 0.9f)
						if( !sonidoEtapa2.isPlaying)
							sonidoEtapa2.Play();
			
			
			auxTiempoTamano +=Time.deltaTime;// Tiempo para el cambio del tamaño, es casero, pero sirve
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
				swVerif = true;//Solo comprueba la presencia una vez
				// Busca todos los enemigos de la escena
				GameObject[] enemigos = GameObject.FindGameObjectsWithTag (tagEnemigo);
				
				Transform posEnemigo = null;// Donde se guardara el enemigo mas primero
				float mejorDistancia = Mathf.Infinity;
				foreach(GameObject enemigo in enemigos)
				{
					Vector3 posActual = enemigo.transform.position;// En la posicion que estaba
					float distancia = Vector3.Distance(transform.position,posActual);
					
					Vector3 dirToTarget = posActual - transform.position;// En linea y en vez de direccion uso un posible direccion //Solucion ... Direccion dinamica
					float angle = Vector3.Angle(dirToTarget,transform.forward);
					if( Vector3.Distance(posActual,transform.position+transform.forward) > Vector3.Distance(posActual,transform.position) )// Considera la vision en cono
					angle += 360;

					if( distancia < distMaxEnemigo)// Si es que esta lo suficientemente cerca del enemigo
					if( distancia < mejorDistancia)// Si es que es mas cerca que otro enemigo
					if( angle < anguloMaxEnemigo){
						
						
						// --------- CONTROL de linea entre  Player y enemigo -------------- (RayCast){{{
						// The ray runs from the shot to the target and leaves out the Enemigo layer and the
						// target's own; a target with something in between is not taken.
							
						
							if(!Physics.Raycast(transform.position,dirToTarget,distancia,~(1 << capaEnemigo | 1 << enemigo.layer))){// No considera esta linea al omitir by capaEnemigo
								posEnemigo = enemigo.transform;
								mejorDistancia = distancia;
							}
							
						// -------------------}}}
						
						
					}
				}
				
				
				//------------ CONTROL DE APUNTAR AL ENEMIGO -----------------
				
				if(posEnemigo){// Si es que encuentra algun enemigo
						// VelSeguimiento scales the speed kept after turning; at its default 0 the
						// shot stops when it homes.
						float mag =Vector3.Magnitude(rigidbody.velocity*VelSeguimiento);// Obtiene razon de distancia
						transform.LookAt(posEnemigo.position + posEnemigo.up*0.3f);// Como sigue curvo, siempre mantiene la velocidad (y le suma una curvatura)
						rigidbody.velocity = transform.forward * mag;
				}
			}
		}
	}
}
