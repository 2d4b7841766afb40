/*
 * Runs a stepping-stone challenge in which the player must jump to the stone whose horizontal
 * distance matches a value shown in a randomly chosen unit. Update drives two state machines each
 * frame. The first, estadoDesafio, covers the intro: an image on a timer, a video stage, and a
 * check that the player holds the required staff. The second, estadoRocaActual, moves through
 * phases 1 to 7 for each jump: hide and retire stones behind the player, pick a random closer
 * target, show its distance, hide look-alike stones, then wait for a landing. Every child of rocas
 * must carry a Control_Desafio_Conversion_Unidades_Roca, whose AlturaMover height this class sets
 * and whose tengoMiPersonaje flag it reads.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Control_Desafio_Conversion_Unidades_General : MonoBehaviour
{
    /// <summary>
    /// Both end stones must carry the stone component, because Update casts it and dereferences it
    /// every frame without a null check.
    /// </summary>
    public Transform rocaInicial;

    public Transform rocaFinal;

    public Transform miPersonaje;

    public Control_Chilpilla_Salto_Magico estadoSaltoMagico;

    public Transform miCamara;

    /// <summary>
    /// Parent object whose every child is treated as a stone; each child needs the stone component
    /// or the loops below throw.
    /// </summary>
    public Transform rocas;

    public string mensajeRequiereBaculo;

    public string mensajeInicial;

    public string mensajePrimera;

    public string mensajeFallo;

    public string mensajeFinal;

    /// <summary>
    /// Upper bound on the horizontal distance from the current stone to a candidate target.
    /// </summary>
    public int maxDistancia = 20;

    public float alturaOculto = -10;

    public float alturaMostrar = 1;

    /// <summary>
    /// A stone that is not the target is sunk when its distance from the current stone differs from
    /// the target's distance by less than this value.
    /// </summary>
    public float distanciaOcultaSimilar = 3;

    public int checkPointInicio;

    public int checkPointFinal;

    public Control_Musica_Ambiente controlMusica;

    public int pistaAntes;

    public int pistaDesafio;

    public int pistaAldea;

    public AudioSource audioEquivocado;

    public Control_Mensaje_Desafio Control_Mensaje_Desafio;

    public Transform objFondoDistancia;

    public GUIText objTextoDistancia;

    public Transform ImagenEjeTematico;

    public Transform FondoEjeTematico;

    public int factorTiempoImagen;

    public float TiempoImagen;

    public Transform Video;

    private Control_Video_Desafio controlVideoDesafio;

    private float swMensajeRequiereBaculo;

    private bool done;

    private int rocaActual;

    private int estadoRocaActual;

    private Transform transfActual;

    private Transform transfSiguiente;

    private int ultimaRoca;

    private int distanciaSiguiente;

    private Control_Camara_Basico controlCamara;

    private bool swFallo;

    private bool estadoDistancia;

    private float factorTextoDistancia;

    private float posInicioDistancia;

    private bool swTarget;

    /// <summary>
    /// Zero means no unit is chosen yet; 1 to 3 index listaUnidades from 0 to 2. Because the field
    /// is static, every instance of this class shares it.
    /// </summary>
    [NonSerialized]
    public static int unidadConversion;

    private Control_Chilpilla_Movimiento ChilpillaMovimiento;

    private bool SwVideoAyuda;

    private bool SwVideoinicio;

    /// <summary>
    /// Intro stages are 101 (image), 102 to 103 (video) and 104 (staff check); 0 means idle.
    /// </summary>
    public int estadoDesafio;

    /// <summary>
    /// Setting transfActual to rocaFinal here makes the start-stone check in Update pass before the
    /// challenge has begun.
    /// </summary>
    public virtual void Start()
    {
        swMensajeRequiereBaculo = 0;
        done = false;
        rocaActual = 0;
        estadoRocaActual = 0;
        ultimaRoca = 0;
        transfActual = rocaFinal;
        posInicioDistancia = objFondoDistancia.position.y;
        if (miCamara)
        {
            controlCamara = miCamara.GetComponent("Control_Camara_Basico") as Control_Camara_Basico;
        }
        ImagenEjeTematico.gameObject.SetActive(false);
        FondoEjeTematico.gameObject.SetActive(false);
        TiempoImagen = 0;
        // Requires a scene object named Chilpilla; GameObject.Find returns null otherwise and the
        // chained call throws.
        ChilpillaMovimiento = (Control_Chilpilla_Movimiento)GameObject.Find("Chilpilla").gameObject.GetComponent(typeof(Control_Chilpilla_Movimiento));
        controlVideoDesafio = (Control_Video_Desafio)Video.gameObject.GetComponent(typeof(Control_Video_Desafio));
        SwVideoinicio = false;
    }

    /// <summary>
    /// The first part handles the intro and the distance label. After done is set, only that label
    /// fade still runs. Otherwise at most one jump phase advances per branch each frame, and the
    /// phases chain in order within the same frame where their conditions allow.
    /// </summary>
    public virtual void Update()
    {
        Control_Desafio_Conversion_Unidades_Roca roca = null;
        Control_Chilpilla_Estado estadoPersonaje = null;
        object elemento = null;
        Transform hijo = null;
        // The seed only changes once per whole second since startup, so draws made within the same
        // second begin from the same seed.
        UnityEngine.Random.seed = (int)Time.realtimeSinceStartup;
        if (estadoDesafio == 101 && ImagenEjeTematico)
        {
            Gui_General.MostrarDestelloANegro(1, false);
            Gui_General.swEje = true;
            ChilpillaMovimiento.bloqueoAtaque = true;
            ChilpillaMovimiento.bloqueoMovimiento = true;
            ImagenEjeTematico.gameObject.SetActive(true);
            FondoEjeTematico.gameObject.SetActive(true);
            // The timer grows by factorTiempoImagen per second, so with a factor of 2 the image
            // stays up for about 5 seconds before it reaches 10.
            if (TiempoImagen < 10f)
            {
                TiempoImagen = TiempoImagen + factorTiempoImagen * Time.deltaTime;
            }
            else
            {
                TiempoImagen = 0;
                ImagenEjeTematico.gameObject.SetActive(false);
                FondoEjeTematico.gameObject.SetActive(false);
                estadoDesafio = 102;
            }
        }
        if (estadoDesafio == 102 && Video)
        {
            controlVideoDesafio.etapa = 2;
            estadoDesafio = 103;
        }
        // Waits for the video component to report etapa 4, then unblocks the player and clears
        // SwVideoAyuda, which lets the start-stone check set stage 104.
        if (estadoDesafio == 103)
        {
            Debug.Log("Etapa = " + controlVideoDesafio.etapa);
            if (controlVideoDesafio.etapa == 4)
            {
                Debug.Log("Susseful");
                ChilpillaMovimiento.bloqueoAtaque = false;
                ChilpillaMovimiento.bloqueoMovimiento = false;
                Gui_General.swEje = false;
                SwVideoAyuda = false;
                estadoDesafio = 104;
            }
        }
        estadoPersonaje = miPersonaje.GetComponent("Control_Chilpilla_Estado") as Control_Chilpilla_Estado;
        IEnumerator recorrido;
        if (estadoDesafio == 104)
        {
            // Starting the challenge puts rocaActual and estadoRocaActual at 1 and clears
            // rocaUsada on every stone. Landing on stones, the start stone included, sets that
            // flag through collisions.
            if (estadoPersonaje.baculoActual == 1 && (!SwVideoAyuda))
            {
                Control_Checkpoint.SetCheck(checkPointInicio);
                transfActual = rocaInicial;
                estadoRocaActual = 1;
                rocaActual = 1;
                Debug.Log("INICIO");
                Control_Mensaje_Desafio.SwPlay = true;
                estadoPersonaje.estadoSaltoMagico = true;
                Control_Camara.DefineTarjet(null);
                // ultimaRoca is 0 only before the first start, so the opening message and the
                // challenge music play once.
                if (ultimaRoca == 0)
                {
                    Gui_General.MostrarMensaje(mensajeInicial.Length / 8, mensajeInicial);
                    controlMusica.Play(pistaDesafio);
                }
                recorrido = UnityRuntimeServices.GetEnumerator(rocas);
                while (recorrido.MoveNext())
                {
                    elemento = recorrido.Current;
                    hijo = elemento as Transform;
                    UnityRuntimeServices.Update(recorrido, elemento);
                    roca = hijo.GetComponent("Control_Desafio_Conversion_Unidades_Roca") as Control_Desafio_Conversion_Unidades_Roca;
                    roca.rocaUsada = false;
                }
                estadoDesafio = 0;
            }
            else
            {
                // swMensajeRequiereBaculo works as a cooldown. After the message shows, the value
                // sits above 1 and keeps growing while the player stays on the start stone. It
                // only drops back to 1 or below once the player leaves, so the message can show
                // again on the next return.
                if (!(swMensajeRequiereBaculo > 1f))
                {
                    Gui_General.MostrarMensaje(mensajeRequiereBaculo.Length / 4, mensajeRequiereBaculo);
                    swMensajeRequiereBaculo = 1;
                }
                swMensajeRequiereBaculo = swMensajeRequiereBaculo + Time.deltaTime;
                estadoDesafio = 0;
            }
        }
        // factorTextoDistancia rises to a cap of 1 while a distance is shown. Once hidden, it
        // falls and the label is deactivated only after the factor goes below 0.
        if (estadoDistancia)
        {
            factorTextoDistancia = factorTextoDistancia + Time.deltaTime;
            if (factorTextoDistancia > 1f)
            {
                factorTextoDistancia = 1;
            }
            objFondoDistancia.gameObject.SetActive(true);
        }
        else if (factorTextoDistancia >= 0f)
        {
            factorTextoDistancia = factorTextoDistancia - Time.deltaTime;
        }
        else
        {
            objFondoDistancia.gameObject.SetActive(false);
        }
        if (done)
        {
            return;
        }
        // The camera target is defined once: the start stone before the challenge, otherwise none.
        if (!swTarget)
        {
            if (rocaActual == 0)
            {
                Control_Camara.DefineTarjet(rocaInicial);
            }
            else
            {
                Control_Camara.DefineTarjet(null);
            }
            swTarget = true;
        }
        Control_Desafio_Conversion_Unidades_Roca rocaOculta;
        IEnumerator recorridoOcultar;
        IEnumerator recorridoUsadas;
        UnityScript.Lang.Array candidatas;
        int indice;
        IEnumerator recorridoCandidatas;
        IEnumerator recorridoMostrar;
        IEnumerator recorridoSimilares;
        Control_Desafio_Conversion_Unidades_Roca rocaDeInicio;
        Control_Desafio_Conversion_Unidades_Roca rocaDeFinal;
        Control_Desafio_Conversion_Unidades_Roca rocaFallida;
        Control_Desafio_Conversion_Unidades_Roca rocaEnEspera;
        IEnumerator recorridoLlegada;
        if (factorTextoDistancia >= 0f)
        {
            // Slides the label between its start height at factor 1 and 0.2 units higher at factor
            // 0; at factor 0.5 it sits 0.1 units up.
            float y = posInicioDistancia + 0.2f * (1 - factorTextoDistancia);
            Vector3 position = objFondoDistancia.position;
            position.y = y;
            objFondoDistancia.position = position;
        }
        roca = rocaInicial.GetComponent("Control_Desafio_Conversion_Unidades_Roca") as Control_Desafio_Conversion_Unidades_Roca;
        // On the first visit, SwVideoinicio is still false, so this plays the intro image and
        // video. On later visits it jumps straight to the staff check. transfActual equals
        // rocaInicial only after a start, which stops this from firing again mid-challenge.
        if (roca.tengoMiPersonaje == true && transfActual.GetInstanceID() != rocaInicial.GetInstanceID())
        {
            if (!SwVideoAyuda && !SwVideoinicio)
            {
                SwVideoinicio = true;
                SwVideoAyuda = true;
                estadoDesafio = 101;
            }
            if (!SwVideoAyuda && SwVideoinicio == true)
            {
                estadoDesafio = 104;
            }
        }
        else if (!SwVideoAyuda)
        {
            swMensajeRequiereBaculo = swMensajeRequiereBaculo - Time.deltaTime;
        }
        roca = rocaFinal.GetComponent("Control_Desafio_Conversion_Unidades_Roca") as Control_Desafio_Conversion_Unidades_Roca;
        // Reaching the final stone runs its actions once; state 100 stops a repeat and leads to
        // sinking every stone and setting done.
        if (roca.tengoMiPersonaje == true && !done && estadoRocaActual != 100)
        {
            Control_Checkpoint.SetCheck(checkPointFinal);
            Gui_General.MostrarMensaje(mensajeFinal.Length / 4, mensajeFinal);
            controlMusica.Play(pistaAldea);
            estadoPersonaje.estadoSaltoMagico = false;
            OcultarValorDesafioConversionUnidades();
            estadoRocaActual = 100;
        }
        if (estadoRocaActual == 100)
        {
            recorrido = UnityRuntimeServices.GetEnumerator(rocas);
            while (recorrido.MoveNext())
            {
                elemento = recorrido.Current;
                hijo = elemento as Transform;
                UnityRuntimeServices.Update(recorrido, elemento);
                rocaOculta = hijo.GetComponent("Control_Desafio_Conversion_Unidades_Roca") as Control_Desafio_Conversion_Unidades_Roca;
                rocaOculta.AlturaMover = alturaOculto;
            }
            done = true;
            OcultarValorDesafioConversionUnidades();
            return;
        }
        // ultimaRoca keeps the highest jump count reached, so it is not lowered when a failure
        // resets rocaActual to 1.
        if (ultimaRoca < rocaActual)
        {
            ultimaRoca = rocaActual;
        }
        // Phase 1 sinks each visible stone that is farther from rocaFinal horizontally than the
        // current stone. Subtracting Vector3.up times y flattens both points to height 0. The
        // first stone skips this phase.
        if (rocaActual > 1 && estadoRocaActual == 1)
        {
            recorridoOcultar = UnityRuntimeServices.GetEnumerator(rocas);
            while (recorridoOcultar.MoveNext())
            {
                elemento = recorridoOcultar.Current;
                hijo = elemento as Transform;
                UnityRuntimeServices.Update(recorridoOcultar, elemento);
                if (hijo.position.y <= alturaOculto + 0.1f)
                {
                    continue;
                }
                roca = hijo.GetComponent("Control_Desafio_Conversion_Unidades_Roca") as Control_Desafio_Conversion_Unidades_Roca;
                if (!(Vector3.Distance(rocaFinal.position - Vector3.up * rocaFinal.position.y, transfActual.position - Vector3.up * transfActual.position.y) >= Vector3.Distance(rocaFinal.position - Vector3.up * rocaFinal.position.y, hijo.position - Vector3.up * hijo.position.y)))
                {
                    roca.AlturaMover = alturaOculto;
                }
            }
            estadoRocaActual = 2;
        }
        else if (rocaActual == 1 && estadoRocaActual == 1)
        {
            estadoRocaActual = 2;
        }
        // Phase 2 marks the same farther stones as used so they can never become targets; the
        // first stone skips it too.
        if (rocaActual > 1 && estadoRocaActual == 2)
        {
            recorridoUsadas = UnityRuntimeServices.GetEnumerator(rocas);
            while (recorridoUsadas.MoveNext())
            {
                elemento = recorridoUsadas.Current;
                hijo = elemento as Transform;
                UnityRuntimeServices.Update(recorridoUsadas, elemento);
                roca = hijo.GetComponent("Control_Desafio_Conversion_Unidades_Roca") as Control_Desafio_Conversion_Unidades_Roca;
                if (!roca.rocaUsada && !(Vector3.Distance(rocaFinal.position - Vector3.up * rocaFinal.position.y, transfActual.position - Vector3.up * transfActual.position.y) >= Vector3.Distance(rocaFinal.position - Vector3.up * rocaFinal.position.y, hijo.position - Vector3.up * hijo.position.y)))
                {
                    roca.rocaUsada = true;
                }
            }
            estadoRocaActual = 3;
        }
        else if (rocaActual == 1 && estadoRocaActual == 2)
        {
            estadoRocaActual = 3;
        }
        candidatas = new UnityScript.Lang.Array();
        indice = 0;
        // Phase 3 clears the shown unit and collects unused stones that are strictly closer to the
        // goal and within maxDistancia of the current stone. For example, with the current stone
        // 30 from the goal and maxDistancia 20, a stone 24 from the goal and 5 away qualifies, but
        // one 10 from the goal and 25 away does not.
        if (rocaActual >= 1 && estadoRocaActual == 3)
        {
            indice = 1;
            OcultarValorDesafioConversionUnidades();
            recorridoCandidatas = UnityRuntimeServices.GetEnumerator(rocas);
            while (recorridoCandidatas.MoveNext())
            {
                elemento = recorridoCandidatas.Current;
                hijo = elemento as Transform;
                UnityRuntimeServices.Update(recorridoCandidatas, elemento);
                roca = hijo.GetComponent("Control_Desafio_Conversion_Unidades_Roca") as Control_Desafio_Conversion_Unidades_Roca;
                if (!roca.rocaUsada && !(Vector3.Distance(rocaFinal.position - Vector3.up * rocaFinal.position.y, transfActual.position - Vector3.up * transfActual.position.y) <= Vector3.Distance(rocaFinal.position - Vector3.up * rocaFinal.position.y, hijo.position - Vector3.up * hijo.position.y)) && !(Vector3.Distance(transfActual.position - Vector3.up * transfActual.position.y, hijo.position - Vector3.up * hijo.position.y) > maxDistancia))
                {
                    candidatas.Add(hijo);
                }
            }
            if (candidatas.length > 0)
            {
                indice = UnityEngine.Random.Range(0, candidatas.length);
                transfSiguiente = candidatas[indice] as Transform;
                // The horizontal distance is floored, so 5.7 becomes 5.
                distanciaSiguiente = Mathf.FloorToInt(Vector3.Distance(transfActual.position - Vector3.up * transfActual.position.y, transfSiguiente.position - Vector3.up * transfSiguiente.position.y));
                estadoRocaActual = 4;
            }
        }
        // indice equals 1 only when phase 3 ran and found no candidates, since a successful pick
        // has already moved the state to 4. In that case the final stone becomes the target.
        if (candidatas.length == 0 && rocaActual >= 1 && estadoRocaActual == 3 && indice == 1)
        {
            transfSiguiente = rocaFinal;
            distanciaSiguiente = Mathf.FloorToInt(Vector3.Distance(transfActual.position - Vector3.up * transfActual.position.y, transfSiguiente.position - Vector3.up * transfSiguiente.position.y));
            estadoRocaActual = 4;
        }
        // Phase 4 shows the distance and raises stones. While ultimaRoca is 1, only the target
        // rises; once ultimaRoca is above 1, the two branches together raise every unused stone.
        if (rocaActual >= 1 && estadoRocaActual == 4)
        {
            MostrarValorDesafioConversionUnidades(distanciaSiguiente);
            recorridoMostrar = UnityRuntimeServices.GetEnumerator(rocas);
            while (recorridoMostrar.MoveNext())
            {
                elemento = recorridoMostrar.Current;
                hijo = elemento as Transform;
                UnityRuntimeServices.Update(recorridoMostrar, elemento);
                roca = hijo.GetComponent("Control_Desafio_Conversion_Unidades_Roca") as Control_Desafio_Conversion_Unidades_Roca;
                if (roca.rocaUsada)
                {
                    continue;
                }
                if (ultimaRoca > 1 && hijo.GetInstanceID() != rocaFinal.GetInstanceID() && hijo.GetInstanceID() != transfSiguiente.GetInstanceID() && hijo.GetInstanceID() != transfActual.GetInstanceID())
                {
                    roca.AlturaMover = alturaMostrar;
                }
                else if (ultimaRoca == 1 && hijo.GetInstanceID() == transfSiguiente.GetInstanceID() || ultimaRoca > 1)
                {
                    roca.AlturaMover = alturaMostrar;
                }
            }
            estadoRocaActual = 5;
        }
        // Phase 5 sinks unused non-target stones whose distance from the current stone is within
        // distanciaOcultaSimilar of the target's. For example, with a target 8 away, another stone
        // 9.5 away and a limit of 3, the gap is 1.5, so that stone sinks. The first stone skips
        // this.
        if (rocaActual > 1 && estadoRocaActual == 5)
        {
            recorridoSimilares = UnityRuntimeServices.GetEnumerator(rocas);
            while (recorridoSimilares.MoveNext())
            {
                elemento = recorridoSimilares.Current;
                hijo = elemento as Transform;
                UnityRuntimeServices.Update(recorridoSimilares, elemento);
                roca = hijo.GetComponent("Control_Desafio_Conversion_Unidades_Roca") as Control_Desafio_Conversion_Unidades_Roca;
                if (!roca.rocaUsada && hijo.GetInstanceID() != transfSiguiente.GetInstanceID() && !(Mathf.Abs(Vector3.Distance(transfActual.position - Vector3.up * transfActual.position.y, transfSiguiente.position - Vector3.up * transfSiguiente.position.y) - Vector3.Distance(hijo.position - Vector3.up * hijo.position.y, transfActual.position - Vector3.up * transfActual.position.y)) >= distanciaOcultaSimilar))
                {
                    roca.AlturaMover = alturaOculto;
                }
            }
            estadoRocaActual = 6;
        }
        else if (rocaActual == 1 && estadoRocaActual == 5)
        {
            estadoRocaActual = 6;
        }
        // Phase 6 waits until the player stands on any stone other than the current one. A landing
        // on the target makes it current and returns to phase 1 with rocaActual increased. Any
        // other stone leads to phase 7.
        if (rocaActual >= 1 && estadoRocaActual == 6)
        {
            recorridoLlegada = UnityRuntimeServices.GetEnumerator(rocas);
            while (recorridoLlegada.MoveNext())
            {
                elemento = recorridoLlegada.Current;
                hijo = elemento as Transform;
                UnityRuntimeServices.Update(recorridoLlegada, elemento);
                roca = hijo.GetComponent("Control_Desafio_Conversion_Unidades_Roca") as Control_Desafio_Conversion_Unidades_Roca;
                if (hijo.GetInstanceID() != transfActual.GetInstanceID() && roca.tengoMiPersonaje == true)
                {
                    OcultarValorDesafioConversionUnidades();
                    if (hijo.GetInstanceID() == transfSiguiente.GetInstanceID())
                    {
                        transfActual = hijo;
                        estadoRocaActual = 1;
                        if (ultimaRoca == 1)
                        {
                            Gui_General.MostrarMensaje(mensajePrimera.Length / 4, mensajePrimera);
                        }
                        rocaActual++;
                        return;
                    }
                    estadoRocaActual = 7;
                    controlCamara.Vibrar(3f);
                    transfActual = hijo;
                    // swFallo is only ever set to true in this class, so the failure message and
                    // sound play at most once per component, and never on the first jump.
                    if (ultimaRoca > 1 && !swFallo)
                    {
                        swFallo = true;
                        Gui_General.MostrarMensaje(mensajeFallo.Length / 4, mensajeFallo);
                        audioEquivocado.Play();
                    }
                    return;
                }
            }
        }
        // Phase 7 sinks the wrongly chosen stone, which is now transfActual, and restarts
        // selection from it with rocaActual at 1.
        if (rocaActual >= 1 && estadoRocaActual == 7)
        {
            rocaFallida = transfActual.GetComponent("Control_Desafio_Conversion_Unidades_Roca") as Control_Desafio_Conversion_Unidades_Roca;
            rocaFallida.AlturaMover = alturaOculto;
            estadoRocaActual = 1;
            rocaActual = 1;
        }
        // rocaActual 0 means the challenge has not started: the start and final stones are raised
        // and every other stone is kept hidden, each frame.
        if (rocaActual != 0)
        {
            return;
        }
        rocaDeInicio = rocaInicial.GetComponent("Control_Desafio_Conversion_Unidades_Roca") as Control_Desafio_Conversion_Unidades_Roca;
        rocaDeInicio.AlturaMover = alturaMostrar;
        rocaDeFinal = rocaFinal.GetComponent("Control_Desafio_Conversion_Unidades_Roca") as Control_Desafio_Conversion_Unidades_Roca;
        rocaDeFinal.AlturaMover = alturaMostrar;
        IEnumerator recorridoInicio = UnityRuntimeServices.GetEnumerator(rocas);
        while (recorridoInicio.MoveNext())
        {
            elemento = recorridoInicio.Current;
            hijo = elemento as Transform;
            UnityRuntimeServices.Update(recorridoInicio, elemento);
            if (hijo.GetInstanceID() == rocaInicial.GetInstanceID() || hijo.GetInstanceID() == rocaFinal.GetInstanceID())
            {
                continue;
            }
            rocaEnEspera = hijo.GetComponent("Control_Desafio_Conversion_Unidades_Roca") as Control_Desafio_Conversion_Unidades_Roca;
            rocaEnEspera.AlturaMover = alturaOculto;
        }
    }

    /// <summary>
    /// The value comes from the distanciaSiguiente field, not the parameter. With a distance of 7,
    /// unit 1 shows 700, unit 2 shows 7 and unit 3 shows 0.007, followed by listaUnidades[unidad -
    /// 1].
    /// </summary>
    public virtual void MostrarValorDesafioConversionUnidades(float distancia)
    {
        float valor = Mathf.Round(distanciaSiguiente);
        if (unidadConversion == 0)
        {
            // Random.Range with int bounds excludes the upper bound, giving 1, 2 or 3. A unit is
            // drawn only when none is set, and phase 3 and the hide method clear it.
            unidadConversion = UnityEngine.Random.Range(1, 4);
        }
        if (unidadConversion == 1)
        {
            valor = Mathf.Round(valor * 100f);
        }
        if (unidadConversion == 2)
        {
            valor = Mathf.Round(valor) * 1f;
        }
        if (unidadConversion == 3)
        {
            valor = Mathf.Round(valor) / 1000f;
        }
        estadoDistancia = true;
        objTextoDistancia.text = "Tu objetivo: " + valor + " " + estadoSaltoMagico.listaUnidades[unidadConversion - 1];
    }

    /// <summary>
    /// Starts the label fade-out and clears the unit, so the next shown distance draws a new one.
    /// </summary>
    public virtual void OcultarValorDesafioConversionUnidades()
    {
        estadoDistancia = false;
        unidadConversion = 0;
    }
}
