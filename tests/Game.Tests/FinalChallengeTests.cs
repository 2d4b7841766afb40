using System;
using UnityEngine;
using Xunit;

public class FinalChallengeTests
{
    Control_Desafio_Final f;
    Transform hero, shot;
    int loaded = -1;

    /// <summary>
    /// Builds an enemy at (x, 0, 10) with the animator, nav agent, body, collider and enemy state
    /// its controller reads. Life is the given number and each hit deals 1, then T is added on top.
    /// </summary>
    static T Enemy<T>(string name, float x, int life) where T : Component
    {
        GameObject g = Scene.Add<Animator>(name, x, 0, 10).gameObject;
        g.AddComponent<NavMeshAgent>();
        g.AddComponent<Rigidbody>();
        g.AddComponent<BoxCollider>();
        Control_Enemigo_Estado state = g.AddComponent<Control_Enemigo_Estado>();
        state.vidaTotal = life;
        state.valorDagno = 1;
        return g.AddComponent<T>();
    }

    // The last chapter's scene: the boss, her snake, Ruende, the bars' NPCs and the triangle of the quiz.
    void Build()
    {
        Gui_General hud = GuiGeneralTests.Hud();
        hero = hud.miPersonaje;
        hero.gameObject.AddComponent<Rigidbody>();
        hero.gameObject.AddComponent<Animator>();
        f = Scene.Add<Control_Desafio_Final>("DesafioFinal");
        f.miPlayer = hero;
        f.estadoChilpilla = hero.GetComponent<Control_Chilpilla_Estado>();
        f.ChilpillaControl = hero.gameObject.AddComponent<Control_Chilpilla_Movimiento>();
        f.ChilpillaControl.enabled = false;
        f.activador = Scene.Add<Transform>("Activador", 0, 0, 50);
        f.musica = CannonChallengeTests.Music();
        f.cimematicaInicio = CannonChallengeTests.Cutscene("Inicio", hero, 3);
        f.cinematicaRuende = CannonChallengeTests.Cutscene("Ruende", hero, 2);
        f.ruendeChilpilla = hero.gameObject.AddComponent<Control_Chilpilla_Ruende>();
        f.cimematicaDesafio = CannonChallengeTests.Cutscene("Desafio", hero, 2);
        f.cinematicaRuende.continuaOtra = f.cimematicaDesafio.vieneDeOtra = true;
        f.cinematicaRuende.cinematicaSiguiente = f.cimematicaDesafio;
        f.cinematicaFinal = CannonChallengeTests.Cutscene("Final", hero, 2);
        f.VideoFinal = CannonChallengeTests.Video<Control_Video_Por_Cinematica>(2);
        f.Video = CannonChallengeTests.Video<Control_Video_Desafio>(1).transform;
        f.factorTiempoImagen = 5;
        f.Control_Mensaje_Desafio = Scene.Add<Control_Mensaje_Desafio>("Mensajes");
        // Each of the eight messages gets its own text, so a dialog assert can tell which one is
        // shown.
        for (int i = 1; i <= 8; i++) typeof(Control_Desafio_Final).GetField("textoMensaje" + i).SetValue(f, "Mensaje " + i);
        f.movMoldareda = Enemy<Control_Moldareda_Movimientos>("Jose de Moldareda", 20, 5);
        f.moldareda = f.movMoldareda.transform;
        f.estadoMoldareda = f.moldareda.GetComponent<Control_Enemigo_Estado>();
        f.movSerpiente = Enemy<Control_Serpiente_Auto_IA>("Serpiente", -20, 1);
        f.movSerpiente.target = f.movMoldareda.target = hero;
        f.serpiente = f.movMoldareda.serpiente = f.movSerpiente.transform;
        f.estadoSerpiente = f.serpiente.GetComponent<Control_Enemigo_Estado>();
        f.movMoldareda.serpienteNav = f.serpiente.GetComponent<NavMeshAgent>();
        f.movMoldareda.moldaredaNav = f.moldareda.GetComponent<NavMeshAgent>();
        Scene.Fill(f.movMoldareda, "objetoAtaque2");
        f.ruendeControl = f.movRuende = Enemy<Control_Ruende_Movimiento>("Ruende", 0, 1);
        f.ruende = f.ruendeControl.transform;
        f.ruendeEstado = f.ruende.GetComponent<Control_Enemigo_Estado>();
        f.camaraVibrar = Scene.Add<Control_Camara_Basico>("Camara");
        // Every public field named "Activacion_..." gets an NPC that walks from a bar at z 3 to a
        // table at z 5. A new field of that kind is therefore filled without changing this loop.
        foreach (System.Reflection.FieldInfo field in typeof(Control_Desafio_Final).GetFields())
            if (field.Name.StartsWith("Activacion_"))
            {
                Control_Direccion_Personaje npc = Scene.Add<Control_Direccion_Personaje>(field.Name, -10, 0, 0);
                npc.AnimadorPersonaje = npc.gameObject.AddComponent<Animator>();
                npc.AgentePersonaje = npc.gameObject.AddComponent<NavMeshAgent>();
                npc.Personaje = npc.transform;
                npc.Target_Personaje = Scene.Add<Transform>("Barra", -10, 0, 3);
                npc.Target_Personaje_Destino = Scene.Add<Transform>("Mesa", -10, 0, 5);
                field.SetValue(f, npc);
            }
        f.grupoEnemigos = new[] { Scene.Add<Transform>("Pirata"), Scene.Add<Transform>("Pirata") };
        f.gruposEsfera = Scene.Add<Transform>("Triangulo");
        f.trianguloIzquierda = Piece("Izquierda", 0.5f, 0);
        f.trianguloDerecha = Piece("Derecha", -0.5f, 0);
        f.trianguloAlto = Piece("Alto", 0, -1);
        f.FondoObjetivo = Scene.Add<Transform>("FondoObjetivo", 0.5f, 0.9f, 0);
        Scene.Fill(f);
        // The shot waits far below the scene at y -100. Its "Shoot" tag is what the enemies react
        // to.
        shot = Scene.Add<Rigidbody>("Disparo", 0, -100, 0).transform;
        shot.gameObject.tag = "Shoot";
        shot.gameObject.AddComponent<BoxCollider>();
        // loaded starts at -1, so a load of scene 0 can be told apart from no load.
        Engine.LoadScene = n => loaded = n;
    }

