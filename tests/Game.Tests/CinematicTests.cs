using UnityEngine;
using Xunit;

public class CinematicTests
{
    /// <summary>
    /// Builds one camera point per given point, each on a fresh Transform, in the same order as the
    /// points.
    /// </summary>
    static ItemPosicionCamara[] Items(params Vector3[] puntos)
    {
        ItemPosicionCamara[] items = new ItemPosicionCamara[puntos.Length];
        for (int i = 0; i < puntos.Length; i++)
            items[i] = new ItemPosicionCamara { posicion = Scene.Add<Transform>("Nodo", puntos[i].x, puntos[i].y, puntos[i].z) };
        return items;
    }

    // A 2-second cutscene flying along x from (0,2,z) to (20,2,z) looking at (0,0,z+10) .. (20,0,z+10), with its
    // own cinematic camera and the player's camera (each with its listener) and the hero.
    public static Control_Cinematica Cutscene(float z = 0)
    {
        Control_Cinematica c = Scene.Add<Control_Cinematica>("Cinematica");
        c.camaraCinematica = Scene.Add<AudioListener>("CamaraCinematica").transform;
        c.camaraPlayer = Scene.Add<AudioListener>("CamaraPlayer").transform;
        // Each camera object holds both a Camera and an AudioListener, so the tests can check that
        // the cutscene switches the two together.
        c.camaraCinematica.gameObject.AddComponent<Camera>();
        c.camaraPlayer.gameObject.AddComponent<Camera>();
        c.miPlayer = Scene.Add<Control_Chilpilla_Estado>("Chilpilla").transform;
        // There are three points over 2 s, so at 1 s the camera sits on the middle point, at x 10.
        c.listaPosicion = Items(new Vector3(0, 2, z), new Vector3(10, 2, z), new Vector3(20, 2, z));
        // There are only two look targets. At 1 s the camera at (10,2,z) looks toward (10,0,z+10),
        // which is the direction (0,-2,10).
        c.listaObjetivo = Items(new Vector3(0, 0, z + 10), new Vector3(20, 0, z + 10));
        c.tiempoMaxCamara = c.tiempoMaxObjetivo = 2;
        return c;
    }

    [Fact]
    public void PlaysWhenTheHeroComesNearThenChainsToTheNextCutscene()
    {
        Scene.New();
        Control_Cinematica a = Cutscene(), b = Cutscene(30);
        // The cutscene starts once the hero comes within distanciaPosicion of this point.
        a.swInicioPosicion = true;
        a.inicioCinematicaPosicion = Scene.Add<Transform>("Inicio", 0, 0, 50);
        a.distanciaPosicion = 3;
        a.continuaOtra = true;
        a.cinematicaSiguiente = b;
        // b is started by a's end, not by a trigger of its own.
        b.vieneDeOtra = true;
        Engine.Run(1);
        // The hero is still at the origin, 50 from the start point, so nothing plays yet.
        Assert.False(a.IsPlaying() || a.camaraCinematica.camera.enabled);
        // This puts the hero 2 from the start point, inside the range of 3.
        a.miPlayer.position = new Vector3(0, 0, 48);
        Engine.Frame();
        Assert.True(a.IsPlaying() && Gui_General.swBarra);
        Assert.True(a.camaraCinematica.camera.enabled && a.camaraCinematica.GetComponent<AudioListener>().enabled);
        Assert.False(a.camaraPlayer.camera.enabled || a.camaraPlayer.GetComponent<AudioListener>().enabled);
        Engine.Run(1);
        Assert.Equal(10, a.camaraCinematica.position.x, 0);
        Assert.InRange(Vector3.Angle(a.camaraCinematica.forward, new Vector3(0, -2, 10)), 0, 1);
        // a ends at 2 s. The extra 0.1 s lets its last frame run, and then b holds the cameras.
        Engine.Run(1.1f);
        Assert.True(b.IsPlaying() && b.camaraCinematica.camera.enabled);
        // a counts as done only once the cutscene it chains to is done.
        Assert.False(a.IsDone());
        Engine.Run(2.1f);
        Assert.Equal(new Vector3(20, 2, 30), b.camaraCinematica.position);
        Assert.True(b.IsDone() && a.IsDone() && !a.IsPlaying());
        Assert.False(Gui_General.swBarra || a.camaraCinematica.camera.enabled);
        // The player's camera comes back only after the whole chain has ended.
        Assert.True(a.camaraPlayer.camera.enabled);
    }

    [Fact]
    public void AReplayTakesAsLongAsTheFirstRun()
    {
        Scene.New();
        Control_Cinematica c = Cutscene();
        // One frame runs first so the cutscene has started up before Play is called.
        Engine.Frame();
        // The second pass checks that the timer restarts: at 1 s the camera is back on the middle
        // point.
        for (int vez = 0; vez < 2; vez++)
        {
            c.Play();
            Engine.Run(1);
            Assert.Equal(10, c.camaraCinematica.position.x, 0);
            Engine.Run(1.1f);
            Assert.True(c.IsDone());
        }
    }

