/*
 * Menu button under the mouse: hovering swaps Capa for its highlighted version Capa_Select, and
 * clicking either quits the application or closes the exit panel and restores the normal layer.
 */
using System;
using UnityEngine;

[Serializable]
public	class Control_ClickSalir : MonoBehaviour
{

	public	Activacion Activacion;

	public	bool cambioCapa;
	public	Transform Capa;
	public	Transform Capa_Select;

	public	bool Click_Salir_Si;
	public	bool Click_Salir_No;
	public	Transform CapaSalir;

	public void OnMouseOver () {

		if(cambioCapa)
		{
			Capa.gameObject.SetActive(false);
			Capa_Select.gameObject.SetActive(true);
		}

	}

	public void OnMouseExit () {

		if(cambioCapa)
		{
			Capa.gameObject.SetActive(true);
			Capa_Select.gameObject.SetActive(false);
		}

	}

	public void OnMouseDown () {

		// Both flags can be set; the quit branch runs first.
		if(Click_Salir_Si)Application.Quit();

		if(Click_Salir_No)
		{

			Activacion.showSalir = false;

			CapaSalir.gameObject.SetActive(false);
			Capa.gameObject.SetActive(true);
			Capa_Select.gameObject.SetActive(false);

		}

	}
}
