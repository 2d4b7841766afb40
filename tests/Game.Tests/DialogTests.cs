using UnityEngine;
using Xunit;

public class DialogTests
{
    // Sees in LateUpdate, after the scripts' Update and before OnGUI, whether an object is shown.
    public class Probe : MonoBehaviour { public GameObject seen; public bool shown; void LateUpdate() { shown = seen.active; } }

    // A villager at x 5 who talks when the hero comes within 3: two lines, then the hero goes to x 3.
    static Control_Dialogo_Personaje Npc(Gui_General hud)
    {
        Control_Dialogo_Personaje npc = Scene.Add<Control_Dialogo_Personaje>("Aldeano", 5, 0, 0);
        npc.swProximidad = true; npc.distanciaProximidad = 3;
        npc.miPlayer = hud.miPersonaje; npc.miPersonaje = npc.transform;
        npc.listaDialogos = new[] { new ClaseDialogo { textoDialogo = "Hola Chilpilla", tiempoDuracion = 2 },
            new ClaseDialogo { textoDialogo = "Buen viaje", tiempoInicio = 0.5f, tiempoDuracion = 2 } };
        Scene.Fill(npc, "cinematica", "previusTarget");
        // The talk moves the hero to x 4, one short of the villager, and to x 3 when it ends.
        npc.posPlayer.position = new Vector3(4, 0, 0);
        npc.posPersonaje.position = new Vector3(5, 0, 0);
        npc.posPlayerFinal.position = new Vector3(3, 0, 0);
        return npc;
    }

    [Fact]
    public void NearbyNpcSaysItsLinesInOrderThenLetsTheHeroGo()
    {
        Scene.New();
        Gui_General hud = GuiGeneralTests.Hud();
        Transform hero = hud.miPersonaje;
        Control_Dialogo_Personaje npc = Npc(hud);
        Engine.Run(1);
        Assert.False(npc.activo);
        // The hero is now 2.5 from the villager, inside distanciaProximidad 3.
        hero.position = new Vector3(2.5f, 0, 0);
        Engine.Run(1);
        Assert.Equal(new Vector3(4, 0, 0), hero.position);
        Assert.Equal("Hola Chilpilla", hud.objTextoDialogo.text);
        // The first line lasts 2 s and the second starts 0.5 s after it, so it shows by 3.5 s.
        Engine.Run(2.5f);
        Assert.Equal("Buen viaje", hud.objTextoDialogo.text);
        // The second line ends 4.5 s into the talk, so by 6 s the talk is over.
        Engine.Run(2.5f);
        Assert.False(npc.activo);
        Assert.Equal(new Vector3(3, 0, 0), hero.position);
        hero.position = new Vector3(2.5f, 0, 0); // still near: the talk is over and does not start again
        Engine.Run(1);
        Assert.Equal(new Vector3(2.5f, 0, 0), hero.position);
        Assert.False(npc.activo);
    }

    [Fact]
    public void IconOverTheNpcFacesTheCameraAndHidesWhileItTalks()
    {
        Scene.New();
        Gui_General hud = GuiGeneralTests.Hud();
        Control_Dialogo_Personaje npc = Npc(hud);
        Control_Dialogo_Sobre icon = Scene.Add<Control_Dialogo_Sobre>("Icono", 5, 2, 0);
        // The icon turns in the horizontal plane only. From (5,2,0) to the camera at (0,0,-10)
        // gives (-5,-2,-10), and the expected facing drops the height: (-5,0,-10).
        icon.camaraPersonaje = Scene.Add<Transform>("Camara", 0, 0, -10);
        icon.Aldeano = npc.transform; icon.controlPersonaje = npc;
        npc.iconoDialogo = icon.transform;
        Probe probe = Scene.Add<Probe>("Probe"); probe.seen = icon.gameObject;
        Engine.Run(0.5f);
        Assert.True(probe.shown);
        Assert.Equal(new Vector3(-5, 0, -10).normalized, icon.transform.forward);
        // At x 3 the hero is 2 from the villager, close enough to start the talk that hides the
        // icon.
        hud.miPersonaje.position = new Vector3(3, 0, 0);
        Engine.Run(0.5f);
        Assert.False(probe.shown);
    }

    [Fact]
    public void HeroEnteringTriggersShowsItsDialogAndMessageThenTheTriggersGo()
    {
        Scene.New();
        Gui_General hud = GuiGeneralTests.Hud();
        Transform hero = hud.miPersonaje;
        // The Player tag and a collider let the triggers notice the hero.
        hero.gameObject.tag = "Player"; hero.gameObject.AddComponent<BoxCollider>();
        hero.position = new Vector3(-5, 0, 0);
        Control_Dialogo_Por_Trigger dialog = Scene.Add<Control_Dialogo_Por_Trigger>("Dialogo");
        dialog.texto = "Cuidado";
        dialog.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        Control_Mensaje_Por_Trigger message = Scene.Add<Control_Mensaje_Por_Trigger>("Mensaje");
        message.texto = "Busca la llave";
        message.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        Engine.Run(0.5f);
        Assert.False(Gui_General.swDialogo || Gui_General.swMensaje);
        hero.position = Vector3.zero;
        Engine.Run(0.5f);
        Assert.Equal("Cuidado", hud.objTextoDialogo.text);
        Assert.Equal("Busca la llave", hud.objTextoMensajeSolo.text);
        // Each trigger deactivates its own object once it fires.
        Assert.False(dialog.gameObject.active || message.gameObject.active);
    }

    [Fact]
    public void ChallengeHintsFollowTheChallengeMessageInKeyboardOrGamepadWordingForTheirTime()
    {
        Scene.New();
        Gui_General hud = GuiGeneralTests.Hud();
        Control_Mensaje_Desafio hints = Scene.Add<Control_Mensaje_Desafio>("Desafio");
        hints.listaMensGamePadTeclado = new[] {
            new ItemMensajeGamePadTeclado { MensajeGamePag = "Pulsa A para saltar", MensajeTeclado = "Pulsa la barra espaciadora" },
            new ItemMensajeGamePadTeclado { MensajeGamePag = "Usa el stick", MensajeTeclado = "Usa las flechas del teclado" } };
        Engine.Run(0.5f);
        Gui_General.MostrarMensaje(1, "Cruza el rio"); // a challenge turns its hints on while it shows its own message
        hints.SwPlay = true;
        // With no joystick the hints use the keyboard wording, and each shows for its own time.
        Engine.Run(2.5f);
        Assert.True(Gui_General.swMensaje);
        // Newlines are removed because the shown text may be wrapped.
        Assert.Equal("Pulsa la barra espaciadora", hud.objTextoMensajeSolo.text.Replace("\n", ""));
        Engine.Run(3.5f);
        Assert.True(Gui_General.swMensaje);
        Assert.Equal("Usa las flechas del teclado", hud.objTextoMensajeSolo.text.Replace("\n", ""));
        // By 10.5 s both hints are over and SwPlay has turned itself off.
        Engine.Run(4.5f);
        Assert.False(hints.SwPlay || Gui_General.swMensaje);
        // With a joystick named, the gamepad wording is used.
        Input.SetJoystick("Gamepad");
        hints.SwPlay = true;
        Engine.Run(2);
        Assert.Equal("Pulsa A para saltar", hud.objTextoMensajeSolo.text.Replace("\n", ""));
        Engine.Run(1.5f); // its own 19 letters give it 2 s, where the keyboard wording has 3
        Assert.False(Gui_General.swMensaje);
    }
}
