using UnityEngine;
using Xunit;

public class SoundTests
{
    static GameObject Hero(float x)
    {
        GameObject hero = new GameObject("Chilpilla");
        // The triggers react to the Player tag and need a collider on the hero.
        hero.tag = "Player"; hero.AddComponent<BoxCollider>();
        hero.transform.position = new Vector3(x, 0, 0);
        return hero;
    }

    static T Trigger<T>(string name, float x) where T : Component
    {
        T t = Scene.Add<T>(name, x, 0, 0);
        // A trigger collider around the point, so the hero at x = 0 is inside it and at x = −5 or
        // x = 10 is outside.
        t.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        return t;
    }

    [Fact]
    public void HeroFirstEntryPlaysTheSoundAfterItsDelay()
    {
        Scene.New();
        GameObject hero = Hero(-5);
        Control_Audio_Por_Trigger trigger = Trigger<Control_Audio_Por_Trigger>("Audio", 0);
        AudioSource sound = trigger.gameObject.AddComponent<AudioSource>();
        sound.clip = new AudioClip { length = 10 };
        trigger.retardo = 1;
        // Nothing plays while the hero is outside.
        Engine.Run(0.5f);
        Assert.False(sound.isPlaying);
        hero.transform.position = Vector3.zero;
        // The hero entered at 0.5 s with a 1 s delay, so at 1.0 s the sound has not started.
        Engine.Run(0.5f);
        Assert.Equal(0, sound.time);
        Engine.Run(1);
        // Started at about 1.5 s, so at 2.0 s it has played about 0.5 s.
        Assert.InRange(sound.time, 0.45f, 0.55f);
        hero.transform.position = new Vector3(-5, 0, 0);
        Engine.Run(0.5f);
        hero.transform.position = Vector3.zero; // a second entry does not start it again
        Engine.Run(0.5f);
        // Still counting from the first start: about 1.5 s at 3.0 s.
        Assert.InRange(sound.time, 1.45f, 1.55f);
    }

    [Fact]
    public void BackgroundMusicPlaysItsTracksByTheirOrderAndKeepsSilentDuringAVideo()
    {
        Scene.New();
        Control_Musica_Ambiente music = Scene.Add<Control_Musica_Ambiente>("Musica");
        AudioSource a = music.gameObject.AddComponent<AudioSource>();
        AudioClip first = new AudioClip { length = 1 }, second = new AudioClip { length = 1 };
        // Each track is 1 s long, and the second has no volume set.
        music.listaPistas = new[] { new ItemMusica { pista = first, volumen = 0.5f }, new ItemMusica { pista = second } };
        music.inicioAutomatico = true;
        Control_Musica_Ambiente idle = Scene.Add<Control_Musica_Ambiente>("Musica2");
        AudioSource b = idle.gameObject.AddComponent<AudioSource>();
        idle.listaPistas = music.listaPistas;
        Engine.Run(0.5f);
        Assert.Null(b.clip); // no auto start: silent until played
        Assert.Same(first, a.clip);
        Assert.Equal(0.5f, a.volume);
        Engine.Run(1);
        Assert.Same(second, a.clip);
        Engine.Run(1);
        // After the last track the list starts over at the first.
        Assert.Same(first, a.clip);
        Control_Video_Por_Cinematica.isPlaying = true;
        Engine.Frame();
        // While a video plays, the music is silenced within one frame.
        Assert.Equal(0, a.volume);
        Control_Video_Por_Cinematica.isPlaying = false;
        music.Pause();
        Engine.Run(2);
        Assert.False(a.isPlaying);
        music.tipoReproduccion = TipoPlay.UnaRepite;
        music.Play(1);
        Engine.Run(1.5f);
        // UnaRepite keeps replaying the chosen track: 1.5 s is past its 1 s length, yet it still
        // plays.
        Assert.Same(second, a.clip);
        Assert.True(a.isPlaying);
        music.Stop();
        Engine.Run(1);
        Assert.False(a.isPlaying);
        music.tipoReproduccion = TipoPlay.UnaVez;
        music.Play(0);
        Engine.Run(1.5f);
        // UnaVez plays the track once and stops when its 1 s ends.
        Assert.False(a.isPlaying);
    }

