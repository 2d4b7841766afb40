using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class GnomeWallChallengeTests
{
    /// <summary>
    /// Each template holds a single "x", which the test replaces with the asked number to compare
    /// the shown text.
    /// </summary>
    static readonly string[] Questions = {
        "El rey gnomo pide una muralla cuyo perimetro mida x metros para cerrar la aldea",
        "Ahora el rey quiere una muralla cuya area sea de x metros cuadrados para el paso" };

    // The hero with the wall power (its wall template carries the fading script), the gnome king at the origin and
    // the hero 30 away, the doors on the road north, the guardians at 40.
    static Control_Desafio_Muralla_Gnomos Build()
    {
        Transform hero = GuiGeneralTests.Hud().miPersonaje;
        hero.position = new Vector3(0, 0, -30);
        hero.GetComponent<Control_Chilpilla_Estado>().baculoActual = 1;
        hero.gameObject.AddComponent<Animator>();
        hero.gameObject.AddComponent<Control_Chilpilla_Movimiento>().enabled = false; // only its locks are read here
        Control_Chilpilla_Muralla power = hero.gameObject.AddComponent<Control_Chilpilla_Muralla>();
        power.miPlayer = hero;
        power.Tiempo_Espera = 0.5f;
        Control_Muralla_Desaparece_Gnomos wall = Scene.Add<Control_Muralla_Desaparece_Gnomos>("Muralla");
        wall.muro = wall.transform;
        wall.gameObject.AddComponent<BoxCollider>();
        wall.gameObject.AddComponent<MeshRenderer>();
        // The template stays inactive; raised walls are clones named "Muralla(Clone)".
        wall.gameObject.SetActive(false);
        power.Muralla_Fisica = wall.gameObject;
        Scene.Fill(power);
        // The sides hang from Rectangulo, which sits 2 ahead of the hero.
        foreach (Transform side in new[] { power.rectArriba, power.rectAbajo, power.rectIzquierda, power.rectDerecha })
            side.parent = power.Rectangulo;
        power.Posicion_Rectangulo.parent = hero;
        power.Posicion_Rectangulo.localPosition = new Vector3(0, 0, 2);

        Control_Desafio_Muralla_Gnomos d = Scene.Add<Control_Desafio_Muralla_Gnomos>("Rey Gnomo");
        wall.controlMurallaGnomos = d;
        d.miPersonaje = hero;
        d.CamaraPlayer = BridgeChallengeTests.Cam("CamaraPlayer");
        d.cinematicaInicial = BridgeChallengeTests.Intro(hero, d.CamaraPlayer);
        d.cinematicaFinal = BridgeChallengeTests.Intro(hero, d.CamaraPlayer);
        d.cinematicaGuardianes = BridgeChallengeTests.Intro(hero, d.CamaraPlayer);
        d.ControlMusica = BridgeChallengeTests.Music();
        d.Video = BridgeChallengeTests.Video();
        d.Control_Mensaje_Desafio = Scene.Add<Control_Mensaje_Desafio>("Mensajes");
        d.factorTiempoImagen = 10;
        // Perimeter and area questions alternate, matching i % 2 == 1 in the test.
        d.Mensaje = new[] { Questions[0], Questions[1], Questions[0], Questions[1], Questions[0], Questions[1] };
        d.Dialogo1 = d.Dialogo2 = d.DialogoFinal1 = d.DialogoFinal2 = d.DialogoGuardianes = "Rey gnomo";
        d.MensajeCorrecto = "Muy bien, esa muralla es la correcta";
        d.MensajeIncorrecto = "Esa muralla no sirve, vuelve a intentarlo";
        d.ControlPuerta = Scene.Fill(Scene.Add<Control_Puerta>("Puerta"));
        d.ControlPuertaFinal = Scene.Fill(Scene.Add<Control_Puerta_Final>("PuertaFinal"));
        d.ControlPuerta.swEstadoPuerta = d.ControlPuertaFinal.swEstadoPuerta = true; // closed
        d.posInicial = Scene.Add<Transform>("posInicial", 0, 0, -5);
        d.posCerrarPuerta = Scene.Add<Transform>("posCerrarPuerta", 0, 0, 20);
        d.Guardianes = Scene.Add<Transform>("Guardianes", 0, 0, 40);
        d.posFinal = Scene.Add<Transform>("posFinal", 0, 0, 35);
        d.posPergamino = Scene.Add<Transform>("posPergamino", 1, 1, 36);
        d.posCerrarPuertaFinal = Scene.Add<Transform>("posCerrarPuertaFinal", 0, 0, 60);
        Scene.Fill(d);
        // The scroll stays hidden until the challenge ends.
        d.pergamino.gameObject.SetActive(false);
        return d;
    }

    static void Press(string button)
    {
        Input.SetButton(button, true);
        Engine.Frame();
        Input.SetButton(button, false);
    }

    // Sides (1 to 5) of a wall whose perimeter or area is the number asked.
    static int[] Answer(string question, bool area)
    {
        // Takes the first number in the question. The first pair wins, e.g. a perimeter of 14
        // gives 2 and 5. A question no pair of sides from 1 to 5 fits throws with its text.
        int n = int.Parse(Regex.Match(question, @"\d+").Value);
        for (int a = 1; a <= 5; a++)
            for (int b = 1; b <= 5; b++)
                if ((area ? a * b : 2 * (a + b)) == n) return new[] { a, b };
        throw new Exception(question);
    }

    // Power 4, the rectangle sized with the arrows until it shows a by b, then Jump raises the wall.
    static GameObject Raise(Control_Chilpilla_Muralla power, int a, int b)
    {
        Press("Fire3");
        Engine.Run(0.5f);
        // Twenty nudges 0.3 s apart. A side already matching gets a zero axis.
        for (int i = 0; i < 20; i++)
        {
            // "Lado a = 3  Lado b = 4" splits on '=' into "Lado a ", " 3  Lado b " and " 4". The
            // first word of the middle part gives a and the last part gives b.
            string[] shown = power.TextoMuro.text.Split('=');
            Input.SetAxis("Horizontal", Math.Sign(a - float.Parse(shown[1].Trim().Split(' ')[0])));
            Input.SetAxis("Vertical", Math.Sign(b - float.Parse(shown[2])));
            Engine.Frame();
            Input.SetAxis("Horizontal", 0);
            Input.SetAxis("Vertical", 0);
            Engine.Run(0.3f);
        }
        Assert.Equal("Lado a = " + a + "  Lado b = " + b, power.TextoMuro.text);
        Press("Jump");
        // The clone is looked up right after Jump, before the 6.5 s wait.
        GameObject wall = Array.FindLast(GameObject.FindGameObjectsWithTag("Untagged"), g => g.name == "Muralla(Clone)");
        Engine.Run(6.5f);
        return wall;
    }

    [Fact]
    public void SixRightWallsOpenTheDoorsAndGiveTheScrollAndAWrongWallFadesAndSinks()
    {
        Scene.New();
        Control_Desafio_Muralla_Gnomos d = Build();
        Control_Chilpilla_Muralla power = d.miPersonaje.GetComponent<Control_Chilpilla_Muralla>();
        Engine.Run(0.5f);
        Assert.Equal(1, d.EstadoDesafio);
        d.miPersonaje.position = new Vector3(0, 0, -8);
        // Stepping to z -8 starts the intro, which reaches state 8 within 18 s.
        Engine.Run(18);
        Assert.Equal(8, d.EstadoDesafio);
        // The question wraps over lines, so it is compared with the line breaks removed.
        Assert.Contains("\n", d.TextoDesafios.text);
        int[] right = Answer(d.TextoDesafios.text, false);
        Assert.Equal(Questions[0].Replace("x", Regex.Match(d.TextoDesafios.text, @"\d+").Value), d.TextoDesafios.text.Replace("\n", ""));

        // Side b is off by one and stays within 1..5: 5 becomes 4.
        GameObject wrong = Raise(power, right[0], right[1] == 5 ? 4 : right[1] + 1);
        Assert.Equal(d.MensajeIncorrecto, Gui_General.textoDialogoContenido);
        Assert.Equal(8, d.EstadoDesafio);
        Engine.Run(6);
        // The wrong wall stays active but fully transparent, then sinks more than 0.2 within a
        // second.
        Assert.True(wrong.active);
        Assert.True(wrong.renderer.material.color.a <= 0);
        float y = wrong.transform.position.y;
        Engine.Run(1);
        Assert.True(wrong.transform.position.y < y - 0.2f);

        for (int i = 0; i < 6; i++)
        {
            Assert.Equal(8, d.EstadoDesafio);
            right = Answer(d.TextoDesafios.text, i % 2 == 1);
            GameObject wall = Raise(power, right[0], right[1]);
            // Right walls keep full opacity.
            Assert.Equal(1f, wall.renderer.material.color.a);
        }
        Engine.Run(14);
        Assert.Equal(17, d.EstadoDesafio);
        Assert.False(d.ControlPuerta.swEstadoPuerta);
        // Passing z 18, near posCerrarPuerta at 20, closes the first door.
        d.miPersonaje.position = new Vector3(0, 0, 18);
        Engine.Run(6);
        Assert.True(d.ControlPuerta.swEstadoPuerta);
        d.miPersonaje.position = new Vector3(0, 0, 38);
        Engine.Run(13);
        Assert.True(d.pergamino.gameObject.active);
        Assert.Equal(d.posPergamino.position, d.pergamino.position);
        Assert.Equal(d.targetFinal, Control_Camara.targetObjeto);
        Assert.False(d.ControlPuertaFinal.swEstadoPuerta);
        // Reaching z 58, near posCerrarPuertaFinal at 60, moves the challenge to state 27.
        d.miPersonaje.position = new Vector3(0, 0, 58);
        Engine.Frame();
        Assert.Equal(27, d.EstadoDesafio);
    }

    [Fact]
    public void ABeachWallRaisedWithTheWallPowerWaitsThenFadesAndSinks()
    {
        Scene.New();
        Control_Muralla_Playa wall = Scene.Add<Control_Muralla_Playa>("Muralla", 0, 1, 0);
        wall.controlMuralla = Scene.Add<Control_Chilpilla_Estado>("Chilpilla");
        wall.controlMuralla.estadoMuralla = true;
        wall.muro = wall.transform;
        wall.gameObject.AddComponent<BoxCollider>();
        Renderer look = wall.gameObject.AddComponent<MeshRenderer>();
        Rigidbody body = wall.gameObject.AddComponent<Rigidbody>();
        // For about 3 s the beach wall stays kinematic and opaque. By 6.4 s its collider is off
        // and it is transparent, and a second later it has sunk from y 1 to between 0.6 and 0.8.
        Engine.Run(2.9f);
        Assert.True(body.isKinematic);
        Assert.Equal(1f, look.material.color.a);
        Engine.Run(3.5f);
        Assert.True(wall.gameObject.active);
        Assert.False(wall.collider.enabled);
        Assert.True(look.material.color.a <= 0);
        Engine.Run(1);
        Assert.InRange(wall.transform.position.y, 0.6f, 0.8f);
    }

    [Fact]
    public void AWallWhoseColliderIsOnItsMuroAloneTurnsThatColliderOff()
    {
        Scene.New();
        Control_Muralla_Playa beach = Scene.Add<Control_Muralla_Playa>("Muralla");
        beach.controlMuralla = Scene.Add<Control_Chilpilla_Estado>("Chilpilla");
        beach.controlMuralla.estadoMuralla = true;
        beach.muro = Scene.Add<BoxCollider>("Muro").transform;
        Control_Muralla_Desaparece_Gnomos gnomes = Scene.Add<Control_Muralla_Desaparece_Gnomos>("MurallaGnomos");
        gnomes.activarDesaparecer = gnomes.swDesaparece = true;
        gnomes.muro = Scene.Add<BoxCollider>("MuroGnomos").transform;
        // Here the only colliders are on the muro objects.
        Engine.Run(5.5f);
        Assert.False(beach.muro.collider.enabled);
        Assert.False(gnomes.muro.collider.enabled);
    }
}
