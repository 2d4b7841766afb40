using UnityEngine;
using System;

/// <summary>
/// Descubre el objeto por el inventario.
/// </summary>
[Serializable]
[RequireComponent(typeof (Control_Inventario))]
public class Control_Descubre_Objeto_Por_Inventario : MonoBehaviour {


	public Transform[] listaObjetos;//La lista de los objetos 
	public bool estado = true;
	public string textoMensajeFaltante;//Texto que se mostrara cuando falte el item
	public string textoMensajeActivado;//Texto que se mostrara cuando se active el elemento
	public string textoMensajeFinalizado;//texto que se mostrara cuando finalice el conjunto de objetos
	public Transform objetoDescubierto; // El objeto que es descubierto mediante la accion, por ejemplo el  arco
	public float deltaTraslado=2;//Es para q la ventana de dialogo se lentamente hasta el destino
	public float  deltaAltura;
	public Texture imagenObjeto;//Imagen que muestra la ventana
	private bool activoActivado=false;
	private bool activoDescubierto=false;
	private bool doneActivado = false;
	private bool doneDescubierto = false;
	private bool donePresentado = false;
	private float delayMensajeActivado = 0.5f;
	private float delayDescubierto = 0;
	public Camera CamaraInventario;
	private Control_Inventario ControInventario;
	public Transform PergaminoConocimiento ;

	/// <summary>
	/// Iniciamos las variables y le asignamos los cripts necesarios
	/// </summary>
	public void Start (){

		activoActivado =false;
		doneActivado =false;
		doneDescubierto =false;
				delayMensajeActivado = 0.5f;
				delayDescubierto = 0;
				activoDescubierto = false;
		if(objetoDescubierto)
				objetoDescubierto.gameObject.SetActive(false);
			
		ControInventario = (CamaraInventario.GetComponent(typeof(Control_Inventario)) as Control_Inventario);
	}
	public void OnTriggerEnter (Collider col){
	

		// The reward is given once: after the items are gathered, the player must enter again to
		// uncover the object.
		if((col.gameObject.tag=="Player")&&(doneActivado==true)&&(estado==true)&&(activoDescubierto==false)&&(doneDescubierto==false)){
				activoDescubierto=true;
				delayDescubierto=3;
				if(particleSystem)
					particleSystem.Stop();
				if(objetoDescubierto){
					objetoDescubierto.position=this.transform.position+deltaAltura*Vector3.up;
					objetoDescubierto.gameObject.SetActive(true);
				Gui_General.MostrarMensaje(textoMensajeFinalizado.Length/10,imagenObjeto,textoMensajeFinalizado);
					// The trigger is disabled so the reward cannot repeat.
					collider.enabled =false;
					Control_Inventario.LimpiaArrayUsable();
					PergaminoConocimiento.gameObject.SetActive(true);
					// Clearing this key removes the stored starting inventory.
					PlayerPrefs.SetString("inventario_inicial","");
					

				}

		}
		// Shown on every entry while items are still missing; the duration is length divided by 4.
		if((col.gameObject.tag=="Player")&&(doneActivado==false)&&(estado==true)&&(activoDescubierto==false)&&(doneDescubierto==false)){
			Gui_General.MostrarMensaje(textoMensajeFaltante.Length/4,textoMensajeFaltante);
			
		}

	}

	// Update is called once per frame
	
	public void Update (){

		if (!estado)
				return;
		if((doneActivado==true)&&(doneDescubierto==true)){
				// Once both steps are done the object deactivates itself and Update stops.
				this.gameObject.SetActive(false);
		}else{
				activoActivado = true;
				for(int i=0;i<listaObjetos.Length;i++){
					// Null slots in listaObjetos are ignored, so an empty list counts as complete
					// immediately.
					if((listaObjetos[i])&&(!Control_Inventario.EstaInventariado(listaObjetos[i].gameObject))){
						activoActivado=false;
						break;
					}
				}
				// Waiting while a dialog is open keeps this message from overlapping it.
				if((activoActivado==true)&&(doneActivado==false)&&(Gui_General.swDialogo==false)){
					// delayMensajeActivado starts at 0.5, so the message comes about half a second
					// after the set is complete.
					if(delayMensajeActivado<0){
						Debug.Log("PASOO");
						StartCoroutine(ControInventario.AgregaHabilidades());
						Gui_General.MostrarMensaje(textoMensajeActivado.Length/8,textoMensajeActivado);
						doneActivado = true;
						if(particleSystem)
						particleSystem.Play();
					}
						
					delayMensajeActivado-= Time.deltaTime;
				}
				if((delayDescubierto>0)&&(activoDescubierto==true)){

					if(objetoDescubierto)
						objetoDescubierto.position = Vector3.Lerp(objetoDescubierto.position,this.transform.position+deltaAltura* this.transform.up-this.transform.right*deltaTraslado,Time.deltaTime);
					delayDescubierto-= Time.deltaTime;
				}
		}
	}
}
