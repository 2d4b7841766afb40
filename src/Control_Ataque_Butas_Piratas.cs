using UnityEngine;

/// <summary>
/// Drives two fighters toward target, then runs a turn-based duel between them; fighter 1 uses the
/// *1 fields and fighter 2 the *2 fields.
/// </summary>
public class Control_Ataque_Butas_Piratas : MonoBehaviour {
	public bool peleaActiva;
	public Transform target;
	
	public Transform transforms1;
	public NavMeshAgent agente1;
	public Animator animController1;
	
	public Transform transforms2;
	public NavMeshAgent agente2;
	public Animator animController2;
	
	public float velAgentCorrer1 = 2;
	public float velAgentCorrer2 = 2;
	public float velAgentCaminar1 = 1;
	public float velAgentCaminar2 = 1;
	
	public float velAnimacionRun1 = 1;
	public float velAnimacionRun2 = 1;
	public float velAnimacionWalk1 = 1;
	public float velAnimacionWalk2 = 1;
	
	public int ataque = 100;
	public float velocidadGolpe;
	public float[] RangoGolpe;//Rango de valores aleatorios para dar golpe// Rango = Segundos promedio de cada ataque
	public float dano;
	public float velocidadDano = 3;
	
	public float distanciaCorrer = 6;
	public float distanciaCaminar = 3;
	public float distanciaPelea = 2;
	
	bool turno = true;
	bool encuentro;
	bool golpe;
	
	public bool retrocederAvanzar;
	public bool girar;
	
	public bool perseguir;
	bool startRelojPerseguir;//Inicializa el reloj
	public int porcentajeProbabilidad = 95;// (fraccion que indica la cantidad de veces que el enemigo conseguira dar un nuevo golpe)
	public int lapsoPerseguir;
	public int retardoPerseguir = 2;// Se decrementa l velocidad de los agentes
	Vector3 posicionEscape;
	bool perseguir_una;//Perseguir sola una vez, y no varias
	int actorPerseguir = 1;//Alterna para escapar entre personajes 1 y 2
	int coordePerse = 3;//Coordenada lateral para escapar lateralmente, cada vez que escapa invierte una cantidad dicho desplazamiento
	
	
	
	bool startRelojEspera;//Iniciliza el reloj
	public int relojEspera;//Segundos de espera
	public int retardoReloj = 4;
	
	
	public bool mensaje;
	Vector3 targetActual;
	void Start () {
		// RangoGolpe must hold at least two entries, or Start throws; the duel step uses the same
		// range.
		velocidadGolpe = Random.Range(RangoGolpe[0],RangoGolpe[1]);
		// Both fighters head for this copy of the target's position, not the live one, until an
		// escape picks a new point.
		targetActual = target.position;
	}
	
	/// <summary>
	/// Zeroing a quaternion component without renormalizing leaves a non-unit rotation; paired with
	/// AnularZ it strips pitch and roll after LookAt.
	/// </summary>
	static Quaternion AnularX(Quaternion rotacion){
		rotacion.x = 0;
		return rotacion;
	}
	
	static Quaternion AnularZ(Quaternion rotacion){
		rotacion.z = 0;
		return rotacion;
	}
	
