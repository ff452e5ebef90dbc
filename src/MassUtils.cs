using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class MassUtils
{
	/// <summary>
	/// The longest step the scripts move by in one frame, so a long stall does not turn into one
	/// huge step.
	/// </summary>
	public const float FRAME_TIME_MAX = 0.1f;

	public static void Log(string message)
	{
		Debug.Log(message);
	}

	public static void SetActive(GameObject gameObject, bool active)
	{
		if (gameObject != null && gameObject.activeSelf != active) gameObject.SetActive(active);
	}

	public static float GetFrameTime(float deltaTime)
	{
		return Mathf.Clamp(deltaTime, 0f, FRAME_TIME_MAX);
	}

	public static float GetRealFrameTime(float deltaTime)
	{
		return GetFrameTime(deltaTime);
	}

	/// <summary>
	/// Waits for the request and then calls back once with its result and the id it was given.
	/// </summary>
	public static IEnumerator WaitForRequest(WWW www, Action<WwwResult, string> onResult, string id = null)
	{
		yield return www;

		if (onResult != null) onResult(new WwwResult(www), id);
	}

	public static object GetObjectFromDictionary(Dictionary<string, object> dictionary, string key)
	{
		object value;
		if (dictionary != null && dictionary.TryGetValue(key, out value)) return value;
		return null;
	}

	public static string GetStringValueFromDictionary(Dictionary<string, object> dictionary, string key)
	{
		object value = GetObjectFromDictionary(dictionary, key);
		if (value == null) return string.Empty;
		return Convert.ToString(value, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// JSON numbers come as long or double; a missing key or a value that is no number gives 0.
	/// </summary>
	public static int GetIntValueFromDictionary(Dictionary<string, object> dictionary, string key)
	{
		object value = GetObjectFromDictionary(dictionary, key);
		if (value is long) return (int)(long)value;
		if (value is double) return (int)(double)value;
		if (value is int) return (int)value;

		int parsed;
		if (value is string && int.TryParse((string)value, NumberStyles.Integer, CultureInfo.InvariantCulture, out parsed)) return parsed;
		return 0;
	}
}
