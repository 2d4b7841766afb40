/**********************************************************************
* Archivo que controla los objetos de levitacion.
*************************************************************/

using UnityEngine;
using System.Collections;

/// <summary>
/// Runs the levitation power each frame as a state machine kept in estadoLevitaObjeto. It lists
/// nearby objects tagged "Levita" and lets the player cycle through them, shown by a highlighted
/// copy. It then lifts the chosen object and moves, rotates or mirrors it until it is dropped. It
/// works only while the state component's poderActual is 3; any other value releases the object and
/// resets everything.
/// </summary>
[RequireComponent(typeof(Control_Chilpilla_Estado))]
[RequireComponent(typeof(Control_Chilpilla_Movimiento))]
public class Control_Chilpilla_Levita_Objeto : MonoBehaviour
{
	/*==========================================*/
	public Transform miPersonaje;
	public int DistanciaMaxima = 10;
	public ParticleSystem ParticulaObjeto;
	public Material MaterialObjetoSelect;
	/*======================================*/
	[System.NonSerialized]	public int estadoLevitaObjeto; // 0 no tomado, 1 tomando, 2 encontrado, 3 acercando, 4 en movimiento, 5 dejar el objecto.
	/*==========================================*/
	Control_Chilpilla_Movimiento controlPersonaje;
	Control_Chilpilla_Estado estadoChilpilla;
	/*===================================*/
	System.Collections.ArrayList listaObjetos;
	int lugarobjeto;
	/// <summary>
	/// The highlighted copy made by DestacaObjeto; a new one replaces the old, so at most one is
	/// kept in this field.
	/// </summary>
	GameObject objClon;
	/*-------------------------------------------------------*/
	int tipo_poder;// 1 traslacion vertical, 2 traslacion horizontal, 3 rotar, 4 Refleccion
	/// <summary>
	/// Target position the held object is lerped toward each frame in states 3 and 4; input moves
	/// this target, not the object directly.
	/// </summary>
	Vector3 vector_lugar;
	/// <summary>
	/// Last collision-free position, updated only once the object has moved at least 0.3 units from
	/// it; the object snaps back here after repeated collision frames.
	/// </summary>
	Vector3 vector_Lugar_sin_colision;
	/// <summary>
	/// Collision-free position updated on every free frame with no distance threshold; other
	/// scripts read it through GetVectorSinColision.
	/// </summary>
	Vector3 vector_Lugar_sin_colision_camara;
	/// <summary>
	/// Counts collision frames since the last free frame; reaching 2 triggers the snap back.
	/// </summary>
	int suma_lugar_colision;

	/// <summary>
	/// A rotation step turns the object 45 degrees: R1 holds the starting rotation and Avance the
	/// angle turned so far. Avance returning to 0 is what allows the next step to start.
	/// </summary>
	bool rotando;
	Quaternion R1;
	float Avance;
	float direccion_rotacion;

	/// <summary>
	/// Static, so the mirror flag is shared by every instance of this component. A mirror shrinks
	/// the x scale to 0, turns the object 180 degrees about the vertical, then grows it back to
	/// ScalaX.
	/// </summary>
	[System.NonSerialized]	public static bool reflexion;
	float avance_reflexion;
	Quaternion R2;
	float direccion_reflexion;
	/*------------------------------------------------------*/
	/*			IMAGENES Y TEXTO GUI 						*/
	
	public GUIStyle estiloTexto;
	public GUITexture imagenTraslacionVert;
	public GUITexture imagenTraslacionHoriz;
	public GUITexture imagenRotacion;
	public GUITexture imagenReflexion;

	public GUIText textoGui;
	public string textoTraslacionVertical;
	public string textoTraslacionHorizontal;
	public string textoRotacion;
	public string textoReflexion;
	/*------------------------------------------------------*/
	bool objeto_tomado;
	bool magia_movimiento;

	float ScalaX;
	/// <summary>
	/// True during the shrinking half of a mirror, false once the growing half begins.
	/// </summary>
	[System.NonSerialized]	public static bool termina_reflexion;
	/// <summary>
	/// TiempoEsperaMovact throttles selection cycling in state 1 to one step per 0.2 seconds.
	/// </summary>
	float TiempoEsperaMov;
	float TiempoEsperaMovact;

