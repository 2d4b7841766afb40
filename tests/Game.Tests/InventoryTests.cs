using UnityEngine;
using Xunit;

public class InventoryTests
{
    public static readonly string[] Habilidades = { "Habilidad_Salto", "Habilidad_Precision", "Habilidad_Muralla", "Habilidad_Levitacion" };

    // The HUD's hero, standing away from where the prefabs appear, with its collider.
    public static Control_Chilpilla_Estado Hero(Gui_General hud)
    {
        // The hero stands at z 10, away from the origin where the prefabs are created. The tests
        // later move it onto a pickup to trigger it.
        Control_Chilpilla_Estado hero = hud.miPersonaje.GetComponent<Control_Chilpilla_Estado>();
        hero.gameObject.AddComponent<CapsuleCollider>().radius = 0.25f;
        hero.tag = "Player";
        hero.transform.position = new Vector3(0, 0, 10);
        return hero;
    }

    // The inventory's camera with Control_Inventario as the level holds it (2 x 3 slots), and the skill and
    // knowledge prefabs that its Start loads.
    public static Control_Inventario Inventario(Control_Chilpilla_Estado hero)
    {
        // Registered so that the inventory's Start can load these skills and the knowledge entry
        // by name.
        foreach (string n in Habilidades) Resources.Register(n, Coleccionable<Inventory_Habilidades>(n).gameObject);
        Resources.Register("Conocimiento_Cuadrantes", Coleccionable<Inventory_Conocimiento>("Conocimiento_Cuadrantes").gameObject);
        Control_Inventario inv = Scene.Add<Control_Inventario>("CamaraInventario", 100, 0, -5);
        inv.gameObject.AddComponent<Camera>().enabled = false;
        inv.cantidadFilas = 2; inv.cantidadColumnas = 3; inv.DistanciaFilas = 1; inv.DistanciaColumnas = 1;
        inv.camaraPlayer = Scene.Add<Camera>("CamaraPlayer").transform;
        inv.ImagenHabilidad = Scene.Add<MeshRenderer>("ImagenHabilidad").transform;
        inv.ImagenConocimiento = Scene.Add<MeshRenderer>("ImagenConocimiento").transform;
        inv.ubicaciones = Scene.Add<Transform>("Ubicaciones", 100, 0, 0);
        inv.MiPlayer = hero.transform;
        Scene.Fill(inv, "camaraCinematica");
        new GameObject("Habilidad-2"); new GameObject("Conocimiento-2");
        return inv;
    }

    public static T Coleccionable<T>(string name) where T : Inventory_Coleccionable
    {
        T c = Scene.Add<T>(name);
        c.nombreInventario = name; c.imagenInventario = new Texture2D(1, 1); c.textoMensaje = name;
        c.gameObject.AddComponent<SphereCollider>().isTrigger = true;
        c.tag = "Inventory";
        return c;
    }

    // A usable pickup with its pickup sparkle (a prefab) and the camera that pictures it for its dialog.
    public static Inventory_Usable Usable(string name, int vida, int magia)
    {
        Inventory_Usable u = Scene.Add<Inventory_Usable>(name);
        u.nombreInventario = name; u.textoMensaje = name; u.valorVida = vida; u.valorMagia = magia;
        u.magiaTomado = Efecto().transform;
        u.camaraObjeto = Scene.Add<Camera>("CamaraObjeto");
        u.imagenObjeto = new RenderTexture();
        u.gameObject.AddComponent<SphereCollider>().isTrigger = true;
        u.gameObject.AddComponent<ParticleSystem>().Play();
        u.tag = "Inventory";
        return u;
    }

    public static Efecto_Objeto_Tomado Efecto()
    {
        Efecto_Objeto_Tomado e = Scene.Add<Efecto_Objeto_Tomado>("MagiaTomado");
        e.emision1 = Scene.Add<ParticleEmitter>("Emision1");
        e.emision2 = Scene.Add<ParticleEmitter>("Emision2");
        e.emision1.transform.parent = e.emision2.transform.parent = e.transform;
        Resources.Register("MagiaTomado", e.gameObject);
        return e;
    }

    internal static void Press(string button)
    {
        Input.SetButton(button, true); Engine.Frame();
        Input.SetButton(button, false); Engine.Frame();
    }

