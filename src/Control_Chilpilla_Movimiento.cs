using UnityEngine;

[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(Control_Chilpilla_Salto_Magico))]
[RequireComponent(typeof(Control_Chilpilla_Estado))]
[System.Serializable]
public class Control_Chilpilla_Movimiento : MonoBehaviour {
	Control_Chilpilla_Estado estadoChilpilla;
	public Transform miCamara;
	public float suavidadGiro = 0.1f;
	public float jumpSpeed = 500;
	public float airControl = 0.5f;
	public float factorJump = 1;
	public float deltaCentroPersonajeY;
	public Transform objetoAtaqueB;
	public float poderAtaqueB = 10;
	public float varAlturaAtaqueB = -20;
	public Transform objetoAtaque1;
	public float poderAtaque1= 20;
	public float varAlturaAtaque1 =0;
	public Transform huesoAtaque2;
	public float tiempoLanzaAtaque2 = 0;
	public Transform objetoAtaque2;
	public float poderAtaque2 = 20;
	public float varAlturaAtaque2 = 0;
	public float esperaAtaque2 = 1;
	public bool bloqueoAtaque = false;
	public bool bloqueoMovimiento = false;
	public ParticleSystem objetoDefensa;
	public int poderOcupado1=2;
	public int poderOcupado2=4;
	public int poderOcupadoDefensa=1;
	public float  tiempoPoderDefensa = 0.5f;
	public float exitTimeJumping = 10;
	public AudioSource audioSalto1;
	public AudioSource audioDamage;
	public bool SwDefensa;
	Animator animador;
	CapsuleCollider colsionador;
	float angulo = 0;
	int capaPlayer;
	int tipoJump = 0;
	float auxJumpSpeed;
	int etapaSaltoCorriendo;
	float damageActual;
	bool golpeado = false;
	float estadoAtaqueB=0;
	float estadoAtaque1 =0;
	Transform objClonAtaque2;
	float estadoAtaque2 =0;
	bool ataqueB=false;
	bool ataque1=false;
	bool ataque2=false;
	float duracionAtaque=0;
	float v,h;
	bool movimiento=false;
	bool defensa=false;
	bool estadoForzar = false;
	Vector3 ultimaVelocidad = Vector3.zero;
	Control_Camara_Basico controlCamaraBasico;
	Control_Chilpilla_Salto_Magico controlSaltoMagico;
	Vector3 vectorColision = Vector3.zero;
	bool estadoColisionAire = false;
	float velY;
	float auxTiempoSalto;
	float timeJumping;
	AnimatorStateInfo estadoAnimacion;
	AnimatorStateInfo estadoAnimacionCapa2;
	int descansoEstado = Animator.StringToHash("CapaBase.Descanso");
	int saltoDescansoEstado = Animator.StringToHash("CapaBase.Salto_descanso");
	int corriendoEstado = Animator.StringToHash("CapaBase.Corriendo");
	int saltoCorriendoEstado = Animator.StringToHash("CapaBase.Salto_corriendo");
	int saltoCayendoEstado = Animator.StringToHash("CapaBase.Salto_Cayendo");
	int defensaEstado = Animator.StringToHash("CapaBase.Defensa");
	int golpeadoEstado = Animator.StringToHash("CapaBase.Golpeado");
	int muertoEstado = Animator.StringToHash("CapaBase.Muerte");
	int ataqueBEstado = Animator.StringToHash("Capa2.Ataque_Basico");
	int ataque1Estado = Animator.StringToHash("Capa2.Ataque_1");
	int ataque2Estado = Animator.StringToHash("Capa2.Ataque_2");
	Transform tempPoderActual;
	float auxTiempoDefensa;
	public float tiempoAtaqueBasicoRetraso =0;
	public bool swRetrasoBasico = false;


