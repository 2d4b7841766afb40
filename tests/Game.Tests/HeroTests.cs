using UnityEngine;
using Xunit;

public class HeroTests
{
    // Chilpilla as the game's scenes hold it: tagged Player on the Player layer, with Animator, Rigidbody, capsule,
    // trail and its scripts, standing on a floor, with the HUD and a camera (Control_Camara_Basico) behind it.
    public static Control_Chilpilla_Estado Hero()
    {
        Scene.New();
        GameObject g = GuiGeneralTests.Hud().miPersonaje.gameObject;
        // The layer is looked up by name, so the "Player" layer has to be defined.
        g.tag = "Player"; g.layer = LayerMask.NameToLayer("Player");
        g.AddComponent<Animator>(); g.AddComponent<Rigidbody>(); g.AddComponent<TrailRenderer>();
        g.AddComponent<CapsuleCollider>().center = Vector3.up;
        // A 50 by 50 floor whose top is at y 0.
        Scene.Add<BoxCollider>("Piso", 0, -0.5f, 0).size = new Vector3(50, 1, 50);
        Transform cam = Scene.Add<Control_Camara_Basico>("Camara", 0, 2, -5).transform;
        Control_Chilpilla_Movimiento mov = g.AddComponent<Control_Chilpilla_Movimiento>();
        mov.miCamara = cam; mov.deltaCentroPersonajeY = 1; mov.suavidadGiro = 10;
        Control_Chilpilla_Salto_Magico salto = g.AddComponent<Control_Chilpilla_Salto_Magico>();
        salto.miCamara = cam; salto.listaUnidades = new[] { "cm", "m", "km" };
        Scene.Fill(salto).objetoSaltoMagicoRuta.gameObject.AddComponent<LineRenderer>();
        Control_Chilpilla_MiraPoder mira = g.AddComponent<Control_Chilpilla_MiraPoder>();
        mira.miPersonaje = g.transform; mira.miCamara = cam;
        Control_Chilpilla_Muralla muro = g.AddComponent<Control_Chilpilla_Muralla>();
        muro.miPlayer = g.transform;
        Scene.Fill(muro).Muralla_Fisica.AddComponent<Control_Muralla_Desaparece_Gnomos>();
        g.AddComponent<Control_Chilpilla_Levita_Objeto>().miPersonaje = g.transform;
        // Fills every script on the hero after the specific fields above are set.
        foreach (Component m in g.GetComponentsInChildren(typeof(MonoBehaviour))) Scene.Fill(m);
        return g.GetComponent<Control_Chilpilla_Estado>();
    }

    static void Press(string button)
    {
        Input.SetButton(button, true); Engine.Frame(); Input.SetButton(button, false); Engine.Frame();
    }

    [Fact]
    public void LifeWarnsAtTwentyAndTenPercentThenTheHeroDiesAndRevives()
    {
        Control_Chilpilla_Estado hero = Hero();
        hero.vidaTotal = 10; hero.textoVidaAlerta = "Vida baja"; hero.textoVidaCritico = "Vida critica";
        Scene.Add<Administrador_Escena>("Escena").miPersonaje = hero.transform;
        Control_Checkpoint check = Scene.Add<Control_Checkpoint>("Checkpoints");
        check.miPersonaje = hero.transform;
        check.listaCheck = new[] { Scene.Add<Control_Checkpoint_Por_Trigger>("Check", 0, 0, -3).transform };
        Scene.Fill(check);
        Engine.Run(1.1f);
        Assert.Equal(2, hero.IncrementaVida(2));
        // From 10, 8 damage leaves 2 (20 %) and one more leaves 1 (10 %).
        hero.AplicarDamage(8);
        Engine.Frame();
        Assert.Equal("Vida baja", Gui_General.textoMensajeContenido);
        Engine.Run(3);
        hero.AplicarDamage(1);
        Engine.Frame();
        Assert.Equal("Vida critica", Gui_General.textoMensajeContenido);
        Assert.Equal(0, hero.IncrementaVida(20));
        Assert.Equal(10, hero.GetVidaActual());
        hero.AplicarDamage(15);
        Engine.Frame();
        Assert.True(hero.GetComponent<Animator>().GetBool("Muerto"));
        Assert.True(Gui_General.tiempoFadeANegro > 0);
        // After 5.5 s the life is refilled but the hero is still inactive. By 7 s it is back at
        // the checkpoint (0, 0, -3).
        Engine.Run(5.5f);
        Assert.Equal(10, hero.GetVidaActual());
        Assert.False(hero.gameObject.active);
        Engine.Run(1.5f);
        Assert.True(hero.gameObject.active);
        Assert.False(hero.GetComponent<Animator>().GetBool("Muerto"));
        Assert.Equal(new Vector3(0, 0, -3), hero.transform.position);
    }

