/// <summary>
/// Control_Loading
/// Clase usada por el editor de Sionario
/// para carga una nueva escena proveniente de 
/// otra haciendo uso de Application.LoadLevelAsync
/// </summary>


using UnityEngine;
using System.Collections;

/// <summary>
/// Control_Loading.
/// </summary>
[System.Serializable]
public class Control_Loading : MonoBehaviour {
	
	public TextMesh textoPorcentaje;
	public TextMesh textoCargando;
	public Texture2D imagenBaseLogo;
	public Texture2D imagenBaseCargando;
	float progreso;
	int levelActual;
	AsyncOperation loadOP;
	
	public Control_Loading()
	{
				
	}
	// Use this for initialization
	public virtual void Start ()
	{
	levelActual=Application.loadedLevel;
	// After the last scene in the build, it wraps around to scene 0.
	if(levelActual+1<Application.levelCount)
		{
			loadOP=Application.LoadLevelAsync(levelActual+1);
			// Activation is held back so the bar can show progress. Unity keeps progress at 0.9
			// until activation is allowed.
			loadOP.allowSceneActivation=false;
		}
		else
		{
			loadOP=Application.LoadLevelAsync(0);
			loadOP.allowSceneActivation=false;
		}
		StartCoroutine(rutinaLoading());
		// Alpha is changed on the font's shared material, so every text using that font is
		// affected.
		Color auxColorPorcentaje=textoPorcentaje.font.material.color;
		auxColorPorcentaje.a=1;
		textoPorcentaje.font.material.color=auxColorPorcentaje;
		Color AuxColorLoading=textoCargando.font.material.color;
		AuxColorLoading.a=1;
		textoCargando.font.material.color=AuxColorLoading;
		
	}
	//muestra el logo y la barra de carga
	public virtual void OnGUI()
	{
		Rect barraPosicion=new Rect();
		barraPosicion.height=imagenBaseLogo.height;
		barraPosicion.width=imagenBaseLogo.width;
		barraPosicion.x=Mathf.Floor(Screen.width/2) - Mathf.Floor(barraPosicion.width/2);
		// The logo is shifted a quarter of its height below the screen center.
		barraPosicion.y=Mathf.Floor(Screen.height/2) - Mathf.Floor(barraPosicion.height/2)+imagenBaseLogo.height/4; //porque no quiero que la barra salga en medio
		GUI.DrawTexture(barraPosicion,imagenBaseLogo,ScaleMode.ScaleAndCrop,true,0); //y dibuja el logo
		barraPosicion.height=imagenBaseCargando.height; //barra de carga
		barraPosicion.width=imagenBaseCargando.width;
		barraPosicion.x=Mathf.Floor(Screen.width/2) - Mathf.Floor(barraPosicion.width/2);
		// The bar grows symmetrically with progress. For example, a texture 64 high at progress
		// 0.5 gives aux 16, so the bar is 32 pixels tall.
		float aux=Mathf.Floor(barraPosicion.height*loadOP.progress/2);
		barraPosicion.y=Mathf.Floor(Screen.height/2) - aux;
		barraPosicion.yMin=Mathf.Floor(Screen.height/2) - aux+imagenBaseLogo.height/4;
		barraPosicion.yMax=Mathf.Floor(Screen.height/2)+ aux+imagenBaseLogo.height/4;
		GUI.DrawTexture(barraPosicion,imagenBaseCargando,ScaleMode.ScaleAndCrop,true,0);
		
	}
	//actualiza porcentaje de carga
	public virtual IEnumerator rutinaLoading()
	{
		while(!loadOP.isDone)
		{
			textoPorcentaje.text=Mathf.Round(loadOP.progress*100)+" %";
		// Once loading reaches 0.9, activation is allowed; otherwise isDone never becomes true.
		if(loadOP.progress>=0.9f)
			  loadOP.allowSceneActivation=true;
			
			yield return null;//durante un frame retrasa el buvle
		}
		cargaEscenaSiguiente(); 
	}
	//cambia a la escenas siguientes
	public virtual void cargaEscenaSiguiente()
	{	
		// The text is forced to 100 because the loop exits before showing the final value.
		textoPorcentaje.text="100 %";
		if(levelActual+1<Application.levelCount)
			{
				Application.LoadLevel(levelActual+1);
				return;//no continua por el bucle, abandona el método
			}
			Application.LoadLevel(0);
		return;		
		
	}
	public virtual void Update ()
	{
	}
}
