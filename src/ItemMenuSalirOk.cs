/*
 * Groups two Transform references, Menu and MenuSelect, as a serializable value editable in the
 * Inspector when used as a component field.
 */
using System;
using UnityEngine;


[Serializable]
public class ItemMenuSalirOk
{
    public Transform        Menu;
    public Transform        MenuSelect;
}