    Transform Piece(string name, float x, float z)
    {
        Transform t = Scene.Add<Transform>(name);
        t.parent = f.gruposEsfera;
        t.localPosition = new Vector3(x, 0, z);
        return t;
    }

    void Until(Func<bool> done, float seconds)
    {
        // Frames are 0.02 s each, so 20 seconds allows up to 1000 frames, ending early once done
        // holds.
        for (int i = 0; i < seconds / 0.02f && !done(); i++) Engine.Frame();
        // Asserting after the loop makes a timeout fail the test.
        Assert.True(done());
    }

    void Shoot(Transform enemy)
    {
        shot.position = enemy.position;
        // One frame touching the enemy, then one frame away from it, so the next Shoot makes a
        // fresh contact.
        Engine.Frame();
        shot.position = new Vector3(0, -100, 0);
        Engine.Frame();
    }

    // Shots at the boss while she walks or attacks until her life is down to the given one (a hit a second),
    // then the quiz is drawn and shown.
    void Weaken(int life = 1)
    {
        while (f.estadoMoldareda.GetVidaActual() > life)
        {
            Until(() => f.movMoldareda.estado == 3 || f.movMoldareda.estado == 6, 20);
            Shoot(f.moldareda);
        }
        Until(() => f.etapaDesafio == 22, 20);
    }

    /// <summary>
    /// The title decides the quiz. The area quiz shows Base and Altura; the other shows LadoA and
    /// LadoB.
    /// </summary>
    bool Area { get { return f.TituloDesafio.text == "Obtiene Area"; } }
    /// <summary>
    /// Parses the number after the first colon, e.g. "Base: 3" gives 3.
    /// </summary>
    static int Shown(GUIText label) { return int.Parse(label.text.Substring(label.text.IndexOf(':') + 1)); }
    int[] Sides() { return new[] { Shown(Area ? f.Base : f.LadoA), Shown(Area ? f.Altura : f.LadoB) }; }
    int[] Triangle()
    {
        Vector3 left = f.trianguloIzquierda.localPosition;
        // Sides read back from the pieces. At the start, left.x 0.5 minus right.x -0.5 gives 1,
        // and left.z 0 minus top.z -1 gives 1.
        return new[] { (int)Math.Round(left.x - f.trianguloDerecha.localPosition.x), (int)Math.Round(left.z - f.trianguloAlto.localPosition.z) };
    }

    // The first pair of sides (1..5) that the rule takes.
    int[] Pair(Func<int, int, bool> rule)
    {
        for (int a = 1; a <= 5; a++) for (int b = 1; b <= 5; b++) if (rule(a, b)) return new[] { a, b };
        return null;
    }

