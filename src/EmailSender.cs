/*
 * Opens a mailto link with the escaped subject and body.
 */
using UnityEngine;

public class EmailSender : MonoBehaviour {

	public string emailAdress;

	public string subject;
	[TextArea]
	public string body;

	public void SendEmail(){
		string subject = MyEscapeURL (this.subject);
		string body = MyEscapeURL (this.body);
		Application.OpenURL ("mailto:" + emailAdress + "?subject=" + subject + "&body=" + body);
	}

	string MyEscapeURL (string url){
		// EscapeURL writes spaces as plus signs, which mailto keeps literally, so they become %20.
		return WWW.EscapeURL(url).Replace ("+", "%20");
	}
}
