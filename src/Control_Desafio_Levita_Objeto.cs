/*
 * Runs a timed puzzle as a state machine driven from Update: when the player comes near, it locks
 * the character, plays an intro, a theme image and a video, then counts down while the player
 * levitates pieces into matching "Final <name>" slots. estado_desafio picks the stage, and every
 * stage is tested in order within one frame, so a stage that advances can let the next stage run
 * in the same frame. On success, control, music and cameras are restored; on timeout the scene
 * reloads after a PlayerPrefs flag is set, and Start reads that flag to restart the challenge at
 * once.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Control_Chilpilla_Movimiento))]
[RequireComponent(typeof(Control_Chilpilla_Estado))]
[RequireComponent(typeof(Control_Chilpilla_Levita_Objeto))]
[RequireComponent(typeof(Control_Camara_Basico))]
[Serializable]
public class Control_Desafio_Levita_Objeto : MonoBehaviour
{
    public Transform miPersonaje;

    /// <summary>
    /// Compared with Vector3.Distance from the character to this object; at this distance or
    /// closer, state 0 moves to 1.
    /// </summary>
    public int distanciaActivacion = 10;

    /// <summary>
    /// Stage code: 0 idle, 1 setup, 2 short wait, 3 wait for the intro, 101 theme image, 102/103
    /// video, 4 play, 5 snapping a piece, 6 end check, 7 wait before reload.
    /// </summary>
    public int estado_desafio = 0;

    public Control_Cinematica cinematicaInicial;

    public Transform posInicialPersonaje;

    public float TiempoDesafioSegundos = 60f;

    public Camera CamaraPlayer;

    public Camera CamaraObjeto;

    public float MagenDistanciaObj = 0.7f;

    /// <summary>
    /// Compared with Quaternion.Angle, so it is in degrees; 0.3 needs a nearly exact rotation.
    /// </summary>
    public float MagenRotacionObj = 0.3f;

    /// <summary>
    /// Compared with == against the count of placed pieces, so success needs exactly this many
    /// placements.
    /// </summary>
    public int CantObjACompletar = 5;

    public string TextoFinalizarBien = string.Empty;

    public string TextoFinalizarMal = string.Empty;

    public Transform Escalera3;

    public Transform Escalera4;

    public Transform Escalera5;

    public Transform Escalera6;

    public Transform Escalera7;

    public Transform InicioEscalera3;

    public Transform InicioEscalera4;

    public Transform InicioEscalera5;

    public Transform InicioEscalera6;

    public Transform InicioEscalera7;

    public ParticleSystem PolvoDerrumbe;

    public Control_Musica_Ambiente estadoMusica;

    public int pistaDesafio = 1;

    public int pistaNormal = 0;

    public Transform guiFondo;

    public GUIText guiTiempo;

    public Transform targetFinal;

    public Control_Mensaje_Desafio Control_Mensaje_Desafio;

    public string tagLevita = "Levita";

    public AudioSource audioTomado;

    public AudioSource audioEncajado;

    private bool swTomado = false;

    private bool swEncajado = false;

    private float auxTiempo = 0f;

    private string texto_escena = "Para poder armar el puente, busca en tu inventario las enseñanzas del duende bueno.";

    private float tiempo_desafio = 0f;

    private bool termino_desafio = false;

    private Control_Chilpilla_Movimiento controlPersonaje;

    private Control_Chilpilla_Levita_Objeto controlLevita;

    private Control_Chilpilla_Estado estadoChilpilla;

    private Control_Camara_Basico ControCamaraDesafio;

    private Control_Camara_Basico ControCamaraPlayer;

    private int costado_camara = 0;

    private Vector3 vector_lugar;

    private bool camara_posi_inicial = false;

    private bool camara_persigue = false;

    private bool camara_valida_mov = false;

    private bool estado_toma_obj;

    private GameObject objeto_actual;

    private Vector3 vector_distancia;

    private Vector3 vector_sin_colision;

    private GameObject obj_lugar_final;

    /// <summary>
    /// Only ever increases, and is never reset, because failure reloads the whole scene instead.
    /// </summary>
    private int cantidad_logradas = 0;

    /// <summary>
    /// Resting height of the timer panel, read once in Start; state 4 slides the panel down to it
    /// and state 7 restores it.
    /// </summary>
    private float alturaGui = 0f;

    private float factorGui = 0f;

    public Transform FondoEjeTematico;

    public Transform ImagenEjeTematico;

    public int factorTiempoImagen = 0;

    public float TiempoImagen = 0f;

    public Transform Video;

    private Control_Video_Desafio controlVideoDesafio;

    public virtual void Start()
    {
        guiFondo.gameObject.SetActive(false);
        CamaraObjeto.camera.enabled = false;
        controlPersonaje = miPersonaje.GetComponent("Control_Chilpilla_Movimiento") as Control_Chilpilla_Movimiento;
        controlLevita = miPersonaje.GetComponent("Control_Chilpilla_Levita_Objeto") as Control_Chilpilla_Levita_Objeto;
        estadoChilpilla = miPersonaje.GetComponent("Control_Chilpilla_Estado") as Control_Chilpilla_Estado;
        ControCamaraDesafio = CamaraObjeto.GetComponent("Control_Camara_Basico") as Control_Camara_Basico;
        ControCamaraPlayer = CamaraPlayer.GetComponent("Control_Camara_Basico") as Control_Camara_Basico;
        alturaGui = guiFondo.position.y;
        factorGui = 0;
        // State 7 sets this flag to 1 just before reloading the level; clearing it here and
        // starting at state 1 skips the proximity check, so a retry begins right away and the flag
        // does not carry over to a later load.
        if (PlayerPrefs.GetInt("estadoDesafioEscalera") == 1)
        {
            PlayerPrefs.SetInt("estadoDesafioEscalera", 0);
            PlayerPrefs.Save();
            estado_desafio = 1;
        }
        ImagenEjeTematico.gameObject.SetActive(false);
        FondoEjeTematico.gameObject.SetActive(false);
        TiempoImagen = 0;
        controlVideoDesafio = (Control_Video_Desafio)Video.gameObject.GetComponent(typeof(Control_Video_Desafio));
    }

    public virtual void Update()
    {
        if (estado_desafio == 0 && !termino_desafio)
        {
            guiFondo.gameObject.SetActive(false);
            // At exactly distanciaActivacion the challenge still activates, because only >= is
            // excluded; termino_desafio keeps a finished challenge from restarting here.
            if (!(Vector3.Distance(miPersonaje.position, transform.position) >= distanciaActivacion))
            {
                estado_desafio = 1;
            }
        }
        if (estado_desafio == 1)
        {
            Control_Camara.DefineTarjet(null);
            estadoMusica.Play(pistaDesafio);
            estadoChilpilla.estadoLevitar = true;
            controlPersonaje.bloqueoAtaque = true;
            controlPersonaje.bloqueoMovimiento = true;
            cinematicaInicial.Play();
            // The character is moved to the start mark and blocked from moving and attacking until
            // state 6 succeeds.
            miPersonaje.position = posInicialPersonaje.position;
            miPersonaje.rotation = posInicialPersonaje.rotation;
            Control_Checkpoint.SetCheck(1);
            estado_desafio = 2;
            // Stage 2 runs in this same frame, so the first frame's deltaTime is already taken off
            // these 2 seconds.
            auxTiempo = 2;
        }
        if (estado_desafio == 2)
        {
            auxTiempo -= Time.deltaTime;
            if (!(auxTiempo > 0))
            {
                estado_desafio = 3;
            }
        }
        if (estado_desafio == 3 && cinematicaInicial.IsDone())
        {
            // Sets the full countdown here, before the image and video stages, so tiempo_desafio
            // is already full when state 4 begins.
            auxTiempo = 4;
            estado_desafio = 101;
            tiempo_desafio = TiempoDesafioSegundos;
        }
        if (estado_desafio == 101 && ImagenEjeTematico && cinematicaInicial.IsDone())
        {
            Gui_General.MostrarDestelloANegro(1, false);
            Gui_General.swEje = true;
            ImagenEjeTematico.gameObject.SetActive(true);
            FondoEjeTematico.gameObject.SetActive(true);
            // TiempoImagen grows by factorTiempoImagen per second; with a factor of 2 the image
            // stays for 5 seconds before reaching 10.
            if (!(TiempoImagen >= 10))
            {
                TiempoImagen = TiempoImagen + factorTiempoImagen * Time.deltaTime;
            }
            else
            {
                TiempoImagen = 0;
                ImagenEjeTematico.gameObject.SetActive(false);
                FondoEjeTematico.gameObject.SetActive(false);
                estado_desafio = 102;
                // The first argument scales with text length: a 70-character text passes 10.
                Gui_General.MostrarMensaje(texto_escena.Length / 7, texto_escena);
            }
        }
        if (estado_desafio == 102 && Video && cinematicaInicial.IsDone())
        {
            controlVideoDesafio.etapa = 2;
            estado_desafio = 103;
        }
        // Waits until the video component reports etapa 4 before starting play.
        if (estado_desafio == 103 && controlVideoDesafio.etapa == 4)
        {
            Gui_General.swEje = false;
            estado_desafio = 4;
            this.Control_Mensaje_Desafio.SwPlay = true;
        }
        if (estado_desafio == 4 && Administrador_Escena.EsJugable())
        {
            auxTiempo -= Time.deltaTime;
            guiFondo.gameObject.SetActive(true);
            // factorGui is capped at 1, so over the first second the panel slides from 0.3 above
            // its resting height down to it and then stays.
            factorGui += Time.deltaTime;
            if (factorGui > 1)
            {
                factorGui = 1;
            }
            Vector3 position = guiFondo.position;
            position.y = Mathf.Lerp(alturaGui + 0.3f, alturaGui, factorGui);
            guiFondo.position = position;
            tiempo_desafio -= Time.deltaTime;
            // The cast truncates, so 59.7 seconds left shows as 59.
            int tiempoRestante = (int)tiempo_desafio;
            guiTiempo.text = string.Empty + tiempoRestante;
            estado_toma_obj = controlLevita.GetDetectaObjetoTomado();
            if (estado_toma_obj)
            {
                // swTomado makes the pickup sound play once per grab; it is cleared when the
                // object is released.
                if (!swTomado)
                {
                    audioTomado.Play();
                    swTomado = true;
                }
                swEncajado = false;
                objeto_actual = controlLevita.GetObjetoTomado();
                // Subtracting Vector3.back adds 2.5 on z, and then half a unit is added upward: an
                // object at (1,2,3) gives a camera spot of (1,2.5,5.5).
                vector_lugar = objeto_actual.transform.position - Vector3.back * 2.5f;
                vector_lugar += Vector3.up / 2;
                camara_persigue = true;
                CamaraPlayer.camera.enabled = false;
                // Only on the first frame of a grab is the object camera placed directly and the
                // matching "Final " + name slot looked up and shown, so each levitable object
                // needs a slot with that name.
                if (!CamaraObjeto.camera.enabled)
                {
                    vector_distancia = Vector3.zero;
                    CamaraObjeto.transform.position = vector_lugar;
                    CamaraObjeto.camera.enabled = true;
                    if (GameObject.Find("Final " + objeto_actual.name))
                    {
                        obj_lugar_final = GameObject.Find("Final " + objeto_actual.name);
                        obj_lugar_final.renderer.enabled = true;
                    }
                }
                vector_distancia = Vector3.zero;
                if (controlLevita.GetMagiaMovimiento())
                {
                    vector_sin_colision = controlLevita.GetVectorSinColision();
                    // While magic moves the object, a unit vector from the collision-free position
                    // toward the object is added to the camera spot, shifting it one unit along
                    // that direction.
                    vector_distancia = objeto_actual.transform.position - vector_sin_colision;
                    vector_distancia = vector_distancia.normalized;
                }
                // Moves 3.5×deltaTime of the remaining gap each frame, about 6% at 60 fps, so the
                // camera eases toward its spot.
                CamaraObjeto.transform.position = Vector3.Lerp(CamaraObjeto.transform.position, vector_lugar + vector_distancia, 3.5f * Time.deltaTime);
                CamaraObjeto.transform.LookAt(objeto_actual.transform);
                float distancia = Vector3.Distance(objeto_actual.transform.position, obj_lugar_final.transform.position);
                float angulo = Quaternion.Angle(objeto_actual.transform.rotation, obj_lugar_final.transform.rotation);
                // A piece counts only when it is within MagenDistanciaObj units and
                // MagenRotacionObj degrees of its slot and reflexion is false; it is then released
                // and untagged, and state 5 snaps it into place.
                if (!(distancia > MagenDistanciaObj) && !(angulo > MagenRotacionObj) && !Control_Chilpilla_Levita_Objeto.reflexion)
                {
                    cantidad_logradas++;
                    obj_lugar_final.renderer.enabled = false;
                    controlLevita.SetQuitarObjetoLevita();
                    objeto_actual.transform.tag = "Untagged";
                    estado_desafio = 5;
                }
            }
            else
            {
                swTomado = false;
                if (obj_lugar_final)
                {
                    obj_lugar_final.renderer.enabled = false;
                }
                camara_posi_inicial = false;
                CamaraPlayer.camera.enabled = true;
                CamaraObjeto.camera.enabled = false;
            }
            // This check runs after the fit check, so if time ends in the same frame a piece fits,
            // state 6 replaces state 5.
            if (!(tiempo_desafio > 0))
            {
                estado_desafio = 6;
            }
        }
        if (estado_desafio == 5)
        {
            if (!swEncajado)
            {
                audioEncajado.Play();
                swEncajado = true;
            }
            // Moves 2×deltaTime of the remaining distance per frame; once within 0.25 units it is
            // snapped exactly onto the slot.
            objeto_actual.transform.position = Vector3.Lerp(objeto_actual.transform.position, obj_lugar_final.transform.position, 2 * Time.deltaTime);
            float distancia = Vector3.Distance(objeto_actual.transform.position, obj_lugar_final.transform.position);
            Debug.Log("feflecta" + Control_Chilpilla_Levita_Objeto.reflexion);
            if (!(distancia > 0.25f) && !Control_Chilpilla_Levita_Objeto.reflexion)
            {
                objeto_actual.transform.position = obj_lugar_final.transform.position;
                objeto_actual.transform.rotation = obj_lugar_final.transform.rotation;
                // Vector3 == allows a tiny tolerance, and the position was just assigned, so this
                // returns to state 4 for the next piece.
                if (objeto_actual.transform.position == obj_lugar_final.transform.position)
                {
                    controlLevita.SetBuscaObjetoLevita();
                    estado_desafio = 4;
                }
                Debug.Log("Listo");
                // When the last piece lands, state 6 runs in this same frame because it is tested
                // next.
                if (cantidad_logradas == CantObjACompletar)
                {
                    estado_desafio = 6;
                }
            }
        }
        if (estado_desafio == 6)
        {
            if (cantidad_logradas == CantObjACompletar)
            {
                guiFondo.gameObject.SetActive(false);
                estadoMusica.Play(pistaNormal);
                estadoChilpilla.estadoLevitar = false;
                CamaraObjeto.camera.enabled = false;
                CamaraPlayer.camera.enabled = true;
                controlPersonaje.bloqueoAtaque = false;
                controlPersonaje.bloqueoMovimiento = false;
                // termino_desafio with state 0 leaves the challenge idle for good, because state 0
                // no longer checks distance.
                termino_desafio = true;
                estado_desafio = 0;
                // Divides by 4 here instead of 7: an 80-character text passes 20.
                Gui_General.MostrarMensaje(TextoFinalizarBien.Length / 4, TextoFinalizarBien);
                Control_Camara.DefineTarjet(targetFinal);
            }
            else
            {
                Debug.Log("No Completo");
                Gui_General.MostrarMensaje(TextoFinalizarMal.Length / 4, TextoFinalizarMal);
                // The timer is refilled and any held object is dropped; the return skips state 7
                // in this frame, so the full 5-second wait starts next frame.
                tiempo_desafio = TiempoDesafioSegundos;
                controlLevita.SueltaObjeto();
                ControCamaraDesafio.Vibrar(6);
                ControCamaraPlayer.Vibrar(6);
                Gui_General.MostrarFadeANegro(8, false);
                PolvoDerrumbe.Play();
                auxTiempo = 5;
                estado_desafio = 7;
                return;
            }
        }
        if (estado_desafio == 7)
        {
            auxTiempo -= Time.deltaTime;
            estado_toma_obj = controlLevita.GetDetectaObjetoTomado();
            // The reload also waits until no object is held, so it can go past 5 seconds.
            if (!(auxTiempo > 0) && !estado_toma_obj)
            {
                guiFondo.gameObject.SetActive(false);
                Vector3 position = guiFondo.position;
                position.y = alturaGui;
                guiFondo.position = position;
                // Sets the flag that Start reads after the reload, so the retry begins at state 1.
                PlayerPrefs.SetInt("estadoDesafioEscalera", 1);
                PlayerPrefs.Save();
                Application.LoadLevel(Application.loadedLevel);
            }
        }
    }
}
