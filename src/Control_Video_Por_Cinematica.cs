/*
 * Runs the same video stage machine, but starts the video on its own after the assigned cinematic
 * ends. With cinematica set, stage 0 moves to 1, and stage 1 moves to 2 once IsDone returns true.
 * Calling play() jumps to stage 2 and skips the cinematic checks. BloqueoSaltarVideo turns off
 * skipping the video with Jump.
 */
using System;
using UnityEngine;

[Serializable]
public class Control_Video_Por_Cinematica : MonoBehaviour
{
    public Control_Cinematica   cinematica;
    public bool                 BloqueoSaltarVideo;
    
    private MovieTexture        video;
    private int                 etapa;
    private bool                forzar;
    
     [NonSerialized]
    public static bool          isPlaying;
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
        audio.volume = 0;
        guiTexture.enabled = false;
        etapa = 0;
    }
    
    public virtual void Update ()
    {
        // With no cinematic assigned and no call to play(), Update does nothing and the video
        // never shows.
        if(cinematica || forzar == true)
        {
            // Once forzar is set, the cinematic stage changes are skipped, so play() also works
            // when no cinematic is assigned.
            if(!forzar)
            {
                if(cinematica != null && etapa == 0)
                {
                    etapa = 1;
                }
                
                // The outer condition has already ensured that cinematica is set whenever forzar
                // is false.
                if(cinematica.IsDone() && etapa == 1)
                {
                    etapa = 2;
                }
            }
            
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
                // Fades in at one volume unit per second of frame time and is capped at 1.
                audio.volume += Time.deltaTime;
                if(audio.volume > 1)
                {
                    audio.volume = 1;
                }
            }
            
            if(etapa == 3 && Input.GetButton("Jump") && !BloqueoSaltarVideo)
            {
                // Only the video is stopped here; the audio is stopped when the following check
                // sees that the video is no longer playing and moves to stage 4.
                video.Stop();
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
