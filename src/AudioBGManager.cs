/*
 * Plays looping background music through a singleton that Instance creates on first use and keeps
 * across scene loads. Load adds an AudioSource, loads clip 0 from Resources, starts playback when
 * music is on, and after 30 seconds loads any further clips.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class AudioBGManager : MonoBehaviour
{
	private float INTERIVAL_TIME = 2f;
	private const int BG_MUSIC_COUNT = 1;
	private const string AUDIO_PATH = "Audio/Bg/bgmusic_";

	private int _BGIndex = 0;
	private AudioSource _audioSource = null;
	private Dictionary<int, AudioClip> _dicBGClips = new Dictionary<int, AudioClip>();

	private static AudioBGManager _instance = null;

	public static AudioBGManager Instance 
	{
		get 
		{
			if (_instance == null) 
			{
				GameObject manager = new GameObject ("AudioManager");
				DontDestroyOnLoad (manager);
				_instance = manager.AddComponent<AudioBGManager> ();
			}

			return _instance;
		}
	}
		
	public void Load()
	{
		// Load must run once: it adds an AudioSource on each call, and a repeat call throws from
		// Dictionary.Add on key 0.
		_audioSource = gameObject.AddComponent<AudioSource> ();

		// Default settings to play only one
		_BGIndex = -1;

		LoadBgAudio (0);
		if (LowPolyPlayer.Instance.GetMusicOn ()) {
			PlayBgMucic ();
		}

		StartCoroutine (DelayLoad (30f));
	}

	private IEnumerator DelayLoad(float delayTime)
	{
		yield return new WaitForSeconds (delayTime);

		// With BG_MUSIC_COUNT at 1 this loop loads nothing more.
		for (int i = 1; i < BG_MUSIC_COUNT; i++) 
		{
			yield return null;
			LoadBgAudio (i);
		}
	}

	private void LoadBgAudio(int index)
	{
		string path = AUDIO_PATH + index;
		AudioClip ac = Resources.Load (path) as AudioClip;
		_dicBGClips.Add(index, ac);
	}

	public void PlayBgMucic()
	{
		_BGIndex = -1;
		StartCoroutine (PlayBgLoop ());
	}

	public void StopBgMucic()
	{
		StopAllCoroutines ();
		_audioSource.Stop ();
	}

	private IEnumerator PlayBgLoop()
	{
		// The index alternates: -1 becomes 0 and clip 0 plays, then 0 becomes -1, finds no clip
		// and restarts at once, so clip 0 repeats with a two-second gap.
		if (_BGIndex < 0) 
		{
			_BGIndex++;
		} 
		else
		{
			_BGIndex = -1;
		}

		AudioClip clip = null;
		_dicBGClips.TryGetValue(_BGIndex, out clip);
		if (clip) 
		{
			float duration = clip.length;
			_audioSource.PlayOneShot (clip);
			yield return new WaitForSeconds (duration + INTERIVAL_TIME); 
		}
		StartCoroutine(PlayBgLoop());
	}
}