    // One step of the cursor; the inventory takes the next after 0.2 s of real time.
    internal static void Move(string axis, float value)
    {
        Input.SetAxis(axis, value); Engine.Frame();
        // 0.25 s is more than the 0.2 s gap, so the next Move counts as a new step.
        Input.SetAxis(axis, 0); Engine.Run(0.25f);
    }

    [Fact]
    public void ReloadsTheSavedItemsOpensAndUsesTheSelectedOne()
    {
        Scene.New();
        // The saved list is stored as names, each preceded by a comma, so a leading comma starts
        // every non-empty list.
        PlayerPrefs.SetString("inventario_inicial", ",Elixir,Llave");
        Resources.Register("Elixir", Usable("Elixir", 2, 10).gameObject);
        Inventory_Usable llave = Usable("Llave", 0, 0);
        llave.devolver = true;
        Resources.Register("Llave", llave.gameObject);
        Control_Chilpilla_Estado hero = Hero(GuiGeneralTests.Hud());
        Control_Inventario inv = Inventario(hero);
        // Three seconds let Start rebuild the items from the saved string and save the starting
        // skills and knowledge.
        Engine.Run(3);
        Assert.NotNull(GameObject.Find("1-2"));
        Assert.Equal(",Elixir,Llave", PlayerPrefs.GetString("inventario_inicial"));
        Assert.Equal("," + string.Join(",", Habilidades), PlayerPrefs.GetString("inventario_habilidad"));
        Assert.Equal(",Conocimiento_Cuadrantes", PlayerPrefs.GetString("inventario_inicial_conocimiento"));
        // Life is lowered to 2 and 30 magic is spent, so the elixir's 2 life and 10 magic have
        // room to show up.
        hero.cantidadVidaActual = 2; hero.GastaPoder(30);

        // Fire4 opens the inventory. It freezes time and swaps the player camera for the inventory
        // camera, and a second Fire4 undoes both.
        Press("Fire4");
        Assert.Equal(0, Time.timeScale);
        Assert.True(inv.camera.enabled && !inv.camaraPlayer.camera.enabled);
        Move("Horizontal", 1);
        Assert.Equal("Llave", inv.textoNombre.text);
        Move("Horizontal", -1);
        Assert.Equal("Elixir", inv.textoNombre.text);

        // The elixir gives both life and magic; its neighbour stays in the list.
        int poder = hero.GetPoderActual();
        Press("Jump");
        // Life goes from 2 to 4 by the elixir's valorVida.
        Assert.Equal(4, hero.GetVidaActual());
        Assert.Equal(poder + 10, hero.GetPoderActual());
        Assert.Null(GameObject.Find("Elixir"));
        // The used item is removed from the saved string as well as from the scene.
        Assert.Equal(",Llave", PlayerPrefs.GetString("inventario_inicial"));
        // The key is given back: dropped in front of the hero, to be taken again.
        Press("Jump");
        llave = GameObject.Find("Llave").GetComponent<Inventory_Usable>();
        // The hero stands at (0, 0, 10), so the key is expected 1 unit ahead in z and 0.4 up.
        Assert.True(llave.transform.position == new Vector3(0, 0.4f, 11));
        // Layer 0 and an enabled collider make the key collectable again.
        Assert.True(llave.gameObject.layer == 0 && llave.collider.enabled);
        Assert.Empty(Control_Inventario.listaObjetos);

        // Fire6 switches to the skills page: the first skill is selected and the total is the 4
        // default skills.
        Press("Fire6");
        Assert.Equal("Habilidad_Salto", inv.textoNombre.text);
        Assert.Equal("4", inv.textoTotal.text);
        Press("Fire4");
        Assert.Equal(1, Time.timeScale);
        Assert.True(!inv.camera.enabled && inv.camaraPlayer.camera.enabled);
    }

