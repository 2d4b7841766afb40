/// <summary>
/// Control lluvia_ intensidad.
/// Clase usada por el editor de Sionario
/// Para animar la intensidad de la lluvia
/// </summary>
using UnityEngine;


/// <summary>
/// Control_Lluvia_Intensidad.
/// Clase para controlar la intensidad de la lluvia
/// </summary>

[System.Serializable]
public class Control_Lluvia_Intensidad : MonoBehaviour {
	
	public ParticleEmitter particulas;
	public float tiempoCambioSonido = 10;
	public AudioSource sonido;
	/// <summary>
	/// This value is static, so it is shared by every rain instance. The value -1 means no pending
	/// change.
	/// </summary>
	[System.NonSerialized]
	static public float intensidad;
	
	private float auxTiempoCambioSonido;
	
	// Use this for initialization
	public virtual void Start () 
	{
		intensidad=0; //por defecto estará sin lluvia
		
	}
	
	// Update is called once per frame
	public virtual void Update () 
	{
		// When the loop sound has stopped, the current maxEmission is queued again so the sound
		// restarts.
		if(intensidad==-1&&sonido&&particulas&&!sonido.isPlaying) //si el sonido se ha detenido se vuelve a aplicar la intensidad actual
			intensidad=particulas.maxEmission;
		if(particulas&&intensidad>=0) //si se ha configurado un cambio en la intensidad de la lluvia
		{
			// For example, intensity 1000 gives emission between 100 and 1000.
			particulas.minEmission=intensidad/10; //mínimo es un decimo de la cantidad de lluvia máxima
			particulas.maxEmission=intensidad; //cantidad de lluvia
			intensidad=-1;
			if(sonido) //se configura el volumen dependiendo de la intensidad
			{
				if(particulas.maxEmission==0) sonido.Stop();
				else sonido.Play();
				auxTiempoCambioSonido=tiempoCambioSonido;
			}
		}
		if(auxTiempoCambioSonido>0&&sonido&&particulas) //cuando cambia la intensidad de la lluvia para cambiar el volumen
		{
			// The volume ramps from 0 up to maxEmission/10000 over tiempoCambioSonido seconds. For
			// example, 5000 halfway through gives 0.25.
			sonido.volume=particulas.maxEmission/10000*(1-auxTiempoCambioSonido/tiempoCambioSonido)*1;
			auxTiempoCambioSonido-=Time.deltaTime;
		}
	}
	// Métodos usados para especificar la intensidad de la lluvia
	public static void CambiaIntensidad(float valor)
	{
		// The change takes effect on the next Update of an instance with particles assigned.
		intensidad=valor;
	}
	public static void LluviaSuave()
	{
		CambiaIntensidad(200);
	}
	public static void LluviaModerada()
	{
		CambiaIntensidad(1000);
	}
	public static void LluviaFuerte()
	{
		CambiaIntensidad(5000);
	}
	public static void LluviaIntensa()
	{
		CambiaIntensidad(10000);
	}
	public static void SinLluvia()
	{
		CambiaIntensidad(0);
	}
}
