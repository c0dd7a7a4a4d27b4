using UnityEngine;
using System.Collections;

/// <summary>
/// Coroutines for the menus: move a GUI component, fade the music.
/// </summary>
public static class GUIHelpers
{
	/// <summary>
	/// Moves the GUI component of the object to the position with its GUIStuffMover (one is added if it has none)
	/// and ends when it is there.
	/// </summary>
	public static IEnumerator Move(GameObject stuff, Vector2 position)
	{
		GUIStuffMover mover = stuff.GetComponent<GUIStuffMover>();
		if (mover == null)
		{
			mover = stuff.AddComponent<GUIStuffMover>();
		}
		mover.Move(position);
		// Ends only once the mover stops, checking once a frame.
		while (mover.IsAnimating())
		{
			yield return null;
		}
	}

	/// <summary>
	/// After the delay, fades the music in (it starts playing from silence up to its volume)
	/// or out (down to silence, then it stops and gets its volume back for the next fade in) over the duration, in seconds.
	/// </summary>
	public static IEnumerator FadeMusic(AudioSource music, float delay, float duration, bool fadeIn)
	{
		yield return new WaitForSeconds(delay);
		// Read after the delay. The last line restores it, so a fade out leaves the volume for the
		// next fade in.
		float volume = music.volume;
		if (fadeIn && !music.isPlaying)
		{
			music.Play();
		}
		// A duration of 0 or less skips the loop: there is no fade, only the play or stop.
		for (float t = 0; t < duration; t += Time.deltaTime)
		{
			music.volume = volume * (fadeIn ? t / duration : 1 - t / duration);
			yield return null;
		}
		if (!fadeIn)
		{
			music.Stop();
		}
		music.volume = volume;
	}
}