    int Target { get { return int.Parse(f.ObjetivoDesafio.text); } }
    /// <summary>
    /// The area is right only when half the product is exactly the target, e.g. 4 x 3 for 6. The
    /// perimeter takes a + 2b, e.g. 3 and 2 for 7.
    /// </summary>
    bool Right(int a, int b) { return Area ? a * b == 2 * Target : a + 2 * b == Target; }

    // The axes set the sides; Jump answers.
    void Answer(int[] sides)
    {
        // Each pass nudges each side at most one step with a one-frame axis pulse, then waits 0.5
        // s.
        while (Sides()[0] != sides[0] || Sides()[1] != sides[1])
        {
            Input.SetAxis("Horizontal", Math.Sign(sides[0] - Sides()[0]));
            Input.SetAxis("Vertical", Math.Sign(sides[1] - Sides()[1]));
            Engine.Frame();
            Input.SetAxis("Horizontal", 0);
            Input.SetAxis("Vertical", 0);
            Engine.Run(0.5f);
        }
        // The triangle pieces must match the displayed sides before Jump answers.
        Assert.Equal(sides, Triangle());
        Input.SetButton("Jump", true);
        Engine.Frame();
        Input.SetButton("Jump", false);
    }

    // The way to the quiz: the intro, the snake, Ruende, the bars' NPCs, the fight.
    void ToTheQuiz()
    {
        Scene.New();
        Build();
        Engine.Run(1);
        Assert.Equal(0, f.etapaDesafio);
        hero.position = f.activador.position;
        Until(() => f.etapaDesafio == 10 && f.serpiente.gameObject.activeInHierarchy, 60);
        Assert.Equal(f.textoMensaje5, Gui_General.textoDialogoContenido);
        Shoot(f.serpiente);
        Until(() => f.etapaDesafio == 12, 10);
        Assert.Equal(1, hero.GetComponent<Animator>().GetInteger("PoderMuralla")); // the hero summons Ruende
        Until(() => f.etapaDesafio == 19, 40);
        Assert.Equal(0, f.ruendeEstado.vidaActual);
        Assert.NotEqual(0, f.Activacion_Pirata1.EstadoAnimacion);
        Weaken(0); // her five lives go within the fight's 5 s wait: past 1, the quiz starts all the same
    }

    [Fact]
    public void TheQuizAfterTheFightEndsTheGameWhenRightAndStartsTheFightAgainWhenWrong()
    {
        ToTheQuiz();
        Assert.Equal(new[] { 1, 1 }, Sides());
        Assert.Equal(new[] { 1, 1 }, Triangle());
        Assert.Equal("29", f.Tiempo.text);
        // The product is even, so in the area quiz this wrong answer is not the truncating case of
        // the other test.
        Answer(Pair((a, b) => a * b % 2 == 0 && !Right(a, b)));
        Assert.Equal(f.textoMensaje8, Gui_General.textoDialogoContenido);
        // A wrong answer gives back all five lives and the player camera.
        Assert.Equal(5, f.estadoMoldareda.GetVidaActual());
        Assert.True(f.camaraPlayer.gameObject.activeInHierarchy);
        Weaken();
        Assert.Equal(new[] { 1, 1 }, Sides());
        Assert.Equal(new[] { 1, 1 }, Triangle());
        Answer(Pair(Right));
        Assert.Equal(24, f.etapaDesafio);
        Assert.Equal(0, hero.GetComponent<Animator>().GetInteger("PoderMuralla")); // the summoning's 12 s are over
        Until(() => loaded == 0, 10);
        Assert.Equal(4, f.VideoFinal.GetEtapa());
    }

    [Fact]
    public void SidesWhoseHalfProductOnlyTruncatesToTheAreaAreWrong()
    {
        ToTheQuiz();
        int[] truncated;
        // Answers wrong and weakens her again until an area target equals an odd product's
        // truncated half. For example, 3 x 5 = 15 and 15 / 2 = 7 for a target of 7. This is capped
        // at 20 rounds.
        for (int round = 0; (truncated = Pair((a, b) => Area && a * b % 2 == 1 && a * b / 2 == Target)) == null; round++)
        {
            Assert.True(round < 20);
            Answer(Pair((a, b) => a * b % 2 == 0 && !Right(a, b)));
            Weaken();
        }
        Answer(truncated);
        // She is back at five lives, so that answer counted as wrong.
        Assert.Equal(5, f.estadoMoldareda.GetVidaActual());
    }
}
