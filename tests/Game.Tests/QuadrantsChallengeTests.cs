using System;
using UnityEngine;
using Xunit;

public class QuadrantsChallengeTests
{
    // Chilpilla as the challenge scenes hold it: state, movement, magic jump and aim on one body, the sacred staff
    // in hand, its camera, its shot, the ground it stands on, and the HUD.
    public static Control_Chilpilla_Movimiento Hero(float x, float z)
    {
        // The ground's top sits at y = 0 under the hero's feet.
        Scene.Add<BoxCollider>("Suelo", x, -0.5f, z).size = new Vector3(100, 1, 100);
        GameObject g = Scene.Add<Rigidbody>("Chilpilla", x, 0, z).gameObject;
        g.tag = "Player";
        g.layer = LayerMask.NameToLayer("Player");
        g.AddComponent<CapsuleCollider>().center = Vector3.up;
        g.AddComponent<Animator>();
        g.AddComponent<TrailRenderer>();
        Control_Chilpilla_Estado state = Scene.Fill(g.AddComponent<Control_Chilpilla_Estado>());
        state.baculoActual = 1;
        state.textoPoderAlerta = state.textoPoderCritico = state.textoVidaAlerta = state.textoVidaCritico = "Cuidado";
        Transform cam = Scene.Add<Camera>("Camara", x, 1.5f, z).transform;
        cam.gameObject.AddComponent<Control_Camara_Basico>();
        Control_Chilpilla_Salto_Magico salto = g.AddComponent<Control_Chilpilla_Salto_Magico>();
        salto.listaUnidades = new[] { "cm", "m", "km" };
        salto.objetoSaltoMagicoRuta = Scene.Add<LineRenderer>("Ruta").transform;
        Control_Chilpilla_Movimiento mov = g.AddComponent<Control_Chilpilla_Movimiento>();
        mov.deltaCentroPersonajeY = 1;
        GameObject shot = Scene.Add<Rigidbody>("Disparo").gameObject;
        shot.tag = "Shoot";
        shot.AddComponent<SphereCollider>().radius = 0.3f;
        Scene.Fill(shot.AddComponent<Control_Ataque_Player>()).tagEnemigo = "Enemigo";
        // The shot stays inactive until fired.
        shot.SetActive(false);
        mov.objetoAtaque1 = shot.transform;
        mov.miCamara = salto.miCamara = cam;
        Control_Chilpilla_MiraPoder mira = g.AddComponent<Control_Chilpilla_MiraPoder>();
        mira.miPersonaje = g.transform;
        Scene.Fill(salto); Scene.Fill(mov); Scene.Fill(mira);
        Gui_General hud = Scene.Add<Gui_General>("Gui");
        hud.miPersonaje = g.transform;
        // Index 2, "Mira", is the aim power the challenge shots use.
        hud.textoPoderes = new[] { "", "Salto Magico", "Mira", "Levitar", "Muralla" };
        Scene.Fill(hud).MenuEscena.position = new Vector3(0.5f, 0.5f, 0);
        return mov;
    }

    // The message that the HUD shows, with or without an image, unwrapped.
    internal static string Shown()
    {
        Gui_General hud = GameObject.Find("Gui").GetComponent<Gui_General>();
        // Line breaks are removed so checks can match the message as one line.
        return (hud.objTextoMensajeImagen.gameObject.active ? hud.objTextoMensajeImagen : hud.objTextoMensajeSolo).text.Replace("\n", "");
    }

    // The player changes power (Fire3), as the hero's state takes it.
    internal static void NextPower()
    {
        Engine.Run(0.6f);
        // Held for one frame, then released, so it counts as one press.
        Input.SetButton("Fire3", true); Engine.Frame();
        Input.SetButton("Fire3", false); Engine.Frame();
    }

    // The hero's attack animation reaches Ataque_1 with the camera aimed at a point: the hero fires its shot.
    internal static void Fire(Control_Chilpilla_Movimiento hero, Vector3 at)
    {
        // The camera sits at eye height 1.5 and looks at the target, which sets the shot's aim.
        hero.miCamara.position = hero.transform.position + Vector3.up * 1.5f;
        hero.miCamara.LookAt(at);
        Animator anim = hero.GetComponent<Animator>();
        anim.Play("Capa2.Ataque_1", 1); Engine.Frame();
        // Returning to Espera lets the next Fire reach Ataque_1 again.
        anim.Play("Capa2.Espera", 1);
    }

    public static Control_Cinematica Cutscene(string name, Control_Chilpilla_Movimiento hero)
    {
        Control_Cinematica c = Scene.Add<Control_Cinematica>(name);
        // Camera points hang at height 5 along z: positions at -10 and 0, targets at 10 and 20.
        Func<float, ItemPosicionCamara> at = z => new ItemPosicionCamara { posicion = Scene.Add<Transform>(name + z, 0, 5, z) };
        c.listaPosicion = new[] { at(-10), at(0) };
        c.listaObjetivo = new[] { at(10), at(20) };
        c.tiempoMaxCamara = c.tiempoMaxObjetivo = 2;
        c.miPlayer = hero.transform;
        c.camaraPlayer = hero.miCamara;
        c.camaraCinematica = Scene.Add<Camera>(name + "Camara").transform;
        return c;
    }