    [Fact]
    public void Fire3StepsThroughTheUnlockedPowersAndMagicRegrows()
    {
        Control_Chilpilla_Estado hero = Hero();
        hero.baculoActual = 1; hero.estadoSaltoMagico = true; hero.estadoLevitar = true;
        hero.textoPoderAlerta = "Poca magia";
        Engine.Run(1);
        int[] poderes = new int[3];
        // With only the magic jump and levitation unlocked, Fire3 cycles 1, 3, then back to 0.
        for (int i = 0; i < 3; i++) { Press("Fire3"); Engine.Run(0.6f); poderes[i] = hero.poderActual; }
        Assert.Equal(new[] { 1, 3, 0 }, poderes);
        // Spending 41 of 50 leaves 9, enough for the warning; after 3 s magic has regrown to 11 or
        // 12.
        hero.GastaPoder(41);
        Engine.Frame();
        Assert.Equal("Poca magia", Gui_General.textoMensajeContenido);
        Engine.Run(3);
        Assert.InRange(hero.GetPoderActual(), 11, 12);
        Assert.Equal(0, hero.IncrementaPoder(100));
        // Magic caps at 50; overspending 80 floors it at 0.
        Assert.Equal(50, hero.GetPoderActual());
        hero.GastaPoder(80);
        Assert.Equal(0, hero.GetPoderActual());
    }

    [Fact]
    public void TouchingInventoryAddsItAndTheBaculoGivesTheStaff()
    {
        Control_Chilpilla_Estado hero = Hero();
        Transform efecto = Scene.Fill(Scene.Add<Efecto_Objeto_Tomado>("Efecto", 0, -9, 0)).transform;
        Inventory_Usable pocion = Scene.Add<Inventory_Usable>("Pocion", 0, 1, 0);
        Inventory_Usable baculo = Scene.Add<Inventory_Usable>("Baculo", 0, 1, 0);
        Inventory_Conocimiento pergamino = Scene.Add<Inventory_Conocimiento>("Pergamino", 0, 1, 0);
        pocion.magiaTomado = baculo.magiaTomado = efecto;
        pocion.textoMensaje = pergamino.textoMensaje = "Tomado";
        foreach (MonoBehaviour m in new MonoBehaviour[] { pocion, baculo, pergamino })
        {
            m.gameObject.tag = m == baculo ? "Baculo" : "Inventory";
            Scene.Fill(m).gameObject.AddComponent<SphereCollider>().isTrigger = true;
        }
        Engine.Frame();
        Assert.Same(pocion.gameObject, Control_Inventario.tempObjetoInventario);
        Assert.Same(pergamino.gameObject, Control_Inventario.tempObjetoInventarioConocimiento);
        Assert.Equal(1, hero.baculoActual);
        Engine.Frame();
        Assert.True(baculo == null);
        Assert.True(hero.swPoderes);
        Assert.True(hero.objetoBaculoSagrado.gameObject.active);
        Assert.False(hero.objetoBaculoNormal.gameObject.active);
    }

    [Fact]
    public void HeroFacesAwayFromTheCameraStandsOnTheGroundAndJumpsWhileRunning()
    {
        Control_Chilpilla_Estado hero = Hero();
        Control_Chilpilla_Movimiento mov = hero.GetComponent<Control_Chilpilla_Movimiento>();
        Animator anim = hero.GetComponent<Animator>();
        mov.miCamara.eulerAngles = new Vector3(0, 90, 0);
        Engine.Frame();
        Assert.True(hero.isGrounded);
        Input.SetAxis("Vertical", 1);
        anim.Play("CapaBase.Corriendo", 0);
        Engine.Run(0.2f);
        Assert.Equal(1, anim.GetFloat("Velocidad"));
        // The camera faces yaw 90. The hero is partway after 0.2 s and at 90 within a second.
        Assert.InRange(hero.transform.eulerAngles.y, 1, 89);
        Engine.Run(1);
        Assert.Equal(90, hero.transform.eulerAngles.y, 0);
        Input.SetButton("Jump", true);
        Engine.Run(0.2f);
        Assert.True(hero.jumping);
        Assert.False(hero.isGrounded);
        Assert.False(anim.applyRootMotion);
        // The jump's vertical speed is jumpSpeed / mass, and the forward run carries on along x.
        Assert.Equal(mov.jumpSpeed / hero.rigidbody.mass, hero.rigidbody.velocity.y, 1);
        Assert.True(hero.rigidbody.velocity.x > 0);
        // It lands on an enemy's back (the Enemigo layer); once that goes and movement is held, a wall
        // touched in mid-air pushes it away from the wall.
        Input.SetButton("Jump", false); Input.SetAxis("Vertical", 0);
        // The floor drops 50 so only the enemy box can hold the hero.
        GameObject.Find("Piso").transform.position = Vector3.down * 50;
        hero.transform.position = Vector3.zero; hero.rigidbody.velocity = Vector3.zero;
        Transform enemigo = Scene.Add<BoxCollider>("Enemigo", 0, -0.5f, 0).transform;
        enemigo.gameObject.layer = LayerMask.NameToLayer("Enemigo");
        Engine.Run(0.6f);
        Assert.True(hero.isGrounded && !hero.jumping);
        enemigo.position = Vector3.down * 50; mov.bloqueoMovimiento = true;
        Engine.Frame();
        Scene.Add<BoxCollider>("Muro", 1, 1, 0);
        Engine.Run(0.1f);
        // A wall at x 1 pushes the hero toward -x, without sideways drift along z.
        Assert.True(hero.rigidbody.velocity.x < -0.1f && Mathf.Abs(hero.rigidbody.velocity.z) < 0.01f);
    }

