using UnityEngine;
using System.Collections; 

[System.Serializable]
public class Activacion : MonoBehaviour
{
	public string nombreProducto = "" ;
	public string version = "";
	
	public Rect titleRect ;
	
	public string nombre = "" ;
	public Rect nombreRect ;
	public Rect nombreRectField ;
	
	public string correo = "" ;
	public Rect correoRect ;
	public Rect correoRectField ;
	
	public string serial = "";
	public Rect serialRect;
	public Rect serialRectField ;
	
	public Rect BotonRect ;
	
	public GUIStyle estiloGUILayer ;
	public GUIStyle estiloGUIField ;
	public GUIStyle estiloGUIboton ;
	
	public Transform fondo ;
	
	public Texture TexturaFondo ;
	public Texture TexturaFondo2 ;
	
	public Transform cerrarJuego ;
	public Transform cerrarLicencia ;
	
	/// <summary>
	/// 0 means no error and 1 means activation succeeded. 101–114 are activation codes and 201–204
	/// deactivation codes, each set from the matching server reply "error N".
	/// </summary>
	public int error = 0 ;
	
	public GUIStyle estiloGUIError ;
	
	public bool clickActivar = false;
	public bool clickDesactivar = false;
	
	public bool ActivarLicencia = false ;		  
	public bool DesactivarLicencia = false ;
	public bool showSalir =  false ;
	
	public Rect desTitleRect;
	public GUIStyle estiloGUIDesactivar ;
	
	public Transform ControlLicencia ;
	public Control_Inicio_Menu Control_Inicio_Menu;

	public void Start ()
	{
		error = 0 ;
		clickActivar = false;
		
		ActivarLicencia = false;
		DesactivarLicencia = false;
		showSalir = false;
		
		// Seeds both keys with empty strings so later reads have a value. Empty means not
		// registered.
		if ( !PlayerPrefs.HasKey("Registro_Email") ) PlayerPrefs.SetString("Registro_Email","") ;
		if ( !PlayerPrefs.HasKey("Registro_Serial") ) PlayerPrefs.SetString("Registro_Serial","") ;
		
	}
	
	public void Update ()
	{
		if ( error == 1 )
		{
			fondo.gameObject.SetActive(false);
			ControlLicencia.gameObject.SetActive(true);	
		}
		
		// Background and close buttons follow whichever form is open. The showSalir block below
		// overrides them, so it must stay after these lines.
		if ( ActivarLicencia == true || DesactivarLicencia == true )	fondo.gameObject.SetActive(true);
		else			fondo.gameObject.SetActive(false);
		
		if ( ActivarLicencia == true )	cerrarJuego.gameObject.SetActive(true);
		else			cerrarJuego.gameObject.SetActive(false);
		
		if ( DesactivarLicencia == true )	cerrarLicencia.gameObject.SetActive(true);
		else			cerrarLicencia.gameObject.SetActive(false);
		
		if ( showSalir == true )
		{
			fondo.gameObject.SetActive(false);
			cerrarJuego.gameObject.SetActive(false);
		}
		
		// Both stored values must be non-empty to count as registered. The control is enabled only
		// after Control_Inicio_Menu.tiempoPresenta drops below zero.
		if ( PlayerPrefs.GetString("Registro_Email") != string.Empty && PlayerPrefs.GetString("Registro_Serial") != string.Empty && this.Control_Inicio_Menu.tiempoPresenta < 0 )	ControlLicencia.gameObject.SetActive(true);
	}
	
