using System.Reflection;
using UnityEngine;
using Xunit;

public class EnemyTests
{
    // A component on an object of its own, or on the given one.
    public static T On<T>(Component g) where T : Component { return g.gameObject.AddComponent<T>(); }

    // One shot of the hero's magic that strikes the object for a frame.
    public static void Shoot(Component target)
    {
        // The shot is tagged Shoot and has a rigidbody so the hit registers. It is destroyed after
        // one frame, and a further frame lets the destroy take effect.
        BoxCollider shot = Scene.Add<BoxCollider>("Disparo");
        shot.tag = "Shoot";
        shot.transform.position = target.transform.position;
        On<Rigidbody>(shot);
        Engine.Frame();
        Object.Destroy(shot.gameObject);
        Engine.Frame();
    }

    // A living enemy of that script, with its life and body.
    static T Enemy<T>(string name, float z = 0) where T : Component
    {
        Control_Enemigo_Estado e = Scene.Add<Control_Enemigo_Estado>(name, 0, 0, z);
        On<BoxCollider>(e); On<Rigidbody>(e);
        return On<T>(e);
    }

    // The clips that the scene gives a script, each named after its field.
    public static void Clips(Component c)
    {
        // Only public fields are set. A test can then read a clip's name as its field name, such
        // as animSaltoOK.
        foreach (FieldInfo f in c.GetType().GetFields())
            if (f.FieldType == typeof(AnimationClip)) f.SetValue(c, new AnimationClip { name = f.Name });
            else if (f.FieldType == typeof(AudioClip)) f.SetValue(c, new AudioClip { name = f.Name });
    }

    // Where a point lies in front of the target: along its forward and its right.
    static Vector2 Ahead(Transform target, Vector3 p) { return new Vector2(Vector3.Dot(p - target.position, target.right), Vector3.Dot(p - target.position, target.forward)); }

    [Fact]
    public void EnemyShowsItsLifeBarThenFadesAndSinksWhenDead()
    {
        Scene.New();
        Control_Enemigo_Estado e = Enemy<MeshRenderer>("Enemigo", 5).GetComponent<Control_Enemigo_Estado>();
        e.camara = Scene.Add<Camera>("Camara");
        e.guiVida = new Texture2D[5];
        for (int i = 0; i < 5; i++) e.guiVida[i] = new Texture2D(8, 8) { name = "vida" + i };
        e.desapareceMuerto = true; e.tiempoDesaparece = 1; e.factorDesaparicion = 1;
        Engine.Frame();
        // After 2 damage the bar drawn is guiVida[2].
        e.AplicaDagno(2);
        Engine.Frame();
        Assert.Contains(GUI.Drawn, d => d.texture == e.guiVida[2]);
        // Another 2 kills it: its body turns kinematic and its collider goes off.
        e.AplicaDagno(2);
        Engine.Run(0.5f);
        Assert.True(e.rigidbody.isKinematic && !e.collider.enabled);
        // Within 2 s it fades to alpha 0 and sinks below y 0, and no life bar is drawn any more.
        Engine.Run(2);
        Assert.True(e.renderer.material.color.a <= 0 && e.transform.position.y < 0);
        Assert.DoesNotContain(GUI.Drawn, d => d.kind == "texture");
    }