	// Use this for initialization
	public void Start () {
		//Asigna referencias
		estadoChilpilla = transform.GetComponent<Control_Chilpilla_Estado>();
		controlSaltoMagico =transform.GetComponent<Control_Chilpilla_Salto_Magico>();
		animador = transform.GetComponent<Animator>();
		colsionador = transform.GetComponent<CapsuleCollider>();
		controlCamaraBasico = miCamara.GetComponent<Control_Camara_Basico>();
		//Asigna valores temporales/ auxiliares
		angulo=0;
		capaPlayer = LayerMask.NameToLayer("Player");
		tipoJump=0;
		golpeado = false;
		estadoAtaque1=0;
		estadoAtaque2=0;
		estadoAtaqueB=0;
		tiempoAtaqueBasicoRetraso=0;
		ataqueB=false;
		ataque1=false;
		ataque2=false;
		duracionAtaque=0;
		vectorColision = Vector3.zero;
	}
	/// <summary>
	/// Realiza la acción de saltar con el personaje
	/// </summary>
	public void Salto(){
		//Los siguientes condicionales, revisan si esta tocando piso, y no esta activa la barra de Dialogo
		//El tipoSalto==0, significa que es normal
		//El tipoSalto==1, significa que esta saltando dentro de la animacion del correr
		//cambia el estado del salto de corriendo
		if(Input.GetButtonDown("Jump") && (estadoChilpilla.isGrounded && !Control_Dialogo_Personaje.estadoProximoDialogo)){
			if(estadoAnimacion.nameHash == descansoEstado && auxTiempoSalto <=0)
			{
				estadoChilpilla.jumping=true;
				animador.SetBool("Salto",true);
				animador.SetBool("Piso",true);
				tipoJump=0;
				auxJumpSpeed = jumpSpeed;
				audioSalto1.PlayDelayed(0.2f);
			}
			else if(estadoAnimacion.nameHash == corriendoEstado && auxTiempoSalto <=0)
			{
				estadoChilpilla.jumping=true;
				animador.SetBool("Salto",true);
				animador.SetBool("Piso",false);
				tipoJump=1;
				auxJumpSpeed = jumpSpeed;
				animador.applyRootMotion=false;
				// This half second keeps the raycast from setting the grounded flag again and
				// keeps root motion off until the character has left the floor.
				auxTiempoSalto=0.5f;
				audioSalto1.Play();
				// Returning here leaves out the rest of this frame. The impulse is applied on the
				// next call, once the jump flags are set.
				return;
			}
		}
		//Para salto que se da dentro de la animacion del correr
		if(estadoChilpilla.jumping == true && tipoJump ==1 && auxJumpSpeed == jumpSpeed)
		{
			Debug.Log( Time.realtimeSinceStartup + "Saca ROOT Motion 1");
			// The impulse points up by jumpSpeed and forward by a quarter of it. With 500 that is
			// 500 up and 125 forward.
			rigidbody.AddForce(transform.forward * jumpSpeed/4 +  transform.up * jumpSpeed, ForceMode.Impulse);
			Debug.Log( Time.realtimeSinceStartup + "Aplica fuerza salto");
			// Lowering auxJumpSpeed makes it differ from jumpSpeed, so the block above runs for
			// one frame only and the impulse is applied once.
			auxJumpSpeed-= factorJump * Time.deltaTime;
		}else
		{
			//Para salto desde la animacion del descanso
			if(animador.IsInTransition(0) == false)
			{
				if(estadoAnimacion.nameHash == saltoDescansoEstado && auxTiempoSalto <=0)
				{
					animador.SetBool("Salto",false);
					estadoChilpilla.jumping = false;
				}
			}
			//Cae al piso
			if(estadoChilpilla.jumping == false && estadoChilpilla.inAir == true)
			{
				animador.SetBool("Cayendo",true);
				animador.SetBool("Piso",false);
				//ajusta las velocidades en el eje Z y X
				Vector3 vZVector = rigidbody.velocity;
				vZVector.z = ultimaVelocidad.z;
				rigidbody.velocity = vZVector;
				Vector3 vXVector = rigidbody.velocity;
				vXVector.x = ultimaVelocidad.x;
				rigidbody.velocity = vXVector;
			//Esta en aire
			}else if(estadoChilpilla.jumping == true || estadoChilpilla.inAir==true)
			{
				//Control en el aire
				if(estadoChilpilla.isGrounded == false && auxTiempoSalto <=0)
				{
					animador.SetBool("Cayendo",true);
					animador.SetBool("Piso",false);
						// Adds a small push in the facing direction each step, scaled by
						// deltaTime, as a light form of air control.
						Vector3 vZVector2 = rigidbody.velocity;
						vZVector2.z = rigidbody.velocity.z + transform.forward.z * Time.deltaTime;
						rigidbody.velocity = vZVector2;
						Vector3 vXVector2 = rigidbody.velocity;
						vXVector2.x = rigidbody.velocity.x + transform.forward.x * Time.deltaTime;
						rigidbody.velocity = vXVector2;
				}
			}
			//Si esta tocando piso, y estado animacion es igual a salto cayendo, restaura la velocidad
			if(estadoChilpilla.isGrounded == true && estadoAnimacion.nameHash == saltoCayendoEstado)
			{
				// The speed at landing is stored here and used again the next time the character
				// falls.
				ultimaVelocidad = rigidbody.velocity;
				animador.SetBool("Cayendo",false);
				animador.SetBool("Salto",false);
				animador.SetBool("Piso",true);
				animador.applyRootMotion=true;
			}
		}
	}
	//Todo lo relacionado con el movimiento
	public void Movimiento(){
			v = Input.GetAxisRaw("Vertical");
			h = Input.GetAxisRaw("Horizontal");
			movimiento = false;
			//Revisa si se puede mover
			if(v<-0.1f || v>0.1f || h<-0.1f || h>0.1f)
			{
				movimiento = true;
			}
			if(estadoChilpilla.isGrounded)
				animador.SetFloat("Velocidad",Mathf.Abs(v)+Mathf.Abs(h));

			//Adelante
			if(movimiento == true && estadoChilpilla.isGrounded == true)
			{
				if(v>0.1f)
				{
					if(h>0.1f)
					{
						// Each diagonal or axis has its own fixed target angle in degrees.
						// LerpAngle takes the shorter way around, for example from 170 to -135.
						angulo = Mathf.LerpAngle (angulo, 45, suavidadGiro*Time.deltaTime);
					}else if(h<-0.1f)
					{
						angulo = Mathf.LerpAngle (angulo, -45, suavidadGiro*Time.deltaTime);
					}else
					{
						angulo = Mathf.LerpAngle (angulo, 0, suavidadGiro*Time.deltaTime);
					}
				}
				//atras
				else if(v<-0.1f)
				{
					if(h>0.1f)
					{
						angulo = Mathf.LerpAngle (angulo, 135, suavidadGiro*Time.deltaTime);
					}else if(h<-0.1f)
					{
						angulo = Mathf.LerpAngle (angulo, -135, suavidadGiro*Time.deltaTime);
					}else
					{
						angulo = Mathf.LerpAngle (angulo, 180, suavidadGiro*Time.deltaTime);
					}
				}
				//centro
				else{
					if(h>0.1f)
					{
						angulo = Mathf.LerpAngle (angulo, 90, suavidadGiro*Time.deltaTime);
					}else if(h<-0.1f)
					{
						angulo = Mathf.LerpAngle (angulo, -90, suavidadGiro*Time.deltaTime);
					}
				}
			}//fin adelante

			//El movimiento depende de la camara
			if(movimiento == true && estadoChilpilla.isGrounded==true)
			{
				// The heading is the camera yaw plus the angle from the input, so pushing forward
				// always moves away from the camera.
				Vector3 tempVectorRotacion = transform.eulerAngles;
				tempVectorRotacion.y= miCamara.eulerAngles.y + angulo;
				transform.eulerAngles = tempVectorRotacion;
			}else if(estadoChilpilla.isGrounded==true)
			{//Para que gire el personaje junto con la camara
				// While idle the offset from the camera is recalculated, so the next move starts
				// from the current facing with no sudden turn.
				angulo = transform.eulerAngles.y - miCamara.eulerAngles.y;
			}


			// Root motion, turned off for the running jump, is turned back on only after landing
			// once the jump timer has run out.
			if(animador.applyRootMotion==false && estadoChilpilla.isGrounded==true && auxTiempoSalto<=0)
			{
				animador.applyRootMotion=true;
			}
	}
	//Funcion para los collisiones enter en el personaje
	public void OnCollisionEnter(Collision col){
		if(col.gameObject.tag == "Damage"){			
			Configuracion_Damage tc = col.gameObject.GetComponent<Configuracion_Damage>();
			// Damage objects that lack the settings component deal 1 damage.
			if(tc) damageActual = tc.valorDamage; else damageActual =1;

			// While the guard is active the hit is never recorded, so it does no damage even after
			// the guard ends.
			if(!SwDefensa)golpeado=true;
		}
		//para el salto magico
		if(controlSaltoMagico.etapaSaltoMagico == 2)
			controlSaltoMagico.etapaSaltoMagico = 3;
	}
	//Recibe la colision en el transcurso del tiempo.
	public void OnCollisionStay(Collision collisionInfo){
		if(estadoChilpilla.inAir == true || estadoChilpilla.jumping == true)
		{
			if(auxTiempoSalto <= 0)
			{
				Vector3 normal=Vector3.zero;
				float puntos=0;
				foreach (var contact in collisionInfo.contacts) {
					puntos+=1;
					normal+=contact.normal;
					Debug.DrawRay(contact.point, contact.normal, Color.white);
				}
				// When there are no contacts this stays false, so dividing by puntos equal to zero
				// is never reached.
				if(collisionInfo.contacts.Length>0)
				{	
					// This is an average. For example, two contacts with normals (1,0,0) and
					// (0,1,0) give (0.5,0.5,0), and the horizontal part left is (0.5,0,0).
					normal/=puntos;
					// Drops the vertical part of the averaged contact normal and keeps only the
					// horizontal push. FixedUpdate then uses it to move the body off walls it is
					// stuck against in mid-air.
					vectorColision = normal - Vector3.up*normal.y;
					Debug.DrawRay(transform.position, normal, Color.green);

				}
				estadoColisionAire=true;
				return;
			}	
		}
		estadoColisionAire = false;
	}
	//Efecto cuando un cuerpo deja de colisionar con el personaje
	public void OnCollisionExit(Collision col){
		//Saca al personaje de la animacion de Piso.
		estadoChilpilla.isGrounded=false;
	}
	//Configuraciones para el ataque
	public void Ataques(){
		//Revisa el bloqueo del ataque
		if(bloqueoAtaque == true)return;

		//Reinicio de ataques
		ataqueB=false;
		ataque1=false;
		ataque2=false;

		//Revisa sin poder
		if(estadoChilpilla.GetPoderActual()<=0)return;
		//Revisa la duracion del boton presionado
		if(Input.GetButton("Fire1") && estadoChilpilla.isGrounded == true)
		{
			// The hold time only grows while the character is on the ground, so a press made in
			// the air is not counted toward a charge.
			duracionAtaque+=Time.deltaTime;
		}
		//Ataque Basico
		if(duracionAtaque >0 && Input.GetButtonUp("Fire1") && estadoChilpilla.baculoActual==0){
			ataqueB=true;
			ataque1 = false;
			ataque2 = false;
			duracionAtaque=0;
		}//Ataque Normal
		// For the second staff, letting go before esperaAtaque2 seconds fires the quick attack,
		// and holding longer fires the charged one. With esperaAtaque2 equal to 1, a hold of 0.4 s
		// gives Ataque1 and 1.2 s gives Ataque2.
		if(duracionAtaque < esperaAtaque2 && duracionAtaque > 0 && Input.GetButtonUp("Fire1") && estadoChilpilla.baculoActual == 1){
			ataqueB=false;
			ataque1 = true;
			ataque2 = false;
			duracionAtaque=0;
		}//Ataque abanico
		if(duracionAtaque >= esperaAtaque2 && duracionAtaque >0 && Input.GetButtonUp("Fire1") && estadoChilpilla.baculoActual == 1){
			ataqueB=false;
			ataque1 = false;
			ataque2 = true;
			duracionAtaque=0;
		}

		//Para Ataque Basico
		//si el estado es descanso o corriendo y presiona
		if(estadoAnimacion.nameHash ==descansoEstado || estadoAnimacion.nameHash == corriendoEstado)
		if(ataqueB==true)
		{
			if(swRetrasoBasico)
			{
			tiempoAtaqueBasicoRetraso = 0;
			swRetrasoBasico = false;
			}			
			animador.SetBool("AtaqueBasico",true);
		}
		//Revisa la capa 2
		if(animador.IsInTransition(1) == false)
		{
			// The projectile is spawned once the layer 1 animation is really in the attack state,
			// not when the button is released. The Execute methods then limit how often it can
			// fire.
			if(estadoAnimacionCapa2.nameHash == ataqueBEstado)
			{
				swRetrasoBasico = true;			
				animador.SetBool("AtaqueBasico",false);
				EjecutarAtaqueBasico();
			}
		}
		if(estadoAtaqueB>0)estadoAtaqueB-=Time.deltaTime;

		//Para Ataque 1

		if(estadoAnimacion.nameHash ==descansoEstado || estadoAnimacion.nameHash == corriendoEstado)
		if(ataque1==true)
			animador.SetBool("Ataque1",true);

		//Revisa la capa 2
		if(animador.IsInTransition(1) == false)
		{
			if(estadoAnimacionCapa2.nameHash == ataque1Estado)
			{
				animador.SetBool("Ataque1",false);
				EjecutarAtaque1();
			}
		}
		if(estadoAtaque1>0)estadoAtaque1-=Time.deltaTime;

		//Para ataque 2

		if(estadoAnimacion.nameHash ==descansoEstado || estadoAnimacion.nameHash == corriendoEstado)
		if(ataque2==true)
			animador.SetBool("Ataque2",true);
		//Revisa la capa 2
		if(animador.IsInTransition(1) == false)
		{
			if(estadoAnimacionCapa2.nameHash == ataque2Estado)
			{
				animador.SetBool("Ataque2",false);
				EjecutarAtaque2();
			}
		}
		//Actualiza el ataque
		if(estadoAtaque2>0)estadoAtaque2-=Time.deltaTime;

	}
	//Revisa que el personaje pueda defenderse
	/// <summary>
	/// La defensa.
	/// </summary>
	public void Defensa(){
		//Revisa que tenga acceso a la defensa
		if(estadoChilpilla.estadoDefensa==false)return;

		//inicializa la defensa
		defensa = false;
		//Si el botón se presiona, si no se esta moviendo, sin saltos y sin poder activo
		if(Input.GetButton("Fire2") && movimiento == false && estadoChilpilla.jumping == false && estadoChilpilla.poderActual == 0)
		{
			defensa = true;
		}
		//si se queda sin poder, entonces no hay defensa
		if(estadoChilpilla.GetPoderActual()<=0)defensa=false;
		//Para el estado de descanso, y el  botón esta presionado la defensa se vuelve true
		if(estadoAnimacion.nameHash == descansoEstado && defensa == true)
		{
			animador.SetBool("Defensa",true);
			if(objetoDefensa && estadoChilpilla.baculoActual == 1)
			{
				objetoDefensa.Play();
				SwDefensa = true;
			}
		}
		//Gasta cada medio segundo 1 de Poder
		//depende de. Si el auxTiempoDefensa es menor al tiempoPoderDefensa
		if(defensa==true)
		{
			// Spends poderOcupadoDefensa each time the timer goes past tiempoPoderDefensa. With
			// 0.5 that is about 2 power per second while guarding.
			if(auxTiempoDefensa > tiempoPoderDefensa)
			{
				auxTiempoDefensa = 0;
				estadoChilpilla.GastaPoder(poderOcupadoDefensa);
			}
			auxTiempoDefensa+=Time.deltaTime;
		}
		//Revisa el estado de la defensa
		if(animador.IsInTransition(0) == false)
		{
			if(estadoAnimacion.nameHash == defensaEstado && defensa == false)
			{
				animador.SetBool("Defensa",false);
				if(objetoDefensa)
				{
					objetoDefensa.Stop();
					SwDefensa = false;
				}
			}
		}
	}
	//Para el damage recibido
	/// <summary>
	/// Damage...
	/// </summary>
	public void Damage(){
		//Sufre un damage mortal
		if(estadoAnimacion.nameHash == muertoEstado)
			estadoChilpilla.AplicarDamage(1000);
		//El personaje esta totalmente muerto
		if(estadoChilpilla.GetVidaActual() <= 0 && estadoAnimacion.nameHash == muertoEstado)
		{			
			Gui_General.MostrarDamage(5);
			controlCamaraBasico.Vibrar(1);
			audioDamage.Play();
		}
		//Revisa que el personaje no este en defensa, y si fue golpeado
		if(estadoAnimacion.nameHash != defensaEstado && golpeado == true)
		{
			golpeado =false;
			estadoChilpilla.AplicarDamage((int) damageActual);
			// Being hit resets poderActual to 0, which ends aiming with the camera.
			estadoChilpilla.poderActual = 0;
			//Solo si el personaje todavia tiene Hp
			if(estadoChilpilla.GetVidaActual() > 0)
			{
				animador.SetBool("Golpeado",true);
				etapaSaltoCorriendo=0;
				//Muestra el Damge en la gui
				Gui_General.MostrarDamage(1);
				//Vibra la cámara
				controlCamaraBasico.Vibrar(1);
				audioDamage.Play();
			}else
			{
				Gui_General.MostrarDamage(5);
				controlCamaraBasico.Vibrar(1);
				audioDamage.Play();
			}
		}
		//Sale de la animacion golpeada
		if(animador.IsInTransition(0) == false)
		{
			if(estadoAnimacion.nameHash == golpeadoEstado)
			animador.SetBool("Golpeado",false);
		}
	}
	//Todo en updare, para equilibrar mejor los FPS
	public void FixedUpdate () 
	{
		//Revisa que tenga autoridad sobre los objetos de la animacion y Camara
		if(!animador || !miCamara)return;
			//Conguraciones para revisar la velocidad en el eje Y
			//Resta el damge total por las velocidades consumidas al caer
			velY = rigidbody.velocity.y;
			// Any downward speed beyond 50 units per second counts as a lethal fall, so the damage
			// is far larger than any health total and kills at once.
			if(velY < -50)
				estadoChilpilla.AplicarDamage(100000);
			//Se optienen el estado de la animacion actual
			estadoAnimacion = animador.GetCurrentAnimatorStateInfo(0);
			estadoAnimacionCapa2 = animador.GetCurrentAnimatorStateInfo(1);

			//Variable para forzar la animacion
			if(estadoForzar)
				Ataques();
			//Revisa si tiene autoridad sobre el personaje
			if(Administrador_Escena.EsJugable()==false)
			{
				//Si esta bloqueado el acceso al usuario, resetea las animaciones del personaje
				animador.SetBool("Ataque1",false);
				animador.SetBool("Golpeado",false);
				animador.SetBool("Defensa",false);
				animador.SetBool("Salto",false);
				animador.SetFloat("Velocidad",0);
				animador.SetBool("saltoMagico",false);
				animador.SetBool("AtaqueBasico",false);
				animador.SetBool("Cayendo",false);
				animador.SetBool("Piso",true);
			}else
			{

				//Sentencias para revisar el estado con respecto al piso (puede caerse y sufrir damage)
				if(estadoChilpilla.isGrounded == false)
				{
					auxTiempoSalto -=Time.deltaTime;
					// While in the air the flag is only set back to grounded after auxTiempoSalto
					// runs out, so the raycast cannot cancel a jump in its first half second. The
					// ray starts deltaCentroPersonajeY above the pivot and reaches 0.2 below it; it
					// sees every layer but the Player layer.
					if(auxTiempoSalto <=0 && Physics.Raycast(transform.position + transform.up * deltaCentroPersonajeY, -transform.up, deltaCentroPersonajeY+0.2f, ~(1 << capaPlayer)))
					{				
							estadoChilpilla.isGrounded =true;
					}
					if(estadoChilpilla.isGrounded == false)estadoChilpilla.inAir=true;
				}
				//Revisa que ya no este dando un salto
				if(estadoChilpilla.isGrounded==true && auxTiempoSalto <=0)
				{//Todo en falso
					estadoChilpilla.inAir = false;
					estadoChilpilla.jumping = false;
				}


				//revisa que tenga tiempo desde que el personaje no esta tocando piso
				if(estadoChilpilla.isGrounded)
					timeJumping=0;
				else timeJumping+=Time.deltaTime;
				//Revisa que tenga tiempo y que impulse por medio del boton reiniciar respawn.
				if(timeJumping > exitTimeJumping)
					Control_Checkpoint.ActivaCheck();

				//Elimina una velocidad muy extrema
				if(velY > Mathf.Abs(rigidbody.velocity.x+rigidbody.velocity.z) && velY > 0.5f && estadoChilpilla.isGrounded==true)
				{
				rigidbody.AddForce(-10*rigidbody.mass * rigidbody.velocity, ForceMode.Force);	
				Debug.Log( Time.realtimeSinceStartup + "Aplica fuerza colision en aire 1");
				}
				//Aplica una velocidad para evitar que se quede encajado entre cuerpos
				if(estadoColisionAire == true && estadoChilpilla.jumping == false && estadoChilpilla.inAir == true && auxTiempoSalto <=0){
				rigidbody.AddForce(10*rigidbody.mass * vectorColision.normalized , ForceMode.Force);
				vectorColision = Vector3.zero;
				estadoColisionAire=false;
				Debug.Log( Time.realtimeSinceStartup + "Aplica fuerza colision en aire 2");
				}

				//Revisa que no este usando el salto magico, para mover normalmente
				if(controlSaltoMagico.etapaSaltoMagico == 0 && estadoChilpilla.poderActual!=2 && bloqueoMovimiento==false)
				{
					Movimiento();
					Salto();
				}else
					animador.SetFloat("Velocidad",0);//Para el mov

			Ataques();
			Defensa();
			//Esta variable permite que el personaje pueda defenderse cuando sufre algunos ataques
			if(SwDefensa == false)Damage();
		}
	}
	//Para ejecutar los tipos de ataque

