using UnityEngine;

/// <summary>
/// Plays this object's audio once, after the movie on videoGUI has started and then stopped.
/// </summary>
public class Control_Audio_Por_Termino_Video : MonoBehaviour {
	public GUITexture videoGUI;
	MovieTexture video;

	int etapa=0;
	bool isDone ;
	// 0 : Video apenas activado
	
	// Use this for initialization
	void Start () {
		video = videoGUI.texture as MovieTexture;
	}
	
	// Update is called once per frame
	void Update () {
		// Stages: 0 start, 2 seen playing, 3 stopped after playing, 4 audio played; stage 1 alone
		// never triggers audio.
		if(!video.isPlaying)
		if(!isDone)
		if(etapa == 0)
			etapa = 1;
		
		if(video.isPlaying)
		if(!isDone)
			etapa = 2;
		
		if(!video.isPlaying)
		if(!isDone)
		if(etapa == 2)
			etapa = 3;
		
		
		if(etapa==3){
			if(audio)
				audio.Play();
			etapa = 4;
			isDone = true;
		}
	}
}