    [Fact]
    public void MeleeEnemyFollowsItsAgentAttacksAndStopsWhenDead()
    {
        Scene.New();
        Transform hero = Scene.Add<Transform>("Chilpilla", 0, 0, 6);
        Control_Personaje_Enemigo en = Enemy<Control_Personaje_Enemigo>("Enemigo");
        en.GetComponent<Control_Enemigo_Estado>().valorDagno = 30;
        en.miPersonaje = Scene.Add<Transform>("Modelo");
        en.miPersonaje.parent = en.transform;
        Animator an = On<Animator>(en.miPersonaje);
        en.objetoAgente = Scene.Add<NavMeshAgent>("Agente");
        en.objetoAgente.gameObject.SetActive(false);
        en.usaNavmesh = true; en.objetivo = hero; en.strVelocidad = "Velocidad"; en.factorAtaque = 1;
        // The test sets the animator states itself, and the script reacts to whichever state is
        // playing.
        an.Play("CapaBase.enemigo_Caminar", 0);
        an.SetFloat("Velocidad", 1);
        Engine.Run(1);
        Assert.True(an.GetBool("Caminar") && en.transform.position.z > 0.3f);
        an.SetFloat("Velocidad", 0);
        en.rigidbody.velocity = Vector3.zero;
        // The hero is half a unit in front, and the enemy is still.
        hero.position = en.transform.position + en.transform.forward * 0.5f;
        an.Play("CapaBase.enemigo_Descanso", 0);
        Engine.Run(0.5f);
        Assert.True(an.GetBool("Ataque"));
        // The tag is Damage only while the attack is on, then back to Enemigo.
        Assert.Equal("Damage", en.tag);
        an.Play("CapaBase.enemigo_Ataque", 0);
        Engine.Run(1);
        Assert.Equal("Enemigo", en.tag);
        for (int i = 0; i < 4; i++) Shoot(en);
        Assert.True(an.GetBool("Muerto"));
        an.Play("CapaBase.enemigo_Muerte", 0);
        an.SetBool("Ataque", false);
        Engine.Run(2);
        Assert.False(an.GetBool("Ataque"));
        // When dead it is Untagged, so it no longer counts as an enemy or as damage.
        Assert.Equal("Untagged", en.tag);
    }

    [Fact]
    public void SpiderPatrolsChasesLungesWithoutCreepingAndGoesHome()
    {
        Scene.New();
        Transform hero = Scene.Add<Transform>("Chilpilla", 20, 0, 20);
        Control_Arana_Navegacion ar = Enemy<Control_Arana_Navegacion>("Arana");
        ar.nav = On<NavMeshAgent>(ar);
        ar._animArana = On<Animator>(ar);
        ar._animChilpilla = On<Animator>(hero);
        ar.objetivo = hero;
        ar.arra = new[] { Scene.Add<Transform>("P0", 0, 0, 4), Scene.Add<Transform>("P1", 4, 0, 4) };
        Scene.Fill(ar);
        Engine.Run(1.5f);
        // After 1.5 s it walks toward the second patrol point, with its walk clip past 1 s.
        Assert.True(ar.arra[1].position == ar.nav.destination && ar.caminar1.time > 1);
        hero.position = ar.transform.position + new Vector3(0, 0, -3);
        Engine.Run(1);
        Vector3 p = ar.transform.position;
        int lunges = 0;
        // Over 100 frames it lunges (tag Damage), yet it stays within 0.01 of where it stood.
        for (int i = 0; i < 100; i++) { Engine.Frame(); if (ar.tag == "Damage") lunges++; }
        Assert.True(lunges > 0 && Vector3.Distance(p, ar.transform.position) < 0.01f);
        // The hero moves 3 further away, and the spider follows to within 3.
        hero.position += new Vector3(0, 0, -3);
        Engine.Run(1);
        Assert.True(Vector3.Distance(hero.position, ar.transform.position) < 3);
        hero.position = new Vector3(20, 0, 20);
        // With the hero far away it heads home to arra[0], closing by more than 1 in 0.5 s.
        float home = Vector3.Distance(ar.arra[0].position, ar.transform.position);
        Engine.Run(0.5f);
        Assert.True(Vector3.Distance(ar.arra[0].position, ar.transform.position) < home - 1);
        Shoot(ar);
        // One shot takes 25 life.
        Assert.True(ar._animArana.GetBool("Dano") && ar.GetComponent<Control_Enemigo_Estado>().vidaActual == 75);
    }

    [Fact]
    public void FrogFacesItsTargetThenRunsToPointsInFrontOfIt()
    {
        Scene.New();
        Transform hero = Scene.Add<Transform>("Chilpilla", 10, 0, 0);
        Control_Moldareda_Auto_IA sapo = Enemy<Control_Moldareda_Auto_IA>("Sapo");
        Animator an = On<Animator>(sapo);
        sapo.agenteNav = On<NavMeshAgent>(sapo);
        sapo.target = hero;
        Engine.Run(0.5f);
        // Before Activar it only turns to the hero at +x and does not move.
        Assert.True(Vector3.Dot(sapo.transform.forward, Vector3.right) > 0.99f && sapo.transform.position == Vector3.zero);
        sapo.Activar();
        Engine.Run(5);
        Vector2 a = Ahead(hero, sapo.transform.position), d = Ahead(hero, sapo.agenteNav.destination);
        // Once active it runs to points 2 to 4 in front of the hero and within 3 to the side. The
        // bounds allow 0.1 for float error.
        Assert.True(an.GetBool("Movimiento") && a.y > 1.9f && a.y < 4.1f && Mathf.Abs(a.x) < 3.1f && d.y > 1.9f && d.y < 4.1f);
        Shoot(sapo);
        Assert.Equal(75, sapo.GetComponent<Control_Enemigo_Estado>().vidaActual);
    }

