using UnityEngine;
using System;

	[Serializable]
	public class ItemMusica {
		
		public float volumen = 1;
		public AudioClip	 pista;

	}
	
	
	[Serializable]
	public class Control_Musica_Ambiente : MonoBehaviour {
		
		public TipoPlay tipoReproduccion;
		public ItemMusica[] listaPistas;
		public int pistaActual = 0;
		public bool inicioAutomatico ;
		
		private bool paused = false;
		private bool stopped = false;		
		
		// Use this for initialization
		public virtual void  Start (){
			
			if(inicioAutomatico)
			Play ();
			else
			stopped = true;
		}
		
		// Update is called once per frame
		public virtual void  Update (){
		
			// Music is muted during cinematics rather than paused, so the track keeps playing.
			if(Control_Video_Por_Cinematica.isPlaying){
				audio.volume =0;			
			}else
				audio.volume = listaPistas[pistaActual].volumen;
			
			
			// A track that ended by itself starts the next one; Pause and Stop set flags that
			// prevent this, as does a start with inicioAutomatico off.
			if(!audio.isPlaying  && paused==false && stopped==false){
			
				if(tipoReproduccion == TipoPlay.Aleatorio){																		
						Play();
				}else if(tipoReproduccion == TipoPlay.Continua){
						// Play wraps the index back to 0 when it passes the end of the list.
						pistaActual ++;
						Play();
				
				}else if(tipoReproduccion == TipoPlay.UnaRepite){
					Play();	
				}	
			}		
		}
		
		public virtual  void  Pause (){
			paused = true;
			audio.Pause();
		}
		
		/// <summary>
		/// Resumes the current clip from where it was paused, without picking a new track.
		/// </summary>
		public virtual  void  Restart (){
			audio.Play();
			paused = false;
			stopped = false;
		}
		
		public virtual  void  Stop (){
			stopped = true;
			audio.Stop();
		}

		public virtual void Play(){		
						
			//Aleatorio
			if(tipoReproduccion== TipoPlay.Aleatorio)
				 pistaActual = UnityEngine.Random.Range(0,listaPistas.Length);
			
			if(pistaActual>=listaPistas.Length) //Vuelve a la primera
				pistaActual = 0;				
			
			Play(pistaActual);
			
		}
	
	
		public virtual  void  Play (int pista ){		
			stopped = false;
			paused = false;
			pistaActual = pista;
			// An index out of range plays nothing, but stopped and paused are still cleared.
			if(pistaActual<listaPistas.Length){
				
				audio.clip = listaPistas[pistaActual].pista;							
				audio.time = 0;							
				audio.volume = listaPistas[pistaActual].volumen;			
				audio.Play();
			}
		}
		
	}
