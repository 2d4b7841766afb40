using UnityEngine;
using Xunit;

public class BridgeChallengeTests
{
    // A camera as the challenges use it, with the shake script.
    public static Camera Cam(string name)
    {
        Camera c = Scene.Add<Camera>(name);
        c.gameObject.AddComponent<Control_Camara_Basico>();
        return c;
    }

    // A one-second intro cutscene from one point to another, looking along the way.
    public static Control_Cinematica Intro(Transform hero, Camera player)
    {
        Control_Cinematica c = Scene.Add<Control_Cinematica>("Cinematica");
        ItemPosicionCamara[] path = { new ItemPosicionCamara { posicion = Scene.Add<Transform>("p0", 0, 5, -10) },
                                      new ItemPosicionCamara { posicion = Scene.Add<Transform>("p1", 5, 5, -10) } };
        // Camera and look-at share one path, so the intro looks along the way it moves.
        c.listaPosicion = c.listaObjetivo = path;
        c.tiempoMaxCamara = c.tiempoMaxObjetivo = 1;
        c.camaraCinematica = Cam("CamaraCinematica").transform;
        c.camaraPlayer = player.transform;
        c.miPlayer = hero;
        return c;
    }

    // The challenge's one-second video, its music (two tracks) and the theme image that closes in a second.
    public static Transform Video()
    {
        Control_Video_Desafio v = Scene.Add<Control_Video_Desafio>("Video");
        v.gameObject.AddComponent<AudioSource>();
        v.gameObject.AddComponent<GUITexture>().texture = new MovieTexture { duration = 1, audioClip = new AudioClip() };
        return v.transform;
    }

    public static Control_Musica_Ambiente Music()
    {
        Control_Musica_Ambiente m = Scene.Add<Control_Musica_Ambiente>("Musica");
        m.gameObject.AddComponent<AudioSource>();
        m.listaPistas = new[] { new ItemMusica { pista = new AudioClip() }, new ItemMusica { pista = new AudioClip() } };
        return m;
    }

    // Level scene: hero 30 away, challenge at the origin, pieces at x = -2 and 2 with their slots one up and one right.
    static Control_Desafio_Levita_Objeto Build()
    {
        Transform hero = GuiGeneralTests.Hud().miPersonaje;
        hero.position = new Vector3(0, 0, -30);
        hero.GetComponent<Control_Chilpilla_Estado>().baculoActual = 1;
        hero.gameObject.AddComponent<Control_Chilpilla_Movimiento>().enabled = false; // only its locks are read here
        Control_Chilpilla_Levita_Objeto power = hero.gameObject.AddComponent<Control_Chilpilla_Levita_Objeto>();
        power.miPersonaje = hero;
        power.MaterialObjetoSelect = new Material();
        Scene.Fill(power);
        foreach (float x in new[] { -2f, 2f })
        {
            GameObject piece = Scene.Add<Rigidbody>("Pieza" + x, x).gameObject;
            piece.tag = "Levita";
            piece.AddComponent<BoxCollider>();
            piece.AddComponent<Control_Detecta_Colision>();
            // A slot lies at (x + 1, 1, 0), so the piece at -2 belongs at (-1, 1, 0) and the one
            // at 2 at (3, 1, 0).
            Scene.Add<MeshRenderer>("Final Pieza" + x, x + 1, 1).enabled = false;
        }
        Control_Desafio_Levita_Objeto d = Scene.Add<Control_Desafio_Levita_Objeto>("Desafio");
        d.miPersonaje = hero;
        d.CamaraPlayer = Cam("CamaraPlayer");
        d.CamaraObjeto = Cam("CamaraObjeto");
        d.cinematicaInicial = Intro(hero, d.CamaraPlayer);
        d.estadoMusica = Music();
        d.Video = Video();
        d.Control_Mensaje_Desafio = Scene.Add<Control_Mensaje_Desafio>("Mensajes");
        d.factorTiempoImagen = 10;
        d.TiempoDesafioSegundos = 20;
        d.CantObjACompletar = 2;
        d.TextoFinalizarBien = "Bien hecho";
        d.TextoFinalizarMal = "Se acabo el tiempo";
        d.posInicialPersonaje = Scene.Add<Transform>("Inicio", 0, 0, -3);
        return Scene.Fill(d);
    }

