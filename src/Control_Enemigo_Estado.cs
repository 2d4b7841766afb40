/*
 * Tracks an enemy's health and picks a health-bar texture from guiVida to match it. OnGUI draws
 * that texture above the enemy when the camera is close and facing it. AplicaDagno subtracts
 * valorDagno scaled by a factor and refreshes the texture. Once health reaches zero with
 * desapareceMuerto set, Update waits tiempoDesaparece seconds with physics frozen and the collider
 * off, then fades every material in the hierarchy and sinks the body. Nothing updates while
 * Gui_General.ActivaMenuEscena is set.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Control_Enemigo_Estado : MonoBehaviour
{
	public int vidaTotal = 100;
	public int valorDagno = 25;
	public bool desapareceMuerto;
	public float tiempoDesaparece = 4f;
	public float factorDesaparicion = 0.3f;
	public int vidaActual;
	public Texture2D[] guiVida;
	public Camera camara;
	public float alturaGUI = 2f;
	public float escalaGUI = 0.5f;
	public float DistanciaActivacion = 12f;
	public bool swActivacionVida = true;
	private float tiempoActualDesaparece;
	private float alfaColor = 1f;
	private float variacionAlturaMuerte;
	private bool muestraGUI;
	private float alfaGUI = 1f;
	private Texture2D guiActual;
	
	public virtual void Start()
	{
		vidaActual = vidaTotal;
		tiempoActualDesaparece = tiempoDesaparece;
		AsignaGUIActual();
	}
	
	public virtual void AsignaGUIActual()
	{
		if(guiVida.Length > 0){
			// The health ratio is mapped to an index. For example, with 5 textures, 60/100 gives
			// 0.6×4 = 2.4, which rounds to 2.
			float porcentaje = (float)(vidaActual) / (float)(vidaTotal);
			porcentaje = Mathf.Round(porcentaje * (guiVida.Length - 1));
			// Negative health is clamped to the first texture. Because the test is written as !(x
			// >= 0), it also catches NaN, which arises from 0/0 when vidaTotal is 0.
			if(!(porcentaje >= 0))
				porcentaje = 0;
			if(porcentaje >= guiVida.Length)
				porcentaje = guiVida.Length - 1;
			guiActual = guiVida[(int)porcentaje];
			muestraGUI = true;
		} else {
			guiActual = null;
		}
	}
	
	public virtual int GetVidaActual()
	{
		return vidaActual;
	}
	
	public virtual void SetVidaActual(int valor)
	{
		vidaActual = valor;
	}
	
	public virtual void AplicaDagno(float factor)
	{
		// The scaled damage is floored, so 25×0.5 removes 12 and 25×1.5 removes 37. Health has no
		// lower bound.
		vidaActual -= Mathf.FloorToInt(valorDagno * factor);
		AsignaGUIActual();
	}
	
	public virtual void Update()
	{
		if(Gui_General.ActivaMenuEscena == true)
			return;
		// Both conditions must be met before this stops. With factorDesaparicion 0.3, alpha
		// reaches 0 after about 3.3 s of fading, but variacionAlturaMuerte needs about 16.7 s to
		// reach 5. The body therefore sinks for about 13.3 s, roughly 4 units.
		if(vidaActual <= 0 && desapareceMuerto && (alfaColor > 0 || variacionAlturaMuerte < 5))		
			EnemigoDesaparecer();
	}
	
	public virtual void EnemigoDesaparecer()
	{
		if(tiempoActualDesaparece > 0){
			tiempoActualDesaparece -= Time.deltaTime;
			if(rigidbody)
				rigidbody.isKinematic = true;
			if(collider)
				collider.enabled = false;
		}else{
			muestraGUI = false;
			if(collider)
				collider.enabled = false;
			alfaColor -= Time.deltaTime * factorDesaparicion;
			CambiaAlfaColorObjeto(transform, alfaColor);
			variacionAlturaMuerte += Time.deltaTime * factorDesaparicion;
			if(alfaColor <= 0)
				transform.position = transform.position - transform.up * Time.deltaTime * factorDesaparicion;	
		}
	}
	
	public virtual void CambiaAlfaColorObjeto(Transform transf, float alfa)
	{
		CambiaAlfaColorRenderer(transf.renderer,alfa);
		// Recurses through every child, so all renderers in the hierarchy fade together.
		foreach(Transform hijo in transf){
			CambiaAlfaColorObjeto(hijo,alfa);
		}
	}
	public virtual void CambiaAlfaColorRenderer(Renderer rend, float alfa)
	{
		if(rend){
			// Reading materials gives this renderer its own material instances, so objects sharing
			// the material do not fade with it.
			foreach(Material material in rend.materials){
				Color color = material.color;
				color.a = alfa;
				material.color = color;
			}
		}
	}

	public virtual void OnGUI()
	{
		// The bar is drawn only when the camera is within DistanciaActivacion, the scene is
		// playable, and a texture has been chosen.
		if(camara != null && swActivacionVida && !(Vector3.Distance(camara.transform.position,transform.position) > DistanciaActivacion)
			 && Administrador_Escena.EsJugable() && muestraGUI && guiActual != null && camara != null){
			Vector2 posPantalla = (Vector2)camara.WorldToScreenPoint(transform.position + transform.up * alturaGUI);
			// Checks that the enemy is in front of the camera, because a point behind it would
			// still project to a mirrored screen position.
			if(Vector3.Distance(camara.transform.position + camara.transform.forward, transform.position) <= Vector3.Distance(camara.transform.position, transform.position)){
      			posPantalla.y = Screen.height - posPantalla.y;  
				// The bar is centred horizontally with its bottom at the projected point. For
				// example, a 128×32 texture at escalaGUI 0.5 is drawn 64×16, starting 32 px left
				// and 16 px up.
				GUI.DrawTexture(new Rect((posPantalla.x - (guiActual.width * escalaGUI) / 2),(posPantalla.y - (guiActual.height * escalaGUI)),(guiActual.width * escalaGUI),(guiActual.height * escalaGUI)),guiActual,ScaleMode.ScaleToFit, true);
			}
		}
	}
}
