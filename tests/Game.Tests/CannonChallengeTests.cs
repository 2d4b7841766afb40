using UnityEngine;
using Xunit;

public class CannonChallengeTests
{
    Control_Desafio_Canion c;
    Control_Escena10_Canion crank;
    Control_Derrumbe fort;
    SuibirCanion suibir;
    Transform hero;
    /// <summary>
    /// Holds estadoDesafioFuerte as it stands at each level load; an empty list means no reload
    /// happened.
    /// </summary>
    System.Collections.Generic.List<int> saved = new System.Collections.Generic.List<int>();

    // A camera cutscene that plays for the given seconds; public for other challenge tests.
    public static Control_Cinematica Cutscene(string name, Transform hero, float seconds)
    {
        Control_Cinematica k = Scene.Add<Control_Cinematica>(name);
        // Camera nodes 5 up, look-at nodes on the ground, both running 10 along x.
        ItemPosicionCamara[] Path(float y) => new[] { new ItemPosicionCamara { posicion = Scene.Add<Transform>("p", 0, y, 0) }, new ItemPosicionCamara { posicion = Scene.Add<Transform>("p", 10, y, 0) } };
        k.listaPosicion = Path(5); k.listaObjetivo = Path(0);
        k.tiempoMaxCamara = k.tiempoMaxObjetivo = seconds;
        k.camaraCinematica = Scene.Add<Camera>(name + "Camara").transform;
        k.camaraPlayer = Scene.Add<Camera>("CamaraPlayer").transform;
        k.miPlayer = hero;
        return k;
    }

    public static T Video<T>(float seconds) where T : Component
    {
        GUITexture screen = Scene.Add<GUITexture>("Video");
        screen.texture = new MovieTexture { duration = seconds, audioClip = new AudioClip() };
        screen.gameObject.AddComponent<AudioSource>();
        return screen.gameObject.AddComponent<T>();
    }

    public static Control_Musica_Ambiente Music()
    {
        Control_Musica_Ambiente m = Scene.Add<Control_Musica_Ambiente>("Musica");
        m.gameObject.AddComponent<AudioSource>();
        m.listaPistas = new[] { new ItemMusica(), new ItemMusica() };
        return m;
    }

