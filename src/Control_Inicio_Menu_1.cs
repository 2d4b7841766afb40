using System;
using Boo.Lang.Runtime;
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

	public float factorVelTexto = 1f;

	public float tiempoPresenta = 5f;

	private float tiempoTexto;

	private float deltaEfecto;

	private float alfa;

	private bool swPresenta;

	private float screenRatio;

	public virtual void Start()
	{
		textoGUI.gameObject.SetActive(false);
		tituloGUI.gameObject.SetActive(false);
		fondoGUI.gameObject.SetActive(false);
		presentaGUI.gameObject.SetActive(true);
		float x = Screen.width / 2;
		Rect pixelInset = presentaGUI.pixelInset;
		float x2 = pixelInset.x = x;
		Rect rect = presentaGUI.pixelInset = pixelInset;
		float y = Screen.height / 2;
		Rect pixelInset2 = presentaGUI.pixelInset;
		float y2 = pixelInset2.y = y;
		Rect rect2 = presentaGUI.pixelInset = pixelInset2;
		float num = 0;
		Rect pixelInset3 = presentaGUI.pixelInset;
		float width = pixelInset3.width = num;
		Rect rect3 = presentaGUI.pixelInset = pixelInset3;
		float num2 = 0;
		Rect pixelInset4 = presentaGUI.pixelInset;
		float height = pixelInset4.height = num2;
		Rect rect4 = presentaGUI.pixelInset = pixelInset4;
		swPresenta = false;
		// Clearing these keys means every game started from this screen begins with empty starting
		// inventories.
		PlayerPrefs.SetString("inventario_inicial", string.Empty);
		PlayerPrefs.SetString("inventario_habilidad", string.Empty);
		PlayerPrefs.SetString("inventario_inicial_conocimiento", string.Empty);
	}

	public virtual void Update()
	{
		float num = 0;
		float num2 = 0;
		float num3 = 0;
		float y = 0;
		float y2 = 0;
		// Screen.width / Screen.height is integer division, so a 16:9 screen of 1920 by 1080 gives
		// 1, not 1.78.
		screenRatio = Screen.width / Screen.height;
		tiempoTexto += Time.deltaTime;
		tiempoPresenta -= Time.deltaTime;
		if (Input.GetButtonDown("Jump"))
		{
			// A jump press during the splash only zeroes the timer; the level loads only once the
			// timer has already run out.
			if (tiempoPresenta <= 0f)
			{
				Application.LoadLevel(1);
			}
			float num4 = 0;
			// Zeroing here keeps the splash-to-title switch below from running this frame, because
			// it needs the timer below zero.
			tiempoPresenta = num4;
		}
		else
		{
			// swPresenta makes this layout block run once, on the first frame after the timer
			// drops below zero.
			if (!(tiempoPresenta >= 0f) && !swPresenta)
			{
				swPresenta = true;
				presentaGUI.gameObject.SetActive(false);
				tituloGUI.gameObject.SetActive(true);
				fondoGUI.gameObject.SetActive(true);
				textoGUI.gameObject.SetActive(true);
				// Cast to float so the title's width-to-height ratio keeps its fraction, e.g. 512
				// by 256 gives 2.
				num = (float)tituloGUI.texture.width / tituloGUI.texture.height;
				num2 = (float)Screen.height * 0.7f;
				num3 = num2 * num;
				float num5 = Screen.width / 2;
				float num6 = (float)Screen.height - num3 / 2;
				float num7 = num5 - num3 / 2;
				Rect pixelInset = tituloGUI.pixelInset;
				float x = pixelInset.x = num7;
				tituloGUI.pixelInset = pixelInset;
				float y3 = num6 - num2 / 2;
				Rect pixelInset2 = tituloGUI.pixelInset;
				float y4 = pixelInset2.y = y3;
				tituloGUI.pixelInset = pixelInset2;
				// The inset width is the drawn width minus the screen width, e.g. 1000 wide on a
				// 1280 screen gives -280.
				float width = num3 - (float)Screen.width;
				Rect pixelInset3 = tituloGUI.pixelInset;
				float width2 = pixelInset3.width = width;
				tituloGUI.pixelInset = pixelInset3;
				float height = num2 - (float)Screen.height;
				Rect pixelInset4 = tituloGUI.pixelInset;
				float height2 = pixelInset4.height = height;
				tituloGUI.pixelInset = pixelInset4;
				fondoGUI.texture = Gui_General.TexturaColor(colorFondo, colorFondo.a);
				// Integer division here drops the fraction; the value is overwritten before use.
				num = fondoGUI.texture.width / fondoGUI.texture.height;
				num2 = 50;
				num3 = (float)Screen.width;
				num5 = Screen.width / 2;
				// The bar is 50 pixels high and centred at 30% of the screen height.
				num6 = (float)Screen.height * 0.3f - num2 / 2;
				float num8 = num5 - num3 / 2;
				Rect pixelInset5 = fondoGUI.pixelInset;
				float x2 = pixelInset5.x = num8;
				fondoGUI.pixelInset = pixelInset5;
				float y5 = num6 - num2 / 2;
				Rect pixelInset6 = fondoGUI.pixelInset;
				float y6 = pixelInset6.y = y5;
				fondoGUI.pixelInset = pixelInset6;
				float width3 = num3 - (float)Screen.width;
				Rect pixelInset7 = fondoGUI.pixelInset;
				float width4 = pixelInset7.width = width3;
				fondoGUI.pixelInset = pixelInset7;
				float height3 = num2 - (float)Screen.height;
				Rect pixelInset8 = fondoGUI.pixelInset;
				float height4 = pixelInset8.height = height3;
				fondoGUI.pixelInset = pixelInset8;
				textoGUI.text = txtMenu;
				num5 = Screen.width / 2;
				num6 = (float)Screen.height * 0.3f - 25;
				float x3 = num5 - Screen.width / 2;
				Vector2 pixelOffset = textoGUI.pixelOffset;
				float x4 = pixelOffset.x = x3;
				textoGUI.pixelOffset = pixelOffset;
				float y7 = num6 - Screen.height / 2;
				Vector2 pixelOffset2 = textoGUI.pixelOffset;
				float y8 = pixelOffset2.y = y7;
				textoGUI.pixelOffset = pixelOffset2;
				Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition((object)Screen.width, " *** "), (object)Screen.height));
			}
			// Odd whole periods fade the prompt in and even ones fade it out, e.g. 1.25 gives
			// alpha 0.25 and 2.25 gives 0.75.
			if (Mathf.Floor(tiempoTexto * factorVelTexto) % 2 == 1)
			{
				alfa = tiempoTexto * factorVelTexto - Mathf.Floor(tiempoTexto * factorVelTexto);
			}
			else
			{
				alfa = 1f - (tiempoTexto * factorVelTexto - Mathf.Floor(tiempoTexto * factorVelTexto));
			}
			float a = alfa;
			// Alpha is set on the font's material, so anything sharing that material blinks too.
			Color color = textoGUI.font.material.color;
			float a2 = color.a = a;
			textoGUI.font.material.color = color;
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
