using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class CoordinatesChallengeTests
{
    Control_Desafio_Coordenadas d;
    Control_Chilpilla_Movimiento hero;
    Control_Duende_Malo elf;

    void Build()
    {
        Scene.New();
        hero = QuadrantsChallengeTests.Hero(0, 0);
        Control_Camara cam = hero.miCamara.gameObject.AddComponent<Control_Camara>();
        cam.miCamara = hero.miCamara;
        cam.miPersonaje = hero.transform;
        cam.maxVerifOculto = 1; // one pass of its view check: the passes repeat the same check
        Scene.Fill(cam);
        elf = Scene.Add<Animator>("DuendeMalo", 0, 0, 30).gameObject.AddComponent<Control_Duende_Malo>();
        elf.gameObject.AddComponent<AudioSource>();
        elf.transMagiaDuende = Scene.Add<ParticleSystem>("Magia").transform;
        elf.pergamino = Scene.Add<Inventory_Conocimiento>("Pergamino").transform;
        Scene.Fill(elf);
        Control_Mensaje_Desafio hints = QuadrantsChallengeTests.Hints(); // before the challenge: its hints wait for the challenge's messages
        d = Scene.Add<Control_Desafio_Coordenadas>("Desafio", 0, 0, 20);
        d.miPersonaje = hero.transform;
        d.estadoChilpilla = hero.GetComponent<Control_Chilpilla_Estado>();
        d.movimientoChilpilla = hero;
        d.miraPoderChilpilla = hero.GetComponent<Control_Chilpilla_MiraPoder>();
        d.miCamara = hero.miCamara;
        d.controlCamara = cam;
        d.miDuende = elf.transform;
        d.estadoDuende = elf;
        d.posInicialPersonaje = Scene.Add<Transform>("PosInicial", 0, 0, 15);
        d.desdePlano = d.hastaPlano = Scene.Add<Transform>("Plano", 8, 3, 22);
        d.cinematicaInicial = QuadrantsChallengeTests.Cutscene("Inicio", hero);
        d.cinematicaFinal = QuadrantsChallengeTests.Cutscene("Final", hero);
        d.Video = QuadrantsChallengeTests.Video();
        d.controlMusica = QuadrantsChallengeTests.Music();
        d.pistaNormal = 2;
        d.Control_Mensaje_Desafio = hints;
        d.factorTiempoImagen = 5;
        d.textoInicialDuende = "No pasaras, Chilpilla";
        d.textoInstrucciones = "Apunta";
        // The # in a message is replaced by the count left, so "Bien, quedan #" shows as "Bien,
        // quedan 7".
        d.patronQuedan = "#";
        d.mensajeAcierto = "Bien, quedan #";
        d.mensajeFallo = "Fallaste, quedan #";
        d.mensajeFinal = d.mensajeFinal2 = "Toma el pergamino";
        Scene.Fill(d);
    }

    // Waits for the elf to ready its spell (an orb in its hand), then reads the target shown a frame later.
    int[] Target()
    {
        // Waits up to 40 half-second steps (20 s) for the orb to appear.
        for (int i = 0; i < 40 && elf.huesoMano.childCount == 0; i++) Engine.Run(0.5f);
        Engine.Frame();
        // The first two integers in the text are x and y, signs included.
        MatchCollection m = Regex.Matches(d.guiCoordenada.text, "-?[0-9]+");
        return new[] { int.Parse(m[0].Value), int.Parse(m[1].Value) };
    }

    // With the aim power on, the axes move the marker cell by cell over the plane; then the hero fires.
    void ShootAt(int x, int y)
    {
        // Switches power once when the current power is not 2.
        if (d.estadoChilpilla.poderActual != 2) QuadrantsChallengeTests.NextPower();
        for (int i = 0; i < 30; i++)
        {
            Engine.Run(0.5f);
            Vector3 cell = d.objetoMiraPoder.position - d.planoCartesiano.position;
            // Plane z runs against x and plane y along y. Adding 0.5 before flooring rounds to the
            // nearest cell, so a z offset of -2.4 gives x 2.
            int cx = Mathf.FloorToInt(-cell.z + 0.5f), cy = Mathf.FloorToInt(cell.y + 0.5f);
            if (cx == x && cy == y) break;
            // Each axis is pushed one step toward the target for a frame, then set back to 0
            // before the marker is read again.
            Input.SetAxis("Horizontal", Math.Sign(x - cx));
            Input.SetAxis("Vertical", Math.Sign(y - cy));
            Engine.Frame();
            Input.SetAxis("Horizontal", 0);
            Input.SetAxis("Vertical", 0);
        }
        QuadrantsChallengeTests.Fire(hero, d.objetoMiraPoder.position);
    }

    [Fact]
    public void EightShotsOnTheTargetPointsBeatTheElf()
    {
        Build();
        Engine.Run(1);
        Assert.Equal(1, d.estado);
        Assert.Equal(d.transform, Control_Camara.targetObjeto);

        hero.transform.position = new Vector3(0, 0, 12);
        Engine.Run(0.1f);
        Assert.True(d.cinematicaInicial.IsPlaying());
        Assert.Equal(d.posInicialPersonaje.position, hero.transform.position);
        Assert.Equal(1, d.controlMusica.pistaActual);

        int[] t = Target();
        // Estado 8 is the state in which a target is shown.
        Assert.Equal(8, d.estado);
        Assert.Matches("^\\(  x = -?[0-9]+  ,  y = -?[0-9]+  \\)$", d.guiCoordenada.text);
        ShootAt(t[0], t[1]);
        Engine.Run(2);
        Assert.Equal("Bien, quedan 7", QuadrantsChallengeTests.Shown());
        Assert.True(elf.GetComponent<Animator>().GetBool("golpeado"));

        t = Target();
        // This is a miss one cell off in x: at x 5 it aims at 4 instead of 6.
        ShootAt(t[0] == 5 ? 4 : t[0] + 1, t[1]);
        Engine.Frame();
        // A miss leaves the count at 7.
        Assert.Equal("Fallaste, quedan 7", QuadrantsChallengeTests.Shown());
        Assert.True(elf.GetComponent<Animator>().GetBool("lanza"));
        Engine.Run(4);
        // The elf's counter spell leaves the hero with 4 life.
        Assert.Equal(4, d.estadoChilpilla.GetVidaActual());

        // Seven more hits bring the count to zero, making eight hits in all.
        for (int i = 0; i < 7; i++)
        {
            t = Target();
            ShootAt(t[0], t[1]);
            Engine.Run(2);
        }
        // Once the challenge is over, the coordinate text drops its "x =" and "y =".
        Assert.Matches("^\\( -?[0-9]+  ,  -?[0-9]+  \\)$", d.guiCoordenada.text);
        Engine.Run(4);
        Assert.True(d.cinematicaFinal.IsPlaying());
        Assert.Equal(d.posChilpillaFinal.position, hero.transform.position);
        Assert.True(elf.GetComponent<Animator>().GetBool("pergamino"));
        // Allows 11 s for the final cutscene to reach estado 17.
        Engine.Run(11);
        Assert.Equal(17, d.estado);
        Assert.True(elf.pergamino.gameObject.active);
        Assert.Null(elf.pergamino.parent);
        Assert.Equal(2, d.controlMusica.pistaActual);
        Assert.Equal(d.siguienteTarjet, Control_Camara.targetObjeto);
        Assert.False(d.estadoChilpilla.estadoMiraPoder);
    }

    [Fact]
    public void AShotBeforeTheElfDrawsANewTargetIsNoHit()
    {
        Build();
        Engine.Run(1);
        hero.transform.position = new Vector3(0, 0, 12);
        int[] t = Target();
        ShootAt(t[0], t[1]);
        // Waits up to 1000 frames for estado 8 to return, then shoots before the elf readies a new
        // orb.
        for (int i = 0; i < 1000 && d.estado != 8; i++) Engine.Frame();
        ShootAt(t[0], t[1]); // the last target again
        Engine.Frame();
        Assert.Equal(0, elf.huesoMano.childCount);
        Assert.Equal(8, d.estado);
    }
}
