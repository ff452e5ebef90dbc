/*
 * Turns each plugin answer into the matching static event: a read success passes the file's name
 * and text, the two failures pass the name and an integer error code, and a write success passes
 * the name alone. Every handler parses the message as a JSON object first and does nothing when no
 * listener is subscribed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MassUtilsCollection.MiniJSON;

/// <summary>
/// The object the plugin's cloud file answers reach (JSON messages sent to this object's name);
/// each answer raises one of the four static events.
/// </summary>
public class IcloudManager : MonoBehaviour
{
	/// <summary>
	/// The events are static, so one set of subscribers serves every IcloudManager instance.
	/// </summary>
	public static event Action<string, string> onReadFileSuccessEvent;
	public static event Action<string, int> onReadFileFailureEvent;
	public static event Action<string> onWriteFileSuccessEvent;
	public static event Action<string, int> onWriteFileFailureEvent;

	void onReadFileSuccess(string message)
	{
		Dictionary<string, object> answer = Json.Deserialize(message) as Dictionary<string, object>;
		if (onReadFileSuccessEvent != null) onReadFileSuccessEvent(MassUtils.GetStringValueFromDictionary(answer, "name"), MassUtils.GetStringValueFromDictionary(answer, "text"));
	}

	void onReadFileFailure(string message)
	{
		Dictionary<string, object> answer = Json.Deserialize(message) as Dictionary<string, object>;
		if (onReadFileFailureEvent != null) onReadFileFailureEvent(MassUtils.GetStringValueFromDictionary(answer, "name"), MassUtils.GetIntValueFromDictionary(answer, "error"));
	}

	void onWriteFileSuccess(string message)
	{
		Dictionary<string, object> answer = Json.Deserialize(message) as Dictionary<string, object>;
		if (onWriteFileSuccessEvent != null) onWriteFileSuccessEvent(MassUtils.GetStringValueFromDictionary(answer, "name"));
	}

	void onWriteFileFailure(string message)
	{
		Dictionary<string, object> answer = Json.Deserialize(message) as Dictionary<string, object>;
		if (onWriteFileFailureEvent != null) onWriteFileFailureEvent(MassUtils.GetStringValueFromDictionary(answer, "name"), MassUtils.GetIntValueFromDictionary(answer, "error"));
	}
}
