using UnityEngine;
using Xunit;

// The title screen (scene 0) as the player program builds it, driven by the player's typed commands.
public class TitleTests
{
    static Control_Inicio_Menu Menu()
    {
        Scene.New();
        Control_Inicio_Menu menu = Player.Title();
        // The splash lasts 5 s, so this wait ends on the main menu.
        Player.Do("wait 5");
        return menu;
    }

    static bool Shown(string name) { return GameObject.Find(name) != null; }

    [Fact]
    public void SplashThenMainMenuWhereVerticalWrapsAndJumpPlaysOrQuits()
    {
        Scene.New();
        Player.Title();
        Player.Do("wait 4.5");
        // At 4.5 s the splash still shows; the main menu appears by 5 s.
        Assert.True(Shown("splash"));
        Assert.False(Shown("main menu"));
        Player.Do("wait 0.5");
        Assert.False(Shown("splash"));
        Assert.True(Shown("play selected"));
        // Up from the first entry wraps to the last; down from the last wraps back.
        Player.Do("up");
        Assert.True(Shown("quit selected"));
        Player.Do("jump");
        // Jump on quit requests it, but the menu stays open and keeps taking input.
        Assert.True(Application.quitRequested);
        Player.Do("down");
        Assert.True(Shown("play selected"));
        Player.Do("jump");
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal(1, PlayerPrefs.GetInt("EscenaActual")); // a first run has reached level 1 only
    }

    [Fact]
    public void LevelPickerOpensOnLevelsSkipsUnreachedLevelsAndLoadsTheChosenOne()
    {
        Scene.New();
        // Levels 1 and 2 are reachable and level 3 is shown locked.
        PlayerPrefs.SetInt("EscenaActual", 3); // the progress of an earlier run, which the title keeps
        Player.Title();
        Player.Do("wait 5");
        Player.Do("down");
        // Right on levels opens the picker on level 1.
        Player.Do("right");
        Assert.True(Shown("level picker"));
        Assert.True(Shown("level 1 selected"));
        Assert.True(Shown("level 3 locked"));
        Player.Do("up");
        // With level 3 locked, up and then two downs from level 1 end on level 2.
        Player.Do("down");
        Player.Do("down");
        Assert.True(Shown("level 2 selected"));
        // Left closes the picker.
        Player.Do("left");
        Assert.False(Shown("level picker"));
        Player.Do("click levels selected");
        // Clicking the selected levels entry opens the picker again on level 1.
        Assert.True(Shown("level 1 selected"));
        Player.Do("down");
        Player.Do("jump");
        Assert.Equal(2, Application.loadedLevel);
    }

    [Fact]
    public void HoverSelectsAnEntryOfTheMenuOrLevelPickerAndAClickActsOnceAsJump()
    {
        Menu();
        // Set after the title is built; level 3 still opens later, so reachability is read after
        // this point.
        PlayerPrefs.SetInt("EscenaActual", 4);
        Player.Do("over quit");
        Assert.True(Shown("quit selected"));
        Player.Do("click quit selected");
        Assert.True(Application.quitRequested);
        Player.Do("over play");
        Assert.True(Shown("play selected"));
        // Hovering only selects; nothing loads until a click.
        Assert.Equal(0, Application.loadedLevel);
        Player.Do("click levels");
        Player.Do("click level 1 selected"); // the entry with scene id 0 closes the picker (Menu_Gui_Mouse's rule)
        Assert.False(Shown("level picker"));
        Player.Do("click levels selected");
        Player.Do("over level 3");
        Assert.True(Shown("level 3 selected"));
        Player.Do("click level 3 selected");
        Assert.Equal(3, Application.loadedLevel);
    }

