using UnityEngine;

[System.Serializable]
public class findcollideparticles : MonoBehaviour
{
	public float burstEnergy = 10f;
	public Transform explosionObject;

	public void LateUpdate ()
	{
		// Particles above burstEnergy spawn explosionObject and are dropped. is_alive keeps the
		// indexes of the rest, and the shortened array is written back.
		Particle[] particles = particleEmitter.particles;
		int[] is_alive = new int[particles.Length] ;
		int j = 0 ;
		for ( int i = 0; i < particleEmitter.particleCount ; i++) {
			if (particles[i].energy > burstEnergy) {
			    particles[i].color = Color.yellow;
			    if(explosionObject)
				Instantiate(explosionObject, particles[i].position, Quaternion.identity);
			} else {
				is_alive[j] = i;
				j=j+1;
			}
		}
		
		Particle [] p2 = new Particle[j] ;
		for ( int i2 = 0; i2 < j ; i2++)
			p2[i2] = particles[is_alive[i2]] ;		
		particleEmitter.particles = p2 ;
	
	}
	
	public void Main (){}
}
