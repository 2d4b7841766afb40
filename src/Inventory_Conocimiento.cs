using System;
using UnityEngine;

/// <summary>
/// Pergamino de conocimiento que flota en la escena hasta ser tomado; Control_Inventario lo lista en su panel
/// de conocimientos. Los duendes lo desactivan mientras lo sostienen y al soltarlo llaman a Start.
/// </summary>
[Serializable]
public class Inventory_Conocimiento : Inventory_Coleccionable
{
    protected override void Entrega()
    {
        Control_Inventario.AgregaInventarioConocimiento(transform.gameObject);
    }
}
