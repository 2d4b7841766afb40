/*
 * Makes a collectible bob up and down while it sits untouched on the Default layer, then, once it
 * is added to the inventory or used, spins it, shows it in a timed dialog and finally moves it to
 * the inventory layer or destroys it. AgregaInventario, Usar and DesapareceBaculo spawn the
 * magiaTomado effect, disable the collider and raise swMensaje. Update turns that flag into one
 * dialog request, clears it when Gui_General.swDialogo reports the dialog open, and acts on
 * inventariado or usado only after the dialog closes. CambiaCapa sets a layer on the object and
 * all of its descendants.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class Inventory_Usable : MonoBehaviour
{
    /// <summary>
    /// Bob amplitude in world units: y swings between alturaI - variacion and alturaI + variacion.
    /// </summary>
    public float variacion = 0.5f;
    
    /// <summary>
    /// Multiplies elapsed seconds to advance the sine phase; at 2 one full 2π cycle takes about
    /// 3.14 seconds.
    /// </summary>
    public float tiempoCiclo = 2;
    
    public string nombreInventario = null;
    
    public Transform magiaTomado = null;
    
    public bool usarImagenMensaje = true;
    
    public string textoMensaje = null;
    
    public bool permiteSalir = true;
    
    public bool permiteBloqueo = false;
    
    public float tiempoMensaje = 8f;
    
    public Camera camaraObjeto = null;
    
    public RenderTexture imagenObjeto = null;
    
    public Texture2D PlataVida = null;
    
    public int valorVida = 0;
    
    public int valorMagia = 0;
    
    public bool devolver = false;
    
    /// <summary>
    /// Resting height captured in Start; every bobbing frame writes y relative to it, so moving the
    /// object later snaps it back to this height.
    /// </summary>
    private float alturaI = 0f;
    
    private float cicloTemp = 0f;
    
    private int capaInventario = 0;
    
    private int capaMensaje = 0;
    
    private int capaDefault = 0;
    
    /// <summary>
    /// Pending dialog request; it stays set until Update sees Gui_General.swDialogo become true.
    /// </summary>
    private bool swMensaje = false;
    
    private bool inventariado = false;
    
    private bool usado = false;
    
    // Use this for initialization
    public virtual void Start()
    {
        // Layer ids are looked up by name once; Unity returns -1 for a name that has no layer.
        this.capaInventario = LayerMask.NameToLayer("Inventory");
        this.capaMensaje = LayerMask.NameToLayer("Mensage");
        this.capaDefault = LayerMask.NameToLayer("Default");
        this.alturaI = transform.position.y;
        this.cicloTemp = 0;
        this.inventariado = false;
        this.usado = false;
    }
    
    // Update is called once per frame
    public virtual void Update()
    {
        if (transform.gameObject.layer == this.capaDefault && !this.inventariado && !this.usado )
        {
            cicloTemp += Time.deltaTime * tiempoCiclo;
            // Wraps the phase at 2π, e.g. 6.2 + 0.1 = 6.3 resets to 0, and because sine is
            // periodic the jump barely shows.
            if ( ! ( cicloTemp <= 6.2831855f ) )
            {
                cicloTemp = 0;
            }
            Vector3 v = transform.position;
            v.y = this.alturaI + Mathf.Sin(cicloTemp) * this.variacion;
            transform.position = v;
        }
        else
        {
            // Adds (-1, 1, 1) degrees of rotation per frame, so spin speed depends on frame rate.
            this.transform.Rotate(Vector3.up + Vector3.forward + Vector3.left);
            if( this.swMensaje )
            {
                // The object and its children move to the message layer, and a camera one unit
                // behind it on z is aimed at it, so the render texture shows the item.
                this.CambiaCapa(null, this.capaMensaje);
                this.camaraObjeto.transform.position = this.transform.position - Vector3.forward;
                this.camaraObjeto.transform.LookAt(this.transform);
                // A PlataVida texture, when assigned, replaces the rendered object image in the
                // dialog.
                if ( this.PlataVida )
                {
                    Gui_General.MostrarDialogo((long)this.tiempoMensaje, this.PlataVida, this.textoMensaje, this.permiteSalir, this.permiteBloqueo);
                }
                 else
                {
                    Gui_General.MostrarDialogo((long)this.tiempoMensaje, this.imagenObjeto, this.textoMensaje, this.permiteSalir, this.permiteBloqueo);
                }
            }
            if (Gui_General.swDialogo && this.swMensaje)
            {
                this.swMensaje = false;
            }
            // Runs only once the dialog is closed and no request is pending, which keeps the
            // object visible while its dialog is shown.
            if (!Gui_General.swDialogo && !this.swMensaje)
            {
                if (this.inventariado)
                {
                    this.CambiaCapa(null, this.capaInventario);
                }
                if (this.usado)
                {
                    GameObject.Destroy(this.transform.gameObject);
                }
            }
        }
    }
    
    public virtual void AgregaInventario()
    {
        if ( particleSystem )
        {
            particleSystem.Stop();
        }
        // Registering the object happens before the flags change, so the inventory sees it while
        // it is still on its current layer.
        Control_Inventario.AgregaInventario(transform.gameObject);
        this.swMensaje = true;
        // The spawned effect is a separate object and is handed this object through
        // activarEmision; magiaTomado must hold an Efecto_Objeto_Tomado.
        Transform efecto = (Transform)UnityEngine.Object.Instantiate(this.magiaTomado);
        Efecto_Objeto_Tomado efectoTomado = efecto.GetComponent("Efecto_Objeto_Tomado") as Efecto_Objeto_Tomado;
        efectoTomado.activarEmision(transform.gameObject);
        this.inventariado = true;
        // Disabling the collider stops further trigger or click pickups on the same object.
        if ( collider )
        {
            collider.enabled = false;
        }
        if ( audio && !RuntimeServices.EqualityOperator(audio.clip, string.Empty) )
        {
            audio.Play();
        }
    }
    
    public virtual void DesapareceBaculo()
    {
        if ( particleSystem )
        {
            particleSystem.Stop();
        }
        this.swMensaje = true;
        Transform efecto = (Transform)UnityEngine.Object.Instantiate(this.magiaTomado);
        Efecto_Objeto_Tomado efectoTomado = efecto.GetComponent("Efecto_Objeto_Tomado") as Efecto_Objeto_Tomado;
        efectoTomado.activarEmision(transform.gameObject);
        if ( collider )
        {
            collider.enabled = false;
        }
        if ( audio && !RuntimeServices.EqualityOperator(audio.clip, string.Empty) )
        {
            audio.Play();
        }
        // Destroy takes effect at the end of the frame, so the effect and sound started above are
        // the visible result of this path.
        GameObject.Destroy(transform.gameObject);
    }
    
    /// <summary>
    /// Gives the object at scene start with no effect, sound or dialog, and changes the layer
    /// immediately rather than waiting in Update.
    /// </summary>
    public virtual void AgregaInventarioInicial()
    {
        if ( particleSystem )
        {
            particleSystem.Stop();
        }
        this.inventariado = true;
        Control_Inventario.AgregaInventario(transform.gameObject);
        if ( collider )
        {
            collider.enabled = false;
        }
        this.CambiaCapa(null, this.capaInventario);
    }
    
    public virtual void Usar()
    {
        if ( particleSystem )
        {
            particleSystem.Stop();
        }
        if ( this.usarImagenMensaje )
        {
            // With usarImagenMensaje off no dialog is requested, so Update destroys the object on
            // the first frame the dialog flag is clear.
            this.swMensaje = true;
        }
        Transform efecto = (Transform)UnityEngine.Object.Instantiate(this.magiaTomado);
        Efecto_Objeto_Tomado efectoTomado = efecto.GetComponent("Efecto_Objeto_Tomado") as Efecto_Objeto_Tomado;
        efectoTomado.activarEmision(transform.gameObject);
        this.usado = true;
        if ( collider )
        {
            collider.enabled = false;
        }
    }
    
    /// <summary>
    /// A null objeto means this object; only then is an early return taken when its layer already
    /// matches, and otherwise every child is visited depth-first.
    /// </summary>
    public virtual void CambiaCapa(GameObject objeto, int capa)
    {
        if ( !objeto )
        {
            objeto = transform.gameObject;
            if (objeto.layer == capa)
            {
                return;
            }
        }
        objeto.layer = capa;
        IEnumerator hijos = UnityRuntimeServices.GetEnumerator(objeto.transform);
        while (hijos.MoveNext())
        {
            Transform hijo = (hijos.Current as Transform);
            CambiaCapa(hijo.gameObject, capa);
        }
    }
    
    public virtual void Main()
    {
    }
}
