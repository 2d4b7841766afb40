using UnityEngine;

///////////////////////////////////////////////////
// Rotater. Rotates the transform it's attached to
///////////////////////////////////////////////////
[System.Serializable]
public class rotater : MonoBehaviour
{
	public float xSpeed = 1;
	public float ySpeed = 1;
	public float zSpeed = 1;
	public bool manual = false;

	public void Update ()
	{
		if (!manual) {
			// ySpeed turns around the x axis and xSpeed around the y axis, in degrees per second.
			// Manual mode scales the same speeds by the input axes and skips any axis at zero.
			transform.RotateAround (transform.position, Vector3.right, ySpeed * Time.deltaTime);
			transform.RotateAround (transform.position, Vector3.up, xSpeed * Time.deltaTime);
			transform.RotateAround (transform.position, Vector3.forward, zSpeed * Time.deltaTime);
		}	else	{
			
			if(Input.GetAxis("Horizontal") != 0 )	transform.RotateAround (transform.position, Vector3.up, Input.GetAxis("Horizontal")*xSpeed * Time.deltaTime);
			if(Input.GetAxis("Vertical") != 0 )	transform.RotateAround (transform.position, Vector3.right, Input.GetAxis("Vertical")*ySpeed * Time.deltaTime);
		}	
	}
	
	public void Main (){}
}