    [Fact]
    public void SnakeTurnsToTheHeroLungesInTheChallengeAndSwaysAndStrikesWhenFree()
    {
        Scene.New();
        Transform hero = Scene.Add<Transform>("Chilpilla", 6, 0, 6);
        Control_Serpiente_IA sn = Scene.Add<Control_Serpiente_IA>("Serpiente");
        CharacterMotor motor = On<CharacterMotor>(sn);
        Animation anim = On<Animation>(sn);
        AudioSource au = On<AudioSource>(sn);
        sn.playerTrans = hero;
        sn.muroTrans = Scene.Add<Transform>("Muro");
        Clips(sn);
        Engine.Run(1.5f);
        // The snake is at the origin, so the hero's position is also the direction to the hero.
        Assert.True(Vector3.Angle(sn.transform.forward, hero.position) < 2);
        sn.AtacarDesafio(false);
        Engine.Frame();
        Assert.True(au.clip == sn.audioSiseo && au.isPlaying);
        Engine.Run(4);
        // In the challenge lunge it plays animSaltoOK and moves more than 3 away, then is back at
        // the origin after 4 more s.
        Assert.Equal("animSaltoOK", anim.playing);
        Assert.True(sn.transform.position.magnitude > 3);
        Engine.Run(4);
        Assert.True(sn.transform.position == Vector3.zero);
        // Outside the challenge, with these factors it strikes within 0.5 s: the wall goes off and
        // it moves forward. 2 s later the wall is back, and then it sways sideways.
        sn.esControlable = false; sn.factorAtaque = 1; sn.factorQuieto = 0;
        Engine.Run(0.5f);
        Assert.True(sn.EstaAtacando() == 3 && !sn.muroTrans.gameObject.active && Vector3.Dot(motor.inputMoveDirection, sn.transform.forward) > 0.9f);
        Engine.Run(2);
        Assert.True(sn.muroTrans.gameObject.active);
        Engine.Run(1.2f);
        Assert.True(Mathf.Abs(Vector3.Dot(motor.inputMoveDirection, sn.transform.right)) > 0.5f);
    }

    [Fact]
    public void NavSnakeLungesWithDamageMovesAroundItsTargetAndDies()
    {
        Scene.New();
        Transform hero = Scene.Add<Transform>("Chilpilla", 0, 0, 3);
        Control_Serpiente_Auto_IA sn = Enemy<Control_Serpiente_Auto_IA>("Serpiente");
        sn.GetComponent<Control_Enemigo_Estado>().valorDagno = 50;
        Animator an = On<Animator>(sn);
        NavMeshAgent ag = On<NavMeshAgent>(sn);
        // With factorCambio 0 and factorAtaque 1 it lunges as soon as it is activated, with its
        // agent off.
        sn.target = hero; sn.factorCambio = 0; sn.factorAtaque = 1;
        Engine.Frame();
        sn.Activar();
        Engine.Frame();
        Assert.True(an.GetBool("ataque") && sn.tag == "Damage" && !ag.enabled);
        Engine.Run(1);
        // By 1 s it is within 0.2 of a point one unit above the hero.
        Assert.True(Vector3.Distance(sn.transform.position, hero.position + Vector3.up) < 0.2f);
        sn.factorAtaque = 0; sn.factorCambio = 1;
        Engine.Run(1.1f);
        Assert.True(sn.tag == "Enemigo" && sn.estado == 4 && an.GetInteger("movimiento") != 0);
        Vector2 d = Ahead(hero, ag.destination);
        Assert.True(d.y > 1.9f && d.y < 4.1f && Mathf.Abs(d.x) < 3.1f && sn.transform.position.magnitude > 0.2f);
        Shoot(sn);
        Assert.True(an.GetBool("damage") && sn.estado == 5);
        // Once its damage clip plays it returns to estado 1.
        an.Play("CapaBase.serpiente_Damage", 0);
        Engine.Frame();
        Assert.Equal(1, sn.estado);
        // With the hero one unit ahead and attack forced, it lunges again.
        sn.factorCambio = 0; sn.factorAtaque = 1; hero.position = sn.transform.position + Vector3.forward;
        Engine.Frame();
        Assert.Equal("Damage", sn.tag);
        Shoot(sn);
        // The second shot kills it. It leaves the Damage tag and its agent stays off.
        Assert.True(an.GetBool("muerte") && !sn.activo && !ag.enabled && sn.tag == "Enemigo");
    }