    /// <summary>
    /// Holds the button for exactly one frame, so a button-down check sees one press.
    /// </summary>
    static void Press(string button)
    {
        Input.SetButton(button, true);
        Engine.Frame();
        Input.SetButton(button, false);
    }

    // Lifts the highlighted piece (one unit short of its slot: not yet placed) and carries it right for half a second.
    static void Place(string piece)
    {
        Press("Jump");
        Engine.Run(0.5f);
        // Still tagged Levita here: the piece has been lifted but not yet placed.
        Assert.Equal("Levita", GameObject.Find(piece).tag);
        Input.SetAxis("Horizontal", 1);
        Engine.Run(0.5f);
        Input.SetAxis("Horizontal", 0);
        Engine.Run(1.5f);
    }

    [Fact]
    public void PiecesPlacedInTimeUnlockTheHeroAndATimeOutReloadsTheLevelIntoTheChallenge()
    {
        Scene.New();
        Control_Desafio_Levita_Objeto d = Build();
        // Each reload rebuilds the whole scene and points d at the new challenge, so the later
        // asserts read the new one, not the first.
        Engine.LoadScene = n => d = Build();
        Engine.Run(0.5f);
        Assert.Equal(0, d.estado_desafio);
        // Moving within reach starts the challenge: the hero is locked and put back at Inicio, (0,
        // 0, -3).
        d.miPersonaje.position = new Vector3(0, 0, -8);
        Engine.Run(5);
        Control_Chilpilla_Movimiento walk = d.miPersonaje.GetComponent<Control_Chilpilla_Movimiento>();
        Assert.Equal(4, d.estado_desafio);
        Assert.True(walk.bloqueoMovimiento);
        Assert.Equal(new Vector3(0, 0, -3), d.miPersonaje.position);
        Assert.True(d.guiFondo.gameObject.active);
        // One second into the 20-second limit.
        Assert.Equal("19", d.guiTiempo.text);

        // Taken before the collapse so the shake can be seen to move the camera.
        Vector3 camera = d.CamaraPlayer.transform.position;
        // Runs past the 20-second limit: the challenge fails and the collapse starts.
        Engine.Run(19.5f);
        Assert.Equal(7, d.estado_desafio);
        Assert.True(d.PolvoDerrumbe.isPlaying);
        Assert.True(Gui_General.tiempoFadeANegro > 0);
        Assert.NotEqual(camera, d.CamaraPlayer.transform.position);
        Control_Desafio_Levita_Objeto first = d;
        Engine.Run(5);
        Assert.NotSame(first, d);
        Assert.Equal(2, d.estado_desafio); // the reloaded level starts the challenge with the hero away
        // A timed-out challenge leaves the saved progress at 0.
        Assert.Equal(0, PlayerPrefs.GetInt("estadoDesafioEscalera"));

        Engine.Run(5);
        Assert.Equal(4, d.estado_desafio);
        Press("Fire3");
        Engine.Frame();
        Place("Pieza-2");
        // Placing a piece clears its tag and sets it at its slot.
        Assert.Equal("Untagged", GameObject.Find("Pieza-2").tag);
        Assert.Equal(new Vector3(-1, 1, 0), GameObject.Find("Pieza-2").transform.position);
        // One of the two required pieces is in, so the challenge keeps running.
        Assert.Equal(4, d.estado_desafio);
        Place("Pieza2");
        Assert.Equal(0, d.estado_desafio);
        Assert.Equal(new Vector3(3, 1, 0), GameObject.Find("Pieza2").transform.position);
        walk = d.miPersonaje.GetComponent<Control_Chilpilla_Movimiento>();
        Assert.False(walk.bloqueoMovimiento);
        Assert.False(d.guiFondo.gameObject.active);
        Assert.True(d.CamaraPlayer.enabled);
        Assert.Same(d.targetFinal, Control_Camara.targetObjeto);
        // A finished challenge stays finished a second later.
        Engine.Run(1);
        Assert.Equal(0, d.estado_desafio);
    }
}