	public void OnGUI()
	{
		if ( showSalir == true )	return;
		
		// Rows are placed from Screen.height/2 minus half the background inset width, plus a fixed
		// offset. For example, with height 768 and inset width 400 the title y is 384 - 200 + 75 =
		// 259. Each field sits 60 px right of its label and 10 px higher.
		Rect a= new Rect(titleRect.x, Screen.height/2 - fondo.guiTexture.pixelInset.width/2 + 75, titleRect.width, titleRect.height);
		Rect b= new Rect(nombreRect.x, Screen.height/2 - fondo.guiTexture.pixelInset.width/2 + 105, nombreRect.width, nombreRect.height);
		Rect f= new Rect(nombreRect.x + 60, Screen.height/2 - fondo.guiTexture.pixelInset.width/2 + 95, nombreRectField.width, nombreRectField.height);
		
		Rect h= new Rect(correoRect.x, Screen.height/2 - fondo.guiTexture.pixelInset.width/2 + 150, nombreRect.width, nombreRect.height);
		Rect i= new Rect(correoRect.x + 60, Screen.height/2 - fondo.guiTexture.pixelInset.width/2 + 140, correoRectField.width, correoRectField.height);
		
		Rect t= new Rect(serialRect.x, Screen.height/2 - fondo.guiTexture.pixelInset.width/2 + 195, serialRect.width, serialRect.height);
		Rect v= new Rect(serialRect.x + 60, Screen.height/2 - fondo.guiTexture.pixelInset.width/2 + 185, serialRectField.width, serialRectField.height);
		
		Rect x= new Rect(BotonRect.x, Screen.height/2 - fondo.guiTexture.pixelInset.width/2 + 260, BotonRect.width, BotonRect.height);
		
		Rect y;
		
		Rect insetLicencia = cerrarLicencia.guiTexture.pixelInset ;
		// x is -Screen.width/2 + 362, so a width of 1024 gives -150. Rect is a struct, so the
		// edited copy must be assigned back.
		insetLicencia.x = Screen.width/2 *-1 + 362 ;
		cerrarLicencia.guiTexture.pixelInset = insetLicencia ;
		Rect insetJuego = cerrarJuego.guiTexture.pixelInset ;
		insetJuego.x = Screen.width/2 *-1 + 362 ;
		cerrarJuego.guiTexture.pixelInset = insetJuego ;
		
		if ( ActivarLicencia == true && error != 1 )
		{
			GUI.Label(a,"Registro",estiloGUILayer) ;
			
			GUI.Label(b,"Nombre :",estiloGUILayer) ;
			// Input limits are 50 characters for the name, 80 for the email and 10 for the serial.
			nombre = GUI.TextField(f, nombre , 50, estiloGUIField ) ;
			
			GUI.Label(h,"Correo :",estiloGUILayer) ;
			correo = GUI.TextField(i, correo , 80, estiloGUIField ) ;
			
			GUI.Label(t,"Serial :",estiloGUILayer) ;
			serial = GUI.TextField(v, serial , 10, estiloGUIField ) ;
			
			// clickActivar blocks a second request while one is pending. The coroutine clears it
			// once the reply arrives.
			if ( clickActivar == false && GUI.Button(x,"",estiloGUIboton ) )
			{
				clickActivar = true;
				// TexturaFondo2 shows while waiting, and TexturaFondo is restored after the reply.
				fondo.guiTexture.texture = TexturaFondo2 ;
				StartCoroutine( DatosFormulario(nombre , correo , serial ) ) ;
			}
			
			if ( error == 101 )			GUI.Label( new Rect(f.x + 5, f.y + 22, 100, 20) ,"* Ingrese su Nombre.-" , estiloGUIError );
			if ( error == 102 )	 		GUI.Label( new Rect(i.x + 5, i.y + 22, 100, 20),"* Ingrese su Correo.-" , estiloGUIError );
			if ( error == 104 )	 		GUI.Label( new Rect(i.x + 5, i.y + 22, 100, 20),"* Ingrese un Correo Valido.-" , estiloGUIError );
			if ( error == 103 )	 		GUI.Label( new Rect(v.x + 5, v.y + 22, 100, 20),"* Ingrese una Serial Valida.-" , estiloGUIError );
			
			// These codes all show the same message under the serial field.
			if ( error == 105 || error == 113 || error == 114 )	GUI.Label( new Rect(v.x + 5, v.y + 22, 100, 20),"* Serial Invalida.-" , estiloGUIError );
			
			if ( error == 111 )	 		GUI.Label( new Rect(v.x + 5, v.y + 22, 100, 20),"* Serial Invalida.-" , estiloGUIError );
			if ( error == 112 )	 		GUI.Label( new Rect(v.x + 5, v.y + 22, 100, 20),"* Serial Invalida.-" , estiloGUIError );
		}
		
		if ( DesactivarLicencia == true)
		{
			y= new Rect(desTitleRect.x, Screen.height/2 - fondo.guiTexture.pixelInset.width/2 + 75, desTitleRect.width, desTitleRect.height);
			
			GUI.Label(y,"Desactivar Licencia",estiloGUILayer) ;
			GUI.Label( new Rect(b.x, b.y + 25, b.width, b.height),"Correo :",estiloGUILayer) ;
			// Deactivation shows the stored email and serial, not the form fields.
			GUI.Label( new Rect(f.x, b.y + 25, b.width, b.height),PlayerPrefs.GetString("Registro_Email"),estiloGUIDesactivar) ;
			
			GUI.Label( new Rect(h.x, h.y + 25, h.width, h.height),"Serial :",estiloGUILayer) ;
			GUI.Label( new Rect(i.x, h.y + 25, h.width, h.height),PlayerPrefs.GetString("Registro_Serial"),estiloGUIDesactivar) ;
			
			if ( clickDesactivar == false && GUI.Button(x,"",estiloGUIboton ) )
			{
				clickDesactivar = true;
				fondo.guiTexture.texture = TexturaFondo2 ;
				StartCoroutine( Desactivar_Licencia( ) ) ;
			}
			
			if ( error == 201 )	 		GUI.Label( new Rect(v.x + 5, v.y + 50, 100, 20),"Serial Invalida.-" , estiloGUIError );
			
			if ( error == 202 )	 		GUI.Label( new Rect(v.x + 5, v.y + 50, 100, 20),"ESerial Invalida.-" , estiloGUIError );
			
			if ( error == 203 )	 		GUI.Label( new Rect(v.x + 5, v.y + 50, 100, 20),"Serial Invalida.-" , estiloGUIError );
			
			if ( error == 204 )	 		GUI.Label( new Rect(v.x + 5, v.y + 50, 100, 20),"Serial Invalida.-" , estiloGUIError );
			
		}
	}