    [Fact]
    public void EnemyShotHomesOnTheHeroExplodesFadesAndIsDestroyed()
    {
        Scene.New();
        // The shot starts at (10,0,0) moving at 4 along z, so homing bends it toward x 10.1. It
        // reaches z 1.6 in about 0.4 s and explodes.
        BoxCollider hero = Scene.Add<BoxCollider>("Chilpilla", 10.1f, 0, 1.6f);
        hero.tag = "Player";
        Control_Ataque_Player shot = Scene.Add<Control_Ataque_Player>("Magia", 10, 0, 0);
        On<SphereCollider>(shot).radius = 0.1f;
        On<Rigidbody>(shot).velocity = new Vector3(0, 0, 4);
        Light luz = On<Light>(shot);
        shot.VelSeguimiento = 1;
        Scene.Fill(shot);
        Engine.Frame();
        Assert.True(shot.rigidbody.velocity.x > 0.1f);
        Engine.Run(0.5f);
        Assert.True(shot.particulaFinal.isPlaying && shot.sonidoEtapa3.isPlaying && shot.rigidbody.isKinematic && !shot.collider.enabled);
        float brillo = luz.intensity;
        Engine.Run(2);
        Assert.True(luz.intensity < brillo && !shot.particulaPoder.isPlaying);
        Engine.Run(4);
        // A destroyed component compares equal to null, and this happens within 6.5 s.
        Assert.True(shot == null);
    }

    [Fact]
    public void EnemyShotDoesNotHomeOnTheHeroBehindAWall()
    {
        Scene.New();
        BoxCollider hero = Scene.Add<BoxCollider>("Chilpilla", 10.1f, 0, 1.6f);
        hero.tag = "Player"; hero.gameObject.layer = LayerMask.NameToLayer("Player");
        // The wall at z 0.8 blocks the line to the hero on the Player layer, so the velocity stays
        // unchanged.
        Scene.Add<BoxCollider>("Muro", 10, 0, 0.8f).size = new Vector3(2, 2, 0.1f);
        Control_Ataque_Player shot = Scene.Fill(Scene.Add<Control_Ataque_Player>("Magia", 10, 0, 0));
        On<Rigidbody>(shot).velocity = new Vector3(0, 0, 4);
        shot.VelSeguimiento = 1;
        Engine.Frame();
        Assert.Equal(new Vector3(0, 0, 4), shot.rigidbody.velocity);
    }

