/*
 * Plays the game's music and sound effects, one AudioSource a sound, on a child named after the
 * sound and made on first use. Music and effects follow the player's sound settings; the sounds
 * live on across scenes.
 */
using System.Collections.Generic;
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Unity;

public class SoundManager : SingletonScript<SoundManager>
{
	/// <summary>
	/// Names of sounds started and not yet stopped, which StopAllMusic and StopAllEffect walk
	/// through; a name is added even when its setting is off.
	/// </summary>
	private List<string> musics = new List<string>();
	private List<string> effects = new List<string>();

	public bool playEffect
	{
		get { return Singleton<GameContext>.Instance.setting_sound; }
	}

	public bool playMusic
	{
		get { return Singleton<GameContext>.Instance.setting_music; }
	}

	public override void Awake()
	{
		// Both flags are set before base.Awake, so the singleton base sees them when it runs.
		IsDontDestroy = true;
		IsDestroyGameObject = true;
		base.Awake();
	}

	public AudioSource GetAudioSource(string name)
	{
		// A child named after the sound is made on the first call, with an AudioSource whose clip
		// is loaded from Resources under the same name. Later calls reuse it, and IsPlaying and
		// the Stop methods create it too.
		Transform child = transform.Find(name);
		if (child == null)
		{
			child = new GameObject(name).transform;
			child.parent = transform;
			AudioSource source = child.gameObject.AddComponent<AudioSource>();
			source.clip = (AudioClip)Resources.Load(name, typeof(AudioClip));
		}
		return child.GetComponent<AudioSource>();
	}

	public bool IsPlaying(string name)
	{
		return GetAudioSource(name).isPlaying;
	}

	public void PlayMusic(string name)
	{
		if (!musics.Contains(name))
		{
			musics.Add(name);
		}
		if (playMusic)
		{
			AudioSource source = GetAudioSource(name);
			source.loop = true;
			source.Play();
		}
	}

	public void StopMusic(string name)
	{
		musics.Remove(name);
		GetAudioSource(name).Stop();
	}

	public void PlayEffect(string name, bool loop = false)
	{
		if (!effects.Contains(name))
		{
			effects.Add(name);
		}
		if (playEffect)
		{
			AudioSource source = GetAudioSource(name);
			source.loop = loop;
			source.Play();
		}
	}

	public void StopEffect(string name)
	{
		effects.Remove(name);
		GetAudioSource(name).Stop();
	}

	public void StopAllMusic()
	{
		// A copy is walked because StopMusic removes names from the list during the loop;
		// StopAllEffect does the same with the effects.
		foreach (string name in musics.ToArray())
		{
			StopMusic(name);
		}
	}

	public void StopAllEffect()
	{
		foreach (string name in effects.ToArray())
		{
			StopEffect(name);
		}
	}
}