	/// <summary>
	/// Only an exact "exito" reply stores the email and serial. Any other non-empty reply not
	/// listed resets error to 0. An empty reply leaves error unchanged. clickActivar and the
	/// texture are reset in every case.
	/// </summary>
	public IEnumerator DatosFormulario(string nombre , string correo , string serial  )
	{
		string post_url = string.Empty ;

		post_url = "license.solmeto.example/license.php";
		
		WWWForm form = new WWWForm();
		
		form.AddField( "accion" , "act" );
		form.AddField( "key" , "YOUR_LICENSE_API_KEY" );
		form.AddField( "nombre" , nombre );
		form.AddField( "correo" , correo );
		form.AddField( "serial" , serial );
		// Product name and version are sent as one field joined by '&'.
		form.AddField( "nomProd" , nombreProducto + "&" + version );
		// Binds the activation to this device's identifier.
		form.AddField( "serialPC" , SystemInfo.deviceUniqueIdentifier );
		
		
		WWW download = new WWW(post_url , form ) ;
		yield return download;
		
		Debug.Log("Respuesta =" + download.text );
		
		if ( string.IsNullOrEmpty(download.text) == false )
		{
			if ( download.text == "error 101" )	error = 101 ;
			else if ( download.text == "error 102" )	error = 102 ;
			else if ( download.text == "error 103" )	error = 103 ;
			else if ( download.text == "error 104" )	error = 104 ;
			else if ( download.text == "error 105" )	error = 105 ;
			else if ( download.text == "error 111" )	error = 111 ;
			else if ( download.text == "error 112" )	error = 112 ;
			else if ( download.text == "error 113" )	error = 113 ;
			else if ( download.text == "error 114" )	error = 114 ;
			else if ( download.text == "exito"  )
			{
				error = 1 ;
				PlayerPrefs.SetString("Registro_Email" , correo ) ;
				PlayerPrefs.SetString("Registro_Serial" , serial ) ;
			}
			else error = 0 ;
		}
		
		clickActivar = false;
		fondo.guiTexture.texture = TexturaFondo ;
	}
	
	public IEnumerator Desactivar_Licencia()
	{
		string post_url = string.Empty ;
		
		post_url = "license.solmeto.example/license.php";
		
		WWWForm form = new WWWForm();
		
		form.AddField( "accion" , "des" );
		form.AddField( "key" , "YOUR_LICENSE_API_KEY" );
		form.AddField( "correo" , PlayerPrefs.GetString("Registro_Email") );
		form.AddField( "serial" , PlayerPrefs.GetString("Registro_Serial") );
		
		
		WWW download = new WWW(post_url , form ) ;
		yield return download;
		
		Debug.Log("Respuesta =" + download.text);
		
		if ( string.IsNullOrEmpty(download.text) == false )
		{
			if ( download.text == "error 201" )	error = 201 ;
			else if ( download.text == "error 202" )	error = 202 ;
			else if ( download.text == "error 203" )	error = 203 ;
			else if ( download.text == "error 204" )	error = 204 ;
			else if ( download.text == "exito"  )	
			{
			    // On success the stored values are cleared and the activation form is shown again.
			    error = 0 ;
				
				PlayerPrefs.SetString("Registro_Email","") ;
				PlayerPrefs.SetString("Registro_Serial","") ;
				
				ActivarLicencia = true ;
				DesactivarLicencia = false ;
				this.Control_Inicio_Menu.swShowLicencia = false ;
				this.Control_Inicio_Menu.MostrarActicacion();
				ControlLicencia.gameObject.SetActive(false);
			}
			else error = 0 ;
		}
		
		clickDesactivar = false;
		fondo.guiTexture.texture = TexturaFondo ;
	}
	
	public void Main (){}
}
