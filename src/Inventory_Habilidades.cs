using System;
using UnityEngine;

/// <summary>
/// Habilidad que flota en la escena hasta ser tomada; Control_Inventario la lista en su panel de habilidades.
/// </summary>
[Serializable]
public class Inventory_Habilidades : Inventory_Coleccionable
{
    protected override void Entrega()
    {
        Control_Inventario.AgregaInventarioHabilidades(transform.gameObject);
    }
}
