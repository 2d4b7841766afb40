using UnityEngine;
using Xunit;

public class SceneManagerTests
{
    [Fact]
    public void ShowsItsFirstDialogOnceItsStartTimeHasPassed()
    {
        Scene.New();
        Gui_General hud = GuiGeneralTests.Hud();
        Administrador_Escena admin = Scene.Add<Administrador_Escena>("Administrador");
        admin.miPersonaje = hud.miPersonaje;
        admin.listaDialogos = new[] { new ClaseDialogo { tiempoInicio = 1, tiempoDuracion = 3, textoDialogo = "Bienvenido" } };
        Engine.Run(0.5f);
        Assert.False(Gui_General.swDialogo);
        Engine.Run(1.5f);
        Assert.True(Gui_General.swDialogo);
        Assert.Equal("Bienvenido", hud.objTextoDialogo.text);
        Assert.Equal(1, admin.listaDialogos[0].hecho);
    }
}
