using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ConversionChallengeTests
{
    Control_Desafio_Conversion_Unidades_General d;
    Control_Chilpilla_Movimiento hero;
    Transform on;

    /// <summary>
    /// A stone the hero can stand on. It is 1 high, and Roca points at the stone itself.
    /// </summary>
    static Transform Stone(string name, float x, float y, float z, Transform parent)
    {
        Control_Desafio_Conversion_Unidades_Roca r = Scene.Add<Control_Desafio_Conversion_Unidades_Roca>(name, x, y, z);
        r.gameObject.AddComponent<BoxCollider>().size = new Vector3(2, 1, 2);
        r.Roca = r.transform;
        r.transform.parent = parent;
        return r.transform;
    }

    void Build()
    {
        Scene.New();
        hero = QuadrantsChallengeTests.Hero(0, -6);
        Control_Mensaje_Desafio hints = QuadrantsChallengeTests.Hints(); // before the challenge: its hints wait for the challenge's messages
        d = Scene.Add<Control_Desafio_Conversion_Unidades_General>("Desafio");
        d.rocaInicial = Stone("RocaInicial", 0, 1, 0, null);
        d.rocaFinal = Stone("RocaFinal", 0, 1, 25, null);
        d.rocas = Scene.Add<Transform>("Rocas");
        // Three stones a row, at distances from the start stone that differ in whole metres.
        int[,] x = { { -6, 0, 7 }, { -7, 0, 6 }, { -9, 0, 6 }, { -10, 0, 7 } };
        // i / 3 picks the row (z 5, 10, 15 or 20) and i % 3 the stone in it. All stones start sunk
        // at y -10.
        for (int i = 0; i < 12; i++) Stone("Roca" + i, x[i / 3, i % 3], -10, 5 + i / 3 * 5, d.rocas);
        d.maxDistancia = 10;
        d.miPersonaje = hero.transform;
        d.estadoSaltoMagico = hero.GetComponent<Control_Chilpilla_Salto_Magico>();
        d.miCamara = hero.miCamara;
        d.controlMusica = QuadrantsChallengeTests.Music();
        d.pistaDesafio = 1;
        d.pistaAldea = 2;
        d.Control_Mensaje_Desafio = hints;
        d.Video = QuadrantsChallengeTests.Video();
        d.factorTiempoImagen = 5;
        d.mensajeRequiereBaculo = "Necesitas el baculo";
        d.mensajeInicial = "Salta a la roca";
        d.mensajePrimera = "Bien";
        d.mensajeFallo = "Roca equivocada";
        d.mensajeFinal = "Cruzaste";
        Scene.Fill(d);
    }

    // The hero lands on a stone, as its magic jump ends there.
    void Land(Transform stone)
    {
        // Puts the hero on the stone's top face, 0.5 above its centre, with no speed, then lets it
        // settle.
        hero.transform.position = stone.position + Vector3.up * 0.5f;
        hero.rigidbody.velocity = Vector3.zero;
        // on is the last stone landed on, and Raised leaves it out.
        on = stone;
        Engine.Run(0.5f);
    }

    /// <summary>
    /// This is the distance on the ground plane: heights are ignored, since stones rise and sink.
    /// </summary>
    static float Flat(Transform a, Transform b)
    {
        return Vector3.Distance(new Vector3(a.position.x, 0, a.position.z), new Vector3(b.position.x, 0, b.position.z));
    }

    // The raised stones, and the one at the distance shown ("Tu objetivo: 700 cm").
    Transform[] Raised()
    {
        Engine.Run(3);
        // A stone higher than y 0.5 counts as raised. The final stone is added because it is not
        // among rocas.
        return d.rocas.Cast<Transform>().Concat(new[] { d.rocaFinal }).Where(s => s != on && s.position.y > 0.5f).ToArray();
    }

    Transform Asked(Transform[] raised)
    {
        string[] p = d.objTextoDistancia.text.Split(' ');
        // Converts the shown value to metres. For "Tu objetivo: 700 cm", p[2] is 700 and p[3] is
        // cm, giving 7.
        float v = float.Parse(p[2]) * (p[3] == "cm" ? 0.01f : p[3] == "km" ? 1000 : 1);
        // Compares whole metres, so a stone 7.4 away matches 7. Single fails unless exactly one
        // raised stone matches.
        return raised.Single(s => Mathf.FloorToInt(Flat(on, s)) == (int)Math.Round(v));
    }

    [Fact]
    public void LandingOnTheStonesAtTheDistancesShownCrossesTheRiver()
    {
        Build();
        Engine.Run(1);
        Assert.Equal(d.rocaInicial, Control_Camara.targetObjeto);
        Land(d.rocaInicial);
        Assert.Equal(101, d.estadoDesafio);
        Engine.Run(5);
        Assert.Equal(1, d.controlMusica.pistaActual);
        Assert.Equal(d.mensajeInicial, QuadrantsChallengeTests.Shown());

        Transform[] raised = Raised();
        Assert.Matches("^Tu objetivo: [0-9.]+ (cm|m|km)$", d.objTextoDistancia.text);
        Assert.Single(raised, s => s != d.rocaFinal);
        Land(Asked(raised));
        Assert.Equal(d.mensajePrimera, QuadrantsChallengeTests.Shown());
        Engine.Run(3);
        Land(Asked(Raised()));
        Assert.NotEqual(d.mensajeFallo, QuadrantsChallengeTests.Shown());

        raised = Raised();
        Transform wrong = raised.First(s => s != Asked(raised));
        Vector3 camera = d.miCamara.position;
        Land(wrong);
        // A wrong landing moves the camera.
        Assert.NotEqual(camera, d.miCamara.position);
        Assert.Equal(d.mensajeFallo, QuadrantsChallengeTests.Shown());
        Assert.True(d.audioEquivocado.isPlaying);
        Engine.Run(2);
        Assert.True(wrong.position.y < -5);

        // After a fall the run restarts from the start stone, with at most ten steps to reach the
        // final one.
        Land(d.rocaInicial);
        for (int i = 0; i < 10 && on != d.rocaFinal; i++) Land(Asked(Raised()));
        Assert.Equal(d.rocaFinal, on);
        Assert.Equal(2, d.controlMusica.pistaActual);
        Assert.Equal(d.mensajeFinal, QuadrantsChallengeTests.Shown());
        Engine.Run(3);
        Assert.All(d.rocas.Cast<Transform>(), s => Assert.True(s.position.y < -5));
    }

    [Fact]
    public void BeforeTheRunTheStartAndFinalStonesAmongTheStonesStayRaisedAndLevel()
    {
        Build();
        // Puts both stones under rocas and tilts the final one. Unlike the other rocas, both must
        // stay raised and level.
        d.rocaInicial.parent = d.rocaFinal.parent = d.rocas;
        d.rocaFinal.rotation = Quaternion.Euler(new Vector3(0, 0, 20));
        Engine.Run(2);
        Assert.True(d.rocaInicial.position.y > 0.5f && d.rocaFinal.position.y > 0.5f);
        Assert.Equal(Quaternion.identity, d.rocaFinal.rotation);
    }
}
