using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(Control_Enemigo_Estado))]
public class Control_Hoja_Vida_Por_Enemigo_Muerto : MonoBehaviour 
{
	// Objeto popup a mostrar
	public Transform hojaVida;
	// Elevacion
	public float elevacion;
	
	private Control_Enemigo_Estado estado;
	// Ya se hizo el show, no mas animaciones
	private bool done;
	// Para no abusar de IF
	private int etapa;
	
	
	public virtual   void  Start ()
	{
		estado=GetComponent("Control_Enemigo_Estado") as Control_Enemigo_Estado;
		etapa=0;
	}
	public virtual   void  Update ()
	{
		// Steps run in a single frame: place, raise, then done stops any repeat.
		if(estado.GetVidaActual() <= 0 && !done)
		{
			if(etapa==0)
			{
				// Elevarse el centro
				hojaVida.position=transform.position;
				hojaVida.gameObject.SetActive(true);
				etapa=1;
			}
			if(etapa==1)
			{
				// Elevar la hoja de vida
				Vector3 posicionHoja = hojaVida.position;
				// Only y is replaced, so x and z stay at the enemy's position set in step 0.
				posicionHoja.y = transform.position.y+elevacion;
				hojaVida.position = posicionHoja;
				etapa=2;
			}
			if(etapa==2)
			{
				done=true;
			}
		}

	}
}