    // The fort scene: four angles 15..60 on a crank of 15 degree steps, a sector and a pirate group for each.
    void Build()
    {
        Gui_General hud = GuiGeneralTests.Hud();
        hero = hud.miPersonaje;
        hero.gameObject.tag = "Player";
        hero.gameObject.AddComponent<CapsuleCollider>();
        hero.gameObject.AddComponent<Rigidbody>();
        hero.gameObject.AddComponent<Control_Chilpilla_Movimiento>().enabled = false;
        Scene.Add<Control_Camara>("Main_Camera").enabled = false;
        c = Scene.Add<Control_Desafio_Canion>("Desafio");
        c.chilpilla = hero;
        c.estadoChilpilla = hero.GetComponent<Control_Chilpilla_Estado>();
        c.chilpillaAnimator = hero.gameObject.AddComponent<Animator>();
        c.inicioDesafio = Scene.Add<Transform>("Inicio", 100, 0, 0);
        c.posicionPuente = Scene.Add<Transform>("Puente", 100, 0, 20);
        c.posicionCanion = Scene.Add<Transform>("PosCanion", 100, 0, 40);
        c.CinematicaDesafio = Cutscene("Intro", hero, 2).transform;
        crank = Scene.Add<Control_Escena10_Canion>("Canion", 100, 0, 40);
        crank.gameObject.AddComponent<BoxCollider>().size = new Vector3(4, 4, 4);
        crank.ObjectWithControlDesafio = c.transform;
        crank.objetivosCamara = new Transform[5]; crank.posicionesCamara = new Transform[5];
        for (int i = 0; i < 5; i++)
        {
            crank.objetivosCamara[i] = Scene.Add<Transform>("Objetivo", 90 + 5 * i, 0, 80);
            crank.posicionesCamara[i] = Scene.Add<Transform>("Posicion", 100, 5, 30);
        }
        crank.audioGirar = Scene.Fill(crank).audioGirar;
        crank.audioGirar.clip = new AudioClip { length = 3 };
        c.objectWithEscena10 = crank.transform;
        fort = Scene.Add<Control_Derrumbe>("Derrumbe");
        c.controlDerrumbre = fort.transform;
        c.angulosDesafio = new ItemAngulosGrados[4];
        fort.Sectores = new Derrumbe[4];
        c.enemigosPasan = new enemigoPirata[4];
        for (int i = 0; i < 4; i++)
        {
            // The angles are 15, 30, 45 and 60; sector, stone and pirate group carry the angle as
            // their name.
            string name = (15 * (i + 1)).ToString();
            Transform target = Scene.Add<Transform>("Sector" + name, 80 + 10 * i, 0, 300);
            Rigidbody stone = Scene.Add<Rigidbody>("Piedra" + name, 80 + 10 * i, 1, 300);
            stone.isKinematic = true;
            c.angulosDesafio[i] = new ItemAngulosGrados { Nombre = name, Grados = 15 * (i + 1), PuntoFinal = target };
            fort.Sectores[i] = new Derrumbe { Nombre = name, ElementosDerrumbar = new[] { stone.transform } };
            c.enemigosPasan[i] = new enemigoPirata { Nombre = name, Cinematica = Cutscene("Piratas" + name, hero, 1), posicion = new[] { Scene.Add<Transform>("Lugar", 80 + 10 * i, 0, 110) }, destino1 = Scene.Add<Transform>("Destino", 0, 0, 0), destino2 = Scene.Add<Transform>("Destino2", 0, 0, 0) };
        }
        c.enemigosTran = new Transform[4]; c.enemigosAnim = new Animator[4]; c.enemigosNavi = new NavMeshAgent[4];
        for (int i = 0; i < 4; i++)
        {
            c.enemigosAnim[i] = Scene.Add<Animator>("Pirata");
            c.enemigosTran[i] = c.enemigosAnim[i].transform;
            c.enemigosNavi[i] = c.enemigosAnim[i].gameObject.AddComponent<NavMeshAgent>();
        }
        c.trayectoBala = new Transform[4];
        for (int i = 0; i < 4; i++) c.trayectoBala[i] = Scene.Add<Transform>("Trayecto", 100, 30 * (i % 3), 40 + 80 * i);
        c.explosiones = new GameObject[4];
        for (int i = 0; i < 4; i++) c.explosiones[i] = new GameObject("Explosion");
        foreach (string cam in new[] { "CamaraBala", "CamaraChilpilla", "CamaraParticula" })
            typeof(Control_Desafio_Canion).GetField(cam).SetValue(c, Scene.Add<Camera>(cam).transform);
        c.CamaraBalaFallida = Scene.Add<Camera>("CamaraBalaFallida", 60, 10, 60).transform;
        c.AudioMusica = Music();
        c.Video = Video<Control_Video_Desafio>(1).transform;
        c.factorTiempoImagen = 5;
        c.Control_Mensaje_Desafio = Scene.Add<Control_Mensaje_Desafio>("Mensajes");
        c.mensajeParaInicio = c.MensajeDesafio1 = c.MensajeDesafio3 = "Dispara al angulo que se pide";
        c.MensajeIncorrecto = "Incorrecto";
        Scene.Fill(c);
        suibir = Scene.Add<SuibirCanion>("SubirCanion", 100, 0, -40);
        suibir.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        suibir.miPlayer = hero;
        suibir.ControlCanion = c;
        // A reload records the saved state first, then rebuilds, so c, crank, fort and hero point
        // at the new scene.
        Engine.LoadScene = n => { saved.Add(PlayerPrefs.GetInt("estadoDesafioFuerte")); Build(); };
    }

    /// <summary>
    /// Steps the crank one notch at a time until the shown angle matches. It never ends unless the
    /// angle is a multiple of 15 the crank can reach.
    /// </summary>
    void Aim(int degrees)
    {
        while (c.gradosShow != degrees)
        {
            // A negative axis raises the angle and a positive one lowers it.
            Input.SetAxis("Horizontal", c.gradosShow < degrees ? -1 : 1);
            Engine.Frame();
            Input.SetAxis("Horizontal", 0);
            // One notch takes more than 1 s and at most 2.2 s, as the first test checks.
            Engine.Run(2.2f);
        }
    }

    void Fire(int degrees)
    {
        Aim(degrees);
        Input.SetButton("Jump", true);
        Engine.Frame();
        Input.SetButton("Jump", false);
        // 12 s for the shot, its camera and the collapse or miss to finish.
        Engine.Run(12);
    }

