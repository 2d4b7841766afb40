using UnityEngine;
using System.Collections;

[System.Serializable]
/// <summary>
/// Clase que sirve como control del poder llamado muralla 
/// el cual consiste en instanciar un muro de cierta area 
/// en una direccion especifica
/// </summary>
// para poder funcionar necesita tres componentes 
[RequireComponent(typeof(Control_Chilpilla_Estado))]
[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(Control_Chilpilla_Movimiento))]
public class Control_Chilpilla_Muralla : MonoBehaviour {
    
    
    // transform que marca el sistema de particulas que estala 
    // cuando se ejcuta el poder
    public ParticleSystem muroBase;
    // particulas que muestran efectos de magias especiales
    // cuando se tiene el poder activado
    public ParticleSystem MagiaPoder;
    //transform del personaje
    public Transform miPlayer;
    // segmentos dentro del rectangulo de control muralla
    // los cuales se usan para modificar el tamanio y posicion del rectangul
    public Transform rectArriba, rectAbajo, rectIzquierda, rectDerecha;
    public Transform Rectangulo;
    // posicion del rectangulo delante del personaje
    public Transform Posicion_Rectangulo;

    public Transform Chilpilla_Mira_Objetivo;
    
    // objeto que funciona como muro inicial
    public GameObject Muralla_Fisica;

    // objeto que funciona como imagen de fondo del texto indicador 
    // de area
    public Transform FondoMuro;
    // guitexto que indica area y perimetro del poder 
    public GUIText TextoMuro;
    // variable que almacena el resultado total de la operacion
    // que retorna el perimetro del poder
    public int ResultadoPerimetro;
    // variable que almacena el restulado total de la operacion
    // que retorna el area del poder
    public int ResultadoArea;
    // contador que lleva la cuenta de cuantos poderes ha realizado el
    // personaje 
    private int ContadorMuralla;

    // variable que almacena la animacion del poder
    public int PoderMuralla;
    public float Tiempo_Espera ;

    public float Maximo_Valor = 5;
    public float Minimo_Valor = 1;


    
    // referencia al componente aniamador
    private Animator animador;


    // valor de la longitud del tramo horizontal del rectangulo (contiene 2 rectangulos )
    private float anchoChilpilla;
    // valor de la longitud del tamo vertical del rectangulo 
    private float altoChilpilla;


    

    private float swHoriz;
    // variable temporal q impide q cambie de tamaño del rectangulo cada ciertos tiempos
    // y no cada frame
    private float swVert;

    
   // control de estado del fin de poder
    private int estadoMurallaMagia;
    // variable que toma el control del estado del rectangulo 
    // cuando cambia a 
    private bool Estado_Muralla;
   
    // variable que almacena el ultimo objeto imitado por el poder
    private GameObject Muralla_Final;

    private bool ActivarPoder ;

    // referencia al script del personaje
    private Control_Chilpilla_Movimiento controlPersonaje;
    
    private Control_Chilpilla_Estado estadoChilpilla;
    
    // control de la salida del desafio
    private bool swSalidaDesafio;

    private Control_Muralla_Desaparece_Gnomos controlMurallaGnomos; 

    
	// Use this for initialization
    /// <summary>
    /// Metodo que inicializa los valores y variables a utilizar para el estado del poder 
    /// del juego y el animador 
    /// </summary>
	void Start () {

        // inicializando variables
        ContadorMuralla = 0;
        estadoMurallaMagia = 1;

        estadoChilpilla = transform.GetComponent("Control_Chilpilla_Estado") as Control_Chilpilla_Estado;
        controlPersonaje = transform.GetComponent("Control_Chilpilla_Movimiento") as Control_Chilpilla_Movimiento;

        // se toma el control del gameobject animator
        animador = (Animator)transform.GetComponent(typeof(Animator));
	}
	
	// Update is called once per frame
    /// <summary>
    /// Metodo que se encarga de actualizar los valores que el personaje va llevando 
    /// durante el juego , se actualiza cada frame
    /// </summary>
	void Update () {

        StartCoroutine(GenerarRectanguloPoder());
        GenerarMuro();
	
	}


