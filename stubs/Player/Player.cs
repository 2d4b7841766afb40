// Stand-in for the Unity player: builds the title scene, runs the frame loop and feeds it typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Player
{
    static List<GUIElement> screen = new List<GUIElement>();
    static GameObject hovered;

    public static void Main(string[] args)
    {
        Engine.Clear();
        PlayerPrefs.path = Path.Combine(AppContext.BaseDirectory, "Player.prefs");
        Application.levelCount = 18; // the game's menus name levels up to 17
        Engine.LoadScene = level => { Console.WriteLine("level " + level + " loads" + (level == 0 ? "" : ": it has no scene here")); if (level == 0) Title(); };
        Title();
        Engine.Frame();
        Show();
        for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit"; )
        {
            Console.WriteLine("> " + line);
            if (Do(line)) Show();
            else Console.WriteLine("commands: up, down, left, right, jump, wait SECONDS, over NAME, click NAME, type TEXT, quit");
            if (Application.quitRequested) { Console.WriteLine("the game quits"); return; }
        }
    }

    // Runs one typed command and the frames after it; false when the command is unknown.
    public static bool Do(string line)
    {
        string[] w = line.Trim().Split(new[] { ' ' }, 2);
        string arg = w.Length > 1 ? w[1] : "";
        switch (w[0])
        {
            case "up": Press("Vertical", 1); break;
            case "down": Press("Vertical", -1); break;
            case "left": Press("Horizontal", -1); break;
            case "right": Press("Horizontal", 1); break;
            case "jump": Input.SetButton("Jump", true); Engine.Frame(); Input.SetButton("Jump", false); break;
            case "wait": Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture)); break;
            case "over": if (!Over(arg)) Console.WriteLine("nothing named " + arg + " on the screen"); break;
            case "click": Click(arg); break;
            case "type": GUI.Type(arg); break;
            default: return false;
        }
        Engine.Run(0.25f); // past the menu's 0.2 s wait between moves
        return true;
    }

    static void Press(string axis, float value) { Input.SetAxis(axis, value); Engine.Frame(); Input.SetAxis(axis, 0); }

    // The mouse moves onto the active object of that name (none: off the last one).
    static bool Over(string name)
    {
        GameObject g = GameObject.Find(name);
        if (hovered && hovered != g) hovered.SendMessage("OnMouseExit");
        if (g) g.SendMessage("OnMouseOver");
        hovered = g;
        return g;
    }

    // A press on the object of that name, else on the GUI control drawn with that text or number (#n).
    static void Click(string name)
    {
        if (Over(name)) { hovered.SendMessage("OnMouseDown"); return; }
        for (int i = 0; i < GUI.Drawn.Count; i++)
        {
            Rect r = GUI.Drawn[i].rect;
            if (GUI.Drawn[i].text == name || "#" + i == name) { GUI.Click(new Vector2(r.x + r.width / 2, r.y + r.height / 2)); return; }
        }
        Console.WriteLine("nothing named " + name + " on the screen");
    }

    // What the screen shows: the active GUITextures, the GUITexts with their text, and what OnGUI drew.
    static void Show()
    {
        List<string> seen = new List<string>();
        foreach (GUIElement e in screen)
            if (e && e.gameObject.activeInHierarchy) seen.Add(e is GUIText ? e.name + " \"" + ((GUIText)e).text + "\"" : e.name);
        for (int i = 0; i < GUI.Drawn.Count; i++) seen.Add("#" + i + " " + GUI.Drawn[i].kind + " \"" + GUI.Drawn[i].text + "\"");
        Console.WriteLine("  screen: " + string.Join(", ", seen));
    }

    // Scene 0, the title screen, as the game's scene joins it. Its objects start hidden; the scripts show them.
    public static Control_Inicio_Menu Title()
    {
        screen.Clear();
        hovered = null;
        Control_Inicio_Menu menu = new GameObject("title").AddComponent<Control_Inicio_Menu>();
        menu.audioMenu = menu.gameObject.AddComponent<AudioSource>();
        menu.presentaGUI = Tex("splash"); menu.tituloGUI = Tex("title art"); menu.fondoGUI = Tex("title bar");
        menu.refTecladoGUI = Tex("keyboard help"); menu.refJoystickGUI = Tex("joystick help");
        menu.MenuMedalla = Tex("medals"); menu.MenuGeneral = Tex("main menu"); menu.MenuEscena = Tex("level picker");
        menu.textoGUI = Text("prompt"); menu.textoGUIActivar = Text("activation prompt");
        string[] main = { "play", "levels", "quit" };
        menu.listaMenuPincipal = new ItemMenuPrincipal[3];
        for (int i = 0; i < 3; i++)
            menu.listaMenuPincipal[i] = new ItemMenuPrincipal { Menu = Entry(menu, main[i], i), MenuSelect = Entry(menu, main[i] + " selected", i) };
        menu.listaMenuEscena = new ItemMenuEscena[8];
        for (int i = 0; i < 8; i++)
            menu.listaMenuEscena[i] = new ItemMenuEscena { ItemEscena = i + 1, Menu = Entry(menu, "level " + (i + 1), 1, i),
                MenuSelect = Entry(menu, "level " + (i + 1) + " selected", 1, i), MenuBloqueo = Tex("level " + (i + 1) + " locked").transform };

        Activacion act = menu.Activacion = new GameObject("activation").AddComponent<Activacion>();
        act.Control_Inicio_Menu = menu;
        act.fondo = Tex("licence panel").transform;
        act.TexturaFondo = act.fondo.guiTexture.texture;
        act.TexturaFondo2 = new Texture2D(1, 1);
        act.nombreRectField = act.correoRectField = act.serialRectField = new Rect(0, 0, 200, 20);
        act.BotonRect = new Rect(462, 0, 100, 30);
        Transform panel = Tex("quit panel").transform;
        act.ControlLicencia = Licence(menu, "licence button").transform;
        act.ControlLicencia.GetComponent<Control_MouseLicencia>().swShowLicencia = true;
        act.cerrarLicencia = Licence(menu, "licence close").transform;
        act.cerrarLicencia.GetComponent<Control_MouseLicencia>().swHideLicencia = true;
        act.cerrarJuego = Licence(menu, "quit button").transform;
        act.cerrarJuego.GetComponent<Control_MouseLicencia>().CerrarJuego = true;
        act.cerrarJuego.GetComponent<Control_MouseLicencia>().CapaSalir = panel;
        Salir(act, panel, "Si");
        Salir(act, panel, "No");
        return menu;
    }

    static GUITexture Tex(string name)
    {
        GUITexture t = new GameObject(name).AddComponent<GUITexture>();
        t.texture = new Texture2D(1, 1);
        t.gameObject.SetActive(false);
        screen.Add(t);
        return t;
    }

    static GUIText Text(string name)
    {
        GUIText t = new GameObject(name).AddComponent<GUIText>();
        t.font = new Font();
        screen.Add(t);
        return t;
    }

    // A main-menu entry: play starts, levels opens the level picker, quit quits; a level entry (its index given)
    // is selected by a hover and acts as Jump on a click.
    static Transform Entry(Control_Inicio_Menu menu, string name, int slot, int level = -1)
    {
        GUITexture t = Tex(name);
        t.gameObject.AddComponent<BoxCollider>();
        Menu_Gui_Mouse m = t.gameObject.AddComponent<Menu_Gui_Mouse>();
        m.Control_Inicio_Menu = menu;
        m.IdentificadorMenu = slot;
        if (level >= 0) { m.IdentificadorEscena = level; m.MouseBoton = true; }
        else { m.MouseBotonComenzar = slot == 0; m.IncrementaEscena = slot == 1; m.MouseBotonSalir = slot == 2; }
        return t.transform;
    }

    static GUITexture Licence(Control_Inicio_Menu menu, string name)
    {
        GUITexture t = Tex(name);
        Control_MouseLicencia b = t.gameObject.AddComponent<Control_MouseLicencia>();
        b.Activacion = menu.Activacion;
        b.Control_Inicio_Menu = menu;
        return t;
    }

    // A button of the quit panel, its plain and lit layers beneath it.
    static void Salir(Activacion act, Transform panel, string name)
    {
        GUITexture t = Tex(name);
        t.transform.parent = panel;
        t.gameObject.SetActive(true);
        Control_ClickSalir c = t.gameObject.AddComponent<Control_ClickSalir>();
        c.Activacion = act; c.CapaSalir = panel; c.cambioCapa = true;
        c.Click_Salir_Si = name == "Si"; c.Click_Salir_No = name == "No";
        c.Capa = Tex(name + " plain").transform; c.Capa_Select = Tex(name + " lit").transform;
        c.Capa.parent = c.Capa_Select.parent = t.transform;
        c.Capa.gameObject.SetActive(true);
    }
}
