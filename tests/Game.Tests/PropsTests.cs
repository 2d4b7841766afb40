using UnityEngine;
using Xunit;

public class PropsTests
{
    [Fact]
    public void AThrownLogOnTheFloorWaitsFadesSinksAndGoes()
    {
        Scene.New();
        Transform piso = Scene.Add<BoxCollider>("Piso").transform;
        // A 10 by 10 floor under the log at y = 1.
        piso.localScale = new Vector3(10, 1, 10);
        Control_Desaparece_ConTiempo log = Scene.Add<Control_Desaparece_ConTiempo>("Tronco", 0, 1, 0);
        log.gameObject.AddComponent<BoxCollider>();
        log.gameObject.AddComponent<Rigidbody>();
        Material m = log.gameObject.AddComponent<MeshRenderer>().material;
        log.piso = piso;
        log.factorDesaparicion = 0.5f;
        log.swDesaparecer = true;
        // For 14 seconds on the floor the log stays fully opaque.
        Engine.Run(14);
        Assert.True(log && m.color.a == 1);
        Engine.Run(2);
        // Two seconds later alpha is about half while the log has not yet moved down.
        Assert.InRange(m.color.a, 0.4f, 0.6f);
        Assert.Equal(1, log.transform.position.y);
        Engine.Run(2);
        Assert.True(log);
        // After two more seconds it has sunk to about y = 0.5, and it is gone by 19.5 seconds.
        Assert.InRange(log.transform.position.y, 0.4f, 0.6f);
        Engine.Run(1.5f);
        Assert.False(log);
    }

    [Fact]
    public void TheRotaterSpinsOnItsOwnOrByTheAxesInManualMode()
    {
        Scene.New();
        rotater auto = Scene.Add<rotater>("Moneda");
        // Ninety a second for one second: the auto rotater's forward ends on +x.
        auto.xSpeed = 90; auto.ySpeed = 0; auto.zSpeed = 0;
        rotater manual = Scene.Add<rotater>("Modelo");
        manual.manual = true; manual.xSpeed = 90;
        Engine.Run(1);
        Assert.InRange(Vector3.Distance(auto.transform.forward, Vector3.right), 0, 0.05f);
        // In manual mode nothing turns without axis input.
        Assert.Equal(0, Quaternion.Angle(manual.transform.rotation, Quaternion.identity));
        Input.SetAxis("Horizontal", -1);
        Engine.Run(1);
        // One second of Horizontal at -1 turns the manual rotater's forward to -x.
        Assert.InRange(Vector3.Distance(manual.transform.forward, Vector3.left), 0, 0.05f);
    }

    [Fact]
    public void TheTrailPointCirclesTheThreeSpheres()
    {
        Scene.New();
        Control_Magia_Triangulo t = Scene.Fill(Scene.Add<Control_Magia_Triangulo>("Triangulo"));
        t.esfera2.position = new Vector3(2, 0, 0);
        t.esfera3.position = new Vector3(0, 2, 0);
        t.retardoMagiaFinal = 1;
        Engine.Run(0.5f);
        // With esfera1 at the origin, the checked points are edge midpoints: (1, 1, 0) between
        // spheres 2 and 3, (0, 1, 0) between 3 and 1, (1, 0, 0) between 1 and 2, one edge a
        // second.
        Assert.InRange(Vector3.Distance(t.linea.position, new Vector3(1, 1, 0)), 0, 0.1f);
        Engine.Run(1);
        Assert.InRange(Vector3.Distance(t.linea.position, new Vector3(0, 1, 0)), 0, 0.1f);
        Engine.Run(1);
        Assert.InRange(Vector3.Distance(t.linea.position, new Vector3(1, 0, 0)), 0, 0.15f);
        t.swFinal = true;
        Engine.Run(0.9f);
        // With retardoMagiaFinal at 1 the final effect is off at 0.9 seconds and playing by 1.1.
        Assert.False(t.magiaFinal.isPlaying);
        Engine.Run(0.2f);
        Assert.True(t.magiaFinal.isPlaying);
    }

    [Fact]
    public void DoorsSwingOpenOverTimeAndBackClosed()
    {
        Scene.New();
        // dynamic lets both door classes run through one loop by member name alone.
        foreach (dynamic door in new MonoBehaviour[] { Scene.Add<Control_Puerta>("Puerta"), Scene.Add<Control_Puerta_Final>("PuertaFinal") })
        {
            Scene.Fill(door);
            door.swEstadoPuerta = true;
            door.AbrirPuerta();
            Engine.Run(2.5f);
            Transform left = door.objetoPuertaIzquierda, right = door.objetoPuertaDerecha;
            // 335 degrees is -25 after 2.5 seconds, about 10 a second, toward the full 50-degree
            // swing checked next.
            Assert.InRange(left.eulerAngles.y, 334, 336);
            Engine.Run(2.6f);
            // swEstadoPuerta is false once open and true again once closed.
            Assert.False(door.swEstadoPuerta);
            Assert.InRange(left.eulerAngles.y, 309, 311);
            Assert.InRange(right.eulerAngles.y, 49, 51);
            door.CerrarPuerta();
            Engine.Run(5.1f);
            Assert.True(door.swEstadoPuerta);
            Assert.InRange(Quaternion.Angle(left.rotation, Quaternion.identity), 0, 1);
        }
    }

