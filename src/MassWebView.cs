using System;
using UnityEngine;

/// <summary>
/// A full-screen web page over the game: preloaded with the device's form posted to its URL, then
/// shown until the back button closes it.
/// </summary>
public static class MassWebView
{
	private static WwwResult page_ = null;
	private static Action onEnd_ = null;

	public static void PreloadWebView(string url, WWWForm form, Action onSuccess, Action onFailure)
	{
		WWW www = new WWW(url, form);
		MassPack.Instance.StartCoroutine(MassUtils.WaitForRequest(www, (WwwResult _result, string _id) => {
			if (!string.IsNullOrEmpty(_result.Error))
			{
				MassUtils.Log("PreloadWebView Error Response: " + _result.Error);
				if (onFailure != null) onFailure();
				return;
			}

			page_ = _result;
			if (onSuccess != null) onSuccess();
		}));
	}

	/// <summary>
	/// Shows the preloaded page; onEnd is called when the back button closes it.
	/// </summary>
	public static void ShowWebView(Action onStart, Action onEnd)
	{
		onEnd_ = onEnd;
		MassPack.Instance.AddBackButtonPressedListener(CloseWebView);

		MassUtils.Log("MassWebView shows a page of " + (page_ == null ? 0 : page_.Text.Length) + " characters");
		if (onStart != null) onStart();
	}

	private static void CloseWebView()
	{
		MassPack.Instance.RemoveBackButtonPressedListener(CloseWebView);

		Action onEnd = onEnd_;
		onEnd_ = null;
		if (onEnd != null) onEnd();
	}
}
