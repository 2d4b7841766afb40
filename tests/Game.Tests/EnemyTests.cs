using UnityEngine;
using Xunit;

public class EnemyTests
{
    // A component on an object of its own, or on the given one.
    public static T On<T>(Component g) where T : Component { return g.gameObject.AddComponent<T>(); }

    // One shot of the hero's magic that strikes the object for a frame.
    public static void Shoot(Component target)
    {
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
        e.AplicaDagno(2);
        Engine.Frame();
        Assert.Contains(GUI.Drawn, d => d.texture == e.guiVida[2]);
        e.AplicaDagno(2);
        Engine.Run(0.5f);
        Assert.True(e.rigidbody.isKinematic && !e.collider.enabled);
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
        an.Play("CapaBase.enemigo_Caminar", 0);
        an.SetFloat("Velocidad", 1);
        Engine.Run(1);
        Assert.True(an.GetBool("Caminar") && en.transform.position.z > 0.3f);
        an.SetFloat("Velocidad", 0);
        en.rigidbody.velocity = Vector3.zero;
        hero.position = en.transform.position + en.transform.forward * 0.5f;
        an.Play("CapaBase.enemigo_Descanso", 0);
        Engine.Run(0.5f);
        Assert.True(an.GetBool("Ataque"));
        Assert.Equal("Damage", en.tag);
        an.Play("CapaBase.enemigo_Ataque", 0);
        Engine.Run(1);
        Assert.Equal("Enemigo", en.tag);
        for (int i = 0; i < 4; i++) EnemyTests.Shoot(en);
        Assert.True(an.GetBool("Muerto"));
        an.Play("CapaBase.enemigo_Muerte", 0);
        an.SetBool("Ataque", false);
        Engine.Run(2);
        Assert.False(an.GetBool("Ataque"));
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
        Assert.Equal(ar.arra[1].position, ar.nav.destination);
        hero.position = ar.transform.position + new Vector3(0, 0, -3);
        Engine.Run(1);
        Vector3 p = ar.transform.position;
        int lunges = 0;
        for (int i = 0; i < 100; i++) { Engine.Frame(); if (ar.tag == "Damage") lunges++; }
        Assert.True(lunges > 0 && Vector3.Distance(p, ar.transform.position) < 0.01f);
        hero.position += new Vector3(0, 0, -3);
        Engine.Run(1);
        Assert.True(Vector3.Distance(hero.position, ar.transform.position) < 3);
        hero.position = new Vector3(20, 0, 20);
        float home = Vector3.Distance(ar.arra[0].position, ar.transform.position);
        Engine.Run(0.5f);
        Assert.True(Vector3.Distance(ar.arra[0].position, ar.transform.position) < home - 1);
        EnemyTests.Shoot(ar);
        Assert.True(ar._animArana.GetBool("Dano") && ar.GetComponent<Control_Enemigo_Estado>().vidaActual == 75);
    }
}
