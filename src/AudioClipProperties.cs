/*
 * Serializable record that pairs an audio clip with a name, a channel count (4 unless changed) and
 * an expanded flag (true unless changed). Each property reads or writes its backing field
 * directly, with no checks.
 */
using System;
using UnityEngine;

[Serializable]
public class AudioClipProperties
{
	[SerializeField]
	private AudioClip _audioClip;
	[SerializeField]
	private string _name;
	[SerializeField]	
	private int _channelsCount = 4;
	[SerializeField]	
	private bool _isExpanded = true;
	
	
	/// <summary>
	/// Only the name and the clip are set here; the channel count and the expanded flag keep their
	/// field defaults.
	/// </summary>
	public AudioClipProperties(string name, AudioClip clip)
	{
		this._name = name;
		this._audioClip = clip;
	}
	
	#region Public Properties
	
	public int channelsCount {
		get {
			return _channelsCount;
		}
		set {
			_channelsCount = value;
		}
	}

	public AudioClip clip {
		get {
			return _audioClip;
		}
		set {
			_audioClip = value;
		}
	}

	public bool isExpanded {
		get {
			return _isExpanded;
		}
		set {
			_isExpanded = value;
		}
	}

	public String name {
		get {
			return _name;
		}
		set {
			_name = value;
		}
	}
	
	#endregion
}
