/*
 * Runs a targeted jump power in stages held in etapaSaltoMagico: 0 sets up, 1 aims a marker with
 * the axes and draws a parabolic path, 2 flies after an impulse, 3 has landed and 4 is cancelled.
 * FixedUpdate drives PoderSaltoMagico, which handles markers, animator flags and the trail and
 * calls EjecutarSaltoMagico for aiming, launch, landing and the distance label. The power runs
 * only while Control_Chilpilla_Estado.poderActual is 1.
 */
using System;
using UnityEngine;

[System.Serializable]
// para poder funcionar necesita dos componentes 
[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(Control_Chilpilla_Estado))]
public class Control_Chilpilla_Salto_Magico : MonoBehaviour
{

    // referencia al transform de la camara
    public Transform miCamara;
    // control del Transform del objeto de referencia de ruta del personaje
    public Transform objetoSaltoMagicoBase;
    // valor que controla el factor de movimiento del objeto
    public float factorMovSaltoMagico = 0.2f;
    // control del transform que dibuja la ruta 
    public Transform objetoSaltoMagicoRuta;
    // variable que controla la distanica
    public float distanciaMaximaSalto = 20;

    /// <summary>
    /// Scale the forward and upward launch impulse; each factor is multiplied with distance and
    /// mass inside a square root.
    /// </summary>
    public float factorFuerzaAlturaSaltoMagico = 1;
    public float factorFuerzaAvanceSaltoMagico = 1;

    private Animator animador;

    /// <summary>
    /// Stage of the jump, from 0 (setup) to 4 (cancelled); also returned by GetEtapaSaltoMagico.
    /// </summary>
    public int etapaSaltoMagico;

    private Vector3 posicionSaltoMagico;
    
    private float distanciaActualSaltoMagico;
    public Transform objFondoDistancia;
    public GUIText objTextoDistancia;
    public string[] listaUnidades;

    /// <summary>
    /// First and next-to-last points of the drawn path, captured while aiming and used for the
    /// launch strength and landing check.
    /// </summary>
    private Vector3 origenSaltoMagico;
    private Vector3 destinoSaltoMagico;
    public int poderOcupado = 5 ;
    private bool salto;
    
    private Control_Chilpilla_Estado estadoChilpilla;
    
    private float v;
    private float h;
    /// <summary>
    /// Index into listaUnidades plus one; 0 means no unit chosen yet, which forces a new pick.
    /// </summary>
    private int unidadSaltoMagico;

    public AudioSource audioSaltoAire;
    public AudioSource audioSaltoSuelo;
    public AudioSource audioSaltoInicio;

    // Use this for initialization
    void Start()
    {

        // desactivando los objetos de la ruta 
        objetoSaltoMagicoBase.gameObject.SetActive(false);
        objetoSaltoMagicoRuta.gameObject.SetActive(false);

        // inicializando valores 
        etapaSaltoMagico = 0;
        distanciaActualSaltoMagico = 0;
        
        estadoChilpilla =  transform.GetComponent("Control_Chilpilla_Estado") as Control_Chilpilla_Estado;
        animador = (Animator)transform.GetComponent(typeof(Animator));
    }

    // Update is called once per frame
    void Update()
    {
        // Keeps a press made in a frame with no physics step for the next FixedUpdate.
        if (Input.GetButtonDown("Jump"))
            salto = true;
    }

    public void FixedUpdate()
    {
        PoderSaltoMagico();
        salto = false;
    }