	/// <summary>
	/// Ataque basico.
	/// </summary>
	public void EjecutarAtaqueBasico(){
		if(!objetoAtaqueB)return;

		if(estadoAtaqueB <= 0)
		{
		// Cooldown in seconds before another basic shot. It goes down in Ataques.
		estadoAtaqueB =1;
		GameObject objClon = (GameObject)Object.Instantiate(objetoAtaqueB.gameObject);
		// The template object is turned off after cloning and only the clone is used.
		objetoAtaqueB.gameObject.SetActive(false);
		objClon.transform.position = transform.position+ transform.forward+ transform.up;
		objClon.SetActive(true);
		// A kinematic clone keeps its spawn position and gets no velocity.
		if(objClon.rigidbody.isKinematic ==true)return;
		objClon.rigidbody.velocity = transform.forward*poderAtaqueB + transform.up*varAlturaAtaqueB;
		}
	}
	/// <summary>
	/// Transforms the poder.
	/// </summary>
	/// <returns>The poder.</returns>
	public Transform TransformPoder(){		
			if(!tempPoderActual)
				return null;
			return tempPoderActual;
	}

	/// <summary>
	/// Ataque1.
	/// </summary>
	public void EjecutarAtaque1(){
		if(!objetoAtaque1)return;

		if(estadoAtaque1 <= 0 )
{			estadoAtaque1 =0.3f;
			GameObject objClon = (GameObject)Object.Instantiate(objetoAtaque1.gameObject);
			objetoAtaque1.gameObject.SetActive(false);
			tempPoderActual = objClon.transform;
			if(objClon.rigidbody.isKinematic !=true)
			{

				// When poderActual equals 2 the shot is aimed from the camera instead of the
				// character.
				if(estadoChilpilla.poderActual == 2)
				{
					objClon.transform.rotation = miCamara.rotation;
					objClon.transform.position = miCamara.position+ miCamara.forward;
					objClon.rigidbody.velocity = miCamara.forward*poderAtaque1;
				}
				else
				{
					objClon.transform.rotation = transform.rotation;
					objClon.transform.position = transform.position+ transform.forward+ transform.up;
					objClon.rigidbody.velocity = transform.forward*poderAtaque1+ transform.up*varAlturaAtaque1;
				}
				// Power is only spent for a clone that is not kinematic.
				estadoChilpilla.GastaPoder(poderOcupado1);
			}

			objClon.SetActive(true);

	}
}

