using UnityEngine;

[System.Serializable]
public class Control_Escena10_Canion : MonoBehaviour 
{
	// Objetos a utilizar
	public Transform ObjectWithControlDesafio; // El objeto que contiene el control del desafío
	private Control_Desafio_Canion ControlDesafioCanion;

	// Para mayor accesibilidad, se recomienda cree un array de objetivos de cámara
	// En caso de la escena actual se usarán arrays de posiciones y objetivos de cámara
	// Y además un arreglo especial para mostrar los grados
	public Transform [] objetivosCamara;
	public Transform [] posicionesCamara;
	public Transform centro;
	public Transform canion;
	public Transform miraCanion;
	public float retrasoTranslacionLerp = 0.8f;
	// Grados
	public int Grados = 15;
	public int indexObj; //El objetivo por defecto (posición por defecto de la cámara).
	// Este index indica el objetivo actual para la cámara, se cambia con los controles (horizontal)
	public float factorManivela = 0.5f;
	private int indexPsc;
	private float v;
	private float h;
	private Vector3 anguloCanion;
	private int enCamino; // Si la cámara no se está moviendo de posición a ninguna otra es cero
	// De lo contrario indica en qué dirección se está moviendo
	private float avanceCamino; // Es independiente del factor de manivela para poder interpolar
	// bien los movimientos antes de entrar en otros objetivos.
	public AudioSource audioGirar;//Audio Source

	public virtual   void  Start ()
	{
		ControlDesafioCanion = (Control_Desafio_Canion)  ObjectWithControlDesafio.gameObject.GetComponent( typeof(Control_Desafio_Canion));
	}
	
	// Hacer cambio de cámara e instrucciones de movimiento simultáneos o separados depende del estado
	// del desafío
	public virtual   void  Update ()
	{
		if(ControlDesafioCanion.estadoDesafio==3)
		{	
			h=Input.GetAxisRaw("Horizontal");//Izquierda y derecha
			if(h<-0.1f && enCamino==0)
			{
				// Left input raises the index, so enCamino=-1 marks that the previous target sits
				// at indexObj-1; right input does the reverse with +1.
				if(indexObj<objetivosCamara.Length-1)
				{
					indexObj++;
					enCamino=-1;
					avanceCamino=0;
					audioGirar.Play();
					ControlDesafioCanion.chilpillaAnimator.SetInteger("AjustarAngulo",1);
				}
			}
			else if(h>0.1f && enCamino==0)
			{
				if(indexObj>0)
				{
					indexObj--;	
					enCamino = +1;
					avanceCamino=0;
					audioGirar.Play();
					ControlDesafioCanion.chilpillaAnimator.SetInteger("AjustarAngulo",-1);
				}
			}
			else if(h==0&&enCamino==0){
				ControlDesafioCanion.chilpillaAnimator.SetInteger("AjustarAngulo",0);
			}

			// indexObj already holds the destination, so indexObj+enCamino is the target being
			// left; the lerp runs from there to the new one over 1/factorManivela seconds (0.5
			// gives 2 s).
			if(enCamino!=0)
			{
				avanceCamino+=Time.deltaTime*factorManivela;

				// Clamped to exactly 1 so the equality test below can end the move.
				if(avanceCamino>=1)
				{
					avanceCamino=1;
				}
				canion.LookAt(Vector3.Lerp(objetivosCamara[indexObj+enCamino].position,objetivosCamara[indexObj].position,avanceCamino));
				Quaternion rotacionCanion = canion.rotation;
				// Zeroing the x and z quaternion parts after LookAt keeps mostly yaw, so the
				// cannon turns sideways rather than tilting toward the target height.
				rotacionCanion.x=0;
				canion.rotation = rotacionCanion;
				rotacionCanion = canion.rotation;
				rotacionCanion.z=0;
				canion.rotation = rotacionCanion;
				
				if(avanceCamino==1)
				{
					enCamino=0;

				}
			}

			Vector3 from=ControlDesafioCanion.posicionCamaraInicial.position;
			Vector3 lookfrom=ControlDesafioCanion.objetivoCamaraInicial.position;
			// Frame-scaled lerp factor: with 0.8 at 60 fps each frame closes about 1.3% of the
			// remaining gap, giving an easing approach that is not frame-rate exact.
			float RetTLerpTimed=retrasoTranslacionLerp * Time.deltaTime;
			ControlDesafioCanion.chilpilla.position=ControlDesafioCanion.posicionCanion.position;
			ControlDesafioCanion.chilpilla.LookAt(ControlDesafioCanion.posicionManivela.position);

			ControlDesafioCanion.posicionCamaraInicial.position = Vector3.Lerp(from,posicionesCamara[indexObj].position,RetTLerpTimed);

			ControlDesafioCanion.objetivoCamaraInicial.position = 
				Vector3.Lerp(lookfrom, objetivosCamara[indexObj].position, RetTLerpTimed);

		if(enCamino==0)
		{

			// At rest the shown angle is indexObj*Grados, e.g. index 3 with 15 gives 45.
			ControlDesafioCanion.gradosShow=indexObj*Grados;
		}	
			else
		ControlDesafioCanion.gradosShow=(int)((indexObj+enCamino)*Grados*(1-avanceCamino)+indexObj*Grados*avanceCamino);
		
		}
	}//Fin update

	//Permite Disparar
	public virtual bool isReadyToShoot()
	{
		// Shooting is only allowed while the cannon is not between targets.
		return enCamino==0?true:false;
	}

	public virtual   void  OnCollisionEnter ( Collision col  )
	{
		//Si la cámara principal hace contacto (colisiona) con el parachoques
		//entonces se da inicio a la secuencia. En caso de colisionar en modos 'secuencia' 
		//' posicion' o 'normal' no se ejecuta nada simplemente se ingnora la colisión
		if(col.gameObject.tag=="Player")
		{
			// Only states 1 and 2 switch into cannon mode, so a repeat collision in state 3 does
			// nothing.
			if(ControlDesafioCanion.estadoDesafio==1||ControlDesafioCanion.estadoDesafio==2)
			{
				ControlDesafioCanion 
						=   (Control_Desafio_Canion)
							ObjectWithControlDesafio.gameObject
							.GetComponent( typeof(Control_Desafio_Canion));
				ControlDesafioCanion.estadoDesafio=3; //  Modo cañón
				ControlDesafioCanion.accion=true;
			}
		}

	}

}