    [Fact]
    public void Fire1CastsTheAttackOfTheStaffAndHoldTimeWhenItsStateIsReached()
    {
        Control_Chilpilla_Estado hero = Hero();
        Control_Chilpilla_Movimiento mov = hero.GetComponent<Control_Chilpilla_Movimiento>();
        Animator anim = hero.GetComponent<Animator>();
        mov.objetoAtaqueB.gameObject.AddComponent<Rigidbody>();
        mov.objetoAtaque1.gameObject.AddComponent<Rigidbody>();
        anim.Play("CapaBase.Descanso", 0);
        Engine.Frame();
        // Hold lengths pick the attack: 0.2 s for the basic one, 0.4 s for attack 1 with the
        // staff, 1.2 s for attack 2.
        Input.SetButton("Fire1", true); Engine.Run(0.2f); Input.SetButton("Fire1", false); Engine.Frame();
        Assert.True(anim.GetBool("AtaqueBasico"));
        anim.Play("Capa2.Ataque_Basico", 1);
        Engine.Frame();
        Assert.False(anim.GetBool("AtaqueBasico"));
        // Each projectile's speed is only checked after the animator reaches its attack state.
        Assert.Equal(new Vector3(0, mov.varAlturaAtaqueB, mov.poderAtaqueB), GameObject.Find("objetoAtaqueB(Clone)").rigidbody.velocity);
        hero.baculoActual = 1;
        anim.Play("Capa2.Vacio", 1);
        Input.SetButton("Fire1", true); Engine.Run(0.4f); Input.SetButton("Fire1", false); Engine.Frame();
        Assert.True(anim.GetBool("Ataque1"));
        anim.Play("Capa2.Ataque_1", 1);
        Engine.Frame();
        Assert.Equal(new Vector3(0, 0, mov.poderAtaque1), GameObject.Find("objetoAtaque1(Clone)").rigidbody.velocity);
        Assert.True(hero.GetPoderActual() < 50);
        anim.Play("Capa2.Vacio", 1);
        Input.SetButton("Fire1", true); Engine.Run(1.2f); Input.SetButton("Fire1", false); Engine.Frame();
        Assert.True(anim.GetBool("Ataque2"));
    }

    [Fact]
    public void Fire2GuardsAgainstADamageHitThatHurtsByItsValueOtherwise()
    {
        Control_Chilpilla_Estado hero = Hero();
        Control_Chilpilla_Movimiento mov = hero.GetComponent<Control_Chilpilla_Movimiento>();
        Animator anim = hero.GetComponent<Animator>();
        hero.estadoDefensa = true; hero.baculoActual = 1;
        Configuracion_Damage roca = Scene.Add<Configuracion_Damage>("Roca", 0, 9, 0);
        // The rock waits at y 9, out of reach, until it is dropped to y 1.
        roca.gameObject.tag = "Damage"; roca.gameObject.AddComponent<BoxCollider>(); roca.valorDamage = 2;
        anim.Play("CapaBase.Descanso", 0);
        Input.SetButton("Fire2", true);
        Engine.Frame();
        Assert.True(anim.GetBool("Defensa"));
        anim.Play("CapaBase.Defensa", 0);
        roca.transform.position = Vector3.up;
        Engine.Run(1);
        Assert.True(mov.objetoDefensa.isPlaying);
        // While guarding, life stays at 5 and magic pays for it; unguarded, the 2 damage leaves 3.
        Assert.Equal(5, hero.GetVidaActual());
        Assert.True(hero.GetPoderActual() < 50);
        roca.transform.position = Vector3.up * 9;
        Input.SetButton("Fire2", false);
        Engine.Frame();
        Assert.False(anim.GetBool("Defensa"));
        anim.Play("CapaBase.Descanso", 0);
        roca.transform.position = Vector3.up;
        Engine.Run(0.1f);
        Assert.Equal(3, hero.GetVidaActual());
        Assert.True(anim.GetBool("Golpeado"));
    }

