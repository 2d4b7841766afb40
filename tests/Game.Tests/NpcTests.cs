using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class NpcTests
{
    /// <summary>
    /// Delegates to the EnemyTests helper so both suites attach components the same way.
    /// </summary>
    static T On<T>(Component g) where T : Component { return EnemyTests.On<T>(g); }

    [Fact]
    public void PatrolWalksItsPointsInALoop()
    {
        Scene.New();
        Control_Ronda_Personaje r = Scene.Add<Control_Ronda_Personaje>("Lobo");
        r.nav = On<NavMeshAgent>(r);
        // Three points: the destination is expected at index 1 after one second and back at index
        // 0 after another 1.2 seconds, so the patrol loops to the first point.
        r.Arra = new[] { Scene.Add<Transform>("A", 0, 0, 3), Scene.Add<Transform>("B", 3, 0, 3), Scene.Add<Transform>("C", 3, 0, 0) };
        Engine.Run(1);
        Assert.Equal(r.Arra[1].position, r.nav.destination);
        Engine.Run(1.2f);
        Assert.Equal(r.Arra[0].position, r.nav.destination);
    }

    [Fact]
    public void PiratesRunToTheirPlaceAndTradeBlows()
    {
        Scene.New();
        Control_Ataque_Butas_Piratas p = Scene.Add<Control_Ataque_Butas_Piratas>("Pelea");
        p.target = Scene.Add<Transform>("Lugar");
        p.agente1 = Scene.Add<NavMeshAgent>("Buta", -10);
        p.agente2 = Scene.Add<NavMeshAgent>("Pirata", 10);
        p.transforms1 = p.agente1.transform; p.transforms2 = p.agente2.transform;
        Animator a1 = p.animController1 = On<Animator>(p.agente1), a2 = p.animController2 = On<Animator>(p.agente2);
        // The fighters must close to under 2.1 apart, just above the lower value 2 given here.
        p.RangoGolpe = new float[] { 2, 4 };
        p.peleaActiva = true;
        Engine.Run(1);
        Assert.True(a1.GetBool("Run") && a2.GetBool("Run"));
        Engine.Run(7);
        Assert.True(a1.GetBool("Golpe") && Vector3.Distance(p.transforms1.position, p.transforms2.position) < 2.1f);
        // Forcing the blow state on the first fighter starts the exchange that the next check
        // expects.
        a1.Play("Base.Golpe", 0);
        Engine.Run(3.5f);
        // Either reaction of the second fighter, hurt or defending, passes, but it must strike
        // back.
        Assert.True(!a1.GetBool("Golpe") && (a2.GetBool("Dano") || a2.GetBool("Defiende")) && a2.GetBool("Golpe"));
    }

    [Fact]
    public void BarmanWalksToTheBarThenPlaysBarAnimationsAtRandomOrOnlyFacesIt()
    {
        Scene.New();
        Transform barra = Scene.Add<Transform>("Barra", 3, 0, 5);
        Control_Direccion_Personaje[] npc = new Control_Direccion_Personaje[2];
        for (int i = 0; i < 2; i++)
        {
            // Both barmen share one setup; only the second gets BloqueoBarra.
            Control_Direccion_Personaje c = npc[i] = Scene.Add<Control_Direccion_Personaje>("Cantinero");
            c.AgentePersonaje = On<NavMeshAgent>(c);
            c.AnimadorPersonaje = On<Animator>(c);
            // The start spot (0, 0, 5) and the bar (3, 0, 5) differ only in x, so facing the bar
            // means facing +x.
            c.Personaje = c.transform; c.Target_Personaje = Scene.Add<Transform>("Lugar", 0, 0, 5); c.Target_Personaje_Destino = barra;
            c.EstadoActivacion = true; c.BloqueoBarra = i == 1; c.TiempoAux_Barra = 1;
        }
        Animator a = npc[0].AnimadorPersonaje;
        Engine.Frame();
        Assert.True(a.GetBool("Walk"));
        Engine.Run(2);
        // The bar animation bool is named "Barra" followed by the current EstadoAnimacion number.
        Assert.True(!a.GetBool("Walk") && a.GetBool("Barra" + npc[0].EstadoAnimacion));
        // A dot product above 0.95 keeps the locked barman within about 18 degrees of facing the
        // bar.
        Assert.True(!npc[1].EstadoActivacion && Vector3.Dot(npc[1].transform.forward, Vector3.right) > 0.95f);
        HashSet<int> seen = new HashSet<int>();
        // Twenty one-second steps with TiempoAux_Barra at 1 must show more than one animation
        // number and never 0.
        for (int k = 0; k < 20; k++) { Engine.Run(1); seen.Add(npc[0].EstadoAnimacion); }
        Assert.True(seen.Count > 1 && !seen.Contains(0));
    }

    [Fact]
    public void RuendeSetsItsAnimatorBoolsWhenAsked()
    {
        Scene.New();
        Control_Ruende_Movimiento r = Scene.Add<Control_Ruende_Movimiento>("Ruende");
        Animator a = On<Animator>(r);
        Engine.Frame();
        r.EjecutaCamina(); r.EjecutaCorrer(); r.EjecutaAtaque(); r.EjecutaMuere();
        Engine.Frame();
        // Each Ejecuta call sets the bool "Ruende" plus its action name.
        foreach (string b in new[] { "Camina", "Corre", "Ataque", "Muere" }) Assert.True(a.GetBool("Ruende" + b));
    }

    // An elf with its scroll and the spot where it lays the scroll.
    static T Elf<T>(out Inventory_Conocimiento scroll) where T : Component
    {
        T d = Scene.Add<T>("Duende");
        // Animator, AudioSource and BoxCollider are added before Fill so it finds them.
        On<Animator>(d); On<AudioSource>(d); On<BoxCollider>(d);
        scroll = Scene.Add<Inventory_Conocimiento>("Pergamino");
        // Reflection lets one helper serve both elf classes, which each expose public fields
        // pergamino and posPergamino.
        d.GetType().GetField("pergamino").SetValue(d, scroll.transform);
        d.GetType().GetField("posPergamino").SetValue(d, Scene.Add<Transform>("Mesa", 2, 0, 2));
        return Scene.Fill(d);
    }

    // The elf lays the scroll at its spot, where it floats as a pickup again.
    static void HandsOverTheScroll(Transform mano, Transform mesa, Inventory_Conocimiento scroll)
    {
        // After 2.1 seconds the scroll is in the hand, visible but not yet a pickup.
        Engine.Run(2.1f);
        Assert.True(scroll.gameObject.active && !scroll.enabled && scroll.transform.parent == mano);
        // After another 2.1 seconds it is unparented and within 0.6 of the table at (2, 0, 2).
        Engine.Run(2.1f);
        Assert.True(scroll.enabled && scroll.transform.parent == null && Vector3.Distance(scroll.transform.position, mesa.position) < 0.6f);
    }

    [Fact]
    public void BadElfGetsReadyThrowsItsOrbIsHitAndHandsOverTheScroll()
    {
        Scene.New();
        Inventory_Conocimiento scroll;
        Control_Duende_Malo d = Elf<Control_Duende_Malo>(out scroll);
        Animator a = d.GetComponent<Animator>();
        On<ParticleSystem>(d.transMagiaDuende);
        // With the hero at z = 6, the orb should end near (0, 1, 6), one unit above the hero's
        // feet.
        Transform hero = Scene.Add<Transform>("Chilpilla", 0, 0, 6);
        d.tiempoPreparado = 1;
        Engine.Frame();
        d.PrepararseAtaque();
        Engine.Run(1.1f);
        // The orb is found by its clone name, so it is an instance of transMagiaDuende.
        GameObject orb = GameObject.Find("transMagiaDuende(Clone)");
        Assert.True(a.GetBool("prepara") && d.isListoParaAtaque() && orb.transform.parent == d.huesoMano);
        d.LanzarAtaque(new Vector3(0, 3, 3), hero);
        Engine.Run(1.1f);
        Assert.True(a.GetBool("lanza") && orb.transform.parent == null && !d.isListoParaAtaque());
        Engine.Run(2);
        Assert.True(orb.tag == "Damage" && orb.collider && Vector3.Distance(orb.transform.position, hero.position + Vector3.up) < 0.2f);
        Engine.Run(1);
        // Unity's overloaded equality makes a destroyed GameObject compare equal to null.
        Assert.True(orb == null);
        EnemyTests.Shoot(d);
        d.recibeGolpeExitoso();
        Assert.True(d.defensa.isPlaying && a.GetBool("golpeado"));
        d.EntregaPergamino();
        HandsOverTheScroll(d.huesoMano, d.posPergamino, scroll);
    }

    [Fact]
    public void FreedElfStandsUpAndHandsOverTheScroll()
    {
        Scene.New();
        Inventory_Conocimiento scroll;
        Control_Duende_Humilde d = Elf<Control_Duende_Humilde>(out scroll);
        Engine.Frame();
        // Before the freed elf stands up its scroll stays hidden.
        Assert.False(scroll.gameObject.active);
        d.Levantarse();
        d.EntregarPergamino();
        Assert.True(d.GetComponent<Animator>().GetBool("Levantarse"));
        HandsOverTheScroll(d.huesoMano, d.posPergamino, scroll);
    }
}
