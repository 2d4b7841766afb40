using UnityEngine;
using Xunit;

public class GuiGeneralTests
{
    public static Gui_General Hud()
    {
        Gui_General hud = Scene.Add<Gui_General>("Gui");
        hud.miPersonaje = Scene.Fill(Scene.Add<Control_Chilpilla_Estado>("Chilpilla")).transform;
        // Power names are indexed by power number; 0 has none.
        hud.textoPoderes = new[] { "", "Salto Magico", "Mira", "Levitar", "Muralla" };
        Scene.Fill(hud);
        hud.MenuEscena.position = new Vector3(0.5f, 0.5f, 0);
        return hud;
    }

    [Fact]
    public void ShowsARequestedDialogUntilItsTimeRunsOut()
    {
        Scene.New();
        Gui_General hud = Hud();
        Engine.Frame();
        // A 2 s dialog is still shown at 1 s and gone by 3 s.
        Gui_General.MostrarDialogo(2, "Hola Chilpilla");
        Engine.Run(1);
        Assert.Equal("Hola Chilpilla", hud.objTextoDialogo.text);
        Assert.True(Gui_General.swDialogo);
        Engine.Run(2);
        Assert.False(Gui_General.swDialogo);
    }
}