    // The theme video that challenges play after their intro, two seconds long.
    public static Transform Video()
    {
        GameObject v = Scene.Add<AudioSource>("Video").gameObject;
        v.AddComponent<GUITexture>().texture = new MovieTexture { duration = 2, audioClip = new AudioClip() };
        v.AddComponent<Control_Video_Desafio>();
        return v.transform;
    }

    public static Control_Musica_Ambiente Music()
    {
        Control_Musica_Ambiente m = Scene.Add<AudioSource>("Musica").gameObject.AddComponent<Control_Musica_Ambiente>();
        // Three tracks; the intro uses track 1 and the forest track is 2.
        m.listaPistas = new[] { new ItemMusica(), new ItemMusica(), new ItemMusica() };
        m.inicioAutomatico = true;
        return m;
    }

    public static Control_Mensaje_Desafio Hints()
    {
        Control_Mensaje_Desafio m = Scene.Add<Control_Mensaje_Desafio>("Mensajes");
        m.listaMensGamePadTeclado = new[] { new ItemMensajeGamePadTeclado { MensajeGamePag = "Pulsa Y", MensajeTeclado = "Pulsa Q" } };
        return m;
    }

    Control_Desafio_Cuadrantes d;
    Control_Chilpilla_Movimiento hero;
    Control_Invunche invunche;
    Control_Desafio_Cuadrantes_unico[] zone;

    void Build()
    {
        Scene.New();
        hero = Hero(0, -12);
        GameObject inv = Scene.Add<Animator>("Invunche", 0, 0, 14).gameObject;
        inv.AddComponent<AudioSource>();
        inv.AddComponent<Control_Enemigo_Estado>().desapareceMuerto = true;
        invunche = inv.AddComponent<Control_Invunche>();
        invunche.huesoBrazoDuente = Scene.Add<Transform>("BrazoDuende", 1, 2, 14);
        invunche.huesoBrazoLanzador = Scene.Add<Transform>("BrazoLanzador", -1, 3, 14);
        invunche.huesoBrazoDuente.parent = invunche.huesoBrazoLanzador.parent = inv.transform;
        invunche.tronco = Thrown("Tronco");
        invunche.piedra = Thrown("Piedra");
        Scene.Fill(invunche);
        GameObject elf = Scene.Add<Rigidbody>("Duende", 5, 0, 5).gameObject;
        elf.AddComponent<CapsuleCollider>();
        elf.AddComponent<Animator>();
        elf.AddComponent<AudioSource>();
        Control_Duende_Humilde duende = elf.AddComponent<Control_Duende_Humilde>();
        duende.pergamino = Scene.Add<Inventory_Conocimiento>("Pergamino").transform;
        Scene.Fill(duende);
        Control_Arana_Navegacion spider = Scene.Add<Control_Arana_Navegacion>("Arana", 50, 0, 50);
        spider.gameObject.AddComponent<Control_Enemigo_Estado>();
        spider.arra = new[] { spider.transform };
        Scene.Fill(spider);
        // Created before the challenge, so its hints are waiting when the challenge sends its
        // messages.
        Control_Mensaje_Desafio hints = Hints(); // before the challenge: its hints wait for the challenge's messages
        d = Scene.Add<Control_Desafio_Cuadrantes>("Desafio");
        zone = new Control_Desafio_Cuadrantes_unico[5];
        // Row 0 is unused so zones index 1 to 4; x and y put zone 1 upper right, 2 upper left, 3
        // lower left and 4 lower right, all at z = 10.
        float[,] xy = { { 0, 0 }, { 1.5f, 4 }, { -1.5f, 4 }, { -1.5f, 1.5f }, { 1.5f, 1.5f } };
        for (int i = 1; i <= 4; i++)
        {
            zone[i] = Scene.Add<Control_Desafio_Cuadrantes_unico>("Cuadrante" + i, xy[i, 0], xy[i, 1], 10);
            zone[i].gameObject.AddComponent<BoxCollider>().size = new Vector3(2.5f, 2.2f, 0.5f);
        }
        d.cuadrante1 = zone[1]; d.cuadrante2 = zone[2]; d.cuadrante3 = zone[3]; d.cuadrante4 = zone[4];
        d.chilpilla = hero;
        d.chilpillaEstado = hero.GetComponent<Control_Chilpilla_Estado>();
        d.invunche = invunche;
        d.invuncheEstado = inv.GetComponent<Control_Enemigo_Estado>();
        d.duendeEstado = duende;
        d.duende = elf.transform;
        d.ControlArana = spider;
        d.Control_Mensaje_Desafio = hints;
        d.controlMusica = Music();
        d.pistaBosque = 2;
        d.cinematica = Cutscene("Inicio", hero);
        d.cinematicaFinal = Cutscene("Final", hero);
        d.Video = Video();
        d.factorTiempoImagen = 5;
        d.factorLanzarDefensa = 1; // the Invunche throws on every wrong hit
        d.factorLanzarOtro = 0; // and at no other time, so no throw crosses a shot
        d.cantidadSec2 = d.cantidadSec3 = d.cantidadSec4 = 1; // rounds of 1, 2, 3 and 4 zones
        d.mensajeDesafio = "Libera al duende disparando a los cuadrantes";
        d.dialogoDuendeFinal = "Gracias Chilpilla, toma este pergamino";
        d.dialogoDuendeFinal2 = "Los cuadrantes ordenan el plano";
        d.textoPrimer = "Primer"; d.textoSegundo = "Segundo"; d.textoTercer = "Tercer"; d.textoCuarto = "Cuarto";
        d.lanzador = Scene.Add<Transform>("Lanzador");
        d.InvunchePosFinal = Scene.Add<Transform>("InvunchePosFinal", 0, 0, 1);
        d.posDuende = Scene.Add<Transform>("PosDuende", 2, 0, 3);
        Scene.Fill(d);
    }

