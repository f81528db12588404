using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's clips by name: once, as one looping effect, or as looping music. Kept across
/// scenes; a name with no clip logs a warning and plays nothing.
/// </summary>
public class AudioManager : MonoBehaviour
{
	public List<AudioClip> clips = new List<AudioClip>();

	private static AudioManager instance;
	private AudioSource effects;
	private AudioSource loop;
	private AudioSource music;

	void Awake ()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
		effects = gameObject.AddComponent<AudioSource>();
		loop = gameObject.AddComponent<AudioSource>();
		loop.loop = true;
		music = gameObject.AddComponent<AudioSource>();
		music.loop = true;
	}

	private static AudioClip Find (string name)
	{
		AudioClip clip = instance.clips.Find(c => c.name == name);
		if (clip == null)
			Debug.LogWarning("AudioManager: no clip named " + name);
		return clip;
	}

	private static void PlayOn (AudioSource source, string name)
	{
		AudioClip clip = Find(name);
		if (clip != null)
		{
			source.clip = clip;
			source.Play();
		}
	}

	public static void Play2D (string name)
	{
		AudioClip clip = Find(name);
		if (clip != null)
			instance.effects.PlayOneShot(clip);
	}

	public static void PlayLoop2D (string name)
	{
		PlayOn(instance.loop, name);
	}

	public static void StopLoop2D ()
	{
		instance.loop.Stop();
	}

	public static void PlayLoopBGM (string name)
	{
		PlayOn(instance.music, name);
	}

	public static void StopBGM ()
	{
		instance.music.Stop();
	}
}
