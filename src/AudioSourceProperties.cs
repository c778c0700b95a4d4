/*
 * Wraps one Unity AudioSource together with the sound group name and channel slot that SoundPlayer
 * assigns to it, and passes playback, looping, distance, seek position and volume straight through
 * to that source. The first constructor adds a new AudioSource to the given object, loads the clip
 * and turns off play-on-awake; the second adopts an existing source as it is.
 */
using UnityEngine;

public class AudioSourceProperties {

	private AudioSource _audioSource;

	private string _group;
	private int _channelIndex;

	public AudioSourceProperties(GameObject soundPlayer, AudioClipProperties audioClipProperties) {
		_audioSource=soundPlayer.AddComponent<AudioSource>();
		audio.clip=audioClipProperties.clip;
		audio.playOnAwake=false;
	}

	public AudioSourceProperties(GameObject soundPlayer, AudioSource audioSource) {
		_audioSource=audioSource;
	}

	public AudioSource audio {
		get {return _audioSource;}
	}

	public string group {
		get {return _group;}
		set {_group=value;}
	}

	public int channelIndex {
		get {return _channelIndex;}
		set {_channelIndex=value;}
	}

	public void play() {
		_audioSource.Play();
	}

	public void pause() {
		_audioSource.Pause();
	}

	public void stop() {
		_audioSource.Stop();
	}

	public bool isPlaying {
		get {return _audioSource.isPlaying;}
	}

	public bool loop {
		get {return _audioSource.loop;}
		set {_audioSource.loop=value;}
	}

	public float minDistance {
		get {return _audioSource.minDistance;}
		set {_audioSource.minDistance=value;}
	}

	public float maxDistance {
		get {return _audioSource.maxDistance;}
		set {_audioSource.maxDistance=value;}
	}

	/// <summary>
	/// Maps to AudioSource.time, the playback point in seconds. SoundPlayer compares it across busy
	/// channels to choose which one to cut off.
	/// </summary>
	public float position {
		get {return _audioSource.time;}
		set {_audioSource.time=value;}
	}

	public float volume {
		get {return _audioSource.volume;}
		set {_audioSource.volume=value;}
	}
}
