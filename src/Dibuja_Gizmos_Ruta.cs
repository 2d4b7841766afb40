/*
 * Builds a Catmull-Rom path through the positions of the listaPosicion transforms. Start samples
 * it into array_posicion, and OnDrawGizmos redraws it in the editor from the live transforms: a
 * wire sphere at each node and line segments between samples. Both walk an
 * Interpolate.NewCatmullRom enumerator and stop when it yields the first node's position again.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class Dibuja_Gizmos_Ruta : MonoBehaviour
{
    public Transform[]      listaPosicion;
    public Color            color;
    /// <summary>
    /// Public and serialized, but Start overwrites it, so any values entered in the Inspector are
    /// replaced.
    /// </summary>
    public Vector3[]        array_posicion;
    
    private Vector3[]       ubicaciones;
    private Vector3[]       ubica;
    private Boolean         done = true;
    private float           cant_ubicacion_nodo;
    
   
    public virtual void Start ()
    {
        ActualizaInterpolaArray();    
    }
   
    
    public virtual void Update ()
    {
        done = true;
    }
    
    public virtual void ActualizaInterpolaArray ()
    {   
        float id = 0;
        ubica = new Vector3[listaPosicion.Length];
        for(int i=0;i<listaPosicion.Length;i++)
        {
            ubica[i] = listaPosicion[i].position;
        }
        
        // The first pass only counts samples to size the array; the second pass, on a fresh
        // enumerator, fills it.
        IEnumerator it = Interpolate.NewCatmullRom(ubica, 50, false);
        Vector3 inicio = ubica[0];
        // The first yielded value is skipped, and slot 0 is set directly to the first node.
        it.MoveNext();
        cant_ubicacion_nodo = 0;
        // Example: if the start position comes back as the 120th value after the skipped one, the
        // count is 120, the array holds 121, and slots 1 to 120 are filled. If it never comes
        // back, every remaining value is counted and the fill loop ends with the enumerator.
        while (it.MoveNext())
        {
            cant_ubicacion_nodo += 1;
            if ((Vector3) it.Current == inicio)
            {
                break;
            }
        }
        
        array_posicion = new Vector3[(int) (cant_ubicacion_nodo + 1)];
        array_posicion[0] = ubica[0];
        IEnumerator it2 = Interpolate.NewCatmullRom(ubica, 50, false);
        it2.MoveNext();
        while (it2.MoveNext())
        {
            Vector3 actual = (Vector3) it2.Current;
            id += 1;
            array_posicion[(int) id] = actual;
            if (actual == inicio)
            {
                return;
            }
        }
    }
    
    public virtual void OnDrawGizmos ()
    {   
        // Rebuilt on every gizmo draw so moving a node transform in the editor shows at once.
        ubicaciones = new Vector3[listaPosicion.Length];
        for(int i=0;i<listaPosicion.Length;i++)
        {
            ubicaciones[i] = listaPosicion[i].position;
        }
        if ((listaPosicion != null) && (listaPosicion.Length >= 2) && (ubicaciones != null))
        {
            Gizmos.color = color;
            for(int i=0;i<listaPosicion.Length;i++)
            {
                Gizmos.DrawWireSphere(listaPosicion[i].position, 0.15f);
            }
            if (listaPosicion.Length >= 2)
            {
                IEnumerator it = Interpolate.NewCatmullRom(ubicaciones, 50, false);
                Vector3 inicio = ubicaciones[0];
                Vector3 anterior = inicio;
                it.MoveNext();
                while (it.MoveNext())
                {
                    Vector3 actual = (Vector3) it.Current;
                    Gizmos.DrawLine(anterior, actual);
                    anterior = actual;
                    // Drawing stops once a segment ends back at the first node.
                    if (anterior == inicio)
                    {
                        return;
                    }
                }
            }
        }
    } 
}