    [Fact]
    public void InvuncheTurnsThrowsALogOrRockAndShowsHitsDefenceAndDeath()
    {
        Scene.New();
        Transform hero = Scene.Add<Transform>("Chilpilla", 0, 0, 10);
        Control_Invunche inv = Enemy<Control_Invunche>("Invunche", 0);
        Animator an = On<Animator>(inv);
        inv.huesoBrazoLanzador = Scene.Add<Transform>("Brazo", 0, 3, 0);
        foreach (string n in new[] { "tronco", "piedra" })
        {
            Control_Desaparece_ConTiempo d = Scene.Add<Control_Desaparece_ConTiempo>(n);
            On<BoxCollider>(d);
            typeof(Control_Invunche).GetField(n).SetValue(inv, d.transform);
            // Registered under its field name, because the thrown piece is loaded by that name.
            Resources.Register(n, d.gameObject);
        }
        Scene.Fill(inv);
        Engine.Frame();
        inv.MirarPlayer(hero);
        inv.TomarLanzarElemento();
        Engine.Frame();
        Transform held = null;
        // held is the last child of the arm bone.
        foreach (Transform t in inv.huesoBrazoLanzador) held = t;
        Assert.True(an.GetBool("Ataca") && Vector3.Dot(inv.transform.forward, Vector3.forward) > 0.99f);
        Engine.Run(1.1f);
        // By 1.1 s it has let go: the piece has no parent, is tagged Damage, flies faster than 10
        // along z and is set to disappear.
        Assert.True(held.parent == null && held.tag == "Damage" && held.rigidbody.velocity.z > 10
            && held.GetComponent<Control_Desaparece_ConTiempo>().swDesaparecer);
        Shoot(inv);
        Assert.True(an.GetBool("GolpeAntes"));
        // Playing the pre-hit clip clears GolpeAntes.
        an.Play("CapaBase.invunche_RecibeAntes", 0);
        Engine.Frame();
        inv.RecibeGolpe1(); inv.EjecutaDefensa(); inv.Morir();
        Assert.True(!an.GetBool("GolpeAntes") && an.GetBool("Golpe1") && inv.defensa.isPlaying && an.GetBool("Muerte") && inv.sonidoMorir.isPlaying);
    }

    [Fact]
    public void BossWalksInJumpsSummonsTheSnakeAndThrowsHerBallOnlyOnceItLeavesHerHand()
    {
        Scene.New();
        Control_Moldareda_Movimientos mo = Enemy<Control_Moldareda_Movimientos>("Moldareda");
        Animator an = On<Animator>(mo);
        mo.moldaredaNav = On<NavMeshAgent>(mo);
        mo.serpienteNav = Scene.Add<NavMeshAgent>("Serpiente");
        mo.serpiente = mo.serpienteNav.transform;
        On<Rigidbody>(mo.serpiente);
        mo.fuerzaSerpiente = new Vector3(0, 0, 5);
        mo.target = Scene.Add<Transform>("Chilpilla", 0, 0, -8);
        mo.objetoAtaque2 = Scene.Add<Rigidbody>("Bola").transform;
        On<SphereCollider>(mo.objetoAtaque2);
        mo.poderAtaque2 = 10;
        Scene.Fill(mo);
        Engine.Frame();
        mo.EjecutaCaminaMoldareda(); mo.EjecutaSaltoMoldareda(); mo.EjecutaMagiaSerpiente();
        Engine.Frame();
        Assert.True(an.GetBool("caminainicial") && an.GetBool("saltoInicial") && an.GetBool("lanzaSerpiente") && mo.magiaSerpiente.isPlaying);
        Engine.Run(3.2f);
        // The snake is launched along fuerzaSerpiente with its agent off, and the agent is on
        // again 5 s later.
        Assert.True(mo.serpiente.gameObject.active && mo.serpiente.rigidbody.velocity.z > 1 && !mo.serpienteNav.enabled);
        Engine.Run(5);
        Assert.True(an.GetBool("caminainicial") && !an.GetBool("saltoInicial") && mo.serpienteNav.enabled);
        mo.estado = 1;
        Engine.Run(0.1f);
        Vector2 d = Ahead(mo.Objeto_Traslado_Modarda, mo.moldaredaNav.destination);
        // In estado 1 it moves to points within 8 sideways and 5 ahead of Objeto_Traslado_Modarda.
        Assert.True(an.GetBool("Movimiento") && Mathf.Abs(d.x) <= 8 && Mathf.Abs(d.y) <= 5);
        for (int i = 0; i < 1500 && mo.estado != 6; i++) Engine.Frame();
        Engine.Run(1);
        Rigidbody bola = GameObject.Find("Bola(Clone)").rigidbody;
        // The ball stays at the hand bone, still and with its collider off, until it leaves the
        // hand, and is thrown 1.5 s later.
        Assert.True(bola.transform.position == mo.huesoAtaque2.position && bola.velocity == Vector3.zero && !bola.collider.enabled);
        Engine.Run(1.5f);
        Assert.True(bola.velocity.magnitude > 5 && bola.collider.enabled);
        Shoot(mo);
        // A hit puts it in estado 8 and takes 25 life.
        Assert.True(mo.estado == 8 && an.GetBool("Damage") && mo.GetComponent<Control_Enemigo_Estado>().vidaActual == 75);
    }
}