    [Fact]
    public void APickupBobsIsTakenWithItsPictureThenStoredAndUsed()
    {
        Scene.New();
        Gui_General hud = GuiGeneralTests.Hud();
        Control_Chilpilla_Estado hero = Hero(hud);
        Inventario(hero);
        Inventory_Usable u = Usable("Pocion", 1, 0);
        u.transform.position = new Vector3(3, 1, 10);
        Engine.Run(0.5f);
        // Starting at y 1, the pickup is expected to have bobbed to about 1.42 after 0.5 s.
        Assert.InRange(u.transform.position.y, 1.41f, 1.43f);
        hero.transform.position = u.transform.position;
        Engine.Run(0.5f);
        Assert.NotNull(GameObject.Find("MagiaTomado(Clone)"));
        // While its dialog is shown, the item sits on the "Mensage" layer. It moves to "Inventory"
        // once it is taken.
        Assert.Equal(LayerMask.NameToLayer("Mensage"), u.gameObject.layer);
        Assert.Same(u.imagenObjeto, hud.objImagenDialogo.texture);
        // The picture camera is placed 1 unit behind the item along z.
        Assert.True(u.transform.position - Vector3.forward == u.camaraObjeto.transform.position);
        Press("Jump");
        Engine.Run(0.5f);
        Assert.Equal(LayerMask.NameToLayer("Inventory"), u.gameObject.layer);
        Assert.Equal(",Pocion", PlayerPrefs.GetString("inventario_inicial"));
        // Turned off so that Usar goes without the message picture. The item is destroyed by the
        // next frame.
        u.usarImagenMensaje = false;
        u.Usar();
        Engine.Frame();
        Assert.False(u);

        Inventory_Usable baculo = Usable("Baculo", 0, 0);
        // A pickup tagged "Baculo" is consumed on touch and raises the hero's baculoActual to 1
        // without a dialog.
        baculo.tag = "Baculo";
        baculo.transform.position = new Vector3(-3, 0, 10);
        hero.transform.position = baculo.transform.position;
        Engine.Frame();
        Assert.False(baculo);
        Assert.Equal(1, hero.baculoActual);
    }

    [Fact]
    public void ASkillTouchedIsShownListedWithItsImageAndSaved()
    {
        Scene.New();
        Gui_General hud = GuiGeneralTests.Hud();
        Control_Chilpilla_Estado hero = Hero(hud);
        Control_Inventario inv = Inventario(hero);
        Inventory_Habilidades h = Coleccionable<Inventory_Habilidades>("Habilidad_Fuego");
        h.transform.position = new Vector3(3, 0, 10);
        // Wait for the inventory's Start before touching the skill, so the new skill is appended
        // after the four defaults.
        Engine.Run(3);
        hero.transform.position = h.transform.position;
        Engine.Run(0.5f);
        Assert.Same(h.imagenInventario, hud.objImagenDialogo.texture);
        Press("Jump");
        Engine.Run(0.5f);
        Assert.Equal(LayerMask.NameToLayer("Inventory"), h.gameObject.layer);
        Assert.Equal("," + string.Join(",", Habilidades) + ",Habilidad_Fuego", PlayerPrefs.GetString("inventario_habilidad"));
        Press("Fire4");
        Press("Fire6");
        // Four steps right move from skill 1 to skill 5, the new one, as textoActual shows.
        for (int i = 0; i < 4; i++) Move("Horizontal", 1);
        Assert.Equal("Habilidad_Fuego", inv.textoNombre.text);
        Assert.Equal("5", inv.textoActual.text);
        Assert.Same(h.imagenInventario, inv.ImagenHabilidad.renderer.material.mainTexture);
    }

    [Fact]
    public void AScrollHandedOverByAnElfIsTakenIntoKnowledge()
    {
        Scene.New();
        Control_Chilpilla_Estado hero = Hero(GuiGeneralTests.Hud());
        Control_Inventario inv = Inventario(hero);
        Control_Duende_Humilde elf = Scene.Add<Control_Duende_Humilde>("Duende", 5, 0, 10);
        elf.pergamino = Coleccionable<Inventory_Conocimiento>("Pergamino").transform;
        Scene.Fill(elf).posPergamino.position = new Vector3(5, 1, 8);
        elf.gameObject.AddComponent<Animator>();
        // The elf is given time to set up before it hands over the scroll.
        Engine.Run(3);
        elf.EntregarPergamino();
        Engine.Run(3);
        // Three seconds after the handover the scroll is still held in the hand bone.
        Assert.Same(elf.huesoMano, elf.pergamino.parent);
        Engine.Run(2);
        Assert.Null(elf.pergamino.parent);
        // After release the scroll has left its starting height of 1 but stays between 0.5 and
        // 1.5.
        Assert.NotEqual(1f, elf.pergamino.position.y);
        Assert.InRange(elf.pergamino.position.y, 0.5f, 1.5f);
        hero.transform.position = elf.pergamino.position;
        Engine.Run(0.5f);
        Press("Jump");
        Engine.Run(0.5f);
        Assert.Equal(",Conocimiento_Cuadrantes,Pergamino", PlayerPrefs.GetString("inventario_inicial_conocimiento"));
        Press("Fire4");
        // Fire5 opens the knowledge page. One step right moves past Conocimiento_Cuadrantes to the
        // scroll.
        Press("Fire5");
        Move("Horizontal", 1);
        Assert.Equal("Pergamino", inv.textoNombre.text);
        Assert.Same(elf.pergamino.GetComponent<Inventory_Conocimiento>().imagenInventario, inv.ImagenConocimiento.renderer.material.mainTexture);
    }

