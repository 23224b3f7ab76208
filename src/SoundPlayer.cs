/*
 * Plays clips only if their name was among those loaded from Resources/Sounds in Awake. One-shots
 * each get a temporary child object with its own AudioSource; the unnamed loop uses
 * loopSoundSource, while each named loop gets a child object kept in loopObjectsList under its
 * postfix. A nonzero delay parks one loop clip that Update starts on loopSoundSource when the
 * countdown ends, and StopLoopSound with no postfix cancels it.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class SoundPlayer : MonoBehaviour
{
	public static SoundPlayer Instance;

	public AudioSource oneShotSoundsSource;
	public AudioSource loopSoundSource;

	public AudioSource[] sources;

	bool isSoundMuted = false;

	float delayedLoopPlay = 0;
	float delayedPlay = 0;

	AudioClip delayedLoopClip = null;
	AudioClip delayedClip = null;

	/// <summary>
	/// Marks a pending delayed loop; Update counts down only while it is set.
	/// </summary>
	bool canStop = false;

	Dictionary<string, AudioClip> sounds = new Dictionary<string, AudioClip>();

	SortedList<string, GameObject> loopObjectsList = new SortedList<string, GameObject>();

	void Awake()
	{
		Instance = this;
		GetAllSounds();
	}

	void Start ()
	{
	}

	void Update()
	{
		if (delayedLoopPlay > 0 && canStop)
		{
			delayedLoopPlay -= Time.deltaTime;

			if (delayedLoopPlay <= 0)
			{
				delayedLoopPlay = 0;
				PlayLoopSound(delayedLoopClip);
			}
		}
	}

	void GetAllSounds()
	{
		// Every asset in the folder must be an AudioClip with a unique name: the cast throws
		// otherwise, and Add throws on a repeated name.
		Object[] _soundsArray = Resources.LoadAll("Sounds");

		if (_soundsArray.Length > 0)
		{
			foreach (var _tempObject in _soundsArray)
			{
				AudioClip _audioClip = (AudioClip)_tempObject;
				sounds.Add(_audioClip.name, _audioClip);
			}
		}
		else
		{
			Debug.LogWarning("Can't find sounds in dir _assets/Resources/Sounds_!");
		}
	}

	public void PlaySound(AudioClip clip)
	{
		{
			if (clip)
			{
				// The name only gates the call; the clip passed in is what plays.
				if (sounds.ContainsKey(clip.name))
				{
					CreateOneShotObject(clip, clip.name);
				}
				else
				{
					Debug.LogWarning("Can't find audioclip with name : " + clip.name);
				}
			}
			else
			{
				Debug.LogWarning("Audioclip not attached to script");
			}
		}
	}

	void CreateOneShotObject(AudioClip clip, string postfix)
	{
		GameObject _tempObject = new GameObject();

		_tempObject.transform.parent = transform;

		AudioSource _tempAudioSource = _tempObject.AddComponent<AudioSource>();

		_tempObject.name = "OneShotObject_" + postfix;

		_tempAudioSource.mute = isSoundMuted;
		_tempAudioSource.PlayOneShot(clip);

		// The object is removed after the clip's length in seconds, when playback at normal pitch
		// has ended.
		Destroy(_tempObject, clip.length);
	}

	public void StopOneShotSound(string postfix)
	{
		// Find returns a single active object with that name, so with two one-shots of the same
		// postfix only one stops.
		Destroy(GameObject.Find("OneShotObject_" + postfix));
	}

	public void PlayLoopSound(AudioClip clip, float delay = 0, string postfix = "")
	{
		if (clip)
		{
			if (sounds.ContainsKey(clip.name))
			{
				if (delay == 0)
				{
					if (postfix == string.Empty)
					{
						// A loop already on the shared source keeps playing, even with a different
						// clip, until StopLoopSound.
						if (!loopSoundSource.isPlaying)
						{
							loopSoundSource.clip = sounds[clip.name];
							loopSoundSource.loop = true;
							loopSoundSource.Play();
						}
					}
					else if (!loopObjectsList.ContainsKey(postfix))
					{
						// As above, a loop already playing under this postfix keeps going.
						CreateLoopObject(clip, postfix);
					}
				}
				else
				{
					// Any delay but exactly 0 lands here, and a later call replaces the pending
					// clip; Update replays it with the empty postfix. A negative delay never
					// passes Update's greater-than-zero test, so it never plays.
					delayedLoopPlay = delay;
					delayedLoopClip = clip;
					canStop = true;
				}
			}
			else
			{
				Debug.LogWarning("Can't find audioclip with name : " + clip.name);
			}
		}
		else
		{
			Debug.LogWarning("Audioclip not attached to script");
		}
	}

	void CreateLoopObject(AudioClip clip, string postfix)
	{
		GameObject _tempObject = new GameObject();

		_tempObject.transform.parent = transform;

		AudioSource _tempAudioSource = _tempObject.AddComponent<AudioSource>();

		_tempObject.name = "LoopSoundObject_" + postfix;

		_tempAudioSource.clip = sounds[clip.name];
		_tempAudioSource.loop = true;
		_tempAudioSource.mute = isSoundMuted;
		_tempAudioSource.Play();
		loopObjectsList.Add(postfix, _tempObject);
	}

	public void StopLoopSound(string postfix = "")
	{
		if (postfix == string.Empty)
		{
			loopSoundSource.Stop();
			loopSoundSource.loop = false;
			loopSoundSource.clip = null;
			// An empty postfix also cancels any pending delayed loop.
			StopDelayedSound();
		}
		else
		{
			if (loopObjectsList.ContainsKey(postfix))
			{
				Destroy(loopObjectsList[postfix].gameObject);
				loopObjectsList.Remove(postfix);
			}
		}
	}

	void StopDelayedSound()
	{
		if (canStop)
		{
			canStop = false;
			delayedLoopPlay = 0;
			delayedLoopClip = null;
		}
	}

	public void MuteSounds(bool flag)
	{
        // Mutes the sources in the array and the loop objects; the one-shot and loop objects
        // created later take the flag too.
        isSoundMuted = flag;
        foreach (var item in sources)
        {
            item.mute = flag;
        }
        foreach (var item in loopObjectsList.Values)
        {
            item.GetComponent<AudioSource>().mute = flag;
        }
	}

	public void SetLoopPitch(float value)
	{
		loopSoundSource.pitch = value;
	}

	/// <summary>
	/// Loop objects created later start at the AudioSource default volume, not this value.
	/// </summary>
	public void SetLoopVolume(float value)
	{
		loopSoundSource.volume = value;

		if (loopObjectsList.Count > 0)
		{
			foreach (var item in loopObjectsList.Values)
			{
				item.GetComponent<AudioSource>().volume = value;
			}
		}
	}
}