    /// <summary>
    /// Runs as a state machine over estadoMurallaMagia: 1 starts the power, 2 sizes the rectangle,
    /// 3 spawns the wall, 4 raises it, 5 stops the particles, 6 releases the wall. A new coroutine
    /// is started every frame, so any step after a yield finishes later, alongside newer runs.
    /// </summary>
    public IEnumerator GenerarRectanguloPoder()
    {


        // Any power other than 4 resets the machine to stage 1; the full cleanup runs only while
        // MagiaPoder is still playing, so it happens once after leaving the power.
        if (estadoChilpilla.poderActual != 4)
        {
            estadoMurallaMagia = 1;
            FondoMuro.gameObject.SetActive(false);
            if (MagiaPoder.isPlaying)
            {
                //force object values
                anchoChilpilla = 1;
                altoChilpilla = 1;
                estadoMurallaMagia = 1;
                controlPersonaje.bloqueoAtaque = false;
                controlPersonaje.bloqueoMovimiento = false;
                Rectangulo.gameObject.SetActive(false);
                Muralla_Fisica.gameObject.SetActive(false);
                FondoMuro.gameObject.SetActive(false);
                Estado_Muralla = false;
                muroBase.loop = false;
                MagiaPoder.Stop();
                muroBase.Stop();
                PoderMuralla = 0;
                ResultadoPerimetro = 0;
                ResultadoArea = 0;
                animador.SetInteger("PoderMuralla", PoderMuralla);
                swSalidaDesafio = false;
                ActivarPoder = false;
            }
            yield break;
        }
        // Stage advances to 2 before the wait, so coroutines started during the wait skip this
        // block and go straight to sizing.
        if (estadoMurallaMagia == 1)
        {
            controlPersonaje.bloqueoAtaque = true;
            controlPersonaje.bloqueoMovimiento = true;
            Rectangulo.gameObject.SetActive(true);
            FondoMuro.gameObject.SetActive(true);
            muroBase.loop = true;
            muroBase.Play();
            estadoMurallaMagia = 2;
            PoderMuralla = 1;
            animador.SetInteger("PoderMuralla", PoderMuralla);
            // Particles for MagiaPoder start only after Tiempo_Espera, while sizing already runs
            // in later frames.
            yield return new WaitForSeconds(Tiempo_Espera);
            MagiaPoder.loop = true;
            MagiaPoder.Play();
        }

        if (estadoMurallaMagia == 2)
        {
            float horizontal, vertical;
            horizontal = Input.GetAxisRaw("Horizontal");
            vertical = Input.GetAxisRaw("Vertical");
            // swHoriz and swVert act as repeat delays: a held arrow changes a side by 0.5 at most
            // once every 0.25 seconds instead of every frame.
            if (swHoriz < 0 && horizontal < 0)
            {
                anchoChilpilla -= 0.5f;
                swHoriz = 0.25f;
            }
            if (swHoriz < 0 && horizontal > 0)
            {
                anchoChilpilla += 0.5f;
                swHoriz = 0.25f;
            }
            if (swVert < 0 && vertical < 0)
            {
                altoChilpilla -= 0.5f;
                swVert = 0.25f;
            }
            if (swVert < 0 && vertical > 0)
            {
                altoChilpilla += 0.5f;
                swVert = 0.25f;
            }

            // Stored values are half-lengths; sides shown are twice them, so each side is kept
            // between 1 and Maximo_Valor. With Maximo_Valor 5 a half-length is capped at 2.5.
            if (altoChilpilla < 0.5f)
            {
                altoChilpilla = 0.5f;
            }
            if (altoChilpilla * 2 > Maximo_Valor)
            {
                altoChilpilla = Maximo_Valor / 2;
            }
            if (anchoChilpilla < 0.5f)
            {
                anchoChilpilla = 0.5f;
            }
            if (anchoChilpilla * 2 > Maximo_Valor)
            {
                anchoChilpilla = Maximo_Valor / 2;
            }

            // The delay counters keep going negative while no key is pressed, so the next press
            // acts at once.
            swHoriz -= Time.deltaTime;
            swVert -= Time.deltaTime;

            Rectangulo.transform.position = Posicion_Rectangulo.transform.position;

            
            // Lerp by 0.2 each frame eases the segments toward the target size instead of jumping.
            rectAbajo.localScale = Vector3.Lerp(rectAbajo.localScale, new Vector3(rectAbajo.localScale.x, anchoChilpilla, rectAbajo.localScale.z), 0.2f);
            rectArriba.localScale = Vector3.Lerp(rectArriba.localScale, new Vector3(rectArriba.localScale.x, anchoChilpilla, rectArriba.localScale.z), 0.2f);
            rectDerecha.localScale = Vector3.Lerp(rectDerecha.localScale, new Vector3(rectDerecha.localScale.x, altoChilpilla, rectDerecha.localScale.z), 0.2f);
            rectIzquierda.localScale = Vector3.Lerp(rectIzquierda.localScale, new Vector3(rectIzquierda.localScale.x, altoChilpilla, rectIzquierda.localScale.z), 0.2f);

            rectArriba.localPosition = Vector3.Lerp(rectArriba.localPosition, new Vector3(rectArriba.localPosition.x, altoChilpilla * 2, rectArriba.localPosition.z), 0.2f);
            rectDerecha.localPosition = Vector3.Lerp(rectDerecha.localPosition, new Vector3(rectDerecha.localPosition.x, altoChilpilla, -anchoChilpilla), 0.2f);
            rectIzquierda.localPosition = Vector3.Lerp(rectIzquierda.localPosition, new Vector3(rectIzquierda.localPosition.x, altoChilpilla, anchoChilpilla), 0.2f);

            rectAbajo.gameObject.SetActive(true);
            rectArriba.gameObject.SetActive(true);
            rectDerecha.gameObject.SetActive(true);
            rectIzquierda.gameObject.SetActive(true);
            Rectangulo.gameObject.SetActive(true);

            // Example: half-lengths 1.5 and 1 show sides 3 and 2, perimeter 10 and area 6.
            TextoMuro.text = "Lado a = " + (anchoChilpilla * 2) + "  Lado b = " + (altoChilpilla * 2);

            // Casting to int truncates, so half-step sides give whole-number results only when the
            // product is whole; sides 2.5 and 1.5 give area 3.75 stored as 3.
            ResultadoPerimetro =(int) (2 * (anchoChilpilla * 2 + altoChilpilla * 2));
            ResultadoArea =(int) ((anchoChilpilla * 2) * (altoChilpilla * 2)) ;
            Estado_Muralla = true;
        }
        // Jump only acts in stage 2, so the wall is spawned once per use.
        if (estadoMurallaMagia == 2 && Input.GetButtonDown("Jump"))
        {

            Muralla_Fisica.gameObject.SetActive(true);
            // The copy is made from Muralla_Fisica after activating it, so the copy starts active.
            Muralla_Final = Instantiate(Muralla_Fisica) as GameObject;
            PoderMuralla = 2;
            estadoMurallaMagia = 3;

            ContadorMuralla++;
            ActivarPoder = true;
        }
        if (estadoMurallaMagia == 3)
        {
            // The wall starts almost flat in height with a fixed depth and the rectangle width,
            // then grows upward in stage 4.
            Muralla_Final.transform.localScale = new Vector3(Muralla_Final.transform.localScale.x, 0.001f, 0.3f);
            Muralla_Final.transform.localScale = new Vector3(Muralla_Final.transform.localScale.x, Muralla_Final.transform.localScale.y, 
                                                             Muralla_Final.transform.localScale.z);
            Muralla_Final.transform.localScale = new Vector3(anchoChilpilla * 2, Muralla_Final.transform.localScale.y, 
                                                             Muralla_Final.transform.localScale.z);
            Muralla_Final.transform.rotation = miPlayer.transform.rotation;
            Muralla_Final.transform.position = Rectangulo.transform.position - Vector3.up * 10 + miPlayer.forward * 0.2f;
            animador.SetInteger("PoderMuralla", PoderMuralla);
            estadoMurallaMagia = 4;
            // Height is set from the bottom segment so the wall starts just above ground level.
            Muralla_Final.transform.position = new Vector3(Muralla_Final.transform.position.x, 
                                                          rectAbajo.transform.position.y + 0.05f, 
                                                          Muralla_Final.transform.position.z);


        }
        if (estadoMurallaMagia == 4)
        {
            // Target height is the vertical gap between the top and bottom segments.
            float alturaFinal = rectArriba.transform.position.y - rectAbajo.transform.position.y;
            Vector3 posFinal2 = Posicion_Rectangulo.transform.position + Vector3.up * altoChilpilla / 2;
            // Height grows 1.2 units per second and the centre rises half of that, keeping the
            // base in place while it grows.
            Muralla_Final.transform.localScale = new Vector3(Muralla_Final.transform.localScale.x, Muralla_Final.transform.localScale.y + Time.deltaTime * 1.2f, Muralla_Final.transform.localScale.z);
            Muralla_Final.transform.position = new Vector3(Muralla_Final.transform.position.x, Muralla_Final.transform.position.y + Time.deltaTime * 1.2f * 0.5f, Muralla_Final.transform.position.z);
            // Power changes are blocked while the wall grows and released once it reaches full
            // height.
            estadoChilpilla.bloqueaCambioPoder = true;

            if (Muralla_Final.transform.localScale.y >= alturaFinal)
            {
                // Rigidbody stays kinematic and without gravity until stage 6, so the wall does
                // not move before release.
                Muralla_Final.AddComponent<Rigidbody>();
                Muralla_Final.rigidbody.mass = 500;
                Muralla_Final.rigidbody.useGravity = false;
                Muralla_Final.rigidbody.isKinematic = true;
                estadoMurallaMagia = 5;
                estadoChilpilla.bloqueaCambioPoder = false;
                // The spawned wall must carry Control_Muralla_Desaparece_Gnomos, otherwise this
                // reference is null on the next line.
                controlMurallaGnomos = Muralla_Final.transform.GetComponent("Control_Muralla_Desaparece_Gnomos") as Control_Muralla_Desaparece_Gnomos;
                controlMurallaGnomos.swDesaparece = true;
            }

        }

        if (estadoMurallaMagia == 5)
        {
            Muralla_Fisica.gameObject.SetActive(false);
            muroBase.loop = false;
            muroBase.Stop();
            // Stage 6 waits until every particle of muroBase has died, so it may take several
            // frames after the wait.
            yield return new WaitForSeconds(Tiempo_Espera);
            MagiaPoder.loop = false;
            MagiaPoder.Stop();
            if (muroBase.particleCount == 0)
            {
                estadoMurallaMagia = 6;
                PoderMuralla = 0;
            }

        }

        if (estadoMurallaMagia == 6)
        {
            // Gravity and physics are turned on so FixedUpdate can push the wall forward.
            animador.SetInteger("PoderMuralla", PoderMuralla);
            Muralla_Final.rigidbody.isKinematic = false;
            Muralla_Final.rigidbody.useGravity = true;

            controlPersonaje.bloqueoAtaque = false;
            controlPersonaje.bloqueoMovimiento = false;

            Rectangulo.gameObject.SetActive(false);

            // Setting the power to 0 sends the next frames into the reset branch at the top.
            estadoChilpilla.poderActual = 0;
            Estado_Muralla = false;
            ResultadoPerimetro = 0;
            ResultadoArea = 0;
            ActivarPoder = false;
           yield break;

        }


    }
    public void FixedUpdate()
    {
        // Runs every physics step in stage 6, adding an impulse of 50 along the player's facing
        // each time.
        if (estadoMurallaMagia == 6)
            Muralla_Final.rigidbody.AddForce(miPlayer.forward * 50, ForceMode.Impulse);

    }

    public int getAreaActual()
    {
        return ResultadoArea; 
    }

    public int getPerimetroActual()
    {
        return ResultadoPerimetro; 
    }
    public int getContadorMuralla()
    {
        return ContadorMuralla; 
    }
    public bool getActivarPoder()
    {

        return ActivarPoder; 
    }

    /// <summary>
    /// Keeps the base particle system over the rectangle, centred at half its height and scaled to
    /// its sides.
    /// </summary>
    public void GenerarMuro()
    {
        if(Estado_Muralla == true)
        {
            muroBase.transform.position = Rectangulo.transform.position + Vector3.up*altoChilpilla;
            muroBase.transform.rotation = miPlayer.transform.rotation;
            muroBase.transform.localScale = new Vector3(muroBase.transform.localScale.x,altoChilpilla *2 ,muroBase.transform.localScale.z);
            muroBase.transform.localScale = new Vector3(anchoChilpilla * 2, muroBase.transform.localScale.y, muroBase.transform.localScale.z );
            muroBase.transform.localScale = new Vector3(muroBase.transform.localScale.x, altoChilpilla * 2, muroBase.transform.localScale.z);

            

        }
    }


}
