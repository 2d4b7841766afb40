/*
 * Changes the weather once, when an object tagged Player enters the trigger: it picks a rain level
 * from tipoLluvia, then fades the light colour, light intensity and ambient light toward the
 * target values each frame.
 */
using System;
using UnityEngine;

[Serializable]
public	class Control_Clima_Por_Trigger : MonoBehaviour
{

	public	bool done;

	public	Light luzObjeto;
	public	Color luzColor;
	public	float luzIntensidad;
	public	Color ambienteColor;

	public	TipoLluvia tipoLluvia;

	private	bool cambio;

	public void Start () {

	}

	public void Update () {

		// Each frame closes a fraction deltaTime*0.1 of the remaining gap, so at 60 frames per
		// second about 0.17 percent is covered per frame.
		if(luzIntensidad != luzObjeto.intensity && cambio)
		{

			luzObjeto.color = Color.Lerp(luzObjeto.color, luzColor, Time.deltaTime*0.1f);
			luzObjeto.intensity = Mathf.Lerp(luzObjeto.intensity, luzIntensidad, Time.deltaTime*0.1f);
			RenderSettings.ambientLight = Color.Lerp(RenderSettings.ambientLight, ambienteColor, Time.deltaTime*0.1f);

		}
		else if(luzIntensidad == luzObjeto.intensity && cambio)
		{
			// Once the intensity equals the target exactly, the object deactivates itself and
			// Update stops running.
			cambio = false;
			gameObject.SetActive(false);
		}

	}


	public void OnTriggerEnter (Collider col) {

		if(!done)
		{
			if (col.gameObject.tag == "Player") 
			{
				done = true;
				CambiarClima();
			}

		}

	}

	public void CambiarClima () {
		
		cambio = true;

		if(tipoLluvia == TipoLluvia.SinLluvia) Control_Lluvia_Intensidad.SinLluvia();

		if(tipoLluvia == TipoLluvia.Suave) Control_Lluvia_Intensidad.LluviaSuave();

		if(tipoLluvia == TipoLluvia.Modelada) Control_Lluvia_Intensidad.LluviaModerada();

		if(tipoLluvia == TipoLluvia.Fuerte) Control_Lluvia_Intensidad.LluviaFuerte();

		if(tipoLluvia == TipoLluvia.Intensa) Control_Lluvia_Intensidad.LluviaIntensa();

	}
}