    [Fact]
    public void TheSparkleEmitsAtTheObjectThenGoesWithItsParticles()
    {
        Scene.New();
        Transform pocion = Scene.Add<Transform>("Pocion", 2, 1, 3);
        // The sparkle is a clone of the registered prefab, as when it is spawned by a pickup.
        Transform t = (Transform)Object.Instantiate(Efecto().transform);
        Efecto_Objeto_Tomado e = (Efecto_Objeto_Tomado)t.GetComponent("Efecto_Objeto_Tomado");
        e.activarEmision(pocion.gameObject);
        Engine.Frame();
        Assert.True(t.position == pocion.position);
        Assert.True(e.emision1.emit && e.emision2.emit);
        // While emision2 still holds particles, the sparkle outlives its 2 s of emission.
        e.emision2.particles = new Particle[3];
        Engine.Run(2.1f);
        Assert.False(e.emision1.emit || e.emision2.emit);
        Assert.True(e);
        e.emision2.particles = new Particle[0];
        Engine.Frame();
        // Once emision2 has no particles left, the sparkle is destroyed.
        Assert.False(e);
    }

    [Fact]
    public void BringingTheListedItemsRevealsTheObject()
    {
        Scene.New();
        Control_Chilpilla_Estado hero = Hero(GuiGeneralTests.Hud());
        Control_Inventario inv = Inventario(hero);
        Inventory_Usable a = Usable("Flecha", 0, 0), b = Usable("Cuerda", 0, 0);
        a.transform.position = new Vector3(3, 0, 10);
        b.transform.position = new Vector3(-3, 0, 10);
        Control_Descubre_Objeto_Por_Inventario d = Scene.Add<Control_Descubre_Objeto_Por_Inventario>("Altar", 0, 0, 20);
        d.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        d.listaObjetos = new[] { a.transform, b.transform };
        d.textoMensajeFaltante = "Faltan"; d.textoMensajeActivado = "Listo"; d.textoMensajeFinalizado = "El arco";
        d.CamaraInventario = inv.camera;
        d.PergaminoConocimiento = Coleccionable<Inventory_Conocimiento>("Pergamino").transform;
        d.deltaAltura = 2;
        Scene.Fill(d);
        // Hidden first, so the assert below shows that the reveal turns it on.
        d.PergaminoConocimiento.gameObject.SetActive(false);
        Engine.Run(3);
        Assert.False(d.objetoDescubierto.gameObject.activeInHierarchy);
        foreach (Inventory_Usable u in new[] { a, b })
        {
            hero.transform.position = u.transform.position;
            Engine.Run(0.5f);
            Press("Jump");
            Engine.Run(0.5f);
        }
        Engine.Run(2);
        Assert.Equal(8, Control_Inventario.listaObjetosHabilidades.Count);
        hero.transform.position = d.transform.position;
        Engine.Frame();
        Assert.True(d.objetoDescubierto.gameObject.activeInHierarchy);
        // The object rises by deltaAltura above the altar at (0, 0, 20), to about (0, 2, 20).
        Assert.InRange(Vector3.Distance(d.objetoDescubierto.position, new Vector3(0, 2, 20)), 0, 0.1f);
        Assert.Empty(Control_Inventario.listaObjetos);
        Assert.True(d.PergaminoConocimiento.gameObject.activeInHierarchy);
        // The listed items are used up: the list empties, the saved string becomes empty and the
        // pickups are gone by the next frame.
        Assert.Equal("", PlayerPrefs.GetString("inventario_inicial"));
        Engine.Frame();
        Assert.False(a || b);
    }
}
