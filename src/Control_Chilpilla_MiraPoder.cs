/**********************************************************************
* Control del poder de mira, el cual mostrara una mirilla en pantalla.
*************************************************************/

using UnityEngine;

/// <summary>
/// Runs the aiming power while poderActual is 2. It charges poderOcupado every tiempoAfectaPoder
/// seconds and keeps a target point about 5 units ahead that the axes move. The character turns
/// toward the target, and OnGUI draws a crosshair.
/// </summary>
[RequireComponent(typeof(Control_Chilpilla_Estado))]
[RequireComponent(typeof(Control_Chilpilla_Movimiento))]
public class Control_Chilpilla_MiraPoder : MonoBehaviour
{
	/*Variables 1.*/
	public Transform miPersonaje;
	float v;float h;
	public Transform objetoMiraPoder;
	public Texture2D texturaMirilla;
	public float factorMirilla = 5;

	public bool permiteControl = true;
	public Transform miCamara;

	public float tiempoAfectaPoder = .5f;
	public int poderOcupado = 1;

	/*Variables 2 .*/
	int estadoMiraPoder; //0 no activo, 1 activo.
	Control_Chilpilla_Movimiento controlPersonaje;
	Control_Chilpilla_Estado estadoChilpilla;

	float auxTiempoPoder;
	
	// Use this for initialization
	void Start()
	{
		estadoMiraPoder = 0;
		controlPersonaje = miPersonaje.GetComponent("Control_Chilpilla_Movimiento") as Control_Chilpilla_Movimiento;	
		estadoChilpilla = miPersonaje.GetComponent("Control_Chilpilla_Estado") as Control_Chilpilla_Estado;
	}

	// Update is called once per frame
	void Update()
	{
		PoderMiraPoder();
	}

	void OnGUI()
	{
		if (estadoChilpilla.estadoMiraPoder == false)
			return;

		if (estadoMiraPoder == 1 && texturaMirilla)
		{
			// The crosshair starts at 45% of the screen and is 10% in size, so it is centred; at
			// 1920 wide it spans 864 to 1056 pixels.
			GUI.DrawTexture(new Rect(Screen.width* 0.9f * 0.5f, Screen.height * 0.9f * 0.5f, Screen.width * 0.1f, Screen.height * 0.1f), texturaMirilla, ScaleMode.ScaleToFit, true, 0);
		}
	}

	public void PoderMiraPoder()
	{
		if (estadoChilpilla.poderActual != 2)
		{
			estadoMiraPoder = 0;
		}
		else if(estadoChilpilla.GetPoderActual() <= 0)
		{
			// When the power runs out, poderActual is set to 0, so on the next frame the first
			// branch turns aiming off.
			estadoChilpilla.poderActual = 0;
		}
		else
		{	
			// The first charge comes only after one interval; with 0.5 seconds and cost 1, about
			// two units are spent each second.
			if(auxTiempoPoder > tiempoAfectaPoder)
			{
				estadoChilpilla.GastaPoder(poderOcupado);
				auxTiempoPoder = 0;
			}
			
			auxTiempoPoder += Time.deltaTime;

			if(permiteControl)
			{
				h = Input.GetAxisRaw("Horizontal");
				v = Input.GetAxisRaw("Vertical");
			}
			else
			{
				v = 0;
				h = 0;
			}

			if (estadoMiraPoder == 0)
			{
				// On the first active frame the target is placed 5 units ahead at the character's
				// centre height.
				objetoMiraPoder.position = transform.position + transform.up * controlPersonaje.deltaCentroPersonajeY + transform.forward * 5;
				estadoMiraPoder = 1;
			}
			else if (estadoMiraPoder == 1)
			{
				if (h != 0)
					objetoMiraPoder.position = objetoMiraPoder.position + transform.right * h * Time.deltaTime * factorMirilla;
				// The look point is lifted to the character's own height, so the character only
				// turns about the vertical.
				transform.LookAt(objetoMiraPoder.position + transform.up * (transform.position.y - objetoMiraPoder.position.y));

				if (permiteControl == true)
					objetoMiraPoder.position = transform.position + transform.up * (objetoMiraPoder.position.y - transform.position.y) + transform.forward * 5;

				if (v != 0)
				{
					// The height offset is checked before moving, so it stays within about ±3
					// units and can pass that limit by at most one frame's step.
					if (v > 0)
						if ((objetoMiraPoder.position.y - transform.position.y) < 3)
						{
							objetoMiraPoder.position = new Vector3(objetoMiraPoder.position.x, objetoMiraPoder.position.y + v * Time.deltaTime * factorMirilla, objetoMiraPoder.position.z);
						}

					if (v < 0)
						if ((objetoMiraPoder.position.y - transform.position.y) > -3)
						{
							objetoMiraPoder.position = new Vector3(objetoMiraPoder.position.x, objetoMiraPoder.position.y + v * Time.deltaTime * factorMirilla, objetoMiraPoder.position.z);
						}
				}
			}
		}
	}	
}
