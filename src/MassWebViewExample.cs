/*
 * Example component that calls MassWebView twice. One call preloads a page with the device form
 * from MassPack, the other shows it. Each call logs from its success/failure or start/end
 * callbacks.
 */
using UnityEngine;
using SolvaVo.Collections;

public class MassWebViewExample : MonoBehaviour
{
	public MassWebViewExample()
	{
	}

	public void PreloadWebView()
	{
		string _url = "https://webview.example/ad";

		WWWForm form = MassPack.Instance.DefaultDeviceServerDataForm ();
		MassWebView.PreloadWebView (_url, form, delegate {
			Debug.Log ("PreloadWebView success: " + _url);
		}, delegate {
			Debug.Log ("PreloadWebView failure: " + _url);
		} );
	}

	public void ShowWebView()
	{
		MassWebView.ShowWebView (delegate {
			Debug.Log ("ShowWebView start");
		}, delegate {
			Debug.Log ("ShowWebView end");
		} );
	}
}
