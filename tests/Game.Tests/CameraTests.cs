using UnityEngine;
using Xunit;

public class CameraTests
{
    // The follow camera on its own Camera object, behind the hero (tagged Player, facing +z) at the origin.
    public static Control_Camara Camara()
    {
        Transform hero = Scene.Fill(Scene.Add<Control_Chilpilla_Estado>("Chilpilla")).transform;
        hero.tag = "Player";
        Control_Camara cam = Scene.Add<Camera>("Camara", 0, 1, -5).gameObject.AddComponent<Control_Camara>();
        cam.miCamara = cam.transform;
        cam.miPersonaje = hero;
        cam.suavizadoSeguir = 10;
        return cam;
    }

    [Fact]
    public void FollowsTheHeroInFrontOfWallsAndPointsTheCompass()
    {
        Scene.New();
        Control_Camara cam = Camara();
        // The first frame leaves the camera where it was placed.
        Engine.Frame();
        Assert.Equal(new Vector3(0, 1, -5), cam.transform.position);
        cam.miPersonaje.position = new Vector3(0, 0, 10);
        Engine.Run(1.5f);
        // With the hero at z 10 the camera settles 5 behind it, at z 5.
        Assert.Equal(5, cam.transform.position.z, 1);
        // A 0.2-thick wall at z 7 stands between hero and camera; its faces are at 6.9 and 7.1.
        Scene.Add<BoxCollider>("Muro", 0, 1, 7).size = new Vector3(6, 6, 0.2f);
        Engine.Run(1.5f);
        // The camera stays on the hero's side of the wall, no nearer than its face at 7.1.
        Assert.InRange(cam.transform.position.z, 7.1f, 9);
        Control_Camara.DefineTarjet(Scene.Add<Transform>("Meta", 10, 0, 10));
        Engine.Frame();
        Assert.True(Gui_General.mostrarEfectoBrujula);
        // Seen from the hero at (0, 0, 10), the target lies straight along +x.
        Assert.InRange(Gui_General.anguloFlecha, 60, 90);
        // The challenge lock overrides following and puts the camera at the fixed start position
        // with a wide view.
        cam.bloqueoDesafio = true;
        cam.posicionCamaraInicial = Scene.Add<Transform>("PosDesafio", 20, 5, 0);
        cam.objetivoCamaraInicial = Scene.Add<Transform>("MiraDesafio", 20, 0, 10);
        Engine.Run(1.5f);
        Assert.Equal(new Vector3(20, 5, 0), cam.transform.position);
        Assert.Equal(85, cam.camera.fieldOfView);
    }

    [Fact]
    public void VibrarShakesItsObjectOrHandsTheShakeToTheFollowCamera()
    {
        Scene.New();
        Control_Camara_Basico solo = Scene.Add<Control_Camara_Basico>("CamaraDesafio", 50, 0, 0);
        Control_Camara_Basico player = Camara().gameObject.AddComponent<Control_Camara_Basico>();
        Engine.Frame();
        solo.Vibrar(0.5f);
        player.Vibrar(0.5f);
        Engine.Run(0.04f);
        // Both shake 0.04 s in: the solo camera around its own spot, the follow camera through its
        // Control_Camara.
        Assert.NotEqual(new Vector3(50, 0, 0), solo.transform.position);
        Assert.NotEqual(new Vector3(0, 1, -5), player.transform.position);
        Engine.Run(0.5f);
        Vector3 a = solo.transform.position;
        Engine.Run(1);
        // Once the shake ends, the solo camera stops moving; it need not return to where it
        // started.
        Assert.Equal(a, solo.transform.position);
        // The follow camera goes back to its place behind the hero.
        Assert.Equal(new Vector3(0, 1, -5), player.transform.position);
    }

    [Fact]
    public void TheRailTriggersPutTheCameraOnTheSampledPathAndTakeItOff()
    {
        Scene.New();
        Control_Camara cam = Camara();
        cam.miPersonaje.gameObject.AddComponent<CapsuleCollider>();
        Dibuja_Gizmos_Ruta ruta = Scene.Add<Dibuja_Gizmos_Ruta>("Riel");
        ruta.listaPosicion = new[] { Scene.Add<Transform>("R0", -6, 2, -3), Scene.Add<Transform>("R1", 0, 1, -3), Scene.Add<Transform>("R2", 6, 2, -3) };
        Control_Riel_Camara entrada = Scene.Add<Control_Riel_Camara>("Entrada");
        Control_Riel_Camara salida = Scene.Add<Control_Riel_Camara>("Salida", 0, 0, 20);
        foreach (Control_Riel_Camara t in new[] { entrada, salida })
        {
            t.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            t.miCamara = cam.transform;
            t.RielCamara = ruta.transform;
        }
        entrada.EsIngreso = true;
        Engine.Frame();
        // The three rail points sample to 103 positions, ending exactly on R2.
        Assert.Equal(103, ruta.array_posicion.Length);
        Assert.Equal(new Vector3(6, 2, -3), ruta.array_posicion[102]);
        // Sample 26 lies between R0 (y 2) and R1 (y 1); y 1.42 shows the path is a curve, not the
        // straight line.
        Assert.Equal(1.42f, ruta.array_posicion[26].y, 2);
        Engine.Run(1.5f);
        Assert.True(cam.SwRielCamara);
        Assert.Same(ruta.array_posicion, cam.RielCamara);
        Assert.Equal(ruta.array_posicion[(int)cam.ItemRiel], cam.transform.position);
        Assert.InRange(cam.transform.position.x, -3, 3);
        cam.miPersonaje.position = new Vector3(0, 0, 20);
        Engine.Frame();
        // Reaching the exit trigger takes the camera off the rail and clears it.
        Assert.False(cam.SwRielCamara);
        Assert.Null(cam.RielCamara);
    }

