using System.Collections;
using UnityEngine;
using Xunit;

public class LevelTests
{
    static Transform Hero(Transform hero)
    {
        // Trigger callbacks need a Rigidbody on one of the two colliders, so the hero carries its
        // own.
        hero.gameObject.tag = "Player";
        hero.gameObject.AddComponent<BoxCollider>();
        hero.gameObject.AddComponent<Rigidbody>();
        return hero;
    }

    static T Solid<T>(string name, float x, bool trigger = false) where T : Component
    {
        T c = Scene.Add<T>(name, x);
        c.gameObject.AddComponent<BoxCollider>().isTrigger = trigger;
        return c;
    }

    static void Press(string button)
    {
        Input.SetButton(button, true);
        Engine.Frame();
        Input.SetButton(button, false);
        Engine.Frame();
    }

    /// <summary>
    /// The hero is moved in a single jump and given one frame, so the trigger at the target fires.
    /// </summary>
    static void Move(Transform t, float x)
    {
        t.position = new Vector3(x, 0, 0);
        Engine.Frame();
    }

    [Fact]
    public void TutorialBlocksPlayWhileItsHintsShowAndEndsPointingTheCameraAtTarget()
    {
        Scene.New();
        Administrador_Escena adm = SceneManagerTests.Level();
        Control_Tutorial_Inicio tuto = Scene.Add<Control_Tutorial_Inicio>("Tutorial");
        tuto.tutorial = new textura[6];
        for (int i = 0; i < 6; i++) tuto.tutorial[i] = new textura { cs = new Texture2D(1, 1), destello = new Texture2D(1, 1), tiempo = 50 };
        tuto.CotrolEscena = adm;
        tuto.ControlGui = GameObject.Find("Gui").GetComponent<Gui_General>();
        tuto.ControlEstado = adm.miPersonaje.GetComponent<Control_Chilpilla_Estado>();
        Scene.Fill(tuto);
        tuto.ControlVideo.gameObject.SetActive(false);
        Engine.Frame();
        // The tutorial starts in state 1 with play blocked. Jump leads to 2, 1.1 s leads to 3 and
        // a second Jump leads to -1.
        Assert.Equal(1, tuto.estado);
        Assert.False(Administrador_Escena.EsJugable());
        Press("Jump");
        Assert.Equal(2, tuto.estado);
        Engine.Run(1.1f);
        Assert.Equal(3, tuto.estado);
        // The scene manager stays disabled until the tutorial ends.
        Assert.False(adm.enabled);
        Press("Jump");
        Assert.Equal(-1, tuto.estado);
        Assert.True(Administrador_Escena.EsJugable());
        Assert.True(adm.enabled);
        Assert.Same(tuto.Target, Control_Camara.targetObjeto);
    }

    [Fact]
    public void CheckpointTriggerRaisesTheCheckpointWhereTheHeroComesBack()
    {
        Scene.New();
        Transform hero = Hero(SceneManagerTests.Level().miPersonaje);
        foreach (string n in new[] { "Check1", "Check2" }) GameObject.Find(n).AddComponent<BoxCollider>().isTrigger = true;
        Engine.Frame();
        // The hero passes both checkpoints, at 120 and then 110, before going back to 0.
        Move(hero, 120);
        Move(hero, 110);
        Move(hero, 0);
        Control_Checkpoint.ActivaCheck();
        Engine.Frame();
        // The hero is expected back at x 120, hidden at first and shown again within 1.1 s.
        Assert.Equal(120f, hero.position.x);
        Assert.False(hero.gameObject.activeInHierarchy);
        Engine.Run(1.1f);
        Assert.True(hero.gameObject.activeInHierarchy);
    }

    [Fact]
    public void TouchingTheExitFlashesToBlackAndLoadsTheNextLevelAfterItsDelay()
    {
        Scene.New();
        Application.levelCount = 5;
        Transform hero = null;
        Engine.LoadScene = n =>
        {
            hero = Hero(Scene.Add<Transform>("Chilpilla"));
            Control_Escena_Siguiente_Por_Trigger exit = Solid<Control_Escena_Siguiente_Por_Trigger>("Salida", 10);
            // nivelACargar is 9 with only 5 levels, yet the exit is expected to load level 4, the
            // one after 3.
            exit.nivelACargar = 9;
            exit.delayEscena = 2;
        };
        Application.LoadLevel(3);
        Engine.Frame();
        Move(hero, 10);
        Assert.True(Gui_General.tipoDestelloANegro);
        // With delayEscena 2, level 3 is still loaded at 1.5 s and level 4 at 2.1 s.
        Engine.Run(1.5f);
        Assert.Equal(3, Application.loadedLevel);
        Engine.Run(0.6f);
        Assert.Equal(4, Application.loadedLevel);
    }