    // A prefab that the Invunche throws: it fades once it lands.
    static Transform Thrown(string name)
    {
        GameObject g = new GameObject(name);
        g.AddComponent<BoxCollider>();
        Scene.Fill(g.AddComponent<Control_Desaparece_ConTiempo>());
        Resources.Register(name, g);
        return g.transform;
    }

    // The zone that the sequence shown asks for next (its first line).
    int Asked()
    {
        string first = d.guiSecuencia.text.Split('\n')[0];
        // "- Primer" maps to 1 through "- Cuarto" to 4; any other first line gives -1.
        return Array.IndexOf(new[] { "", "- Primer", "- Segundo", "- Tercer", "- Cuarto" }, first);
    }

    void Shoot(int z)
    {
        // One Fire3 press is expected to reach power 2, the aim.
        if (d.chilpillaEstado.poderActual != 2) NextPower();
        Fire(hero, zone[z].transform.position);
        // 0.6 seconds for the shot to reach the zone.
        Engine.Run(0.6f);
    }

    [Fact]
    public void ShotsOnTheQuadrantsInTheOrderShownFreeTheElf()
    {
        Build();
        Engine.Run(1);
        Assert.Equal(1, d.estadoDesafio);
        Assert.False(zone[1].gameObject.active);
        // The elf starts held in the Invunche's arm bone.
        Assert.Equal(invunche.huesoBrazoDuente, d.duende.parent);

        // Walking from z = -12 to -8 starts the intro cutscene.
        hero.transform.position = new Vector3(0, 0, -8);
        Engine.Run(1);
        Assert.True(d.cinematica.IsPlaying());
        Assert.False(d.ControlArana.gameObject.active);
        Assert.Equal(1, d.controlMusica.pistaActual);
        Engine.Run(9);
        // After the intro, state 6 asks for a sequence of one zone.
        Assert.Equal(6, d.estadoDesafio);
        Assert.Single(d.guiSecuencia.text.Split('\n'));

        Shoot(Asked());
        Assert.Equal(2, d.guiSecuencia.text.Split('\n').Length);

        // Asked() % 4 + 1 is always a different zone, 4 wrapping to 1, so this hit is wrong.
        Shoot(Asked() % 4 + 1);
        Assert.True(invunche.defensa.isPlaying);
        Assert.True(d.DuenteAudio3.isPlaying);
        Assert.True(invunche.GetComponent<Animator>().GetBool("Ataca"));
        Engine.Run(1.5f);
        // A wrong hit leaves life at 4 and does not advance the sequence.
        Assert.Equal(4, d.chilpillaEstado.GetVidaActual());
        Assert.Equal(2, d.guiSecuencia.text.Split('\n').Length);

        // Twenty tries is a bound; the rounds need ten right shots in all.
        for (int i = 0; i < 20 && d.estadoDesafio == 6; i++) Shoot(Asked());
        Assert.True(d.estadoDesafio >= 8);
        // Winning releases the elf and kills the Invunche.
        Assert.Null(d.duende.parent);
        Assert.True(invunche.GetComponent<Animator>().GetBool("Muerte"));
        Engine.Run(10);
        // Ten seconds later the elf stands at posDuende with its scroll shown.
        Assert.Equal(d.posDuende.position, d.duende.position);
        Assert.True(d.duendeEstado.pergamino.gameObject.active);
        Engine.Run(5);
        // Five seconds after that the challenge reaches 12, with the forest track and Chilpilla's
        // line playing.
        Assert.Equal(12, d.estadoDesafio);
        Assert.Equal(2, d.controlMusica.pistaActual);
        Assert.True(d.DialogoChilpilla.isPlaying);
    }
}