    [Fact]
    public void ClimateTriggersSetTheRainAndEaseTheLight()
    {
        Scene.New();
        GameObject hero = Hero(-5);
        // Fill gives the rain its particles and sound, and the storm its light.
        Control_Lluvia_Intensidad rain = Scene.Fill(Scene.Add<Control_Lluvia_Intensidad>("Lluvia"));
        rain.tiempoCambioSonido = 1;
        Control_Clima_Por_Trigger storm = Scene.Fill(Trigger<Control_Clima_Por_Trigger>("Tormenta", 0));
        storm.tipoLluvia = TipoLluvia.Fuerte;
        storm.luzIntensidad = 0.2f; storm.luzColor = Color.black; storm.ambienteColor = Color.black;
        Control_Clima_Por_Trigger calm = Scene.Fill(Trigger<Control_Clima_Por_Trigger>("Calma", 10));
        calm.tipoLluvia = TipoLluvia.SinLluvia;
        RenderSettings.ambientLight = Color.white;
        Engine.Run(0.5f);
        Assert.False(rain.sonido.isPlaying);
        hero.transform.position = Vector3.zero;
        Engine.Run(1.5f);
        // Strong rain sets emission to 500–5000 as soon as the hero enters.
        Assert.Equal(5000, rain.particulas.maxEmission);
        Assert.Equal(500, rain.particulas.minEmission);
        Assert.True(rain.sonido.isPlaying);
        // The sound volume is brought to the storm's level over the 1 s change time.
        Assert.InRange(rain.sonido.volume, 0.45f, 0.5f);
        // After 1.5 s the light and the ambient colour are part way from their starting values
        // toward 0.2 and black, not there yet.
        Assert.InRange(storm.luzObjeto.intensity, 0.3f, 0.99f);
        Assert.InRange(RenderSettings.ambientLight.r, 0.1f, 0.99f);
        hero.transform.position = new Vector3(10, 0, 0);
        Engine.Run(0.5f);
        Assert.Equal(0, rain.particulas.maxEmission);
        Assert.False(rain.sonido.isPlaying);
    }

    [Fact]
    public void LightningFlashesWithThunderOnlyWhileOn()
    {
        Scene.New();
        Control_Relampagos lightning = Scene.Fill(Scene.Add<Control_Relampagos>("Relampagos"));
        AudioSource thunder = lightning.gameObject.AddComponent<AudioSource>();
        lightning.audioRayo = new AudioClip { length = 3 };
        lightning.luzRayo.intensity = 0;
        // The switch is static and shared by every instance, so it is set here explicitly.
        Control_Relampagos.estado = false;
        Engine.Run(2);
        Assert.Equal(0, lightning.luzRayo.intensity);
        Assert.False(thunder.isPlaying);
        Control_Relampagos.estado = true;
        // Frames are capped so that a flash which never comes fails the test instead of hanging
        // it.
        for (int i = 0; i < 200 && !thunder.isPlaying; i++) Engine.Frame();
        Assert.Same(lightning.audioRayo, thunder.clip);
        Assert.True(thunder.isPlaying);
        Assert.InRange(lightning.luzRayo.intensity, 3, 7);
        // The flash fades back to exactly 0.
        for (int i = 0; i < 100 && lightning.luzRayo.intensity > 0; i++) Engine.Frame();
        Assert.Equal(0, lightning.luzRayo.intensity);
    }

    [Fact]
    public void AnimatorValuePlaysTheSoundThrough()
    {
        Scene.New();
        Control_Sonido_Por_Animator steps = Scene.Add<Control_Sonido_Por_Animator>("Pasos");
        steps.animador = steps.gameObject.AddComponent<Animator>();
        steps.nombreCampo = "Velocidad"; steps.valorEsperado = 1;
        AudioSource sound = steps.gameObject.AddComponent<AudioSource>();
        sound.clip = new AudioClip { length = 1 };
        Engine.Run(0.5f);
        Assert.False(sound.isPlaying);
        steps.animador.SetFloat("Velocidad", 1);
        Engine.Run(0.5f);
        Assert.True(sound.isPlaying);
        // Playback starts as soon as the animator value matches, so it has run about 0.5 s.
        Assert.InRange(sound.time, 0.45f, 0.55f);
    }
}