    [Fact]
    public void ACollapseFreesTheNamedSectorAndFlagsItsEnd()
    {
        Scene.New();
        Control_Derrumbe d = Scene.Add<Control_Derrumbe>("Derrumbe");
        d.puntoDestruccion = Scene.Add<Transform>("Punto", 0, 0, 0);
        Rigidbody a = Scene.Add<Rigidbody>("Roca", 1, 0, 0), b = Scene.Add<Rigidbody>("Otra", -1, 0, 0);
        Transform muro = Scene.Add<Transform>("Muro");
        // The rock is a child of the listed wall, so naming the parent frees the child.
        a.transform.parent = muro;
        a.isKinematic = b.isKinematic = true;
        d.Sectores = new[] { new Derrumbe { Nombre = "Norte", ElementosDerrumbar = new[] { muro } },
                             new Derrumbe { Nombre = "Sur", ElementosDerrumbar = new[] { b.transform } } };
        d.nombreSector = "Norte";
        d.tiempo = 1;
        d.accion = d.timeOn = true;
        Engine.Run(0.5f);
        Assert.False(d.accion || a.isKinematic);
        // The rock, at x = 1 from a point at the origin, flies outward and up.
        Assert.True(a.velocity.x > 0 && a.velocity.y > 0 && a.transform.position.x > 1);
        // The Sur sector is not named, so its rock stays kinematic and still.
        Assert.True(b.isKinematic && b.velocity == Vector3.zero);
        Assert.False(d.destruccionEnd);
        Engine.Run(0.6f);
        // With tiempo at 1, the end flag is false at 0.5 seconds and set by 1.1, when timeOn is
        // cleared.
        Assert.True(d.destruccionEnd && !d.timeOn);
    }

    [Fact]
    public void BurstingParticlesSpawnTheExplosionAndTheOthersStay()
    {
        Scene.New();
        findcollideparticles f = Scene.Add<findcollideparticles>("Chispas");
        ParticleEmitter e = f.gameObject.AddComponent<ParticleEmitter>();
        f.explosionObject = Scene.Add<Transform>("Explosion");
        // Registering under "Explosion" lets the burst load the prefab by that name.
        Resources.Register("Explosion", f.explosionObject.gameObject);
        // Only the 20-energy particle should burst: it is removed and the explosion spawns at its
        // position.
        e.particles = new[] { new Particle { energy = 20, position = new Vector3(1, 2, 3) }, new Particle { energy = 5 } };
        Engine.Frame();
        Assert.Equal(5, e.particles[0].energy);
        Assert.Single(e.particles);
        Assert.True(GameObject.Find("Explosion(Clone)").transform.position == new Vector3(1, 2, 3));
    }

    [Fact]
    public void TheBodyIsPushedForwardByTheAnimatorsSpeed()
    {
        Scene.New();
        Control_Velocidad_Animator v = Scene.Add<Control_Velocidad_Animator>("Serpiente");
        v.strVelocidad = "Velocidad";
        // Yawed 90 degrees, the body's forward is +x.
        v.transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
        Rigidbody r = v.gameObject.AddComponent<Rigidbody>();
        v.gameObject.AddComponent<Animator>().SetFloat("Velocidad", 0.5f);
        Engine.Run(1);
        // A Velocidad of 0.5 gives a velocity of 1 along forward.
        Assert.InRange(Vector3.Distance(r.velocity, new Vector3(1, 0, 0)), 0, 0.01f);
        Assert.True(v.transform.position.x > 0.4f);
    }

    [Fact]
    public void TheAnimatorIsHeldInItsStateUntilTheDelayThenGoesOnFaster()
    {
        Scene.New();
        Control_Velocidad_Retardo_Animator c = Scene.Add<Control_Velocidad_Retardo_Animator>("Puente");
        Animator a = c.gameObject.AddComponent<Animator>();
        a.Play("Base Layer.Quieto", 0);
        c.nombreEstado = "Base Layer.Caer"; c.aplicaRetardoInicio = 1; c.changeSpeed = true; c.speed = 2;
        // In a state other than nombreEstado the animator keeps running.
        Engine.Run(1.5f); // the state comes later than the delay, which counts from it
        Assert.True(a.enabled);
        a.Play("Base Layer.Caer", 0);
        Engine.Run(0.5f);
        // Half a second into Caer, inside the one-second delay, the animator is paused at speed 1.
        Assert.False(a.enabled);
        Assert.Equal(1, a.speed);
        Engine.Run(0.6f);
        Assert.True(a.enabled);
        // Past the delay it resumes at the changed speed 2.
        Assert.Equal(2, a.speed);
    }

    [Fact]
    public void TheLifeLeafShowsAboveTheEnemyWhenItDies()
    {
        Scene.New();
        Control_Enemigo_Estado e = Scene.Add<Control_Enemigo_Estado>("Pirata", 3, 0, 4);
        Control_Hoja_Vida_Por_Enemigo_Muerto h = e.gameObject.AddComponent<Control_Hoja_Vida_Por_Enemigo_Muerto>();
        h.hojaVida = Scene.Add<Transform>("HojaVida");
        h.hojaVida.gameObject.SetActive(false);
        h.elevacion = 1.5f;
        Engine.Run(0.5f);
        e.AplicaDagno(2);
        Engine.Frame();
        // The first hit of 2 leaves the leaf hidden.
        Assert.False(h.hojaVida.gameObject.activeInHierarchy);
        e.AplicaDagno(2);
        Engine.Frame();
        Assert.True(h.hojaVida.gameObject.activeInHierarchy);
        // The second hit shows it at the enemy's (3, 0, 4) raised by elevacion 1.5.
        Assert.True(h.hojaVida.position == new Vector3(3, 1.5f, 4));
    }
}