	/// <summary>
	/// Ataque2.
	/// </summary>
	public void EjecutarAtaque2(){
		if(!objetoAtaque2)return;

		//Produce el objeto en la mano y se paraliza
		if(estadoAtaque2 <= 0)
		{
			// The 5 second timer is split into stages: from 5 to 3 the object follows the hand
			// bone, from 3 to 1 it is launched, and under 1 nothing happens until the cooldown
			// ends.
			estadoAtaque2= 5;
		GameObject objClon = (GameObject)Object.Instantiate(objetoAtaque2.gameObject);
		objetoAtaque2.gameObject.SetActive(false);
		objClon.transform.position = transform.position + transform.forward+ transform.up;
		// The collider stays off while the object is held in the hand, and is turned back on when
		// it is launched.
		if(objClon.collider)objClon.collider.enabled=false;
		objClon.SetActive(true);
		objClonAtaque2 = objClon.transform;
		}else
		if(objClonAtaque2 && estadoAtaque2 > 3)//Empieza a elevar el objeto
			objClonAtaque2.position = huesoAtaque2.position;
		else
		if(objClonAtaque2 && estadoAtaque2 > 1)//lanza el objeto
		{
			if(objClonAtaque2.rigidbody.isKinematic ==false)
			{
				if(estadoChilpilla.poderActual == 2)
				{
					estadoChilpilla.GastaPoder(poderOcupado2);
					objClonAtaque2.rigidbody.velocity = miCamara.forward*poderAtaque2;
				}
				else
					objClonAtaque2.rigidbody.velocity = transform.forward*poderAtaque2+ transform.up*varAlturaAtaque2;

				tempPoderActual = objClonAtaque2.transform;
				objClonAtaque2.collider.enabled = true;
			}
			// Clearing the reference makes the launch happen only once per charge.
			objClonAtaque2=null;
		}
	}
}