    [Fact]
    public void InventoryExitOpensOnlyWithEveryListedItemElseSaysWhatIsMissing()
    {
        Scene.New();
        Application.levelCount = 5;
        Gui_General hud = null;
        GameObject llave = new GameObject("Llave");
        Engine.LoadScene = n =>
        {
            hud = GuiGeneralTests.Hud();
            Hero(hud.miPersonaje);
            Control_Escena_Siguiente_Por_Inventario exit = Solid<Control_Escena_Siguiente_Por_Inventario>("Salida", 10);
            exit.listaObjetos = new[] { llave.transform };
            exit.textoMensajeFaltante = "Te falta la llave";
            // With nivelACargar -1 and level 4 of 5 loaded, the exit is expected to load level 0.
            exit.nivelACargar = -1;
            exit.delayEscena = 1;
        };
        // The lists are static, so they start empty here rather than with entries from another
        // test.
        Control_Inventario.listaObjetos = new ArrayList();
        Control_Inventario.listaObjetosHabilidades = new ArrayList();
        Control_Inventario.listaObjetosConocimiento = new ArrayList();
        Application.LoadLevel(4);
        Engine.Frame();
        Move(hud.miPersonaje, 10);
        Engine.Run(2);
        // Without the key, the message names what is missing and the level stays.
        Assert.Equal("Te falta la llave", hud.objTextoMensajeSolo.text);
        Assert.Equal(4, Application.loadedLevel);
        Control_Inventario.listaObjetos.Add(llave);
        // Once the key is in the list, the 1 s delay runs and the next level loads.
        Engine.Run(1.1f);
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void LoadingScreenShowsItsProgressAndLetsTheNextLevelIn()
    {
        Scene.New();
        Application.levelCount = 5;
        TextMesh texto = null;
        Engine.LoadScene = n =>
        {
            // Only level 2 gets the loading screen. The other loads create nothing.
            if (n != 2) return;
            Control_Loading loading = Scene.Fill(Scene.Add<Control_Loading>("Loading"));
            loading.textoPorcentaje.font = loading.textoCargando.font = new Font();
            texto = loading.textoPorcentaje;
        };
        Application.LoadLevel(2);
        Engine.Frame();
        Engine.Run(0.2f);
        // At 0.2 s the loading screen is expected to read a two-digit percentage from 10 to 89.
        Assert.Matches("^[1-8][0-9] %$", texto.text);
        Engine.Run(1);
        Assert.Equal(3, Application.loadedLevel);
    }

    [Fact]
    public void OneShotHazardStopsHurtingAfterItsHitAndAHazardAtRestStopsCounting()
    {
        Scene.New();
        Hero(Scene.Add<Transform>("Chilpilla"));
        Configuracion_Damage once = Solid<Configuracion_Damage>("Roca", 3), again = Solid<Configuracion_Damage>("Tronco", -3);
        Configuracion_Damage resting = Solid<Configuracion_Damage>("Piedra", 20);
        once.oneShoot = true;
        foreach (Configuracion_Damage d in new[] { once, again, resting })
        {
            d.gameObject.tag = "Damage";
            // Each hazard moves toward the hero at x 0. The resting one is stopped right after.
            d.gameObject.AddComponent<Rigidbody>().velocity = new Vector3(-d.transform.position.x, 0, 0);
        }
        resting.rigidbody.velocity = Vector3.zero;
        Engine.Run(1.5f);
        // The one-shot hazard drops its Damage tag after its hit, while the other keeps it. A
        // hazard at rest also loses the tag.
        Assert.Equal("Untagged", once.gameObject.tag);
        Assert.Equal("Damage", again.gameObject.tag);
        Assert.Equal("Untagged", resting.gameObject.tag);
    }

    [Fact]
    public void AvalancheWaitsUntilArmedThenReleasesItsRocksWithDustSoundAndShake()
    {
        Scene.New();
        Transform hero = Hero(Scene.Add<Transform>("Chilpilla"));
        Efecto_Alub alud = Scene.Fill(Solid<Efecto_Alub>("Alud", 20), "cinematica");
        alud.mensajeEspera = "Aun no";
        alud.duracionMensajeEspera = 3;
        alud.tiempoRigidBody = 1;
        Transform camara = alud.camara;
        camara.gameObject.AddComponent<Control_Camara_Basico>();
        GameObject roca = new GameObject("Roca");
        roca.transform.parent = alud.rocasDinamicas;
        roca.AddComponent<Rigidbody>();
        Control_Alud_Habilita_Por_Trigger area = Solid<Control_Alud_Habilita_Por_Trigger>("Area", 10, true);
        area.alud = alud;
        area.colision = alud.collider;
        Engine.Frame();
        Move(hero, 20);
        // Entering the avalanche before it is armed only shows the waiting message.
        Assert.Equal("Aun no", Gui_General.textoMensajeContenido);
        // Passing through the area at 10 arms it, and the return to 20 releases it.
        Move(hero, 10);
        Move(hero, 20);
        Engine.Frame();
        Assert.True(roca.activeInHierarchy);
        Assert.True(alud.polvo.isPlaying && alud.audioAlud.isPlaying && alud.sonido.isPlaying);
        Assert.NotEqual(Vector3.zero, camara.position);
        Assert.False(roca.rigidbody.isKinematic);
        Engine.Run(1.1f);
        // The rocks are freed from kinematic while falling and become kinematic again after
        // tiempoRigidBody, 1 s.
        Assert.True(roca.rigidbody.isKinematic);
    }
}
