using UnityEngine;

[System.Serializable]
public class Control_Magia_Triangulo : MonoBehaviour
{
	public Transform esfera1 ;
	public Transform esfera2 ;
	public Transform esfera3 ;
	public Transform linea ;
	
	public TrailRenderer trailLinea ;
	public float factorAvance1 = 1 ;
	public float factorAvance2 = 1 ;
	
	public bool swFinal = false ;
	public ParticleSystem magiaFinal ;
	public float retardoMagiaFinal = 0.0f ;
	
	private int  lugar = 0 ;
	private float avance = 1 ;
	private float auxTiempo = 0 ;

	public void Start ()
	{

	}

	public void Update ()
	{
		Transform a = null ;
		Transform b =null ;
		// avance starts at 1, so the first frame sets lugar to 1 and begins on the esfera2→esfera3
		// edge.
		if ( avance >= 1 )
		{
			lugar ++ ;
			avance = 0 ;
		}
		if ( lugar > 2 )	lugar = 0 ;
		
		if ( lugar == 0 )
		{
			a = esfera1 ;
			b = esfera2 ;
		}
		if ( lugar == 1 )
		{
			a = esfera2 ;
			b = esfera3 ;
		}	
		if ( lugar == 2 )
		{
			a = esfera3 ;
			b = esfera1 ;
		}
		
		linea.position = Vector3.Lerp(a.position , b.position , avance) ;
		
		// Once swFinal is set, speed uses factorAvance2 and the trail widens toward 1. magiaFinal
		// plays after retardoMagiaFinal seconds.
		if ( swFinal == true )
		{
			avance = avance + Time.deltaTime*factorAvance2 ;
			auxTiempo = auxTiempo - Time.deltaTime ;
			if ( trailLinea.startWidth < 1 )	trailLinea.startWidth = trailLinea.startWidth + Time.deltaTime ;
			if ( magiaFinal.isPlaying == false && auxTiempo < 0 )	magiaFinal.Play() ;
		}
		else
		{
			auxTiempo = retardoMagiaFinal ;
			avance = avance + Time.deltaTime*factorAvance1 ;
		}
	}
	
	public void Main (){}
}
