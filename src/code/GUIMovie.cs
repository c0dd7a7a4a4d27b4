/*
 * Plays a movie texture in the component's rect and its sound track through the object's
 * AudioSource. Start copies the loop flag to both, and Play and Stop always drive the two
 * together.
 */
using UnityEngine;
public class GUIMovie : CustomGUIComponent
{
	public MovieTexture movie;
	public bool loop;
	public bool playOnStart = true;
	
	void Start()
	{
		movie.Stop();
		movie.loop = loop;
		audio.loop = loop;
		audio.clip = movie.audioClip;
		if(playOnStart) {
			Play();
		}
	}	
	
	public override void Draw()
	{
		GUI.DrawTexture(rect, movie);
	}
	
	public void Stop() {
		movie.Stop();
		audio.Stop();
	}
	
	public void Play() {
		movie.Play();
		audio.Play();
	}
	
	public bool IsPlaying() {
		return movie.isPlaying;
	}
}