    [Fact]
    public void MagicShotPassesThePlayerHomesOnTheNearestEnemyExplodesAndGoes()
    {
        Control_Chilpilla_Estado hero = Hero();
        Transform cerca = Scene.Add<BoxCollider>("Cerca", 1, 1, 5).transform, lejos = Scene.Add<BoxCollider>("Lejos", -1, 1, 8).transform;
        cerca.tag = lejos.tag = "Enemigo";
        Control_Ataque_Magico tiro = Scene.Fill(Scene.Add<Control_Ataque_Magico>("Tiro", 0, 1, 0));
        tiro.distMaxEnemigo = 10; tiro.anguloMaxEnemigo = 30;
        tiro.gameObject.AddComponent<SphereCollider>().radius = 0.2f;
        tiro.gameObject.AddComponent<Rigidbody>().velocity = Vector3.forward * 5;
        Engine.Frame();
        Assert.Equal(5, tiro.rigidbody.velocity.magnitude, 3);
        // Homes on Cerca, about 5.1 away, over Lejos at about 8.1, aiming 0.3 above it at the same
        // speed of 5.
        Assert.Equal(0, Vector3.Angle(tiro.rigidbody.velocity, cerca.position + cerca.up * 0.3f - tiro.transform.position), 0);
        Engine.Run(1.2f);
        Assert.True(tiro.particulaFinal.isPlaying);
        Assert.Equal(Vector3.zero, tiro.rigidbody.velocity);
        Assert.False(tiro.collider.enabled);
        Assert.True(Vector3.Distance(tiro.transform.position, cerca.position) < 1);
        Engine.Run(5);
        // The shot is destroyed within 5 s of exploding.
        Assert.True(tiro == null);
        // With the enemies on their layer behind a wall, the next shot flies straight on.
        cerca.gameObject.layer = lejos.gameObject.layer = LayerMask.NameToLayer("Enemigo");
        // The wall at z 3 stands between the shot and both enemies.
        Scene.Add<BoxCollider>("Muro", 0, 1, 3).size = new Vector3(6, 2, 0.2f);
        tiro = Scene.Fill(Scene.Add<Control_Ataque_Magico>("Tiro", 0, 1, 0));
        tiro.distMaxEnemigo = 10; tiro.anguloMaxEnemigo = 30;
        tiro.gameObject.AddComponent<Rigidbody>().velocity = Vector3.forward * 5;
        Engine.Frame();
        Assert.Equal(Vector3.forward * 5, tiro.rigidbody.velocity);
    }

    [Fact]
    public void GroundSensorIsSetByAnyGroundButThePlayerAndClearedOnLeaving()
    {
        Scene.New();
        Control_Detecta_Piso pies = Scene.Add<Control_Detecta_Piso>("Pies");
        pies.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        // The player capsule overlaps the sensor but must not count as ground.
        Scene.Add<CapsuleCollider>("Chilpilla").tag = "Player";
        Engine.Run(0.1f);
        Assert.False(pies.IsGrounded());
        // The 1-high box spans y -1.4 to -0.4, overlapping the sensor.
        Transform suelo = Scene.Add<BoxCollider>("Suelo", 0, -0.9f, 0).transform;
        Engine.Frame();
        Assert.True(pies.IsGrounded());
        suelo.position = Vector3.down * 5;
        Engine.Frame();
        Assert.False(pies.IsGrounded());
    }

    [Fact]
    public void CollisionSensorIsSetByATouchAndClearedOnLeaving()
    {
        Scene.New();
        Control_Detecta_Colision caja = Scene.Add<Control_Detecta_Colision>("Caja");
        caja.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        Transform roca = Scene.Add<BoxCollider>("Roca", 0, 0, 5).transform;
        Engine.Frame();
        Assert.False(caja.estado_colision);
        roca.position = Vector3.forward * 0.5f;
        Engine.Frame();
        Assert.True(caja.estado_colision);
        roca.position = Vector3.forward * 5;
        Engine.Frame();
        Assert.False(caja.estado_colision);
    }
}