    public void EjecutarSaltoMagico(float v, float h)
    {
        Vector3 nuevaPosicion;
        float distanciaPosiciones;
        float a;
        float f = 0;
        float i = 0;
        float t = 0;
        float y;
        float x;
        float z;

        LineRenderer lineaRuta = objetoSaltoMagicoRuta.GetComponent("LineRenderer") as LineRenderer;

        // When GetPoderActual() is zero or less, poderActual is set to 0 and the step ends here,
        // before any launch, aim or label update.
        if (estadoChilpilla.GetPoderActual() <= 0)
        {
            estadoChilpilla.poderActual = 0;
            return;
        }
        // guarda 5 de energia
        if ((salto || Input.GetButtonDown("Jump")) && etapaSaltoMagico == 1)
        {

            // A launch only happens from aiming; it costs poderOcupado and moves to stage 2.
            estadoChilpilla.GastaPoder(poderOcupado);

            etapaSaltoMagico = 2;
            salto = false;
            animador.applyRootMotion = false;

            distanciaPosiciones = Vector3.Distance(origenSaltoMagico, destinoSaltoMagico);

            // Each impulse component is sqrt(distance × mass × factor); with distance 9, mass 1
            // and both factors 1 the push is 3 forward and 3 up, so longer paths get stronger but
            // sublinear launches.
            this.rigidbody.AddForce(transform.forward * Mathf.Sqrt((distanciaPosiciones) * this.rigidbody.mass * factorFuerzaAvanceSaltoMagico)
                                                + transform.up * Mathf.Sqrt((distanciaPosiciones) * this.rigidbody.mass * factorFuerzaAlturaSaltoMagico), ForceMode.Impulse);
            audioSaltoInicio.Play();
            audioSaltoAire.Play();
        }


        if (etapaSaltoMagico == 2)
        {
            distanciaPosiciones = Vector3.Distance(origenSaltoMagico, destinoSaltoMagico);
            distanciaActualSaltoMagico = distanciaPosiciones;
            
            // Subtracts the horizontal distance already covered from the origin, with height
            // removed from both points.
            distanciaActualSaltoMagico -= Vector3.Distance(transform.position - transform.position.y * transform.up, origenSaltoMagico - origenSaltoMagico.y * Vector3.up);

            // Landing needs ground contact and more than 70% of the path covered: with a path of
            // 10, a remaining 2.5 is below 3 and ends the flight, while touching ground earlier is
            // ignored.
            if (estadoChilpilla.isGrounded == true && distanciaPosiciones * 0.3f > distanciaActualSaltoMagico )
            {
                etapaSaltoMagico = 3;
                animador.applyRootMotion = true;
                audioSaltoAire.Stop();
                audioSaltoSuelo.Play();
            }


        }

        if (etapaSaltoMagico == 1)
        {

            distanciaActualSaltoMagico = 0;

            nuevaPosicion = posicionSaltoMagico;

            // The aim point moves along the camera's forward and right directions with their
            // vertical part removed, normalized to factorMovSaltoMagico per step; a zero axis adds
            // nothing because Unity normalizes a zero vector to zero.
            nuevaPosicion += Vector3.Normalize(miCamara.forward * v - Vector3.up * miCamara.forward.y * v) * factorMovSaltoMagico;
            nuevaPosicion += Vector3.Normalize(miCamara.right * h - Vector3.up * miCamara.right.y * h) * factorMovSaltoMagico;

            // A move that would put the aim point beyond distanciaMaximaSalto is rejected, and the
            // point instead creeps 0.1% per step back toward the character.
            if (Vector3.Distance(transform.position, nuevaPosicion) < distanciaMaximaSalto)
            {
                posicionSaltoMagico = nuevaPosicion;
            }
            else
            {
                posicionSaltoMagico = Vector3.Lerp(posicionSaltoMagico, transform.position, 0.001f);
            }

            objetoSaltoMagicoBase.position = posicionSaltoMagico + (transform.up * 0.1f);

            // actualizando ruta 
            objetoSaltoMagicoRuta.transform.position = transform.position;
            //control del vuelo , tomar las alturas 
            objetoSaltoMagicoRuta.transform.LookAt(objetoSaltoMagicoBase.position - Vector3.up * objetoSaltoMagicoBase.position.y + Vector3.up * objetoSaltoMagicoRuta.transform.position.y);
            transform.LookAt(objetoSaltoMagicoBase.position - Vector3.up * objetoSaltoMagicoBase.position.y + Vector3.up * transform.position.y);

            f = Vector3.Distance(transform.position, (transform.position + objetoSaltoMagicoBase.position) / 2);
            
            Debug.Log("dist "+ f); 
            // Path height is t = -i²/f + 2i, which is 0 at i = 0, peaks at height f when i = f,
            // and returns to 0 at i = 2f; with f = 5 the top is 5 units high, 5 units ahead.
            x = (-1 / f);
            y =  2 ;
            z = 0;

            // Points 0 to 24 trace the rising half, i from 0 up to 24f/25; point 0 is the
            // character position and becomes the origin.
            for (; z < 25; z++)
            {
                i = f * z / 25;
                t = x * Mathf.Pow(i, 2) + y * i;
                if (z == 0)
                {
                    origenSaltoMagico = transform.position + objetoSaltoMagicoRuta.forward * i + objetoSaltoMagicoRuta.up * t;
                }
                
             
              
                lineaRuta.SetPosition((int) z, transform.position + objetoSaltoMagicoRuta.forward * i + objetoSaltoMagicoRuta.up * t);
            }
        
            x = (-1 / f);
            y =  2;
             z = 25;

            for (; z < 50; z++)
            {
                
                // This check runs before i and t are recomputed, so the destination is point 48:
                // for f = 5 that is 9.6 ahead at height 0.768.
                if (z == 49 )
                {
                    destinoSaltoMagico = transform.position + objetoSaltoMagicoRuta.forward * i + objetoSaltoMagicoRuta.up * t;
                }
                i = f * z / 25;
                t =  x * Mathf.Pow(i, 2) + y * i;

                

                lineaRuta.SetPosition((int) z, transform.position + objetoSaltoMagicoRuta.forward * i + objetoSaltoMagicoRuta.up * t);
                }
            
            

        }

        // f stays 0 outside stage 1, so the label shows 0 then; during aiming a is the rounded
        // full distance to the aim point.
        a = Mathf.Round(f * 2);
        // controlando la distancia maxima 
        if (a >= 0)
        {


            if(Control_Desafio_Conversion_Unidades_General.unidadConversion == -1)
            { unidadSaltoMagico = 1 ;}
            // controlando la unidad actual de trabajo 
            if (unidadSaltoMagico == 0 || unidadSaltoMagico ==  Control_Desafio_Conversion_Unidades_General.unidadConversion)
            {
                // A unit is drawn when none is chosen or it equals unidadConversion; each branch
                // picks from 1 to 3 while excluding unidadConversion, since integer Random.Range
                // leaves out its upper bound, and 0 allows all three.
                if (Control_Desafio_Conversion_Unidades_General.unidadConversion == 0)
                {
                    unidadSaltoMagico = UnityEngine.Random.Range(1, 4);
                }
                else
                {
                    if (Control_Desafio_Conversion_Unidades_General.unidadConversion == 1)
                    {
                        unidadSaltoMagico = UnityEngine.Random.Range(2, 4);
                    }
                    if (Control_Desafio_Conversion_Unidades_General.unidadConversion == 2)
                    {
                        if (UnityEngine.Random.Range(0, 1f) <= 0.5f)
                            unidadSaltoMagico = 1;
                        else
                            unidadSaltoMagico = 3;
                    }
                    if (Control_Desafio_Conversion_Unidades_General.unidadConversion == 3)
                    {
                        unidadSaltoMagico = UnityEngine.Random.Range(1, 3);
                    }
                }
            }

            // Units scale the rounded distance: with a = 12, unit 1 shows 1200, unit 2 shows 12
            // and unit 3 shows 0.012.
            if (unidadSaltoMagico == 1)
            {
                a = Mathf.Round(a * 100);
            }
            if (unidadSaltoMagico == 2)
            {
                a = Mathf.Round(a);
            }
            if (unidadSaltoMagico == 3)
            {
                a = Mathf.Round(a) / 1000;
            }

        }
        
       objTextoDistancia.text = a + " " + listaUnidades[unidadSaltoMagico-1];

    }

