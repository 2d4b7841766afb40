/*
 * Shows a centered presentation image, then after a countdown switches to a title image, a colored
 * band and a blinking text line. Start hides the menu elements and empties three saved inventory
 * strings. Update counts tiempoPresenta down, and once it drops below zero lays out the menu a
 * single time, guarded by swPresenta. The Jump button either cuts the countdown short or, once it
 * has ended, loads scene 1.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Control_Inicio_Menu_1 : MonoBehaviour
{

	public string txtMenu;

	public Color colorFondo;

	public GUIText textoGUI;

	public GUITexture tituloGUI;

	public GUITexture fondoGUI;

	public GUITexture presentaGUI;

	/// <summary>
	/// Scales the fade speed. At 1, the text takes one second to fade one way and the next second
	/// to fade back.
	/// </summary>
	public float factorVelTexto = 1f;

	/// <summary>
	/// Seconds the presentation image stays up. Update counts it down, and Jump sets it to zero.
	/// </summary>
	public float tiempoPresenta = 5f;

	private float tiempoTexto;

	private float deltaEfecto;

	private float alfa;

	/// <summary>
	/// Becomes true after the menu layout has run, so that layout happens only once.
	/// </summary>
	private bool swPresenta;

	private float screenRatio;

	public virtual void Start()
	{
		textoGUI.gameObject.SetActive(false);
		tituloGUI.gameObject.SetActive(false);
		fondoGUI.gameObject.SetActive(false);
		presentaGUI.gameObject.SetActive(true);
		Rect pixelInset = presentaGUI.pixelInset;
		pixelInset.x = Screen.width / 2;
		pixelInset.y = Screen.height / 2;
		pixelInset.width = 0;
		pixelInset.height = 0;
		presentaGUI.pixelInset = pixelInset;
		swPresenta = false;
		// Clears these saved strings, so each start from this menu begins with empty inventories.
		PlayerPrefs.SetString("inventario_inicial", string.Empty);
		PlayerPrefs.SetString("inventario_habilidad", string.Empty);
		PlayerPrefs.SetString("inventario_inicial_conocimiento", string.Empty);
	}

	public virtual void Update()
	{
		float proporcion = 0;
		float alto = 0;
		float ancho = 0;
		screenRatio = Screen.width / Screen.height;
		tiempoTexto += Time.deltaTime;
		tiempoPresenta -= Time.deltaTime;
		// During the presentation, Jump only zeroes the countdown, so the next frame drops below
		// zero and shows the menu. A later press, after the countdown has ended, loads scene 1.
		if (Input.GetButtonDown("Jump"))
		{
			if (tiempoPresenta <= 0f)
			{
				Application.LoadLevel(1);
			}
			tiempoPresenta = 0;
		}
		else
		{
			// The test is strictly below zero, so a countdown set to exactly zero waits one more
			// frame.
			if (!(tiempoPresenta >= 0f) && !swPresenta)
			{
				swPresenta = true;
				presentaGUI.gameObject.SetActive(false);
				tituloGUI.gameObject.SetActive(true);
				fondoGUI.gameObject.SetActive(true);
				textoGUI.gameObject.SetActive(true);
				proporcion = (float)tituloGUI.texture.width / tituloGUI.texture.height;
				alto = Screen.height * 0.7f;
				ancho = alto * proporcion;
				float centroX = Screen.width / 2;
				float centroY = Screen.height - ancho / 2;
				Rect pixelInset = tituloGUI.pixelInset;
				pixelInset.x = centroX - ancho / 2;
				pixelInset.y = centroY - alto / 2;
				pixelInset.width = ancho - Screen.width;
				pixelInset.height = alto - Screen.height;
				tituloGUI.pixelInset = pixelInset;
				fondoGUI.texture = Gui_General.TexturaColor(colorFondo, colorFondo.a);
				proporcion = fondoGUI.texture.width / fondoGUI.texture.height;
				alto = 50;
				ancho = Screen.width;
				centroX = Screen.width / 2;
				centroY = Screen.height * 0.3f - alto / 2;
				Rect pixelInsetFondo = fondoGUI.pixelInset;
				pixelInsetFondo.x = centroX - ancho / 2;
				pixelInsetFondo.y = centroY - alto / 2;
				pixelInsetFondo.width = ancho - Screen.width;
				pixelInsetFondo.height = alto - Screen.height;
				fondoGUI.pixelInset = pixelInsetFondo;
				textoGUI.text = txtMenu;
				centroX = Screen.width / 2;
				centroY = Screen.height * 0.3f - 25;
				Vector2 pixelOffset = textoGUI.pixelOffset;
				pixelOffset.x = centroX - Screen.width / 2;
				pixelOffset.y = centroY - Screen.height / 2;
				textoGUI.pixelOffset = pixelOffset;
				Debug.Log(Screen.width + " *** " + Screen.height);
			}
			// Fades down in even whole units and up in odd ones. With a factor of 1, at 2.25 the
			// floor is 2, giving 0.75. At 3.25 the floor is 3, giving 0.25.
			if (Mathf.Floor(tiempoTexto * factorVelTexto) % 2 == 1)
			{
				alfa = tiempoTexto * factorVelTexto - Mathf.Floor(tiempoTexto * factorVelTexto);
			}
			else
			{
				alfa = 1f - (tiempoTexto * factorVelTexto - Mathf.Floor(tiempoTexto * factorVelTexto));
			}
			Color color = textoGUI.font.material.color;
			color.a = alfa;
			textoGUI.font.material.color = color;
			// Only checked in frames where Jump was not pressed.
			if (Input.GetKey(KeyCode.Escape))
			{
				Application.Quit();
			}
		}
	}

	public virtual void Main()
	{
	}
}