	// Use this for initialization
	void Start()
	{
		objeto_tomado = false;
		listaObjetos = new System.Collections.ArrayList();
		estadoLevitaObjeto = 0;

		// Both components are read from miPersonaje, so that transform must carry them for the
		// power to work.
		controlPersonaje = miPersonaje.GetComponent("Control_Chilpilla_Movimiento") as Control_Chilpilla_Movimiento;	
		estadoChilpilla = miPersonaje.GetComponent("Control_Chilpilla_Estado") as Control_Chilpilla_Estado;

		imagenReflexion.gameObject.SetActive(false);
		imagenRotacion.gameObject.SetActive(false);
		imagenTraslacionHoriz.gameObject.SetActive(false);
		imagenTraslacionVert.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update()
	{
		PoderLevitaObjeto();
	}
	/*====================================================================================*/
	/*		FUNCIONES PARA DETECTAR ESTADO  -   TERMINA EL PROGRAMA - LIBERA OBJETO		*/
	public void OnDestroy()
	{
		// Only marks the release state; the release itself is carried out by PoderLevitaObjeto
		// when it handles state 5.
		if (estadoLevitaObjeto >= 1)
		{
			estadoLevitaObjeto = 5;
		}
	}
	
	public void PoderLevitaObjeto()
	{
		// Runs on every frame another power is active: a held or selected object is released, the
		// candidate list is emptied and all levitation GUI is hidden.
		if (estadoChilpilla.poderActual != 3)
		{
			if (estadoLevitaObjeto >= 1)
			{
				SueltaObjeto();
			}
			
			if (listaObjetos!= null)
			{
				listaObjetos.Clear();
			}
			estadoLevitaObjeto = 0;

			imagenReflexion.gameObject.SetActive(false);
			imagenRotacion.gameObject.SetActive(false);
			imagenTraslacionHoriz.gameObject.SetActive(false);
			imagenTraslacionVert.gameObject.SetActive(false);

			textoGui.gameObject.SetActive(false);
		}
		else
		{
			if (estadoLevitaObjeto == 0)//buscar objeto
			{
				// State 0 repeats each frame until at least one candidate exists. Distance is
				// measured centre to centre and includes the limit, so with the default 10 an
				// object exactly 10 units away is listed.
				listaObjetos = new System.Collections.ArrayList();
				lugarobjeto = 0;
				GameObject[] objetos = null;

				objetos = GameObject.FindGameObjectsWithTag("Levita");
				foreach (GameObject x in objetos)
				{
					float Dist = Vector3.Distance(miPersonaje.transform.position, x.transform.position);
					if (Dist <= DistanciaMaxima)
					{
						listaObjetos.Add(x.gameObject);
					}
				}
				if (listaObjetos.Count >= 1)
				{
					// The first candidate is highlighted and the state moves to 1; with no
					// candidates the method returns and the search runs again next frame.
					DestacaObjeto(listaObjetos[lugarobjeto] as GameObject);
				}
				else
					return;
				estadoLevitaObjeto = 1;
			}
			else if (estadoLevitaObjeto == 1)//Mientras dentro del area de poder
			{
				if (listaObjetos.Count < 1)
				{
					return;
				}
				int lado = 0; int adelante = 0;
				// Casting GetAxisRaw to int truncates, so only full deflection gives -1 or 1 and
				// any partial stick input counts as 0; the ±0.1 tests then only check the sign.
				adelante = (int)Input.GetAxisRaw("Vertical");
				lado = (int)Input.GetAxisRaw("Horizontal");
				TiempoEsperaMovact -= Time.deltaTime;
				// Selection wraps at both ends: with 3 candidates, left from index 0 goes to 2 and
				// right from 2 goes to 0. Resetting the timer to 0.2 makes a held axis step once
				// per 0.2 seconds.
				if (lado < -0.1f && TiempoEsperaMovact < 0)
				{
					TiempoEsperaMovact = 0.2f;
					if (lugarobjeto > 0)
					{
						lugarobjeto -= 1;
						DestacaObjeto(listaObjetos[lugarobjeto] as GameObject);
					}
					else
					{
						lugarobjeto = listaObjetos.Count - 1;
						DestacaObjeto(listaObjetos[lugarobjeto] as GameObject);
					}
				}
				else if (lado > 0.1f && TiempoEsperaMovact < 0)
				{
					TiempoEsperaMovact = 0.2f;
					if (lugarobjeto < listaObjetos.Count - 1)
					{
						lugarobjeto += 1;
						DestacaObjeto(listaObjetos[lugarobjeto] as GameObject);
					}
					else
					{
						lugarobjeto = 0;
						DestacaObjeto(listaObjetos[lugarobjeto] as GameObject);
					}
				}
				else if (Input.GetButtonDown("Jump"))
				{
					// Jump confirms the highlighted candidate and begins the lift.
					estadoLevitaObjeto = 2;
				}
			}
			else if (estadoLevitaObjeto == 2)//objeto tomado, apagar gravedad definir punto de llegada
			{
				GameObject objtomado;
				objtomado = listaObjetos[lugarobjeto] as GameObject;
				if (objtomado)
				{
					// The lift target is one unit above the current position. Gravity is turned
					// off and the mode starts at 1 (vertical translation).
					vector_lugar = objtomado.transform.position + Vector3.up;
					objtomado.rigidbody.useGravity = false;
					estadoLevitaObjeto = 3;
					tipo_poder = 1;
					objeto_tomado = true;
				}
			}
			else if (estadoLevitaObjeto == 3)//moviendo hacia el lugar seleccionado.
			{
				GameObject objMover = listaObjetos[lugarobjeto] as GameObject;

				ParticulaObjeto.Stop();

				// A Lerp factor of 12 * deltaTime closes a fixed share of the remaining gap each
				// frame; at 60 fps that is about 20%, so the object eases in rather than moving at
				// constant speed.
				objMover.transform.position = Vector3.Lerp(objMover.transform.position, vector_lugar, 12 * Time.deltaTime);
				objMover.transform.rotation = Quaternion.Lerp(objMover.transform.rotation, miPersonaje.rotation, 12 * Time.deltaTime);

				float Dist = Vector3.Distance(objMover.transform.position, vector_lugar);
				if (Dist <= .1f)
				{
					// Within 0.1 units the object is snapped exactly onto the target and fully
					// frozen so physics no longer moves it. Its colliders become triggers, and
					// both collision-free positions start from this point.
					objMover.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
					CambiaColliderTriggerObjeto(objMover, true);
					estadoLevitaObjeto = 4;

					objMover.transform.position = vector_lugar;
					objMover.transform.rotation = miPersonaje.rotation;

					vector_Lugar_sin_colision = vector_lugar;
					vector_Lugar_sin_colision_camara = vector_lugar;
				}
			}
			else if (estadoLevitaObjeto == 4)//acercando o alejando el objeto pulsando botones
			{
				
				int lado = 0; int adelante = 0;
				adelante = (int)Input.GetAxisRaw("Vertical");
				lado = (int)Input.GetAxisRaw("Horizontal");
				
				// Records whether any axis is held, for other scripts to read through
				// GetMagiaMovimiento.
				if(adelante!=0 || lado!=0)
				   magia_movimiento = true;
				else
		  		   magia_movimiento = false; 
									
				TiempoEsperaMov -= Time.deltaTime;
					
				GameObject objDestacado;
				objDestacado = listaObjetos[lugarobjeto] as GameObject;
				
				
				// A running rotation or mirror takes priority: until it ends, input, mode
				// switching, dropping and the collision check are skipped.
				if (rotando == true)
				{
					// Turns about the object's own forward axis at 70 degrees per second. Any
					// overshoot is undone by rotating 45 - Avance; for example, Avance 46.2
					// rotates back by 1.2 degrees.
					objDestacado.transform.Rotate(direccion_rotacion * objDestacado.transform.forward, Time.deltaTime * 70, Space.World);
					Avance = Quaternion.Angle(R1, objDestacado.transform.rotation);
					if (Avance > 45)
					{
						objDestacado.transform.Rotate(direccion_rotacion * objDestacado.transform.forward, 45 - Avance, Space.World);
						rotando = false;
						Avance = 0;
					}
				}
				else if (reflexion == true)
				{
					if (termina_reflexion == true)
					{
						// The x scale falls by one unit per second. Once it reaches 0 or less, the
						// object turns 180 degrees about world up, and the growing half starts in
						// the same frame.
						objDestacado.transform.localScale = new Vector3(objDestacado.transform.localScale.x - Time.deltaTime,
						                                                objDestacado.transform.localScale.y,
						                                                objDestacado.transform.localScale.z);
						if (objDestacado.transform.localScale.x <= 0)
						{
							objDestacado.transform.Rotate(direccion_reflexion * Vector3.up, 180, Space.World);
							termina_reflexion = false;
						}
					}

					if (!termina_reflexion)
					{
						// The x scale grows back until it reaches ScalaX and is clamped to it
						// exactly; clearing reflexion ends the mirror.
						objDestacado.transform.localScale = new Vector3(objDestacado.transform.localScale.x + Time.deltaTime,
						                                                objDestacado.transform.localScale.y,
						                                                objDestacado.transform.localScale.z);
						if (objDestacado.transform.localScale.x >= ScalaX)
						{
							objDestacado.transform.localScale = new Vector3(ScalaX,
							                                                objDestacado.transform.localScale.y,
							                                                objDestacado.transform.localScale.z);
							reflexion = false;
							avance_reflexion = 0;
						}
					}
				}
				else
				{
					// Jump hands the object to state 5 for release and hides the GUI. The return
					// skips the collision check for this frame.
					if (Input.GetButtonDown("Jump"))
					{
						estadoLevitaObjeto = 5;
						imagenReflexion.gameObject.SetActive(false);
						imagenRotacion.gameObject.SetActive(false);
						imagenTraslacionHoriz.gameObject.SetActive(false);
						imagenTraslacionVert.gameObject.SetActive(false);
						textoGui.gameObject.SetActive(false);
						return;
					}

					// Fire1 cycles the mode 1→2→3→4→1.
					if (Input.GetButtonDown("Fire1"))
					{
						if (tipo_poder == 4)
							tipo_poder = 1;
						else
							tipo_poder++;
					}

					if (tipo_poder == 1)
					{
						imagenReflexion.gameObject.SetActive(false);
						imagenRotacion.gameObject.SetActive(false);
						imagenTraslacionHoriz.gameObject.SetActive(false);
						imagenTraslacionVert.gameObject.SetActive(true);

						textoGui.gameObject.SetActive(true);
						textoGui.text = textoTraslacionVertical;
					
						// Mode 1: left/right shifts the target along the character's right at one
						// unit per second. Up/down sets the target from the object's current
						// position at three units per second vertically, and down applies only
						// while the object is above y 0.4.
						if (lado < -0.1f)
						{
							TiempoEsperaMov = 0.2f;
							vector_lugar = vector_lugar - (miPersonaje.right * Time.deltaTime);
						}
						else if (lado > 0.1f)
						{
							TiempoEsperaMov = 0.2f;
							vector_lugar = vector_lugar + (miPersonaje.right * Time.deltaTime);
						}
						else if (adelante > 0.1f)
						{
							TiempoEsperaMov = 0.2f;
							vector_lugar = objDestacado.transform.position + (Vector3.up * (Time.deltaTime * 3));
						}
						else if (adelante < -0.1f)
						{
							if (objDestacado.transform.position.y > 0.4f)
							{
								Debug.Log("**************--->" + objDestacado.transform.position.y);
								TiempoEsperaMov = 0.2f;
								vector_lugar = objDestacado.transform.position + (Vector3.down * (Time.deltaTime * 3));
							}
						}
					}
					else if (tipo_poder == 2)
					{
						imagenReflexion.gameObject.SetActive(false);
						imagenRotacion.gameObject.SetActive(false);
						imagenTraslacionHoriz.gameObject.SetActive(true);
						imagenTraslacionVert.gameObject.SetActive(false);

						textoGui.gameObject.SetActive(true);
						textoGui.text = textoTraslacionHorizontal;
					
						// Mode 2: the target moves along the character's right and forward axes at
						// one unit per second, so this mode never changes height.
						if (lado < -0.1f)
						{
							TiempoEsperaMov = 0.2f;
							vector_lugar = vector_lugar - (miPersonaje.right * Time.deltaTime);
						}
						else if (lado > 0.1f)
						{
							TiempoEsperaMov = 0.2f;
							vector_lugar = vector_lugar + (miPersonaje.right * Time.deltaTime);
						}
						else if (adelante > 0.1f)
						{
							TiempoEsperaMov = 0.2f;
							vector_lugar = vector_lugar + (miPersonaje.forward * Time.deltaTime);
						}
						else if (adelante < -0.1f)
						{
							TiempoEsperaMov = 0.2f;
							vector_lugar = vector_lugar - (miPersonaje.forward * Time.deltaTime);
						}
					}
					else if (tipo_poder == 3)
					{
						imagenReflexion.gameObject.SetActive(false);
						imagenRotacion.gameObject.SetActive(true);
						imagenTraslacionHoriz.gameObject.SetActive(false);
						imagenTraslacionVert.gameObject.SetActive(false);

						textoGui.gameObject.SetActive(true);
						textoGui.text = textoRotacion;
					
						if (lado < -0.1f)
						{
							TiempoEsperaMov = 0.2f;

							// Mode 3: a new 45-degree step starts only when none is running
							// (Avance is 0); left turns with direction 1 and right with -1. The
							// return skips the rest of the frame so the step begins next frame.
							if (Avance == 0)
							{
								R1 = objDestacado.transform.rotation;
								direccion_rotacion = 1;
								rotando = true;
								return;
							}
						}
						else if (lado > 0.1f)
						{
							TiempoEsperaMov = 0.2f;
							if (Avance == 0)
							{
								R1 = objDestacado.transform.rotation;
								direccion_rotacion = -1;
								rotando = true;
								return;
							}
						}
					}
					else if (tipo_poder == 4)
					{
						imagenReflexion.gameObject.SetActive(true);
						imagenRotacion.gameObject.SetActive(false);
						imagenTraslacionHoriz.gameObject.SetActive(false);
						imagenTraslacionVert.gameObject.SetActive(false);

						textoGui.gameObject.SetActive(true);
						textoGui.text = textoReflexion;
					
						if (lado > 0.1f)
						{
							TiempoEsperaMov = 0.2f;
							// Mode 4: right starts a mirror with direction -1 and left with 1.
							// ScalaX saves the current x scale so the growing half can restore it.
							if (avance_reflexion == 0)
							{
								R2 = objDestacado.transform.rotation;
								direccion_reflexion = -1;
								reflexion = true;
								ScalaX = objDestacado.transform.localScale.x;
								termina_reflexion = true;
								return;
							}
						}
						else if (lado < -0.1f)
						{
							TiempoEsperaMov = 0.2f;
							if (avance_reflexion == 0)
							{
								R2 = objDestacado.transform.rotation;
								direccion_reflexion = 1;
								reflexion = true;
								ScalaX = objDestacado.transform.localScale.x;
								termina_reflexion = true;
								return;
							}
						}
					}

					Control_Detecta_Colision detectaColision;

					// The held object must carry Control_Detecta_Colision. On the second collision
					// frame in a row, both the object and its target jump back to the last free
					// position; any free frame resets the count and records the position.
					detectaColision = objDestacado.gameObject.GetComponent(typeof(Control_Detecta_Colision)) as Control_Detecta_Colision;
					if (detectaColision.estado_colision == true)
					{
						suma_lugar_colision++;
					}
					else
					{
						if (detectaColision.estado_colision == false)
						{
							vector_Lugar_sin_colision_camara = objDestacado.transform.position;
							float Distance = Vector3.Distance(vector_Lugar_sin_colision, objDestacado.transform.position);
							suma_lugar_colision = 0;
							if (Distance >= .3f)
								vector_Lugar_sin_colision = objDestacado.transform.position;
						}
					}
					if (detectaColision.estado_colision == true && suma_lugar_colision == 2)
					{
						suma_lugar_colision = 0;
						vector_lugar = vector_Lugar_sin_colision;
						objDestacado.transform.position = vector_Lugar_sin_colision;
					}
					// This step moves the object toward the target in the free-control branch;
					// during an animation the object stays where the animation leaves it.
					objDestacado.transform.position = Vector3.Lerp(objDestacado.transform.position, vector_lugar, 12 * Time.deltaTime);
				}
			}
			else if (estadoLevitaObjeto == 5)//dejar el objeto al terminar el poder
			{
				// Restores gravity and solid colliders, and limits the rigidbody to vertical
				// movement without rotation. The 0.001 nudge moves the object slightly down.
				// Returning to state 1 lets the same list be browsed again without a new search.
				objeto_tomado = false;
				ParticulaObjeto.Play();

				GameObject objDestacado;
				objDestacado = listaObjetos[lugarobjeto] as GameObject;
				objDestacado.rigidbody.useGravity = true;
				CambiaColliderTriggerObjeto(objDestacado, false);
				objDestacado.rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
				objDestacado.transform.position = new Vector3(objDestacado.transform.position.x,
				                                              objDestacado.transform.position.y - .001f,
				                                              objDestacado.transform.position.z);
				tipo_poder = 0;
				estadoLevitaObjeto = 1;
			}
		}
	}

	/// <summary>
	/// Does the same release as state 5, and also detaches and stops the particles and destroys the
	/// highlight copy. It returns early when the list is empty. It sets state 1, which
	/// PoderLevitaObjeto overwrites with 0 when it calls this on a power change.
	/// </summary>
	public void SueltaObjeto()
	{
		objeto_tomado = false;
		if (listaObjetos.Count < 1)
		{
			return;
		}
		GameObject objSoltado;
		objSoltado = listaObjetos[lugarobjeto] as GameObject;
		if (objSoltado)
		{
			objSoltado.rigidbody.useGravity = true;
			ParticulaObjeto.transform.parent = null;
			ParticulaObjeto.Stop();
			CambiaColliderTriggerObjeto(objSoltado, false);
			objSoltado.rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
			objSoltado.transform.position = new Vector3(objSoltado.transform.position.x,
			                                            objSoltado.transform.position.y - .001f,
			                                            objSoltado.transform.position.z);
			tipo_poder = 0;
			estadoLevitaObjeto = 1;
			if (objClon)
				Destroy(objClon);
		}
	}

	public void DestacaObjeto(GameObject objeto)
	{
		if (objeto && ParticulaObjeto)
		{
			ParticulaObjeto.Play();

			// The old clone is taken off its object first, so a copy of the same object does not
			// hold it; the new clone loses the tag, so a new search does not list it.
			if (objClon)
			{
				objClon.transform.parent = null;
				Destroy(objClon);
			}

			// The copy is parented to the original so it follows it. Its rigidbody and collider
			// are removed so it has no physical effect, and it is coloured with
			// MaterialObjetoSelect to show the selection.
			objClon = Instantiate(objeto) as GameObject;
			objClon.tag = "Untagged";

			objClon.transform.parent = objeto.gameObject.transform;
			objClon.transform.position = objeto.transform.position;
			Destroy(objClon.rigidbody);
			Destroy(objClon.collider);

			CambiaMaterialObjeto(objClon.transform, MaterialObjetoSelect);
			// The particle system is detached, placed at the copy, then parented to it and given
			// the copy's local scale, so the effect follows the highlighted object.
			ParticulaObjeto.transform.parent = null;
			ParticulaObjeto.transform.position = objClon.transform.position;
			ParticulaObjeto.transform.parent = objClon.transform;
			ParticulaObjeto.transform.localScale = objClon.transform.localScale;
		}
	}
	
	public void CambiaColliderTriggerObjeto(GameObject Objeto, bool estado)
	{
		if (Objeto)
		{
			// GetComponentsInChildren includes colliders on the object itself as well as on all of
			// its children.
			foreach (Collider element in Objeto.GetComponentsInChildren(typeof(Collider)))
			{
				element.isTrigger = estado;
			}
		}
	}
	
	public void CambiaMaterialRenderer(Renderer rend, Material mat)
	{
		if (rend)
		{
			// Renderer.materials returns a copy, so every slot is set in that array, which is then
			// assigned back; this replaces all sub-materials, not only the first.
			rend.material = mat;
			int i = 0;
			Material[] materials = rend.materials;
			while (i < rend.materials.Length)
			{
				materials[i] = mat;
				i++;
			}
			rend.materials = materials;
		}
	}

	public void CambiaMaterialObjeto(Transform transf, Material mat)
	{
		// Recurses through every descendant, so the whole hierarchy of the copy gets the material.
		CambiaMaterialRenderer(transf.renderer, mat);
		foreach (Transform hijo in transf)
		{
			CambiaMaterialObjeto(hijo, mat);
		}
	}

	public bool GetDetectaObjetoTomado()
	{
		return objeto_tomado;
	}
	
	public GameObject GetObjetoTomado()
	{
		// Requires a non-empty list; with no candidates, indexing the ArrayList throws.
		return listaObjetos[lugarobjeto] as GameObject;
	}
	
	public Vector3 GetVectorSinColision()
	{
		return vector_Lugar_sin_colision_camara;
	}
	public bool GetMagiaMovimiento()
	{
		return  magia_movimiento;
	}
	
	public void SetQuitarObjetoLevita()
	{
		SueltaObjeto();
	}

	public void SetBuscaObjetoLevita()
	{
		// Forces a new search on the next frame without releasing the current object.
		estadoLevitaObjeto = 0;
	}
		
}