    [Fact]
    public void LicencePanelShowsTheRegistrationWhichTheRefusedRequestKeeps()
    {
        Scene.New();
        PlayerPrefs.SetString("Registro_Email", "ana@example.com");
        PlayerPrefs.SetString("Registro_Serial", "AB12CD34");
        Activacion act = Player.Title().Activacion;
        Player.Do("wait 5");
        Player.Do("click licence button");
        // The licence panel takes the place of the main menu.
        Assert.False(Shown("main menu"));
        Assert.Contains(GUI.Drawn, d => d.text == "Desactivar Licencia");
        Assert.Contains(GUI.Drawn, d => d.text == "ana@example.com");
        Assert.Contains(GUI.Drawn, d => d.text == "AB12CD34");
        Rect b = GUI.Drawn.Find(d => d.kind == "button").rect;
        GUI.Click(new Vector2(b.x + 1, b.y + 1));
        Engine.Frame();
        // The button raises clickDesactivar for one frame only.
        Assert.True(act.clickDesactivar);
        Engine.Frame();
        Assert.False(act.clickDesactivar);
        // The refused request leaves the panel open and the stored registration unchanged.
        Assert.Contains(GUI.Drawn, d => d.kind == "button");
        Assert.Equal("ana@example.com", PlayerPrefs.GetString("Registro_Email"));
        Player.Do("click licence close");
        Assert.True(Shown("main menu"));
        // Closing the panel brings the menu back and stops the panel being drawn.
        Assert.DoesNotContain(GUI.Drawn, d => d.text == "Desactivar Licencia");
    }

    [Fact]
    public void ActivationFormTakesTypedFieldsCutToLengthAndTheRefusalLeavesIt()
    {
        Activacion act = Menu().Activacion;
        act.ActivarLicencia = true;
        Player.Do("wait 0.1");
        // The form draws its title, then a label and a field for each of Nombre, Correo, Serial, then its button.
        Player.Do("click #2");
        Player.Do("type Ana");
        Player.Do("click #4");
        Player.Do("type ana@example.com");
        Player.Do("click #6");
        Player.Do("type ABCDEFGHIJKLMN");
        Assert.Equal("Ana", act.nombre);
        Assert.Equal("ana@example.com", act.correo);
        // The serial is cut to its first 10 characters.
        Assert.Equal("ABCDEFGHIJ", act.serial);
        Rect b = GUI.Drawn[7].rect;
        GUI.Click(new Vector2(b.x + 1, b.y + 1));
        Engine.Frame();
        Assert.True(act.clickActivar);
        Engine.Run(0.1f);
        // The flag clears once the request is answered; the refused form stays open and stores no
        // serial.
        Assert.False(act.clickActivar);
        Assert.True(Shown("licence panel"));
        Assert.Equal("", PlayerPrefs.GetString("Registro_Serial"));
    }

    [Fact]
    public void QuitButtonOpensThePanelWhereHoverLightsNoClosesAndSiQuits()
    {
        Menu().Activacion.ActivarLicencia = true;
        Player.Do("wait 0.1");
        Player.Do("click quit button");
        Assert.True(Shown("quit panel"));
        // The quit panel takes the place of the licence panel.
        Assert.False(Shown("licence panel"));
        Player.Do("over No");
        Assert.True(Shown("No lit"));
        Assert.False(Shown("No plain"));
        Player.Do("over Si");
        // Only the hovered option is lit; moving away returns No to plain.
        Assert.True(Shown("No plain"));
        Assert.True(Shown("Si lit"));
        Player.Do("click No");
        Assert.False(Shown("quit panel"));
        // No closes the panel without quitting.
        Assert.False(Application.quitRequested);
        Player.Do("click quit button");
        Player.Do("click Si");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void OtherTitleShowsSplashThenBlinkingTextJumpPlaysEscapeQuits()
    {
        Scene.New();
        Control_Inicio_Menu_1 t = Scene.Fill(Scene.Add<Control_Inicio_Menu_1>("title"));
        t.txtMenu = "Presiona Jump";
        t.textoGUI.font = new Font();
        t.tituloGUI.texture = new Texture2D(1, 1);
        Engine.Run(4.9f);
        // The splash still shows at 4.9 s and is gone by 5.1 s.
        Assert.True(t.presentaGUI.gameObject.active);
        Engine.Run(0.2f);
        Assert.False(t.presentaGUI.gameObject.active);
        Assert.True(t.tituloGUI.gameObject.active);
        Assert.Equal("Presiona Jump", t.textoGUI.text);
        float a = t.textoGUI.font.material.color.a;
        Engine.Run(0.4f);
        // The text blinks by changing its font material's alpha.
        Assert.NotEqual(a, t.textoGUI.font.material.color.a);
        Input.SetKey(KeyCode.Escape, true);
        Engine.Frame();
        Assert.True(Application.quitRequested);
        Input.SetKey(KeyCode.Escape, false);
        Input.SetButton("Jump", true);
        Engine.Frame();
        Assert.Equal(1, Application.loadedLevel);
    }
}
