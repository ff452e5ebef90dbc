using UnityEngine;

/// <summary>
/// Full-screen movies from StreamingAssets, played by the device's player over the game.
/// </summary>
public static class MassMoviePlayer
{
	/// <summary>
	/// Plays to its end; a tap does nothing.
	/// </summary>
	public static void StartMovie(string name)
	{
		Handheld.PlayFullScreenMovie(name, Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFit);
	}

	/// <summary>
	/// A tap ends the movie.
	/// </summary>
	public static void StartMovieTapToSkip(string name)
	{
		Handheld.PlayFullScreenMovie(name, Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);
	}
}
