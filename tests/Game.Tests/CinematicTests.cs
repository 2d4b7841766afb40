using UnityEngine;
using Xunit;

public class CinematicTests
{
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
        c.camaraCinematica.gameObject.AddComponent<Camera>();
        c.camaraPlayer.gameObject.AddComponent<Camera>();
        c.miPlayer = Scene.Add<Control_Chilpilla_Estado>("Chilpilla").transform;
        c.listaPosicion = Items(new Vector3(0, 2, z), new Vector3(10, 2, z), new Vector3(20, 2, z));
        c.listaObjetivo = Items(new Vector3(0, 0, z + 10), new Vector3(20, 0, z + 10));
        c.tiempoMaxCamara = c.tiempoMaxObjetivo = 2;
        return c;
    }

    [Fact]
    public void PlaysWhenTheHeroComesNearThenChainsToTheNextCutscene()
    {
        Scene.New();
        Control_Cinematica a = Cutscene(), b = Cutscene(30);
        a.swInicioPosicion = true;
        a.inicioCinematicaPosicion = Scene.Add<Transform>("Inicio", 0, 0, 50);
        a.distanciaPosicion = 3;
        a.continuaOtra = true;
        a.cinematicaSiguiente = b;
        b.vieneDeOtra = true;
        Engine.Run(1);
        Assert.False(a.IsPlaying() || a.camaraCinematica.camera.enabled);
        a.miPlayer.position = new Vector3(0, 0, 48);
        Engine.Frame();
        Assert.True(a.IsPlaying() && Gui_General.swBarra);
        Assert.True(a.camaraCinematica.camera.enabled && a.camaraCinematica.GetComponent<AudioListener>().enabled);
        Assert.False(a.camaraPlayer.camera.enabled || a.camaraPlayer.GetComponent<AudioListener>().enabled);
        Engine.Run(1);
        Assert.Equal(10, a.camaraCinematica.position.x, 0);
        Assert.InRange(Vector3.Angle(a.camaraCinematica.forward, new Vector3(0, -2, 10)), 0, 1);
        Engine.Run(1.1f);
        Assert.True(b.IsPlaying() && b.camaraCinematica.camera.enabled);
        Assert.False(a.IsDone());
        Engine.Run(2.1f);
        Assert.Equal(new Vector3(20, 2, 30), b.camaraCinematica.position);
        Assert.True(b.IsDone() && a.IsDone() && !a.IsPlaying());
        Assert.False(Gui_General.swBarra || a.camaraCinematica.camera.enabled);
        Assert.True(a.camaraPlayer.camera.enabled);
    }

    [Fact]
    public void AReplayTakesAsLongAsTheFirstRun()
    {
        Scene.New();
        Control_Cinematica c = Cutscene();
        Engine.Frame();
        for (int vez = 0; vez < 2; vez++)
        {
            c.Play();
            Engine.Run(1);
            Assert.Equal(10, c.camaraCinematica.position.x, 0);
            Engine.Run(1.1f);
            Assert.True(c.IsDone());
        }
    }
}
