using UnityEngine;
using Xunit;

public class SceneManagerTests
{
    // A level as its scene holds it: the HUD with the hero (tag Player), the checkpoints (number i at x = 100 + 10 i)
    // and the scene manager, whose entries from levels 1 and 2 stand at x = 10 and 20 with checkpoints 1 and 2.
    public static Administrador_Escena Level()
    {
        // The hero comes from the HUD, and the scene manager and checkpoints look it up by the
        // Player tag.
        Transform hero = GuiGeneralTests.Hud().miPersonaje;
        hero.gameObject.tag = "Player";
        hero.gameObject.AddComponent<Animator>();
        Control_Checkpoint check = Scene.Add<Control_Checkpoint>("Checkpoints");
        check.miPersonaje = hero;
        check.listaCheck = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            Control_Checkpoint_Por_Trigger trigger = Scene.Add<Control_Checkpoint_Por_Trigger>("Check" + i, 100 + 10 * i);
            trigger.numeroCheckpoint = i;
            check.listaCheck[i] = trigger.transform;
        }
        Scene.Fill(check, "RielCamara");
        Administrador_Escena adm = Scene.Add<Administrador_Escena>("Escena");
        adm.miPersonaje = hero;
        adm.posicionDefecto.lugarAparecer = Scene.Add<Transform>("Defecto", 5);
        adm.posicionEscenaOrigen = new[] {
            new EscenaOrigen { numeroEscena = 1, lugarAparecer = Scene.Add<Transform>("Desde1", 10), checkActivo = 1 },
            new EscenaOrigen { numeroEscena = 2, lugarAparecer = Scene.Add<Transform>("Desde2", 20), checkActivo = 2 } };
        return adm;
    }

    [Fact]
    public void PlacesTheHeroAtTheEntryFromTheLastLevelAndRevivesItAtThatCheckpoint()
    {
        Scene.New();
        // Level 2 is the one left last, so the hero should appear at its entry (x = 20) and keep
        // checkpoint 2.
        PlayerPrefs.SetInt("EscenaActual", 1);
        PlayerPrefs.SetInt("nivelActual", 2);
        Application.levelCount = 6;
        Administrador_Escena adm = null;
        // The level is built only when a scene loads, so adm stays null until LoadLevel runs this.
        Engine.LoadScene = n => adm = Level();
        Application.LoadLevel(3);
        Engine.Run(0.1f);
        Transform hero = adm.miPersonaje;
        Assert.Equal(20f, hero.position.x);
        // Loading scene 3 records it as both the current scene and the current level.
        Assert.Equal(3, PlayerPrefs.GetInt("EscenaActual"));
        Assert.Equal(3, PlayerPrefs.GetInt("nivelActual"));

        Control_Chilpilla_Estado estado = hero.GetComponent<Control_Chilpilla_Estado>();
        // Damage equal to the full health kills the hero.
        estado.AplicarDamage(estado.vidaTotal);
        // After the death time the hero has moved to checkpoint 2 (100 + 10 × 2 = 120) but is
        // still hidden; it comes back within the next 1.2 s with full health.
        Engine.Run(adm.tiempoMuerto + 0.2f);
        Assert.Equal(120f, hero.position.x);
        Assert.False(hero.gameObject.activeInHierarchy);
        Engine.Run(1.2f);
        Assert.True(hero.gameObject.activeInHierarchy);
        Assert.Equal(estado.vidaTotal, estado.GetVidaActual());
    }

    [Fact]
    public void ShowsTheSceneDialogsAndMessagesInOrderAsTheirTimesPass()
    {
        Scene.New();
        Administrador_Escena adm = Level();
        Gui_General hud = GameObject.Find("Gui").GetComponent<Gui_General>();
        adm.listaMensajes = new[] { new ClaseDialogo { tiempoInicio = 0.2f, tiempoDuracion = 1, textoDialogo = "Aviso" },
            new ClaseDialogo { tiempoInicio = 0.1f, tiempoDuracion = 1, textoDialogo = "Cuidado" } };
        adm.listaDialogos = new[] {
            new ClaseDialogo { tiempoInicio = 0.5f, tiempoDuracion = 1, textoDialogo = "Primero" },
            new ClaseDialogo { tiempoInicio = 0.5f, tiempoDuracion = 1, textoDialogo = "Segundo" } };
        // The checks fall at 0.4, 0.7, 1.8 and 2.4 s of scene time. Aviso is listed first, so it
        // shows first even though Cuidado starts earlier.
        Engine.Run(0.4f);
        Assert.Equal("Aviso", hud.objTextoMensajeSolo.text);
        Engine.Run(0.3f);
        Assert.Equal("Primero", hud.objTextoDialogo.text);
        // The dialog shows the hero's miniatura as its picture.
        Assert.Same(adm.miPersonaje.GetComponent<Control_Chilpilla_Estado>().miniatura, hud.objImagenDialogo.texture);
        Assert.False(Administrador_Escena.EsJugable());
        Engine.Run(1.1f);
        // At 1.8 s Primero (0.5 to 1.5 s) is over and Segundo has not yet begun, though both share
        // a start time.
        Assert.False(Gui_General.swDialogo);
        Engine.Run(0.6f);
        Assert.Equal("Segundo", hud.objTextoDialogo.text);
        Assert.Equal("Cuidado", hud.objTextoMensajeSolo.text); // after Aviso's time, not over it
    }

    [Fact]
    public void CtrlAltNLoadsTheNextLevelAndCtrlAltBGoesThreeBack()
    {
        Scene.New();
        Application.levelCount = 6;
        Engine.LoadScene = n => Level();
        Application.LoadLevel(4);
        // The loaded level runs one frame before any key is held.
        Engine.Frame();
        Input.SetKey(KeyCode.LeftControl, true);
        Input.SetKey(KeyCode.LeftAlt, true);
        Input.SetKey(KeyCode.N, true);
        Engine.Frame();
        Assert.Equal(5, Application.loadedLevel);
        Engine.Frame();
        // The keys stay held, so each frame acts again: 5 + 1 reaches levelCount 6 and lands on 0.
        Assert.Equal(0, Application.loadedLevel);
        Input.SetKey(KeyCode.N, false);
        Application.LoadLevel(5);
        Engine.Frame();
        Input.SetKey(KeyCode.B, true);
        Engine.Frame();
        // 5 − 3 = 2; one more frame from 2 lands on 0 rather than below it.
        Assert.Equal(2, Application.loadedLevel);
        Engine.Frame();
        Assert.Equal(0, Application.loadedLevel);
    }
}
