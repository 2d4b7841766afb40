/*
 * Runs an avalanche gated by two flags. estado is set by Habilitar and Deshabilitar, which also
 * make the collider a trigger or solid. activado is set by Activar when the Player enters the
 * trigger, and Activar can also play a cinematic. While disabled, touching the solid collider
 * shows a waiting message at most once per cooldown. Once enabled and activated, Update starts the
 * avalanche a single time, counts tiempoRigidBody down, then makes the rocks kinematic.
 */
using System;
using UnityEngine;

[Serializable]
public class Efecto_Alub : MonoBehaviour
{
    public bool                 estado;
    public Transform            limitesParaActivar;
    public Transform            limitesParaDesactivar;
    public Transform            rocasDinamicas;
    public AudioSource          sonido;
    public float                retardoSonido;
    public Transform            camara;
    public float                tiempoVibrar = 3;
    public ParticleSystem       polvo;
    public ParticleSystem       polvoMagia;
    public Control_Cinematica   cinematica;
    public String               mensajeEspera;
    public float                duracionMensajeEspera;
    public float                tiempoRigidBody = 15;
    public AudioSource          audioAlud;
    
    private Boolean             activado;
    private Boolean             terminado;
    private float               tiempoEsperaMensaje;
    private float               auxTiempoEsperaMensaje;
    private Boolean             swRigidbody;
   
   	public virtual void Start ()
   	{
   	    activado = false;
   	    terminado = false;
   	    // The collider mode follows estado: solid while disabled so contact raises the message,
   	    // and a trigger while enabled so the Player can walk in and start the avalanche.
   	    if(collider && !estado)
   	    {
   	        collider.isTrigger = false;;
   	    }
   	    if(collider && estado == true)
   	    {
   	        collider.isTrigger = true;;
   	    }
   	    // Cooldown length between waiting messages, in seconds.
   	    tiempoEsperaMensaje = 5;
   	    auxTiempoEsperaMensaje = 0;
   	}     
   	
   	public virtual void OnTriggerEnter ( Collider col)
   	{
   	    if(col.gameObject.tag == "Player" && estado == true && !terminado)
   	    {
   	        Activar();
   	    }
   	}
   	
   	public virtual void OnCollisionEnter ( Collision col)
   	{
   	    // A positive auxTiempoEsperaMensaje means the cooldown is still running, so repeated
   	    // contact shows no new message.
   	    if(col.gameObject.tag == "Player" && !estado && !terminado && !(auxTiempoEsperaMensaje>0))
   	    {
   	        // The cast truncates the duration, for example 2.7 seconds becomes 2.
   	        Gui_General.MostrarMensaje(((long)duracionMensajeEspera), mensajeEspera);
   	        auxTiempoEsperaMensaje = tiempoEsperaMensaje;
   	    }
   	}
    
    public virtual void Update ()
    {
        // Counts the cooldown down each frame and clamps it at zero.
        auxTiempoEsperaMensaje -= Time.deltaTime;
        if(!(auxTiempoEsperaMensaje >= 0))
        {
            auxTiempoEsperaMensaje = 0;
        }
        
        // terminado makes this start block run once. Activar resets terminado to false, so a later
        // Activar call replays the avalanche.
        if((estado && activado) && !terminado)
        {
            limitesParaActivar.gameObject.SetActive(true);
            limitesParaDesactivar.gameObject.SetActive(false);
            rocasDinamicas.gameObject.SetActive(true);
            // The avalanche sound starts retardoSonido seconds later.
            sonido.PlayDelayed(retardoSonido);
            polvo.Play();
            polvoMagia.Play();
            audioAlud.Play();
            terminado = true;
            // The camara transform must carry a Control_Camara_Basico component for the shake.
            Control_Camara_Basico _camara = camara.GetComponent("Control_Camara_Basico") as Control_Camara_Basico;
            _camara.Vibrar(tiempoVibrar);
        }
        else if((estado && activado && terminado) && tiempoRigidBody>0)
        {
            // Example: with the default of 15, the rocks stay physically simulated for about 15
            // seconds after the avalanche starts.
            tiempoRigidBody -= Time.deltaTime;
            swRigidbody = false;
            Debug.Log("Tiempo Alud");
        }
        else if((estado && activado && terminado) && tiempoRigidBody<=0 && !swRigidbody)
        {
            // Only direct children of rocasDinamicas are frozen. swRigidbody limits this to a
            // single pass after the countdown.
            foreach(Transform t in rocasDinamicas)
            {
                if(t.rigidbody)
                {
                    t.rigidbody.isKinematic = true;
                }
            }
            swRigidbody = true;
        }
        else if(!estado || !activado)
        {
            // Runs every frame while disabled or not activated. Deshabilitar after an avalanche
            // therefore hides the rocks again and stops the sound.
            limitesParaActivar.gameObject.SetActive(false);
            limitesParaDesactivar.gameObject.SetActive(true);
            rocasDinamicas.gameObject.SetActive(false);
            sonido.Stop();
        }
    }
    
    public virtual void Habilitar ()
    {
        estado = true;
        if(collider)
        {
            collider.isTrigger = true;
        }
    }
    
    public virtual void Deshabilitar ()
    {
        estado = false;
        if(collider)
        {
            collider.isTrigger = false;
        }
    }
    
    public virtual void Activar ()
    {
        activado = true;
        terminado = false;
        if(cinematica)
        {
            cinematica.Play();
        }
    }
}