    // The intro (cutscene, themed image, video, dialog) once the hero came near or through the trigger; then
    // the hero boards the cannon.
    void Board(Vector3 start)
    {
        hero.position = start;
        Engine.Run(8);
        Assert.Equal(2, c.estadoDesafio);
        hero.position = c.posicionCanion.position;
        Engine.Run(1);
        Assert.Equal(3, c.estadoDesafio);
    }

    [Fact]
    public void ShotsAtTheAnnouncedAnglesBringTheFortDownAndAMissOrTheTimeoutReloadsTheLevel()
    {
        Scene.New();
        Build();
        Engine.Run(1);
        Assert.Equal(0, c.estadoDesafio);
        // Starting near Inicio (100, 0, 0) triggers the approach.
        Board(new Vector3(100, 0, 10));
        Assert.False(crank.audioGirar.isPlaying); // the crank at rest is silent
        Input.SetAxis("Horizontal", -1);
        Engine.Frame();
        Input.SetAxis("Horizontal", 0);
        Engine.Run(1);
        // Mid-turn the angle is between notches and the crank sound plays.
        Assert.InRange(c.gradosShow, 1, 14);
        Assert.True(crank.audioGirar.isPlaying);
        Engine.Run(1.2f);
        Assert.Equal(15, c.gradosShow);
        for (int shot = 1; shot <= 4; shot++)
        {
            Assert.Equal(shot.ToString(), c.numeroTiro.text);
            int angle = int.Parse(c.textoAngulo.text);
            Fire(angle);
            // angle / 15 - 1 maps 15..60 to sector 0..3; a hit frees that sector's stone.
            Assert.False(fort.Sectores[angle / 15 - 1].ElementosDerrumbar[0].rigidbody.isKinematic);
        }
        Engine.Run(3);
        Assert.Equal(15, c.estadoDesafio);
        // After the fourth hit the hero is taken down and the pirates walk to their group's spot.
        Assert.Equal(c.posicionAbajo.position, hero.position);
        Assert.Contains(c.enemigosTran[0].position, System.Array.ConvertAll(c.enemigosPasan, g => g.posicion[0].position));
        // A won challenge never reloads the level.
        Assert.Empty(saved);

        Scene.New();
        Build();
        // Boarding through the trigger, which then disables itself.
        Board(suibir.transform.position);
        Assert.False(suibir.gameObject.active);
        int right = int.Parse(c.textoAngulo.text);
        Engine.Run(5);
        // Any angle but the one asked: 30 if 15 is asked, else 15.
        Fire(right == 15 ? 30 : 15);
        Assert.Equal(c.MensajeIncorrecto, Gui_General.textoMensajeContenido);
        // A miss reloads the level once, with the saved state at 1.
        Assert.Equal(new[] { 1 }, saved);
        Board(hero.position); // the reloaded challenge skips the approach
        Engine.Run(30);
        // After the reload the countdown is running, with 28 or 29 s shown.
        Assert.InRange(int.Parse(c.guiReferenciaTiempo.text), 28, 29);
        Engine.Run(32);
        // Letting the countdown run out reloads the level a second time.
        Assert.Equal(new[] { 1, 1 }, saved);
    }

    [Fact]
    public void WithOnePirateGroupAllShotsRightEndTheChallengeAndAMissOnAnotherAngleReloadsTheLevel()
    {
        Scene.New();
        Build();
        // Keeps only the 45-degree group, so every shot not at 45 has no pirate group.
        c.enemigosPasan = new[] { c.enemigosPasan[2] };
        Board(new Vector3(100, 0, 10));
        for (int shot = 1; shot <= 4; shot++) Fire(int.Parse(c.textoAngulo.text));
        Engine.Run(3);
        Assert.Equal(15, c.estadoDesafio);
        // The one remaining pirate ends at its group's spot.
        Assert.Equal(c.enemigosPasan[0].posicion[0].position, c.enemigosTran[0].position);

        Scene.New();
        Build();
        Board(new Vector3(100, 0, 10));
        int right = int.Parse(c.textoAngulo.text);
        // Keeps the 15 group when 60 is asked, else the 60 group, so the asked angle has no group.
        c.enemigosPasan = new[] { c.enemigosPasan[right == 60 ? 0 : 3] }; // no group for the angle asked
        Fire(right == 15 ? 30 : 15);
        Assert.Equal(new[] { 1 }, saved);
    }
}
