/*
 * Serializable holder for two Transform references, with no behavior.
 */
using System;
using UnityEngine;

[Serializable]
public class ItemPaginacion
{

	public Transform PagL1R1;

	public Transform PagXC;
}
