/*
 * Connects a clickable menu item to a shared Control_Inicio_Menu. While the cursor is over its
 * collider, it writes its menu and scene ids into that controller. On a click it updates the
 * controller's scene-menu switch and sets AccionMouse when any of its three button flags is on.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class Menu_Gui_Mouse : MonoBehaviour
{
    /// <summary>
    /// Must be assigned, because both mouse handlers dereference it.
    /// </summary>
    public Control_Inicio_Menu Control_Inicio_Menu = null;
    
    public int IdentificadorMenu = 0;
    
    public int IdentificadorEscena = 0;
    
    public bool IncrementaEscena = false;
    
    public bool MouseBoton = false;
    
    public bool MouseBotonComenzar = false;
    
    public bool MouseBotonSalir = false;
    
    public virtual void Update()
    {
    }
    
    public virtual void OnMouseOver()
    {
        this.Control_Inicio_Menu.LugarMenuGeneral = this.IdentificadorMenu;
        this.Control_Inicio_Menu.LugarMenuEscena = this.IdentificadorEscena;
    }
    
    public virtual void OnMouseDown()
    {
        // swMenuEscena becomes true when IncrementaEscena is set and false only for a
        // non-incrementing item with scene id 0. Any other item leaves the switch unchanged.
        if ( this.IncrementaEscena == true )
        {
            this.Control_Inicio_Menu.swMenuEscena = true;
        }
        else
        {
            if (!this.IncrementaEscena && this.IdentificadorEscena == 0)
            {
                this.Control_Inicio_Menu.swMenuEscena = false;
            }
        }
        // The three flags all trigger the same AccionMouse signal.
        if ( this.MouseBoton == true )
        {
            this.Control_Inicio_Menu.AccionMouse = true;
        }
        if ( this.MouseBotonComenzar == true )
        {
            this.Control_Inicio_Menu.AccionMouse = true;
        }
        if ( this.MouseBotonSalir == true )
        {
            this.Control_Inicio_Menu.AccionMouse = true;
        }
    }
    
    public virtual void Main()
    {
    }
}
