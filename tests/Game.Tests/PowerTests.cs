using UnityEngine;
using Xunit;

public class PowerTests
{
    [Fact]
    public void MagicJumpAimsWithinReachShowsTheDistanceInAnotherUnitAndLaunches()
    {
        Control_Chilpilla_Estado hero = HeroTests.Hero();
        Control_Chilpilla_Salto_Magico salto = hero.GetComponent<Control_Chilpilla_Salto_Magico>();
        hero.estadoSaltoMagico = true; hero.poderActual = 1;
        // Both renderings are accepted: for a distance of 20 the text is "2000 cm" or "0.02 km".
        Control_Desafio_Conversion_Unidades_General.unidadConversion = 2;
        Input.SetAxis("Vertical", 1);
        Engine.Run(3);
        float d = Vector3.Distance(hero.transform.position, salto.objetoSaltoMagicoBase.position);
        // Three seconds of forward input must place the jump marker 19 to 20.2 from the hero.
        Assert.InRange(d, 19, 20.2f);
        float a = Mathf.Round(d);
        Assert.Contains(salto.objTextoDistancia.text, new[] { a * 100 + " cm", a / 1000 + " km" });
        Input.SetAxis("Vertical", 0);
        Input.SetButton("Jump", true);
        Engine.Frame();
        // Launching costs power: the reading afterwards lies between 45 and 46.
        Assert.InRange(hero.GetPoderActual(), 45, 46);
        // Stage 2 is the launched stage, with the body moving forward and up.
        Assert.Equal(2, salto.etapaSaltoMagico);
        Assert.True(hero.rigidbody.velocity.z > 0 && hero.rigidbody.velocity.y > 0);
    }

    [Fact]
    public void AimingMovesTheMarkerDrainsMagicAndDrawsTheCrosshair()
    {
        Control_Chilpilla_Estado hero = HeroTests.Hero();
        Control_Chilpilla_MiraPoder mira = hero.GetComponent<Control_Chilpilla_MiraPoder>();
        hero.estadoMiraPoder = true; hero.poderActual = 2;
        Engine.Frame();
        // The aim marker starts at (0, 1, 5), in front of the hero.
        Assert.Equal(new Vector3(0, 1, 5), mira.objetoMiraPoder.position);
        Input.SetAxis("Horizontal", 1); Input.SetAxis("Vertical", 1);
        Engine.Run(2);
        // Two seconds of vertical input raise the marker to between 3 and 3.2.
        Assert.InRange(mira.objetoMiraPoder.position.y, 3, 3.2f);
        Assert.True(mira.objetoMiraPoder.position.x > 0 && hero.transform.eulerAngles.y > 0);
        Assert.True(hero.GetPoderActual() < 50);
        // The crosshair is drawn at 45% of the screen width, compared to one decimal place.
        Assert.Equal(0.45f * Screen.width, GUI.Drawn.Find(x => x.texture == mira.texturaMirilla).rect.x, 1);
        hero.poderActual = 0;
        Engine.Frame();
        // With no power left the crosshair is not drawn at all.
        Assert.DoesNotContain(GUI.Drawn, x => x.texture == mira.texturaMirilla);
    }

    [Fact]
    public void WallPowerSizesTheRectangleRaisesTheWallAndPushesItOver()
    {
        Control_Chilpilla_Estado hero = HeroTests.Hero();
        Control_Chilpilla_Muralla muro = hero.GetComponent<Control_Chilpilla_Muralla>();
        muro.Tiempo_Espera = 0.5f;
        hero.estadoMuralla = true; hero.poderActual = 4;
        Input.SetAxis("Horizontal", 1);
        Engine.Run(2);
        // Two seconds of horizontal input at a 0.5 wait size the rectangle to an area of 5.
        Assert.Equal(5, muro.ResultadoArea);
        hero.poderActual = 0;
        // Running out of power resets the area to 0.
        Engine.Frame();
        Assert.Equal(0, muro.ResultadoArea);
        hero.poderActual = 4;
        Engine.Run(1);
        // Sides 5 and 2 give perimeter 2 × (5 + 2) = 14 and area 5 × 2 = 10.
        Assert.Equal("Lado a = 5  Lado b = 2", muro.TextoMuro.text);
        Assert.Equal(14, muro.ResultadoPerimetro);
        Assert.Equal(10, muro.ResultadoArea);
        Input.SetButton("Jump", true);
        Engine.Frame();
        GameObject pared = GameObject.Find("Muralla_Fisica(Clone)");
        // The raised wall is as wide as side a, 5.
        Assert.Equal(5, pared.transform.localScale.x);
        Engine.Run(3);
        // After three seconds the wall is no longer kinematic and is falling forward in +z; power
        // and results are cleared.
        Assert.False(pared.rigidbody.isKinematic);
        Assert.True(pared.rigidbody.velocity.z > 0);
        Assert.Equal(0, hero.poderActual);
        Assert.Equal(0, muro.ResultadoPerimetro);
        Assert.Equal(0, muro.ResultadoArea);
    }