    // A movie of the given length on a GUITexture, with the AudioSource its sound plays through.
    public static T Video<T>(float duracion) where T : Component
    {
        GUITexture pantalla = Scene.Add<GUITexture>("Video");
        pantalla.texture = new MovieTexture { duration = duracion, audioClip = new AudioClip() };
        pantalla.gameObject.AddComponent<AudioSource>();
        return pantalla.gameObject.AddComponent<T>();
    }

    [Fact]
    public void TheMovieFollowsItsCutsceneUntilJumpSkipsIt()
    {
        Scene.New();
        Control_Cinematica c = Cutscene();
        c.swInicioTiempo = true;
        // The cutscene starts by time after 0.5 s, so it is playing by 1 s.
        c.valorInicioTiempo = 0.5f;
        Control_Video_Por_Cinematica v = Video<Control_Video_Por_Cinematica>(5);
        v.cinematica = c;
        Engine.Run(1);
        Assert.True(c.IsPlaying());
        // The video waits for its cutscene to end.
        Assert.False(v.guiTexture.enabled || Control_Video_Por_Cinematica.isPlaying);
        // Jump is pressed and released in separate frames. The skip ends the cutscene, and that
        // starts the video.
        Input.SetButton("Jump", true);
        Engine.Frame();
        Input.SetButton("Jump", false);
        Engine.Frame();
        Assert.True(c.IsDone() && Control_Video_Por_Cinematica.isPlaying && v.guiTexture.enabled && v.audio.isPlaying);
        Assert.True(((MovieTexture)v.guiTexture.texture).isPlaying);
        Engine.Run(0.5f);
        // The volume rises while the video plays, reaching about 0.5 at 0.5 s.
        Assert.Equal(0.5f, v.audio.volume, 1);
        // While BloqueoSaltarVideo is set, Jump is ignored. Jump stays held, so clearing the block
        // stops the video on the next frame.
        v.BloqueoSaltarVideo = true;
        Input.SetButton("Jump", true);
        Engine.Frame();
        Assert.True(Control_Video_Por_Cinematica.isPlaying);
        v.BloqueoSaltarVideo = false;
        Engine.Frame();
        Assert.False(Control_Video_Por_Cinematica.isPlaying || v.audio.isPlaying || v.gameObject.activeInHierarchy);
    }

    [Fact]
    public void AChallengeVideoPlaysFromEtapa2AndEndsAtEtapa4()
    {
        Scene.New();
        Control_Video_Desafio v = Video<Control_Video_Desafio>(1);
        // A frame passes with etapa at its start value before the video is started at etapa 2.
        Engine.Frame();
        v.etapa = 2;
        Engine.Frame();
        Assert.True(Control_Video_Desafio.isPlaying && v.guiTexture.enabled && v.audio.isPlaying);
        Engine.Run(0.5f);
        Assert.Equal(0.5f, v.audio.volume, 1);
        Assert.Equal(3, v.GetEtapa());
        // The video lasts 1 s, so by 1.1 s it has reached etapa 4 and its object is off.
        Engine.Run(0.6f);
        Assert.Equal(4, v.GetEtapa());
        Assert.False(Control_Video_Desafio.isPlaying || v.audio.isPlaying || v.gameObject.activeInHierarchy);
        // After the video is started again, Jump goes straight to etapa 4.
        v.gameObject.SetActive(true);
        v.etapa = 2;
        Engine.Frame();
        Input.SetButton("Jump", true);
        Engine.Frame();
        Assert.Equal(4, v.GetEtapa());
    }

    [Fact]
    public void AnAnimatorBoolIsOnWhileItsCutscenePlays()
    {
        Scene.New();
        Control_Cinematica c = Cutscene();
        Control_Animacion_Cinematica anim = Scene.Add<Control_Animacion_Cinematica>("Animacion");
        anim.objetoCinematica = c;
        anim.animador = Scene.Add<Animator>("Guardian");
        anim.nombreVarAnimacion = "Saluda";
        Engine.Frame();
        Assert.False(anim.animador.GetBool("Saluda"));
        c.Play();
        Engine.Frame();
        Assert.True(anim.animador.GetBool("Saluda"));
        // After the 2 s cutscene the bool is off and the component's own object is deactivated.
        Engine.Run(2.1f);
        Assert.False(anim.animador.GetBool("Saluda") || anim.gameObject.activeInHierarchy);
    }

    [Fact]
    public void ASoundPlaysOnceAfterTheVideoHasPlayed()
    {
        Scene.New();
        MovieTexture video = new MovieTexture { duration = 1 };
        GUITexture pantalla = Scene.Add<GUITexture>("Video");
        pantalla.texture = video;
        Control_Audio_Por_Termino_Video sonido = Scene.Add<Control_Audio_Por_Termino_Video>("Sonido");
        sonido.gameObject.AddComponent<AudioSource>();
        sonido.videoGUI = pantalla;
        // A video that has not played yet does not count as ended.
        Engine.Run(0.5f);
        video.Play();
        Engine.Run(0.5f);
        Assert.False(sonido.audio.isPlaying);
        // The 1 s video ends between 0.5 s and 1.1 s.
        Engine.Run(0.6f);
        Assert.True(sonido.audio.isPlaying);
        sonido.audio.Stop();
        // The sound plays only once: a second run of the video does not start it again.
        video.Play();
        Engine.Run(1.5f);
        Assert.False(sonido.audio.isPlaying);
    }
}
