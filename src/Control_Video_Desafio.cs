/*
 * Shows a MovieTexture through this object's GUITexture as a stage machine whose stages are listed
 * below. Only play() moves it past stage 0. Then Update starts video and audio, fades the volume
 * up, and moves to stage 4 when the video stops, either because it ended or because Jump was
 * pressed. At stage 4 it hides the texture and deactivates the object. The static isPlaying flag
 * lets other code see whether a video is running.
 */
using System;
using UnityEngine;

[Serializable]
public class Control_Video_Desafio : MonoBehaviour
{
    public int              etapa;
        
    private MovieTexture    video;
    private bool            forzar;
    
    /// <summary>
    /// Static and excluded from serialization, so it is shared by every instance and resets with
    /// the domain rather than being saved.
    /// </summary>
    [NonSerialized]
    public static bool isPlaying;
	/*
        etapas =
        0 = inicio
        1 = esperando que el video se active
        2 = transicion de entrada
        3 = Video en pantalla
        4 = transicion final
    */
		   
    public virtual void Start ()
    {    
        video = guiTexture.texture as MovieTexture;
        audio.clip = video.audioClip;
        // Starts silent so the stage-3 fade begins from zero.
        audio.volume = 0;
        guiTexture.enabled = false;
        etapa = 0;
    }
    
    public virtual void Update ()
    {
        if(etapa == 2)
        {
            guiTexture.enabled = true;
            video.Play();
            audio.Play();
            etapa++;
            isPlaying = true;
        }
        
        if(etapa == 3 && video.isPlaying)
        {
            // Volume rises by one unit per second of frame time, reaching full volume about one
            // second after playback starts.
            audio.volume += Time.deltaTime;
            if(audio.volume > 1)
            {
                audio.volume = 1;
            }
        }
        
        // Stopping here makes the video report that it is not playing, which lets the check below
        // advance to stage 4.
        if(etapa == 3 && video.isPlaying && Input.GetButton("Jump"))
        {
            audio.Stop();
            video.Stop();
            isPlaying = false;
        }
        
        if(etapa == 3 && !video.isPlaying)
        {
            etapa++;
            audio.Stop();
            isPlaying = false;
        }
        
        if(etapa == 4)
        {
            guiTexture.enabled = false;
            gameObject.SetActive(false);
        }
    }
    
    public virtual void play ()
    {
        forzar = true;
        etapa = 2;
    }
    
    public virtual int GetEtapa ()
    {
        return etapa;
    }
}