    [Fact]
    public void LevitationLiftsTheNearObjectStepsModesStopsAtAWallAndDropsIt()
    {
        Control_Chilpilla_Estado hero = HeroTests.Hero();
        Control_Chilpilla_Levita_Objeto lev = hero.GetComponent<Control_Chilpilla_Levita_Objeto>();
        lev.textoTraslacionVertical = "V"; lev.textoTraslacionHorizontal = "H"; lev.textoRotacion = "R"; lev.textoReflexion = "E";
        GameObject caja = null;
        // Two boxes at z = 20 and z = 2; only the near one, kept in caja, should be lifted.
        foreach (float z in new[] { 20f, 2f })
        {
            caja = Scene.Add<Control_Detecta_Colision>("Caja", 0, 0.5f, z).gameObject;
            caja.tag = "Levita"; caja.AddComponent<BoxCollider>(); caja.AddComponent<Rigidbody>();
        }
        Scene.Add<BoxCollider>("Muro", 0, 1.5f, 4);
        hero.estadoLevitar = true; hero.poderActual = 3;
        Engine.Frame();
        Input.SetButton("Jump", true);
        Engine.Run(1);
        Input.SetButton("Jump", false);
        // The box rises one unit, from y = 0.5 to 1.5, and is frozen and made a trigger while
        // held.
        Assert.Equal(new Vector3(0, 1.5f, 2), caja.transform.position);
        Assert.Equal(RigidbodyConstraints.FreezeAll, caja.rigidbody.constraints);
        Assert.True(caja.collider.isTrigger);
        string modos = lev.textoGui.text;
        for (int i = 0; i < 4; i++) { Input.SetButton("Fire1", true); Engine.Frame(); Input.SetButton("Fire1", false); Engine.Frame(); modos += lev.textoGui.text; }
        // Four presses step V, H, R, E and wrap back to V.
        Assert.Equal("VHREV", modos);
        // One more press selects horizontal translation for the move toward the wall.
        Input.SetButton("Fire1", true); Engine.Frame(); Input.SetButton("Fire1", false);
        Input.SetAxis("Vertical", 1);
        Engine.Run(3);
        Input.SetAxis("Vertical", 0);
        Engine.Run(0.5f);
        // The wall at z = 4 stops the box short of it, between 2.5 and 3.
        Assert.InRange(caja.transform.position.z, 2.5f, 3);
        Input.SetButton("Jump", true);
        Engine.Run(0.1f);
        // Dropping restores gravity and a solid collider.
        Assert.True(caja.rigidbody.useGravity);
        Assert.False(caja.collider.isTrigger);
        // Stepping sideways over the only object keeps one highlight copy; a new search lists only the object.
        Input.SetButton("Jump", false);
        Input.SetAxis("Horizontal", 1); Engine.Run(0.5f); Input.SetAxis("Horizontal", 0);
        Assert.Equal(3, caja.GetComponentsInChildren(typeof(Transform)).Length);
        lev.SetBuscaObjetoLevita(); Engine.Run(0.3f);
        Input.SetAxis("Horizontal", 1); Engine.Frame(); Input.SetAxis("Horizontal", 0);
        Assert.Same(caja, lev.GetObjetoTomado());
        // Destroying the component leaves estadoLevitaObjeto at 5.
        Object.Destroy(lev);
        Engine.Frame();
        Assert.Equal(5, lev.estadoLevitaObjeto);
    }

    [Fact]
    public void RuendeMoveHoldsPoderMurallaForTwelveSeconds()
    {
        Control_Chilpilla_Estado hero = HeroTests.Hero();
        Control_Chilpilla_Ruende ruende = hero.gameObject.AddComponent<Control_Chilpilla_Ruende>();
        Animator anim = hero.GetComponent<Animator>();
        Engine.Frame();
        ruende.EjecutaMovimientoRuende();
        // At 11.9 seconds PoderMuralla is still 1; by 12.1 it is back to 0.
        Engine.Run(11.9f);
        Assert.Equal(1, anim.GetInteger("PoderMuralla"));
        Engine.Run(0.2f);
        Assert.Equal(0, anim.GetInteger("PoderMuralla"));
    }
}