    [Fact]
    public void OnARailTheCameraClosesInAndTurnsToTheNearerSide()
    {
        Scene.New();
        Control_Camara cam = Camara();
        cam.RielCamara = new Vector3[21];
        for (int i = 0; i < 21; i++) cam.RielCamara[i] = new Vector3(i - 10, 1, -4);
        cam.SwRielCamara = true;
        cam.ItemRiel = 10;
        cam.miPersonaje.position = new Vector3(6, 0, 0);
        Engine.Run(1);
        Assert.Equal(14, cam.ItemRiel); // all nodes near x 0 are beyond distancia: it moves to x 4, 4.6 away
        cam.ItemRiel = 10;
        cam.miPersonaje.position = new Vector3(-3, 0, 0);
        cam.miPersonaje.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
        Engine.Run(1);
        // Here the camera already stands at a node within reach, so it stays put.
        Assert.Equal(10, cam.ItemRiel);
        Input.SetAxis("Horizontal", 1); // the hero turns to face the camera: it slides to x -1, the nearer side
        Engine.Run(0.5f);
        Assert.Equal(9, cam.ItemRiel);
        Assert.Equal(-1, cam.transform.position.x, 1);
    }

    [Fact]
    public void AHeightZoneEasesTheCameraUpWhileTheHeroIsInside()
    {
        Scene.New();
        Control_Camara cam = Camara();
        cam.miPersonaje.gameObject.AddComponent<CapsuleCollider>();
        cam.altura = 2;
        Control_Variacion_Altura_Camara_Trigger zona = Scene.Add<Control_Variacion_Altura_Camara_Trigger>("Zona", 0, 0, 20);
        zona.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        zona.camara = cam;
        zona.varAltura = 3;
        zona.factorVelocidad = 5;
        Engine.Frame();
        cam.miPersonaje.position = new Vector3(0, 0, 20);
        Engine.Run(3);
        // 2 plus the zone's varAltura of 3.
        Assert.Equal(5, cam.altura, 1);
        Assert.Equal(5, cam.transform.position.y, 0);
        cam.miPersonaje.position = Vector3.zero;
        Engine.Run(3);
        // Leaving the zone eases the height back to the starting 2.
        Assert.Equal(2, cam.altura, 1);
    }

    [Fact]
    public void EnteringOrTouchingSetsTheCompassTarget()
    {
        Scene.New();
        Transform hero = Camara().miPersonaje;
        hero.gameObject.AddComponent<CapsuleCollider>();
        // Unity raises trigger and collision events only when one side has a Rigidbody.
        hero.gameObject.AddComponent<Rigidbody>();
        Control_Target_Por_Trigger zona = Scene.Add<Control_Target_Por_Trigger>("Zona", 0, 0, 10);
        zona.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        zona.objetoDestino = Scene.Add<Transform>("Puente", 30, 0, 0);
        Control_Target_Por_Collider roca = Scene.Add<Control_Target_Por_Collider>("Roca", 0, 0, 20);
        roca.gameObject.AddComponent<BoxCollider>();
        roca.objetoDestino = Scene.Add<Transform>("Cueva", -30, 0, 0);
        Engine.Frame();
        // Cleared so the next assert shows the trigger itself turned the compass on.
        Gui_General.mostrarEfectoBrujula = false;
        hero.position = new Vector3(0, 0, 10);
        Engine.Frame();
        Assert.Same(zona.objetoDestino, Control_Camara.targetObjeto);
        Assert.True(Gui_General.mostrarEfectoBrujula);
        hero.position = new Vector3(0, 0, 20);
        Engine.Frame();
        Assert.Same(roca.objetoDestino, Control_Camara.targetObjeto);
        // The cave lies to the hero's left, so the arrow angle is negative.
        Assert.True(Gui_General.anguloFlecha < 0);
    }
}
