/*
 * Plays a camera cutscene by moving a dedicated camera along one sampled spline of position points
 * while aiming it along a second spline of look-at points. Play calls CreaRuta, which samples both
 * curves and gives every sample a cumulative time, then swaps the active camera and audio listener
 * from the player camera to the cutscene camera. Each Update advances an accumulated clock for
 * each track, finds the segment that holds it and interpolates inside that segment. When both
 * tracks reach their last segment, the cutscene either starts cinematicaSiguiente or calls Stop,
 * which swaps the cameras back. Playback starts from player proximity, from a countdown, or from
 * another cutscene calling Play.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

[Serializable]
public	class Control_Cinematica : MonoBehaviour
{

	/// <summary>
	/// Control points for the camera position; each entry supplies a transform, a per-point time
	/// factor and a delay read when playback reaches that point.
	/// </summary>
	public	ItemPosicionCamara[] listaPosicion;

	/// <summary>
	/// Control points the camera looks at; they form a separate track with its own timing.
	/// </summary>
	public	ItemPosicionCamara[] listaObjetivo;

	public	Transform camaraCinematica;
	public	Transform camaraPlayer;
	public	Transform miPlayer;

	public	bool swInicioPosicion;
	public	Transform inicioCinematicaPosicion;
	public	float distanciaPosicion;

	public	bool swInicioTiempo;
	public	float valorInicioTiempo;

	/// <summary>
	/// Total seconds, before time factors and delays are applied, to travel the whole position
	/// curve; CreaRuta shares it across the segments by length.
	/// </summary>
	public	float tiempoMaxCamara;
	public	float tiempoMaxObjetivo;

	/// <summary>
	/// Fraction of the gap to the current point's time factor that is closed each frame, so the
	/// speed changes gradually rather than jumping.
	/// </summary>
	public	float factorCambioTiempo = 0.1F;

	public	bool permiteSalir = true;

	/// <summary>
	/// When set, reaching the end starts cinematicaSiguiente instead of stopping, and this cutscene
	/// stops only after the next one reports it is done.
	/// </summary>
	public	bool continuaOtra;
	public	bool vieneDeOtra;
	public	Control_Cinematica cinematicaSiguiente;

	private	bool reproduciendo;
	private	float delay;
	private	bool done;

	private	bool pausa;

	private	float DistanciaMaxima;
	private	float DistanciaEntrePosision;


	private	Vector3[] ubicaciones;
	private	Vector3[] posiciones;

	private	IEnumerator nodes;
	private Vector3 ultima_posicion = Vector3.zero;

	/// <summary>
	/// Number of samples kept after the first; the sample arrays hold this plus one entries, and
	/// the value is also the last valid index.
	/// </summary>
	private	float cant_ubicacion_nodo;
	/// <summary>
	/// Cumulative time at which the camera should reach each sample, starting at 0 and ending at
	/// about tiempoMaxCamara.
	/// </summary>
	private	float[] arreglo_tiempo_posi;
	/// <summary>
	/// Segment index where the next search starts; it only moves forward during playback, so a
	/// segment is never searched twice.
	/// </summary>
	private float nodo_actual_posicion;
	private float avance_acomulado_nodo_posicion;
	private Vector3[] array_posicion;
	/// <summary>
	/// Index of the listaPosicion entry most recently matched along the curve, used to look up that
	/// entry's time factor and delay.
	/// </summary>
	private float[] array_posicion_elemento;
	private float avance_esperado_nodo_posicion;

	private float factor_tiempo_actual;
	private float factor_tiempo_nodo;

	private	Vector3[] objetivos;

	private	float[] arreglo_tiempo_posi_obj;

	private	Vector3[] array_posicion_obj;
	private	float[] array_posicion_elemento_obj;
	private	float distanciaentreposision_obj;
	private	float avance_esperado_nodo_posicion_obj;

	private	float cant_ubicacion_nodo_obj;

	private	IEnumerator nodes_obj;
	private Vector3 ultima_posicion_obj = Vector3.zero;

	private float factor_tiempo_nodo_obj;
	private float nodo_actual_posicion_obj;
	private float factor_tiempo_actual_obj;
	private float avance_acomulado_nodo_posicion_obj;

	private	float distanciamaxima_obj;

	public void Start () {

		factor_tiempo_actual = listaPosicion[0].factor_tiempo;
		factor_tiempo_actual_obj = listaObjetivo[0].factor_tiempo;

		reproduciendo = false;
		delay = 0;
		done = false;
		pausa = false;

		camaraCinematica.camera.enabled = false;
		AudioListener oCameraAudio = camaraCinematica.GetComponent<AudioListener>();
		if (oCameraAudio) oCameraAudio.enabled = false;

	}

	public void Update () {

		// Once done is set, this component never animates again unless Play clears the flag.
		if (done == true) return;

		// While the next cutscene is playing, this one skips the frame; when the next one has
		// finished, this one stops as well.
		if (continuaOtra) {

			if (!cinematicaSiguiente.IsPlaying() && cinematicaSiguiente.IsDone()) 
			{
				Stop();
				done = true;						
				return;

			}
			else if ( cinematicaSiguiente.IsPlaying() && !cinematicaSiguiente.IsDone() ) return;

		}

		// Applies only before playback, or when the trigger transforms are unset; once
		// reproduciendo is true this test fails and the else branch runs the animation.
		if (swInicioPosicion == true && !reproduciendo && inicioCinematicaPosicion && miPlayer) 
		{
			if (Vector3.Distance (inicioCinematicaPosicion.position, miPlayer.position) < distanciaPosicion) 
			{
				Play();
			}
		}
		else 
		{
			if(swInicioTiempo == true && !reproduciendo)
			{
				// The countdown has to pass below zero before Play runs, so a valorInicioTiempo of
				// 0 still waits one frame.
				if(valorInicioTiempo < 0)
				{
					Play();
					return;
				}
				valorInicioTiempo-=Time.deltaTime;
			}

			if (!reproduciendo) return;

			if (Input.GetButtonUp("Jump") && reproduciendo == true && permiteSalir)
				Stop();

			float nodo = 0;
			float nodo_obj = 0;

			// Time factor of the control point that owns the current segment; the running factor
			// eases toward it.
			factor_tiempo_nodo = listaPosicion[(int)array_posicion_elemento[(int)nodo_actual_posicion]].factor_tiempo;

			factor_tiempo_actual = Mathf.Lerp (factor_tiempo_actual, factor_tiempo_nodo, factorCambioTiempo);

			// A positive delay on the current point holds the camera still while the delay counts
			// down. The count lives on the list entry itself, and nothing shown restores it.
			if(listaPosicion[(int)array_posicion_elemento[(int)nodo_actual_posicion]].retardo > 0)
			{
				listaPosicion[(int)array_posicion_elemento[(int)nodo_actual_posicion]].retardo = listaPosicion[(int)array_posicion_elemento[(int)nodo_actual_posicion]].retardo - Time.deltaTime;
			}
			else {

				// A point with a factor of zero or less advances at real time; otherwise the
				// smoothed factor scales the clock.
				if (listaPosicion[(int)array_posicion_elemento[(int)nodo_actual_posicion]].factor_tiempo > 0) 
				{

					avance_acomulado_nodo_posicion += (Time.deltaTime * factor_tiempo_actual);

				}
				else 
				{

					avance_acomulado_nodo_posicion += Time.deltaTime;

				}

				nodo = nodo_actual_posicion;
				// Walks forward from the current segment until it finds the one whose time range
				// holds the clock. For example, with times 2 and 3 and a clock of 2.25, the camera
				// is placed a quarter of the way between the two samples.
				while (nodo_actual_posicion < cant_ubicacion_nodo - 1) 
				{

					nodo_actual_posicion = nodo;
					if (avance_acomulado_nodo_posicion >= arreglo_tiempo_posi[(int)nodo] && avance_acomulado_nodo_posicion <= arreglo_tiempo_posi[(int)(nodo+1)]) 
					{

						camaraCinematica.position = Vector3.Lerp (array_posicion[(int)nodo], array_posicion[(int)(nodo+1)], ((avance_acomulado_nodo_posicion-arreglo_tiempo_posi[(int)nodo])/(arreglo_tiempo_posi[(int)(nodo+1)]-arreglo_tiempo_posi[(int)nodo])));
						break;

					}
					nodo+=1;


				}

				// After the search reaches the last segment index, the camera snaps to the final
				// sample, which is the extra entry in the array.
				if (nodo == (cant_ubicacion_nodo-1)) 
				{
					camaraCinematica.position = array_posicion[(int)(nodo+1)];		
				}

			}

			// The look-at track repeats the same delay, factor and segment-search steps with its
			// own arrays, so it can run at a different pace from the position track.
			factor_tiempo_nodo_obj = listaObjetivo[(int)array_posicion_elemento_obj[(int)nodo_actual_posicion_obj]].factor_tiempo;

			factor_tiempo_actual_obj = Mathf.Lerp (factor_tiempo_actual_obj, factor_tiempo_nodo_obj, factorCambioTiempo);

			if(listaObjetivo[(int)array_posicion_elemento_obj[(int)nodo_actual_posicion_obj]].retardo > 0)
			{
				listaObjetivo[(int)array_posicion_elemento_obj[(int)nodo_actual_posicion_obj]].retardo = listaObjetivo[(int)array_posicion_elemento_obj[(int)nodo_actual_posicion_obj]].retardo - Time.deltaTime;
			}
			else {
				if (listaObjetivo[(int)array_posicion_elemento_obj[(int)nodo_actual_posicion_obj]].factor_tiempo > 0) 
				{

					avance_acomulado_nodo_posicion_obj += (Time.deltaTime * factor_tiempo_actual_obj);

				}
				else 
				{

					avance_acomulado_nodo_posicion_obj += Time.deltaTime;

				}

				nodo_obj = nodo_actual_posicion_obj;
				while (nodo_actual_posicion_obj < cant_ubicacion_nodo_obj - 1) {

					nodo_actual_posicion_obj = nodo_obj;
					if (avance_acomulado_nodo_posicion_obj >= arreglo_tiempo_posi_obj[(int)nodo_obj] && avance_acomulado_nodo_posicion_obj <= arreglo_tiempo_posi_obj[(int)(nodo_obj+1)]) 
					{

						// LookAt turns the camera toward the point interpolated on the target
						// curve; the DrawLine below shows the same point in the scene view.
						camaraCinematica.LookAt (Vector3.Lerp (array_posicion_obj[(int)nodo_obj], array_posicion_obj[(int)(nodo_obj+1)], ((avance_acomulado_nodo_posicion_obj-arreglo_tiempo_posi_obj[(int)nodo_obj])/(arreglo_tiempo_posi_obj[(int)(nodo_obj+1)]-arreglo_tiempo_posi_obj[(int)nodo_obj]))));
						
						Debug.DrawLine(camaraCinematica.position, Vector3.Lerp (array_posicion_obj[(int)nodo_obj], array_posicion_obj[(int)(nodo_obj+1)], ((avance_acomulado_nodo_posicion_obj-arreglo_tiempo_posi_obj[(int)nodo_obj])/(arreglo_tiempo_posi_obj[(int)(nodo_obj+1)]-arreglo_tiempo_posi_obj[(int)nodo_obj]))));
						break;

					}
					nodo_obj+=1;


				}
				if (nodo_obj == (cant_ubicacion_nodo_obj-1)) 
				{
					camaraCinematica.LookAt (array_posicion_obj[(int)(nodo_obj+1)]);
				}

			}

			// Playback ends only when both tracks have reached their last segment. A track still
			// in a delay leaves its local index at 0, so this test fails for that frame.
			if(nodo_obj >= (cant_ubicacion_nodo_obj-1) && nodo >= (cant_ubicacion_nodo-1))
			{
				if(continuaOtra)
				{
					if (!cinematicaSiguiente.IsDone() && !cinematicaSiguiente.IsPlaying()) 
					{
						cinematicaSiguiente.Play();
					}


				}
				else if(!continuaOtra)Stop();

			}

			if (!reproduciendo) return;

		}

	}

	public void Play () { Play(0); }

	/// <summary>
	/// Rebuilds the paths from the current transform positions on every call, resets the segment
	/// indices and swaps to the cutscene camera. The accumulated clocks are reset by Stop, not
	/// here.
	/// </summary>
	public void Play (float retardo) {

		CreaRuta();

		Control_Chilpilla_Estado controlEstado = miPlayer.GetComponent("Control_Chilpilla_Estado") as Control_Chilpilla_Estado;
		if(controlEstado)controlEstado.poderActual = 0;
		
		nodo_actual_posicion = 0;
		nodo_actual_posicion_obj = 0;
		reproduciendo = true;
		delay = retardo;
		done = false;

		Gui_General.MostrarBarraCinematica ();
		// The flash is skipped when this cutscene continues from another one.
		if(!vieneDeOtra) Gui_General.MostrarDestello(2);

		camaraCinematica.camera.enabled = true;

		AudioListener oCameraAudio = camaraCinematica.GetComponent<AudioListener>();
		if (oCameraAudio) oCameraAudio.enabled = true;

		camaraPlayer.camera.enabled = false;
		oCameraAudio = camaraPlayer.GetComponent<AudioListener>();
		if (oCameraAudio) oCameraAudio.enabled = false;

		Debug.Log("Partiendo cinematica");
	}

	/// <summary>
	/// Builds the timing tables for both tracks. The first pass over the curve counts the samples
	/// and sums their lengths, and the second pass fills the positions and cumulative times. The
	/// first value from each enumerator is discarded, and index 0 is filled directly from the first
	/// control point.
	/// </summary>
	public void CreaRuta () {

		float muestra = 0;

		ubicaciones = new Vector3[listaPosicion.Length];
		for (int i=0; i<listaPosicion.Length; i++)
		{	
			ubicaciones[i] = listaPosicion[i].posicion.position;
		}

		IEnumerator point = Interpolate.NewCatmullRom(ubicaciones, 10, false);
		Vector3 start = ubicaciones[0];
		Vector3 last = start;
		int posi = 0;

		point.MoveNext();

		DistanciaMaxima = 0;
		cant_ubicacion_nodo = 0;

		while (point.MoveNext()) {

			Vector3 pos = (Vector3)point.Current;

			cant_ubicacion_nodo += 1;
			DistanciaMaxima += Vector3.Distance(pos, last);
			last = pos;

			// The sampling stops early if a sample lands back on the start point.
			if (last == start)
				break;

		}

		arreglo_tiempo_posi = new float[(int)(cant_ubicacion_nodo+1)];
		array_posicion = new Vector3[(int)(cant_ubicacion_nodo+1)];
		array_posicion_elemento = new float[(int)(cant_ubicacion_nodo+1)];

		array_posicion[0] = ubicaciones[0];
		arreglo_tiempo_posi[0] = 0;

		IEnumerator point2 = Interpolate.NewCatmullRom(ubicaciones, 10, false);

		start = ubicaciones[0];
		last = start;
		point2.MoveNext();
		DistanciaEntrePosision= 0;
		avance_esperado_nodo_posicion = 0;


		while (point2.MoveNext()) {

			Vector3 pos = (Vector3)point2.Current;

			// Tags the sample with the last control point it exactly equals; samples between
			// control points keep the previous tag.
			for(int i2=0; i2<listaPosicion.Length; i2++)
			{	
				if(listaPosicion[i2].posicion.position == pos)
				{
					posi = i2;
					break;
				}
			}

			DistanciaEntrePosision = Vector3.Distance(pos, last);
			muestra += 1;
			array_posicion_elemento[(int)muestra] = posi;
			array_posicion[(int)muestra] = pos;
			// Each segment gets time in proportion to its share of the total length. For example,
			// with a total length of 20, a tiempoMaxCamara of 10 and a segment of length 4, the
			// segment adds 2 seconds.
			avance_esperado_nodo_posicion += (DistanciaEntrePosision*tiempoMaxCamara)/DistanciaMaxima;
			arreglo_tiempo_posi[(int)muestra] = avance_esperado_nodo_posicion;
			last = pos;


			if (last == start)
				break;

		}

		nodes = Interpolate.NewCatmullRom(ubicaciones, 10, false);
		ultima_posicion = ubicaciones[listaPosicion.Length-1];



		// The same two passes run again on the look-at points, timed with tiempoMaxObjetivo.
		objetivos = new Vector3[listaObjetivo.Length];
		for (int i1=0; i1<listaObjetivo.Length; i1++)
		{	
			objetivos[i1] = listaObjetivo[i1].posicion.position;
		}
		IEnumerator point_obj = Interpolate.NewCatmullRom(objetivos, 10, false);
		Vector3 start_obj = objetivos[0];
		Vector3 last_obj = start_obj;
		int posi_obj = 0;

		point_obj.MoveNext();


		distanciamaxima_obj = 0;
		cant_ubicacion_nodo_obj = 0;

		while (point_obj.MoveNext()) {

			Vector3 pos_obj = (Vector3)point_obj.Current;

			cant_ubicacion_nodo_obj += 1;
			distanciamaxima_obj += Vector3.Distance(pos_obj, last_obj);
			last_obj = pos_obj;

			if (last_obj == start_obj)
				break;

		}


		arreglo_tiempo_posi_obj = new float[(int)(cant_ubicacion_nodo_obj+1)];
		array_posicion_obj = new Vector3[(int)(cant_ubicacion_nodo_obj+1)];
		array_posicion_elemento_obj = new float[(int)(cant_ubicacion_nodo_obj+1)];

		array_posicion_obj[0] = objetivos[0];
		arreglo_tiempo_posi_obj[0] = 0;

		IEnumerator point_2_obj = Interpolate.NewCatmullRom(objetivos, 10, false);

		start_obj = objetivos[0];
		last_obj = start_obj;
		point_2_obj.MoveNext();
		distanciaentreposision_obj = 0;
		avance_esperado_nodo_posicion_obj = 0;
		muestra = 0;


		while (point_2_obj.MoveNext()) {

			Vector3 pos_obj = (Vector3)point_2_obj.Current;

			for(int i3=0; i3<listaObjetivo.Length; i3++)
			{	
				if(listaObjetivo[i3].posicion.position == pos_obj)
				{
					posi_obj = i3;
					break;
				}
			}

			distanciaentreposision_obj = Vector3.Distance(pos_obj, last_obj);
			muestra += 1;
			array_posicion_elemento_obj[(int)muestra] = posi_obj;
			array_posicion_obj[(int)muestra] = pos_obj;
			avance_esperado_nodo_posicion_obj += (distanciaentreposision_obj*tiempoMaxObjetivo)/distanciamaxima_obj;
			arreglo_tiempo_posi_obj[(int)muestra] = avance_esperado_nodo_posicion_obj;
			last_obj = pos_obj;

			if (last_obj == start_obj)
				break;

		}

		nodes_obj = Interpolate.NewCatmullRom(objetivos, 10, false);
		ultima_posicion_obj = objetivos[listaObjetivo.Length-1];


	}

	public bool IsPlaying () { return reproduciendo; }
	public bool IsDone () { return done; }

	public void Pause () {

		pausa = true;

	}

	/// <summary>
	/// Resets the clocks and marks the cutscene done, then gives the camera, the audio listener and
	/// the GUI back to the player.
	/// </summary>
	public void Stop () {

		nodo_actual_posicion = 0;
		avance_acomulado_nodo_posicion = 0;
		avance_acomulado_nodo_posicion_obj = 0;
		done = true;
		reproduciendo = false;
		camaraCinematica.camera.enabled = false;

		AudioListener oCameraAudio = camaraCinematica.GetComponent<AudioListener>();
		if (oCameraAudio) oCameraAudio.enabled = false;

		camaraPlayer.camera.enabled = true;
		oCameraAudio = camaraPlayer.GetComponent<AudioListener>();
		if (oCameraAudio) oCameraAudio.enabled = true;

		Gui_General.OcultarBarraCinematica ();
		Gui_General.MostrarDestello(2);
		Debug.Log("Cinematica Stop");
	}
	
	/// <summary>
	/// In the editor, draws the position track in yellow and the look-at track in cyan, with a
	/// sphere at each control point and lines between the curve samples. A track is drawn only if
	/// it has at least two points.
	/// </summary>
	public void OnDrawGizmos () {


		ubicaciones = new Vector3[listaPosicion.Length];
		for (int n=0; n<listaPosicion.Length; n++)
		{	
			ubicaciones[n] = listaPosicion[n].posicion.position;
		}
		IEnumerator pointx;

		if (listaPosicion != null && listaPosicion.Length >= 2 && ubicaciones != null) {

			Gizmos.color = Color.yellow;

			for (int t=0; t<listaPosicion.Length; t++)
				Gizmos.DrawWireSphere (listaPosicion[t].posicion.position, 0.15f);


			pointx = Interpolate.NewCatmullRom(ubicaciones, 10, false);
			Vector3 startx = ubicaciones[0];
			Vector3 lastx = startx;


			pointx.MoveNext();

			while (pointx.MoveNext()) {

				Vector3 pos = (Vector3)pointx.Current;

				Gizmos.DrawLine (lastx, pos);

				lastx = pos;
				
				if (lastx == startx)
					break;

			}

		}



		posiciones = new Vector3[listaObjetivo.Length];
		for (int i2=0; i2<listaObjetivo.Length; i2++)
		{	
			posiciones[i2] = listaObjetivo[i2].posicion.position;
		}


		if (listaObjetivo != null && listaObjetivo.Length >= 2 && posiciones != null) {

			Gizmos.color = Color.cyan;

			for (int t5=0; t5<listaObjetivo.Length; t5++)
				Gizmos.DrawWireSphere (listaObjetivo[t5].posicion.position, 0.15f);


			pointx = Interpolate.NewCatmullRom(posiciones, 10, false);
			Vector3 startx2 = posiciones[0];
			Vector3 lastx2 = startx2;

			pointx.MoveNext();

			while (pointx.MoveNext()) {

				Vector3 pos = (Vector3)pointx.Current;

				Gizmos.DrawLine (lastx2, pos);

				lastx2 = pos;

				if (lastx2 == startx2)
					break;

			}

		}

	}
}
