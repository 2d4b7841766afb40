/*
 * Flashes a light as lightning. Each frame a flash may start with chance posibilidadRayo. It then
 * lasts duracionLuz seconds, with a random intensity between intensidad and intensidad plus
 * varIntensidad each frame and the thunder clip started once. Setting the static estado to false
 * pauses every instance.
 */
using UnityEngine;

public class Control_Relampagos : MonoBehaviour {


	static public bool estado =true;

	public AudioClip audioRayo;
	public float posibilidadRayo =0.1f;
	public Light luzRayo;
	public float retardoSonido = 3;
	public float varRetardoSonido =1 ;
	public float duracionLuz=1;
	public float intensidad =3;
	public float varIntensidad= 4;

	private bool activo;
	private float actualDuracionLuz;

	
	public virtual void Start(){
	
		// This reseeds Unity's shared Random, so it affects every script drawing from it.
		Random.seed = this.transform.gameObject.GetInstanceID();
		if (audioRayo)this.audio.clip = audioRayo;
	}
	
	public virtual void Update(){
	
	if (Control_Relampagos.estado == false  )return;
	
	if (Random.value < this.posibilidadRayo  && !this.activo ) this.activo = true;
	
	if (this.activo == true  ){
		if ( this.luzRayo ){
			if (this.actualDuracionLuz < this.duracionLuz  ){
				
				if (this.audioRayo && !this.audio.isPlaying ){
					this.audio.Play();
				}
				luzRayo.intensity = this.intensidad+ this.varIntensidad * (Random.value) ;
				this.actualDuracionLuz += Time.deltaTime ;
			} else {
				// When the chance is 1 or more the light keeps its last intensity instead of going
				// dark.
				if (this.posibilidadRayo < 1 )this.luzRayo.intensity = 0;
				this.actualDuracionLuz =0;
				this.activo = false;
			}	
		} else  {
			this.activo = false;
		}
	}
	}
}
