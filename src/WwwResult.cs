using UnityEngine;
#if UNITY_EDITOR 
using UnityEditor;
#endif

public class WwwResult
{
	private string error;
	private string text;
	private Texture2D texture;
	public WwwResult(WWW _www)
	{
		if( _www != null )
		{
			texture = _www.texture;
			error = _www.error;
			text = _www.text;
		}
	}
	public WwwResult (string _nothing, string _error)
	{
		error = _error;
	}
	public string Error{
		get{ return error; }
		set{ error = value; }
	}
	public string Text{
		get{ return text; }
		set{ text = value; }
	}
	public Texture2D Texture{
		get{ return texture; }
		set{ texture = value; }
	}
}
