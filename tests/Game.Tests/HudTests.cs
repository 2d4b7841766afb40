using System.Collections;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test here starts from Scene.New(), so no objects or static state carry over from the
/// previous test.
/// </summary>
public class HudTests
{
    // The HUD with its pause menu: resume, restart and quit entries, and the two entries of the quit confirmation.
    static Gui_General Menu()
    {
        // Three pause entries (resume, restart, quit) and two confirmation entries. Each entry has
        // its normal and its selected Transform, and the tests read which of the two is active.
        Gui_General hud = GuiGeneralTests.Hud();
        hud.listaMenu = new ItemMenuSalir[3];
        for (int i = 0; i < 3; i++)
            hud.listaMenu[i] = new ItemMenuSalir { Menu = Scene.Add<Transform>("Menu" + i), MenuSelect = Scene.Add<Transform>("MenuSelect" + i) };
        hud.listaMenuSalir = new ItemMenuSalirOk[2];
        for (int i = 0; i < 2; i++)
            hud.listaMenuSalir[i] = new ItemMenuSalirOk { Menu = Scene.Add<Transform>("Salir" + i), MenuSelect = Scene.Add<Transform>("SalirSelect" + i) };
        return hud;
    }

    /// <summary>
    /// The button is down for one frame and up the next, so the HUD sees exactly one press.
    /// </summary>
    static void Press(string button)
    {
        Input.SetButton(button, true);
        Engine.Frame();
        Input.SetButton(button, false);
        Engine.Frame();
    }

    /// <summary>
    /// The axis is held for a single frame and then released. 0.3 s pass before the next call, so
    /// back-to-back calls count as separate steps.
    /// </summary>
    static void Move(float vertical)
    {
        Input.SetAxis("Vertical", vertical);
        Engine.Frame();
        Input.SetAxis("Vertical", 0);
        Engine.Run(0.3f);
    }

    [Fact]
    public void PauseMenuStopsTimeAndItsSecondEntryRestartsTheGame()
    {
        Scene.New();
        Gui_General hud = null;
        // The HUD is built inside the load callback, so `hud` points at the copy that belongs to
        // the loaded level.
        Engine.LoadScene = n => hud = Menu();
        Application.LoadLevel(2);
        Engine.Frame();
        Press("Start");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(hud.MenuActivo());
        Assert.False(Administrador_Escena.EsJugable());
        Engine.Run(1.5f);
        // A negative vertical value moves the cursor down, from entry 0 to entry 1 (restart).
        Move(-1);
        Assert.True(hud.listaMenu[1].MenuSelect.gameObject.activeInHierarchy);
        Assert.False(hud.listaMenu[0].MenuSelect.gameObject.activeInHierarchy);
        Press("Jump");
        // Restarting loads level 0 and sets timeScale back to 1, even though the menu set it to 0.
        Assert.Equal(0, Application.loadedLevel);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void QuitFromThePauseMenuAsksForConfirmation()
    {
        Scene.New();
        Gui_General hud = Menu();
        Engine.Frame();
        Press("Start");
        Engine.Run(1.5f);
        // Moving up from entry 0 wraps to the last entry: with three entries, 0 goes to 2 (quit).
        Move(1);
        Assert.True(hud.listaMenu[2].MenuSelect.gameObject.activeInHierarchy);
        Press("Jump");
        // The first Jump on quit only opens the confirmation, with its first entry preselected.
        // The second Jump confirms.
        Assert.False(Application.quitRequested);
        Assert.True(hud.MenuFondoSalir.gameObject.activeInHierarchy);
        Assert.True(hud.listaMenuSalir[0].MenuSelect.gameObject.activeInHierarchy);
        Press("Jump");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void MessageWrapsItsWordsSlidesInAndTimesOut()
    {
        Scene.New();
        Gui_General hud = GuiGeneralTests.Hud();
        Engine.Frame();
        float rest = hud.objFondoMensaje.position.x;
        Gui_General.MostrarMensaje(2, "aaaa bbbb cccc dddd eeee");
        Engine.Frame();
        // On the first frame the background sits more than 0.1 to the right of its rest x, and it
        // slides back to rest by 1 s.
        Assert.True(hud.objFondoMensaje.position.x > rest + 0.1f);
        Engine.Run(1);
        // Five 4-letter words: the text breaks before the fifth word, and the space before the
        // break is kept.
        Assert.Equal("aaaa bbbb cccc dddd \neeee", hud.objTextoMensajeSolo.text);
        Assert.Equal(rest, hud.objFondoMensaje.position.x, 3);
        Engine.Run(1.5f);
        Assert.False(hud.objFondoMensaje.gameObject.activeInHierarchy);
    }

    [Fact]
    public void JumpClosesOnlyAClosableDialog()
    {
        Scene.New();
        GuiGeneralTests.Hud();
        Engine.Frame();
        // A dialog opened with false as its last argument ignores Jump and has to be hidden from
        // code.
        Gui_General.MostrarDialogo(10, "Espera", false);
        Engine.Run(0.5f);
        Press("Jump");
        Assert.True(Gui_General.swDialogo);
        Gui_General.OcultarDialogo();
        Engine.Run(0.5f);
        Gui_General.MostrarDialogo(10, "Sigue", true);
        Engine.Run(0.5f);
        Press("Jump");
        Assert.False(Gui_General.swDialogo);
    }

    [Fact]
    public void ShowsThePowerNameAndInventoryCountsAndDrawsTheOverlays()
    {
        Scene.New();
        Gui_General hud = GuiGeneralTests.Hud();
        Control_Inventario.listaObjetos = new ArrayList { 1, 2 };
        Control_Inventario.listaObjetosHabilidades = new ArrayList { 1 };
        Control_Inventario.listaObjetosConocimiento = new ArrayList();
        hud.miPersonaje.GetComponent<Control_Chilpilla_Estado>().poderActual = 2;
        Engine.Run(0.1f);
        // Power 2 is expected to show the name "Mira".
        Assert.Equal("Mira", hud.objNombrePoder.text);
        Assert.True(hud.objFondoNombrePoder.gameObject.activeInHierarchy);
        // The three counts follow the list sizes 2, 1 and 0. The lists are static, so each test
        // sets them itself.
        Assert.Equal(new[] { "2", "1", "0" }, new[] { hud.txtCantidadInv.text, hud.txtCantidadHab.text, hud.txtCantidadCon.text });
        int plain = GUI.Drawn.Count;
        Gui_General.MostrarBarraCinematica();
        Gui_General.MostrarDamage(2);
        Gui_General.MostrarDestelloANegro(2, false);
        Engine.Run(1.1f);
        Assert.Contains(GUI.Drawn, d => d.rect.y == -1 && d.rect.height == hud.factorBarra * Screen.height);
        // Expected draw calls: the cinematic bar adds 2, the damage overlay 1 and the flash to
        // black 2.
        Assert.Equal(plain + 2 + 1 + 2, GUI.Drawn.Count);
        Texture bar = GUI.Drawn.Find(d => d.rect.y == -1).texture;
        Engine.Frame();
        Assert.Same(bar, GUI.Drawn.Find(d => d.rect.y == -1).texture); // the next frame recolours it, makes no new one
        Engine.Run(1);
        // One second later only the bar's two draws remain.
        Assert.Equal(plain + 2, GUI.Drawn.Count);
        Gui_General.OcultarBarraCinematica();
        Engine.Run(1.1f);
        Assert.Equal(plain, GUI.Drawn.Count);
    }
}