    public int GetEtapaSaltoMagico()
    {
        return etapaSaltoMagico; 
    }


    /// <summary>
    /// Runs every physics step; while the power is not selected and no jump is in progress it only
    /// hides the label and clears the unit.
    /// </summary>
    public void PoderSaltoMagico()
    {

        TrailRenderer estela = transform.GetComponent("TrailRenderer") as TrailRenderer;

        if (estadoChilpilla.poderActual != 1 && etapaSaltoMagico == 0)
        {
            if (objFondoDistancia)
                objFondoDistancia.gameObject.SetActive(false);

            unidadSaltoMagico = 0; 
            return;
        }
        objFondoDistancia.gameObject.SetActive(true);
        // Switching away from the power mid-jump moves to stage 4, which winds down without
        // resetting poderActual.
        if (estadoChilpilla.poderActual != 1 && etapaSaltoMagico > 0)
        {
            etapaSaltoMagico = 4;
        }
        
        v = Input.GetAxisRaw("Vertical");
        h = Input.GetAxisRaw("Horizontal");


        EjecutarSaltoMagico(v, h);

        if (etapaSaltoMagico == 0)
        {  

            objetoSaltoMagicoRuta.transform.position = transform.position;
            posicionSaltoMagico = transform.position + transform.forward;
            objetoSaltoMagicoBase.transform.position = posicionSaltoMagico;

            animador.SetBool("Ataque1", false);
            animador.SetBool("Ataque2", false);
            animador.SetBool("Golpeado", false);
            animador.SetBool("Defensa", false);
            animador.SetBool("Salto", false);
            animador.SetBool("AtaqueBasico", false);
            animador.SetFloat("Velocidad", 0f);
            animador.SetBool("Cayendo", false);
            animador.SetBool("Piso", true);
            animador.SetBool("saltoMagico", false);
            
            estadoChilpilla.bloqueaCambioPoder = false;
            etapaSaltoMagico = 1;
            objetoSaltoMagicoBase.gameObject.SetActive(true);
            objetoSaltoMagicoRuta.gameObject.SetActive(true);
        }
        else if (etapaSaltoMagico == 2)
        {
            objetoSaltoMagicoBase.gameObject.SetActive(true);
            objetoSaltoMagicoRuta.gameObject.SetActive(true);

            // In flight the trail time grows by 10 per second until it reaches 5 or slightly more.
            if(estela.time < 5)
             estela.time= estela.time + Time.deltaTime * 10 ;

            animador.SetBool("saltoMagico", true);
            estadoChilpilla.bloqueaCambioPoder = true;
        }
        else if (etapaSaltoMagico == 3 || etapaSaltoMagico == 4)
        {
            objetoSaltoMagicoBase.gameObject.SetActive(false);
            objetoSaltoMagicoRuta.gameObject.SetActive(false);
            animador.SetBool("saltoMagico", false);
            // After landing or cancelling the trail shrinks at 20 per second; only once it is gone
            // does power change unlock and the stage return to 0, and only a landing clears
            // poderActual.
            if (estela.time > 0)
                estela.time = estela.time - Time.deltaTime * 20;
            if (estela.time <= 0)
            {

                estadoChilpilla.bloqueaCambioPoder = false;
                if (etapaSaltoMagico == 3)
                    estadoChilpilla.poderActual = 0;
                etapaSaltoMagico = 0;
            }

        }



    }
}