	void Update () {
		
		if(peleaActiva){//Interactiva
			if(mensaje==true)
			print("Distancia "+target.name+" : "+Vector3.Distance(transforms1.position,transforms2.position));
			// Each animator bool is cleared once its state is actually playing, so every trigger
			// fires one clip instead of looping.
			if( !animController1.IsInTransition(0) )
			if( animController1.GetCurrentAnimatorStateInfo(0).IsName("Dano") )
			animController1.SetBool("Dano",false);
			
			if( !animController1.IsInTransition(0) )
			if( animController1.GetCurrentAnimatorStateInfo(0).IsName("Defiende") )
			animController1.SetBool("Defiende",false);
			
			if( !animController1.IsInTransition(0) )
			if( animController1.GetCurrentAnimatorStateInfo(0).IsName("Golpe") )
			animController1.SetBool("Golpe",false);
			
			if( !animController2.IsInTransition(0) )
			if( animController2.GetCurrentAnimatorStateInfo(0).IsName("Dano") )
			animController2.SetBool("Dano",false);
			
			if( !animController2.IsInTransition(0) )
			if( animController2.GetCurrentAnimatorStateInfo(0).IsName("Defiende") )
			animController2.SetBool("Defiende",false);
			
			if( !animController2.IsInTransition(0) )
			if( animController2.GetCurrentAnimatorStateInfo(0).IsName("Golpe") )
			animController2.SetBool("Golpe",false);
			

			
			// Approach phase: Correr sets encuentro once the pair is closer than distanciaPelea,
			// which switches to the duel block below.
			if(encuentro==false && perseguir_una == false){
				Correr(1);
				Correr(2);
			}
			
			if(encuentro==true && perseguir_una == false){// Pelean y observan
				
				// Nudges both back a little each frame so they do not overlap while facing each
				// other.
				if( Vector3.Distance(transforms1.position,transforms2.position)<=distanciaPelea){
					transforms1.Translate(Vector3.back*0.01f);
					transforms2.Translate(Vector3.back*0.01f);
				}
				
				transforms1.LookAt(transforms2.position);
				transforms2.LookAt(transforms1.position);
				
				transforms1.rotation = AnularX(transforms1.rotation);
				transforms1.rotation = AnularZ(transforms1.rotation);
				transforms2.rotation = AnularX(transforms2.rotation);
				transforms2.rotation = AnularZ(transforms2.rotation);
				
				// ataque climbs by velocidadGolpe each frame; with RangoGolpe 2 to 4 it passes 95
				// after roughly 24 to 48 frames, so the hit rate depends on frame rate.
				if(golpe == false){
					if(ataque >= 95){// El golpe es a la defensa del otro
						if(turno ==true){
							animController1.SetBool("Golpe",true);
							animController1.speed = 1;
						}
						if(turno == false){
							animController2.SetBool("Golpe",true);
							animController2.speed = 1;
						}
						dano = 0;
						velocidadGolpe = Random.Range(RangoGolpe[0],RangoGolpe[1]);
						
						golpe = true;
					}
					
					// The reset runs before the add, so a value of 96 or more restarts from
					// velocidadGolpe rather than from zero.
					if(ataque >= 96)ataque = 0;
					ataque = (int)(ataque + velocidadGolpe);
				}
				
				if(golpe == true){// Se calcula los efectos al daño que hizo el ataque
					// Range(0,50) with ints gives 0 to 49, so the split at 25 is an even chance of
					// taking damage or blocking.
					int aleatorio = Random.Range(0,50);//50% de posibilidad de que dano sea aplicado
					
					if(turno ==true){
						// dano builds at 10 * velocidadDano per second; with velocidadDano 3 it
						// reaches 95 after about 3.2 seconds, then the turn passes to the other
						// fighter.
						if(dano >= 95){
							if(aleatorio < 25){
								animController2.SetBool("Dano",true);// Le dan el ataque
								animController2.speed = 1;
							}
							if(aleatorio >= 25){
								animController2.SetBool("Defiende",true);// El otro se defiende
								animController2.speed = 2;
							}
							
							turno = false;
							ataque = 0;
							dano = 0;
							golpe = false;
						}
						if(dano >= 100)
							dano=0;
						
						dano += Time.deltaTime*10 * velocidadDano;// Velocidad de dano, para que no sea de solo 10 ladillos
					}
					
					else{
						if(dano >= 95){
							if(aleatorio < 25){
								animController1.SetBool("Dano",true);
								animController1.speed = 1;
							}
							if(aleatorio >= 25){
								animController1.SetBool("Defiende",true);
								animController1.speed = 2;
							}
							
							turno = true;
							ataque = 0;
							dano = 0;
							golpe = false;
						}
						if(dano >= 100)
							dano=0;
						
						dano += Time.deltaTime*10 * velocidadDano;// Velocidad de dano, para que no sea de solo 10 ladillos
					}
				}
				// ------------ CONTROL DE MOVIMIENTOS LATERALES/LIBERTAD DE MOVIMIENTOS ------------
				
				if(retrocederAvanzar==true){// Se enfrentan y luego retroceden (movimiento de tiburon tigre)
					
					transforms1.LookAt(transforms2.position);
					transforms2.LookAt(transforms1.position);
					
					transforms1.rotation = AnularX(transforms1.rotation);
					transforms1.rotation = AnularZ(transforms1.rotation);
					transforms2.rotation = AnularX(transforms2.rotation);
					transforms2.rotation = AnularZ(transforms2.rotation);
					
					if(animController1.GetCurrentAnimatorStateInfo(0).IsName("Golpe"))
					transforms1.Translate(Vector3.forward*(Time.deltaTime/4));
					
					if(animController2.GetCurrentAnimatorStateInfo(0).IsName("Dano"))
					transforms2.Translate(Vector3.back*(Time.deltaTime/4));
					
					if(animController2.GetCurrentAnimatorStateInfo(0).IsName("Defiende"))
					transforms2.Translate(Vector3.back*(Time.deltaTime/4));
					
					
					if(animController2.GetCurrentAnimatorStateInfo(0).IsName("Golpe"))
					transforms2.Translate(Vector3.forward*(Time.deltaTime/4));
					
					if(animController1.GetCurrentAnimatorStateInfo(0).IsName("Dano"))
					transforms1.Translate(Vector3.back*(Time.deltaTime/4));
					
					if(animController1.GetCurrentAnimatorStateInfo(0).IsName("Defiende"))
					transforms1.Translate(Vector3.back*(Time.deltaTime/4));
					
				
					
					
				}
				if(girar==true){// Dan vueltas mientras se enfrentan (bailando mientras pelean)
					
					transforms1.LookAt(transforms2.position);
					transforms2.LookAt(transforms1.position);
					
					transforms1.rotation = AnularX(transforms1.rotation);
					transforms1.rotation = AnularZ(transforms1.rotation);
					transforms2.rotation = AnularX(transforms2.rotation);
					transforms2.rotation = AnularZ(transforms2.rotation);
					
					
					if(animController1.GetCurrentAnimatorStateInfo(0).IsName("Descanso"))
					transforms1.Translate(Vector3.left*(Time.deltaTime/20));
					
					if(animController2.GetCurrentAnimatorStateInfo(0).IsName("Descanso"))
					transforms2.Translate(Vector3.left*(Time.deltaTime/20));
					
				}
				
				//-------------- [Control] Perseguidores ---------------------
				float random;//Aleatoriedad (Posibilidad)
				
				// && binds tighter than ||, so either fighter in transition while in Dano
				// qualifies.
				if(perseguir==true)// Si es que estan activados los perseguidores ademas de estar peleando
				if(animController1.IsInTransition(0) && animController1.GetCurrentAnimatorStateInfo(0).IsName("Dano")==true || animController2.IsInTransition(0) && animController2.GetCurrentAnimatorStateInfo(0).IsName("Dano")==true){
					
					// Integer Range(1,100) yields 1 to 99, so with porcentajeProbabilidad 95 about
					// 4 in 99 checks end the duel.
					random = Random.Range(1,100);
					Debug.Log("Random % : "+random);
					
					if(random<=(porcentajeProbabilidad)==false){// Solo si se supera el porcentaje dejan de pelear
						animController1.SetBool("Golpe",false);
						animController2.SetBool("Golpe",false);
					
						animController1.SetBool("Dano",false);
						animController2.SetBool("Dano",false);
					
						animController1.SetBool("Defiende",false);
						animController2.SetBool("Defiende",false);
					
						startRelojEspera = true;
						encuentro = false;
						golpe = false;
						ataque = 0;
						// Setting encuentro false sends both back to the approach phase toward a
						// point offset diagonally by coordePerse; flipping the sign alternates the
						// side each time. startRelojEspera keeps them from meeting again until one
						// reaches that point.
						targetActual = new Vector3(target.position.x - coordePerse,target.position.y,target.position.z - coordePerse);
						agente1.destination = targetActual;
						agente2.destination = targetActual;
						coordePerse *= -1;
						
						encuentro = false;
						perseguir_una = false;
					}
					
					
				}
			}
		}
	}
	
	
	/// <summary>
	/// Escape run: only fighter 1 gets the lateral offset; the other goes straight to target.
	/// actorPerseguir is never changed here, so the first branch is the one taken unless it is set
	/// elsewhere.
	/// </summary>
	public void Correr2(){// Para escape
			float aleatorio = Random.Range(1,10);
		if(actorPerseguir == 1){
			posicionEscape = ( target.position );
			targetActual = new Vector3(posicionEscape.x - coordePerse,posicionEscape.y,posicionEscape.z - coordePerse);
			agente1.destination = targetActual;
			animController1.speed = 0.8f;
			Correr(1);
			transforms1.LookAt(targetActual);
			transforms1.rotation = AnularX(transforms1.rotation);transforms1.rotation = AnularZ(transforms1.rotation);
		}
		else{
			
			posicionEscape = ( target.position );
			targetActual = new Vector3(posicionEscape.x,posicionEscape.y,posicionEscape.z);
			agente2.destination = targetActual;
			animController2.speed = 0.8f;
			Correr(2);
			transforms2.LookAt(targetActual);
			transforms2.rotation = AnularX(transforms2.rotation);transforms2.rotation = AnularZ(transforms2.rotation);
		}
		
		coordePerse *= -1;// siempre va invirtiendo el lado de escape (oscilador del vector direccionado)
	}
	public void Correr(int actor){
		float distancia;// es valido siempre :S!!
		
		if(actor == 1){
			
			transforms1.LookAt(targetActual);// LookAr
			transforms1.rotation = AnularX(transforms1.rotation);
			transforms1.rotation = AnularZ(transforms1.rotation);
			
			distancia = Vector3.Distance(transforms1.position,targetActual);
			
			// Between 1 and distanciaCaminar none of the bands below apply, so the agent keeps its
			// last destination and speed.
			if(distancia >= distanciaCorrer){// Si es mayor de distancia debe correr hacia target
					agente1.destination = targetActual;
					agente1.speed = velAgentCorrer1;
					animController1.SetBool("Run",true);
					animController1.speed = velAnimacionRun1;
			}
			if(distancia < distanciaCorrer && distancia >= distanciaCaminar){// En esta zona camina (distancias largas)
				animController1.SetBool("Run",false);
				agente1.speed = velAgentCaminar1;
				animController1.speed = velAnimacionWalk1;
				Caminar(1);
			}
			if(distancia <= 1){// Si es menor de distancia debe de detenerse
				agente1.Stop();
				animController1.SetBool("Run",false);
				animController1.SetBool("Walk",false);
				startRelojEspera = false;
			}
			
			
			
			
			// Si es que ya esta cerca del otro se pone bkn
			distancia = Vector3.Distance(transforms1.position,transforms2.position);
			
			// Reaching fighting range from either side starts the duel for both, since encuentro
			// is shared; after an escape, only once a fighter has reached the new point.
			if(distancia < distanciaPelea && !startRelojEspera){
				animController1.SetBool("Run",false);
				animController1.SetBool("Walk",false);
				agente1.Stop();
				transforms1.LookAt(transforms2.position);
				transforms1.rotation = AnularX(transforms1.rotation);
				transforms1.rotation = AnularZ(transforms1.rotation);
				
				encuentro = true;
				
			}
		
		}
		
		if(actor == 2){
			
			transforms2.LookAt(targetActual);// LookAr
			transforms2.rotation = AnularX(transforms2.rotation);
			transforms2.rotation = AnularZ(transforms2.rotation);
			
			
			distancia = Vector3.Distance(transforms2.position,targetActual);
			
			if(distancia >= distanciaCorrer){
				agente2.destination = targetActual;
				agente2.speed = velAgentCorrer2;
				animController2.SetBool("Run",true);
				animController2.speed = velAnimacionRun2;
			}
			if(distancia < distanciaCorrer && distancia >= distanciaCaminar){
				agente2.speed = velAgentCaminar2;
				animController2.SetBool("Run",false);
				animController2.speed = velAnimacionWalk2;
				Caminar(2);
			}
			if(distancia <= 1){
				agente2.Stop();
				animController2.SetBool("Run",false);
				animController2.SetBool("Walk",false);
				startRelojEspera = false;
			}
			
			
			
			
			// Si es que ya esta cerca del otro se pone bkn
			distancia = Vector3.Distance(transforms1.position,transforms2.position);
			
			if(distancia < distanciaPelea && !startRelojEspera){
				agente2.Stop();
				animController2.SetBool("Run",false);
				animController2.SetBool("Walk",false);
				transforms2.LookAt(transforms1.position);
				transforms2.rotation = AnularX(transforms2.rotation);
				transforms2.rotation = AnularZ(transforms2.rotation);
				
				encuentro = true;
				
			}
		}
		
	}
	public void Caminar(int actor){
		if(actor == 1){
			animController1.SetBool("Walk",true);
			transforms1.LookAt(transforms2.position);
			transforms1.rotation = AnularX(transforms1.rotation);
			transforms1.rotation = AnularZ(transforms1.rotation);
		}
		if(actor ==2 ){	
		animController2.SetBool("Walk",true);
			transforms2.LookAt(transforms1.position);
			transforms2.rotation = AnularX(transforms2.rotation);
			transforms2.rotation = AnularZ(transforms2.rotation);
		}
	}
	
	
	/// <summary>
	/// Forces a hit animation for one fighter (1 or 2) outside the duel timing; any other number
	/// does nothing.
	/// </summary>
	public void Golpe_enemigo(int actor){// Golpe forzado
		if(actor == 1){
			animController1.SetBool("Golpe",true);
		}
		if(actor ==2 ){	
		animController2.SetBool("Golpe",true);
		}
	}
	
	public void Recive_dano(int actor){
		if(actor == 1){
			animController1.SetBool("Dano",true);
		}
		if(actor ==2 ){	
			animController2.SetBool("Dano",true);
		}
	
	}
}
