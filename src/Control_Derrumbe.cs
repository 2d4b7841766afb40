/*
 * Knocks down a named group of objects: setting accion makes FixedUpdate find the sector whose
 * Nombre matches nombreSector and release every rigidbody under its elements. A separate timer,
 * started by timeOn, sets destruccionEnd after tiempo seconds.
 */
using System;
using UnityEngine;

[Serializable]
public class Derrumbe
{

	public string Nombre;
	public Transform[] ElementosDerrumbar;

}

[Serializable]
public	class Control_Derrumbe : MonoBehaviour
{

	public Derrumbe[] Sectores;
	public	string nombreSector;

	public	bool destruccionEnd;
	public	bool accion;

	public	bool timeOn;
	public	int tiempo = 5;
	public	float cuenta;

	public	Transform puntoDestruccion;
	public	Vector3[] posicionObstaculoInicial;
	public	object obstaculosTotal;


	public void Start () {

	}

	public void FixedUpdate () {

		if(accion == true)
		{
			for(int i2 = 0; i2 < Sectores.Length; i2++)
			{
				// Every sector with a matching name is processed; accion is cleared once an
				// element is handled, so each trigger runs once.
				if(Sectores[i2].Nombre == nombreSector)
				{
					if(Sectores[i2].ElementosDerrumbar.Length == 0) break;

						for(int i = 0; i < Sectores[i2].ElementosDerrumbar.Length; i++)
						{
							Debug.Log("Largo de los elementos a botar : "+Sectores[i2].ElementosDerrumbar.Length);
							AplicaRigidBody(Sectores[i2].ElementosDerrumbar[i]);
							accion = false;
							cuenta = 0;
						}

				}
			}
		}

		if(timeOn == true)
		{
			if(cuenta >= tiempo)
			{
				destruccionEnd=true;	
				timeOn=false;
				cuenta = 0;
			}
			else
				cuenta += Time.deltaTime;
		}

	}

	/// <summary>
	/// Walks the hierarchy recursively. A leaf with a rigidbody becomes non-kinematic and receives
	/// a small push plus an explosion force from puntoDestruccion with force 10, radius 5 and
	/// upward modifier 3. A leaf without a rigidbody has no children to visit, so nothing happens
	/// to it.
	/// </summary>
	public void AplicaRigidBody (Transform transf) {

		if(transf.childCount == 0 && transf.rigidbody)
		{

			transf.rigidbody.isKinematic = false;
			transf.rigidbody.AddForce(Vector3.right*0.05f);
			transf.rigidbody.AddExplosionForce(10, puntoDestruccion.position, 5, 3);

		}
		else
		{

			foreach(Transform t in transf)
			{		
				AplicaRigidBody(t);
			}

		}

	}
}
