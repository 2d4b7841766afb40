using System;
using UnityEngine;

/// <summary>
/// Base de las habilidades y los pergaminos de conocimiento: flota en la escena hasta ser tomado. Al
/// tomarlo gira, muestra su dialogo una vez y luego pasa a la capa Inventory. Control_Inventario muestra
/// nombreInventario e imagenInventario.
/// </summary>
[Serializable]
public abstract class Inventory_Coleccionable : MonoBehaviour
{
    public float variacion = 0.5f;
    
    public float tiempoCiclo = 2;
    
    public string nombreInventario = null;
    
    public Texture2D imagenInventario = null;
    
    public string textoMensaje = null;
    
    public bool permiteSalir = true;
    
    public float tiempoMensaje = 8f;
    
    private float alturaI = 0f;
    
    private float cicloTemp = 0f;
    
    private int capaInventario = 0;
    
    private bool swMensaje = false;
    
    private bool inventariado = false;
    
    // Inicializa la altura de flotacion y la capa
    public virtual void Start()
    {
        this.capaInventario = LayerMask.NameToLayer("Inventory");
        this.alturaI = transform.position.y;
        this.cicloTemp = 0;
        this.inventariado = false;
    }
    
    public virtual void Update()
    {
        // Flota mientras no ha sido tomado
        if (!this.inventariado)
        {
            cicloTemp += Time.deltaTime * tiempoCiclo;
            if ( ! ( cicloTemp <= 6.2831855f ) )
            {
                cicloTemp = 0;
            }
            Vector3 v = transform.position;
            v.y = this.alturaI + Mathf.Sin(cicloTemp) * this.variacion;
            transform.position = v;
            return;
        }
        // Tomado: gira y repite el dialogo hasta que Gui_General lo abra
        this.transform.Rotate(Vector3.up + Vector3.forward + Vector3.left);
        if (this.swMensaje)
        {
            Gui_General.MostrarDialogo((long)this.tiempoMensaje, this.imagenInventario, this.textoMensaje, this.permiteSalir);
            if (Gui_General.swDialogo)
            {
                this.swMensaje = false;
            }
        }
        // Cerrado el dialogo, pasa a la capa del Inventario
        else if (!Gui_General.swDialogo)
        {
            this.CambiaCapa(this.capaInventario);
        }
    }
    
    // Entrega el objeto a su lista de Control_Inventario
    protected abstract void Entrega();
    
    // Al tocarlo el Player: lo agrega al inventario y muestra el dialogo
    public virtual void AgregaInventario()
    {
        this.Toma();
        this.swMensaje = true;
        if ( audio && audio.clip )
        {
            audio.Play();
        }
    }
    
    // Los que se tienen desde el inicio: sin dialogo ni sonido, directo a la capa Inventory
    public virtual void AgregaInventarioInicial()
    {
        this.Toma();
        this.CambiaCapa(this.capaInventario);
    }
    
    // Lo entrega al inventario; sin collider no se puede volver a tomar
    private void Toma()
    {
        if ( particleSystem )
        {
            particleSystem.Stop();
        }
        this.inventariado = true;
        this.Entrega();
        if ( collider )
        {
            collider.enabled = false;
        }
    }
    
    // Pasa el objeto y todos sus hijos a la capa dada
    private void CambiaCapa(int capa)
    {
        foreach (Component parte in gameObject.GetComponentsInChildren(typeof(Transform)))
        {
            parte.gameObject.layer = capa;
        }
    }
}
