/*
 * Runs a coordinate-aiming challenge as a state machine on the integer estado, advanced in Update
 * every frame; the checks are sequential ifs, so one frame can pass through several states. Once
 * the character references exist, it waits for the player to come close, then plays an intro
 * cinematic, a dialogue, a timed image and a video stage. After that it runs rounds: a random
 * integer target is shown, and while power 2 is active the player steps an aim marker across a
 * plane with the input axes. A matching launched power is animated to the enemy and counts a hit;
 * a miss or a timeout lets the enemy attack and repeats the round. After cantidadTotal hits it
 * plays the ending and hands the camera to siguienteTarjet; Start must run first to cache the
 * movement and video components.
 */
using Boo.Lang.Runtime;
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Control_Desafio_Coordenadas : MonoBehaviour
{
  /// <summary>
  /// Current step of the sequence: 0 to 15 run in order with the 101 to 103 video detour between 3
  /// and 4, 8 can fall back to 4, and 17 matches no branch, so the sequence ends there.
  /// </summary>
  public int estado = 0;
  public float distanciaActivacion = 10f;
  public int pistaDesafio = 1;
  /// <summary>
  /// Rounds up to this number show the coordinate labelled as "x =" and "y =". Later rounds show
  /// the bare pair.
  /// </summary>
  public int cantidadAyuda = 2;
  public int cantidadTotal = 8;
  public int minX = -5;
  public int maxX = 5;
  public int minY = -5;
  public int maxY = 5;
  public float factorMov = 1f;
  /// <summary>
  /// World distance for one coordinate unit on the plane. It is used both for the aim marker and
  /// for the solution point.
  /// </summary>
  public float distanciaValores = 1f;
  /// <summary>
  /// Seconds per round. It also caps tiempoActualDesafio, so the displayed countdown stops at 0.
  /// </summary>
  public float tiempoPorDesafio = 11f;
  public float factorVelocidadPoder = 1.5f;
  /// <summary>
  /// Countdown timer shared by states 3, 12 and 14, each of which sets its own starting value.
  /// </summary>
  private float auxTiempo;
  private int cantidadActual;
  private float factorActualPlano;
  private UnityEngine.Vector3 posActualPlano;
  private UnityEngine.Transform objetoOriginalMiraPoder;
  private float actualX;
  private float actualY;
  private bool estadoActual;
  private float tiempoActualDesafio;
  private int desafioX;
  private int desafioY;
  /// <summary>
  /// Slide factor for the message panel, from 0 (shown at its starting height) to 1 (raised 0.3
  /// units).
  /// </summary>
  private float factorGUI;
  private float posInicialGUI;
  private UnityEngine.Vector3 posDeseada;
  private int aciertos;
  private UnityEngine.Transform poderLanzadoChilpilla;
  private float factorAvancePoder;
  private UnityEngine.Vector3 posSolucion;
  /// <summary>
  /// Instance ID of the last launched power already judged, so the same projectile is never judged
  /// twice.
  /// </summary>
  private int ultimoIDPoder;
  public UnityEngine.Transform miPersonaje;
  public Control_Chilpilla_Estado estadoChilpilla;
  public Control_Chilpilla_Movimiento movimientoChilpilla;
  public Control_Chilpilla_MiraPoder miraPoderChilpilla;
  public UnityEngine.Transform miCamara;
  public Control_Camara controlCamara;
  public UnityEngine.Transform posInicialPersonaje;
  public UnityEngine.Transform miDuende;
  public Control_Duende_Malo estadoDuende;

  public UnityEngine.Transform FondoEjeTematico;
  public UnityEngine.Transform ImagenEjeTematico;
  public int factorTiempoImagen;
  public float TiempoImagen;
  public UnityEngine.Transform Video;
  private Control_Video_Desafio controlVideoDesafio;
  private Control_Chilpilla_Movimiento ChilpillaMovimiento;

  public UnityEngine.Texture2D miniaturaDuende;
  public string textoInicialDuende;
  public string textoInstrucciones;
  public UnityEngine.Transform planoCartesiano;
  public UnityEngine.Transform desdePlano;
  public UnityEngine.Transform hastaPlano;
  public Control_Cinematica cinematicaInicial;
  public int pistaNormal;
  public Control_Musica_Ambiente controlMusica;
  public UnityEngine.Transform objetoMiraPoder;
  public float ajusteX;
  public float ajusteY;
  public UnityEngine.Transform guiMensaje;
  public UnityEngine.GUIText guiTiempo;
  public UnityEngine.GUIText guiCoordenada;
  public UnityEngine.Transform limite1;
  public UnityEngine.Transform limite2;
  public UnityEngine.Transform posDuendeFinal;
  public UnityEngine.Transform posChilpillaFinal;
  public Control_Cinematica cinematicaFinal;
  public string patronQuedan;
  public string mensajeAcierto;
  public string mensajeFallo;
  public string mensajeFinal;
  public string mensajeFinal2;
  public UnityEngine.Transform siguienteTarjet;
  public UnityEngine.Texture2D imagenOk;
  public UnityEngine.Texture2D imagenWrong;
  public Control_Mensaje_Desafio Control_Mensaje_Desafio;
  public UnityEngine.AudioSource AudioInicial;
  public UnityEngine.AudioSource AudioFinal;
  public UnityEngine.Transform limiteInicial;

  public virtual void Start()
  {
    this.auxTiempo = 0.0f;
    this.posDeseada = new UnityEngine.Vector3();
    this.posSolucion = new UnityEngine.Vector3();
    this.ultimoIDPoder = 0;

    this.ImagenEjeTematico.gameObject.SetActive(false);
    this.FondoEjeTematico.gameObject.SetActive(false);
    this.TiempoImagen = 0;
    // Looks up the movement component on the scene object named "Chilpilla". The video flow uses
    // it only to lock and unlock attack and movement.
    this.ChilpillaMovimiento = (Control_Chilpilla_Movimiento) UnityEngine.GameObject.Find("Chilpilla").gameObject.GetComponent(typeof (Control_Chilpilla_Movimiento));
    this.controlVideoDesafio = (Control_Video_Desafio) this.Video.gameObject.GetComponent(typeof (Control_Video_Desafio));
  }

  public virtual void Update()
  {
    // The component reference converts to true once it is assigned and not destroyed. Setup hides
    // the plane and message and records the message height that the slide animation uses as its
    // baseline.
    if (this.estado == 0 && this.estadoChilpilla)
    {
      this.limite1.gameObject.SetActive(false);
      this.limite2.gameObject.SetActive(false);
      this.estado = 1;
      Control_Camara.DefineTarjet(this.transform);
      this.auxTiempo = 0.0f;
      this.planoCartesiano.gameObject.SetActive(false);
      this.guiMensaje.gameObject.SetActive(false);
      this.posInicialGUI = this.guiMensaje.position.y;
    }
    if (this.estado == 1 && Vector3.Distance(this.miPersonaje.position, this.transform.position) < this.distanciaActivacion)
      this.estado = 2;
    // Requires an assigned intro cinematic; otherwise the sequence waits in state 2. The player is
    // moved to the start pose, checkpoint 1 is set, and the camera target is released. A 2-second
    // delay then runs before the dialogue.
    if (this.estado == 2 && this.cinematicaInicial)
    {
      this.cinematicaInicial.Play();
      this.miPersonaje.position = this.posInicialPersonaje.position;
      this.miPersonaje.rotation = this.posInicialPersonaje.rotation;
      Control_Checkpoint.SetCheck(1);
      Control_Camara.DefineTarjet(null);
      this.controlMusica.Play(this.pistaDesafio);
      this.estado = 3;
      this.auxTiempo = 2f;
    }
    if (this.estado == 3)
    {
      this.auxTiempo -= UnityEngine.Time.deltaTime;
      if (this.auxTiempo <= 0.0f)
      {
        // The display length comes from integer division of the text length, so a 120-character
        // text gives 30.
        Gui_General.MostrarDialogo(this.textoInicialDuende.Length / 4, this.miniaturaDuende, this.textoInicialDuende, false);
        this.AudioInicial.PlayDelayed(1);
        this.estado = 101;
      }
    }
    //flujo del video
    if (this.estado == 101 && this.ImagenEjeTematico && this.cinematicaInicial.IsDone())
    {
      Gui_General.MostrarDestelloANegro(1, false);
      Gui_General.swEje = true;
      this.ChilpillaMovimiento.bloqueoAtaque = true;
      this.ChilpillaMovimiento.bloqueoMovimiento = true;

      this.ImagenEjeTematico.gameObject.SetActive(true);
      this.FondoEjeTematico.gameObject.SetActive(true);
      if (this.TiempoImagen < 10.0f)
      {
        this.TiempoImagen += this.factorTiempoImagen * Time.deltaTime;
      }
      else
      {
        this.TiempoImagen = 0.0f;
        this.ImagenEjeTematico.gameObject.SetActive(false);
        this.FondoEjeTematico.gameObject.SetActive(false);
        this.estado = 102;
      }
    }
    // Hands control to the video component by setting its etapa to 2. State 103 then polls it each
    // frame until it reports 4, and only then unlocks the character.
    if (this.estado == 102 && this.Video && this.cinematicaInicial.IsDone())
    {
      this.controlVideoDesafio.etapa = 2;
      this.estado = 103;
    }
    if (this.estado == 103)
    {
      Debug.Log("Etapa = " + this.controlVideoDesafio.etapa);
      if (this.controlVideoDesafio.etapa == 4)
      {
        Debug.Log("Susseful");
        this.ChilpillaMovimiento.bloqueoAtaque = false;
        this.ChilpillaMovimiento.bloqueoMovimiento = false;
        Gui_General.swEje = false;
        this.estado = 4;
      }
    }
      /////fin flujo del video.
    if (this.estado == 4 && this.cinematicaInicial.IsDone())
    {
      this.limiteInicial.gameObject.SetActive(true);
      this.Control_Mensaje_Desafio.SwPlay = true;
      this.limite1.gameObject.SetActive(true);
      this.limite2.gameObject.SetActive(true);
      this.estado = 5;
      Gui_General.MostrarMensaje(this.textoInstrucciones.Length / 4, this.textoInstrucciones);
      this.objetoOriginalMiraPoder = this.miraPoderChilpilla.objetoMiraPoder;
      this.cantidadActual = 1;
    }
    if (this.estado == 5)
    {
      this.planoCartesiano.gameObject.SetActive(false);
      this.objetoMiraPoder.gameObject.SetActive(false);
      // The plane's stop point moves further along the path each round: round 3 of 8 gives 0.375
      // of the way from desdePlano to hastaPlano. The float casts avoid integer division, which
      // would give 0.
      this.factorActualPlano = (float) this.cantidadActual / (float) this.cantidadTotal;
      this.posActualPlano = UnityEngine.Vector3.Lerp(this.desdePlano.position, this.hastaPlano.position, this.factorActualPlano);
      this.estado = 6;
      this.planoCartesiano.position = this.desdePlano.position;
      this.estadoDuende.SetEstadoDefensa(true);
    }
    if (this.estado == 6)
    {
      // Lerp with deltaTime as its fraction makes the plane approach the stop point gradually, so
      // a 0.1 tolerance ends the move. Each frame here also resets the round: no target, a zeroed
      // timer and the panel raised.
      if (Vector3.Distance(this.planoCartesiano.position, this.posActualPlano) < 0.1f)
        this.estado = 7;
      this.planoCartesiano.position = UnityEngine.Vector3.Lerp(this.planoCartesiano.position, this.posActualPlano, UnityEngine.Time.deltaTime);
      this.estadoActual = false;
      this.tiempoActualDesafio = 0.0f;
      this.factorGUI = 1f;
    }
    if (this.estado == 7)
    {
      // Gives the plane's aim object to both the character's aim and the camera, and enables aim
      // control, before the round loop starts.
      this.miraPoderChilpilla.objetoMiraPoder = this.objetoMiraPoder;
      this.controlCamara.objetoMiraPoder = this.objetoMiraPoder;
      this.miraPoderChilpilla.permiteControl = true;
      this.estado = 8;
    }
    if (this.estado == 8)
    {
      if (this.estadoChilpilla.estadoRevivir > 0.0f)
      {
        this.estado = 4;
      }
      else
      {
        this.miDuende.LookAt(this.miPersonaje.position);
        // While a target is active and time remains, the panel slides down to its starting height;
        // otherwise it slides back up. A new target is drawn only once the panel is fully up
        // (factorGUI of 1).
        if (this.estadoActual && this.tiempoActualDesafio < this.tiempoPorDesafio)
        {
          this.factorGUI -= UnityEngine.Time.deltaTime;
          if (this.factorGUI < 0.0f)
            this.factorGUI = 0.0f;
        }
        else
        {
          this.factorGUI += UnityEngine.Time.deltaTime;
          if (this.factorGUI > 1f)
            this.factorGUI = 1f;
        }
        if (this.tiempoActualDesafio >= this.tiempoPorDesafio)
          this.tiempoActualDesafio = this.tiempoPorDesafio;
        Vector3 posicionMensaje = this.guiMensaje.position;
        posicionMensaje.y = this.posInicialGUI + this.factorGUI * 0.3f;
        this.guiMensaje.position = posicionMensaje;
        // Floor of the remaining time: with 11 seconds and 3.4 elapsed, this shows 7.
        this.guiTiempo.text = Mathf.Floor(this.tiempoPorDesafio - this.tiempoActualDesafio) + string.Empty;
        if (this.cantidadActual <= this.cantidadAyuda)
          this.guiCoordenada.text = "(  x = " + this.desafioX + "  ,  y = " + this.desafioY + "  )";
        else
          this.guiCoordenada.text = "( " + this.desafioX + "  ,  " + this.desafioY + "  )";
        // The aim is shown and steered only while power 2 is active. With any other power it is
        // hidden and reset to (0, 0).
        if (this.estadoChilpilla.poderActual == 2)
        {
          this.planoCartesiano.gameObject.SetActive(true);
          this.objetoMiraPoder.gameObject.SetActive(true);
          this.miraPoderChilpilla.permiteControl = false;
          float horizontal = Input.GetAxisRaw("Horizontal");
          float vertical = Input.GetAxisRaw("Vertical");
          // Coordinate x runs along negative world z and y along world y, with world x fixed at
          // the plane. For example, actualX of 2 with a spacing of 1 puts z at plane.z minus 2.
          this.posDeseada.z = this.planoCartesiano.position.z - this.actualX * this.distanciaValores;
          this.posDeseada.y = this.planoCartesiano.position.y + this.actualY * this.distanciaValores;
          this.posDeseada.x = this.planoCartesiano.position.x;
          this.objetoMiraPoder.position = UnityEngine.Vector3.Lerp(this.objetoMiraPoder.position, this.posDeseada, UnityEngine.Time.deltaTime * 5f);
          // Input counts only once the marker has settled within 0.1 of its goal, so holding an
          // axis moves one unit per settle rather than one per frame. The 0.1 axis threshold acts
          // as a dead zone, and the clamp keeps the aim inside the min and max bounds.
          if (Vector3.Distance(this.objetoMiraPoder.position, this.posDeseada) < 0.1f)
          {
            if (horizontal > 0.100000001490116)
              this.actualX += 1f;
            if (horizontal < -0.100000001490116)
              this.actualX -= 1f;
            if (vertical > 0.100000001490116)
              this.actualY += 1f;
            if (vertical < -0.100000001490116)
              this.actualY -= 1f;
            if ((double) this.actualX < (double) this.minX)
              this.actualX = this.minX;
            if ((double) this.actualX > (double) this.maxX)
              this.actualX = this.maxX;
            if ((double) this.actualY < (double) this.minY)
              this.actualY = this.minY;
            if ((double) this.actualY > (double) this.maxY)
              this.actualY = this.maxY;
          }
          if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetTypeOf(this.movimientoChilpilla.TransformPoder()), typeof (Transform)))
          {
            Transform poder = this.movimientoChilpilla.TransformPoder();
            // A new instance ID means a new projectile, and only then is the shot judged.
            if (poder.GetInstanceID() != this.ultimoIDPoder)
            {
              this.ultimoIDPoder = poder.GetInstanceID();
              // A hit needs a drawn target (estadoActual) and the snapped aim to equal it exactly;
              // both sides hold whole numbers because actualX/actualY only change in steps of 1
              // and are clamped to integer bounds.
              if (this.estadoActual && (double) this.actualX == (double) this.desafioX && (double) this.actualY == (double) this.desafioY)
              {
                // The early return skips the timer and enemy logic for this frame, so a hit can't
                // also count as a timeout.
                this.estado = 9;
                return;
              }
              else
              {
                // A miss jumps the timer to the limit. On the next pass through the ready-enemy
                // block the timeout branch fires, the enemy attacks, and the round restarts.
                this.tiempoActualDesafio = this.tiempoPorDesafio;
                this.poderLanzadoChilpilla = null;
              }
            }
          }
        }
        else
        {
          this.planoCartesiano.gameObject.SetActive(false);
          this.objetoMiraPoder.gameObject.SetActive(false);
          this.actualX = 0.0f;
          this.actualY = 0.0f;
        }
        // The round timer advances only while the enemy is ready and the scene is playable.
        if (this.estadoDuende.isListoParaAtaque() && Administrador_Escena.EsJugable())
        {
          this.tiempoActualDesafio += UnityEngine.Time.deltaTime;
          this.estadoChilpilla.estadoMiraPoder = true;
          if (this.tiempoActualDesafio < this.tiempoPorDesafio)
          {
            if (!this.estadoActual && this.factorGUI >= 1f)
            {
              this.estadoActual = true;
              // The integer Random.Range excludes its maximum, so the +1 makes maxX and maxY
              // reachable: bounds of -5 and 5 give 11 possible values. posSolucion uses the same
              // mapping as the aim marker.
              this.desafioX = UnityEngine.Random.Range(this.minX, this.maxX + 1);
              this.desafioY = UnityEngine.Random.Range(this.minY, this.maxY + 1);
              this.estadoDuende.PrepararseAtaque();
              this.posSolucion.z = this.planoCartesiano.position.z - this.desafioX * this.distanciaValores;
              this.posSolucion.y = this.planoCartesiano.position.y + this.desafioY * this.distanciaValores;
              this.posSolucion.x = this.planoCartesiano.position.x;
              this.guiMensaje.gameObject.SetActive(true);
              Debug.Log("Perapra ataque");
            }
          }
          else if (this.tiempoActualDesafio >= this.tiempoPorDesafio)
          {
            this.estadoDuende.LanzarAtaque(this.posSolucion, this.miPersonaje);
            // The remaining count includes the current round: with 8 in total during round 3, it
            // shows 6. cantidadActual is unchanged, so the same round repeats.
            Gui_General.MostrarMensaje(this.mensajeFallo.Length / 4, this.imagenWrong, this.mensajeFallo.Replace(this.patronQuedan, (this.cantidadTotal - this.cantidadActual + 1) + string.Empty));
            this.estado = 5;
          }
        }
      }
    }
    if (this.estado == 9)
    {
      this.planoCartesiano.gameObject.SetActive(false);
      this.objetoMiraPoder.gameObject.SetActive(false);
      this.estadoChilpilla.poderActual = 0;
      int poderActual = this.estadoChilpilla.GetPoderActual();
      // Passes the negative of the gap to 100: a current value of 40 gives -60.
      this.estadoChilpilla.GastaPoder((100 - poderActual) * -1);
      this.poderLanzadoChilpilla = this.movimientoChilpilla.TransformPoder();
      this.factorAvancePoder = 0.0f;
      this.estado = 10;
    }
    if (this.estado == 10)
    {
      this.limite2.gameObject.SetActive(false);
      this.estadoDuende.SetEstadoDefensa(false);
      // Each leg lasts 1/factorVelocidadPoder seconds, about 0.67 seconds at 1.5. This leg moves
      // the power from the camera to the solution point, and state 11 then carries it to one unit
      // above the enemy.
      this.factorAvancePoder += UnityEngine.Time.deltaTime * this.factorVelocidadPoder;
      if (this.factorAvancePoder > 1f)
        this.factorAvancePoder = 1f;
      if (this.poderLanzadoChilpilla)
        this.poderLanzadoChilpilla.position = UnityEngine.Vector3.Lerp(this.miCamara.transform.position, this.posSolucion, this.factorAvancePoder);
      if (this.factorAvancePoder >= 1f)
      {
        this.estado = 11;
        this.factorAvancePoder = 0.0f;
      }
    }
    if (this.estado == 11)
    {
      this.factorAvancePoder += UnityEngine.Time.deltaTime * this.factorVelocidadPoder;
      if (this.factorAvancePoder > 1f)
        this.factorAvancePoder = 1f;
      if (this.poderLanzadoChilpilla)
        this.poderLanzadoChilpilla.position = UnityEngine.Vector3.Lerp(this.posSolucion, this.miDuende.position + UnityEngine.Vector3.up, this.factorAvancePoder);
      if (this.factorAvancePoder >= 1f)
      {
        this.estado = 5;
        this.factorAvancePoder = 0.0f;
        this.estadoDuende.recibeGolpeExitoso();
        // After the hit, the message shows the rounds still left: with 8 in total during round 3,
        // it shows 5. Once round cantidadTotal is hit, state 12 waits 3 seconds before the ending.
        if (this.cantidadTotal > this.cantidadActual)
        {
          Gui_General.MostrarMensaje(this.mensajeAcierto.Length / 4, this.imagenOk, this.mensajeAcierto.Replace(this.patronQuedan, (this.cantidadTotal - this.cantidadActual) + string.Empty));
          ++this.cantidadActual;
          this.limite2.gameObject.SetActive(true);
        }
        else
        {
          this.estado = 12;
          this.auxTiempo = 3f;
        }
      }
    }
    if (this.estado == 12)
    {
      this.auxTiempo -= UnityEngine.Time.deltaTime;
      if (this.auxTiempo <= 0.0f)
        this.estado = 13;
    }
    if (this.estado == 13)
    {
      this.guiMensaje.gameObject.SetActive(false);
      this.estadoDuende.EntregaPergamino();
      this.cinematicaFinal.Play();

      
      // The final dialogue uses a fixed duration of 9. State 14 waits 10 seconds before the second
      // dialogue, whose duration is its text length divided by 5, and then switches back to the
      // normal music.
      Gui_General.MostrarDialogo(9L, this.miniaturaDuende, this.mensajeFinal, false);
      this.AudioFinal.PlayDelayed(2);
      this.miPersonaje.position = this.posChilpillaFinal.position;
      this.miPersonaje.rotation = this.posChilpillaFinal.rotation;
      this.miDuende.position = this.posDuendeFinal.position;
      this.miDuende.rotation = this.posDuendeFinal.rotation;
      this.auxTiempo = 10f;
      this.estado = 14;
    }
    if (this.estado == 14)
    {
      this.auxTiempo -= UnityEngine.Time.deltaTime;
      if (this.auxTiempo <= 0.0f)
      {
        Gui_General.MostrarDialogo(this.mensajeFinal2.Length / 5, this.miniaturaDuende, this.mensajeFinal2, false);
        this.controlMusica.Play(this.pistaNormal);
        this.estado = 15;
      }
    }
    // Once the final cinematic finishes, the sequence moves to 17, where no branch matches any
    // longer. The boundaries are restored and the camera follows the next target.
    if (this.estado != 15 || !this.cinematicaFinal.IsDone())
      return;
    this.estado = 17;
    this.limite1.gameObject.SetActive(true);
    this.limite2.gameObject.SetActive(false);
    this.estadoChilpilla.estadoMiraPoder = false;
    Control_Camara.DefineTarjet(this.siguienteTarjet);
    this.limiteInicial.gameObject.SetActive(false);
  }

  public virtual void Main()
  {
  }
}
