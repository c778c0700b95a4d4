/*
 * Singleton component that keeps a list of audio clips by id and plays them on channels, each an
 * AudioSource added to this object. play finds a free or reusable channel for the clip and sets
 * its volume to the stream group's level. It records the channel under the clip id joined to the
 * channel number, which pause, stop, isPlaying and the volume methods use to find it. Group levels
 * are kept in a separate table and start at 1.0 on first use. Awake has to run before instance is
 * read.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SoundPlayer : MonoBehaviour {

	public const int PLAY_FREE = 1;
	public const int PLAY_REPLACE = 2;
	public const int PLAY_ALWAYS = 3;

	/// <summary>
	/// Set in Awake, where a second SoundPlayer throws. OnDestroy does not clear it.
	/// </summary>
	private static SoundPlayer _instance = null;
	public static SoundPlayer instance {
		get {
			if(_instance != null) return _instance;
			else throw new UnityException("SoundPlayer instance is not initialized.");
		}
	}

	public static bool isInitialized {
		get {return (_instance!=null);}
	}

	/// <summary>
	/// Group name to volume level. getVolumeByGroup inserts 1.0 for an unknown group.
	/// </summary>
	private Dictionary<string, float> soundGroupTable = new Dictionary<string, float>();
	/// <summary>
	/// Keys are the clip id and channel number joined as strings, e.g. id "shot" on channel 2 gives
	/// "shot2".
	/// </summary>
	private Dictionary<string, AudioSourceProperties> soundChannelTable = new Dictionary<string, AudioSourceProperties>();

	[SerializeField]
	[HideInInspector]
	private List<AudioClipProperties> soundAssetList = new List<AudioClipProperties>();

	public void Awake() {
		if(_instance != null) throw new UnityException("SoundPlayer instance is already initialized.");
		_instance = this;
	}

	/// <summary>
	/// Only logs the names of AudioSources on this object and its children; none of them go into
	/// the channel table.
	/// </summary>
	public void Start () {
		AudioSource[] soundSourceNodes = GetComponentsInChildren<AudioSource>();
		foreach(AudioSource soundSource in soundSourceNodes) {
			Console.trace(soundSource.name);
		}
	}

	public void clearAssetList() {
		soundAssetList.Clear();
	}

	public void addAsset(string id, AudioClip audioClip) {
		if(isAssetExist(id)) throw new UnityException("Asset '"+id+"' is already added.");
		soundAssetList.Add(new AudioClipProperties(id, audioClip));
	}

	/// <summary>
	/// A duplicate id only raises a warning here, while addAsset throws. The UnityException for a
	/// missing resource is not a NullReferenceException, so the catch below lets it pass to the
	/// caller.
	/// </summary>
	public void addAssetFromResourses(string id, string fileName) {

		if(isAssetExist(id)) {
			Console.warning("Asset '"+id+"' is already added. Ignored.");
			return;
		}

		try {
			AudioClip soundAsset = Resources.Load(fileName) as AudioClip;
			if(soundAsset == null) throw new UnityException("Cannot load asset '"+fileName+"'.");
			addAsset(id, soundAsset);
		}
		catch(System.NullReferenceException ex) {
			Console.error("Cannot load asset '"+fileName+"'.");
			Console.error(ex.Message);
		}

	}

	public void insertAssetAt(int index, string id, AudioClip audioClip) {
		if(isAssetExist(id)) throw new UnityException("Asset '"+id+"' is already added.");
		soundAssetList.Insert(index, new AudioClipProperties(id, audioClip));
	}

	public bool removeAsset(string id) {
		for(int i=0; i<soundAssetList.Count; i++) {
			AudioClipProperties sound = soundAssetList[i];
			if(sound.name == id) {
				soundAssetList.RemoveAt(i);
				return true;
			}
		}
		return false;
	}

	public AudioClipProperties getAssetByIndex(int index) {
		return soundAssetList[index];
	}

	public AudioClipProperties getAssetByName(string id) {
		for(int i=0; i<soundAssetList.Count; i++) {
			AudioClipProperties sound = soundAssetList[i];
			if(sound.name == id) return sound;
		}
		throw new UnityException("Cannot find "+id+" sound asset.");
	}

	public int getAssetCount() {
		return soundAssetList.Count;
	}

	public bool isAssetExist(string id) {
		for(int i=0; i<soundAssetList.Count; i++) {
			AudioClipProperties sound = soundAssetList[i];
			if(sound.name == id) return true;
		}
		return false;
	}

	public bool isPlaying(string id, int channelIndex=0) {
		if(soundChannelTable.ContainsKey(id+channelIndex)) return soundChannelTable[id+channelIndex].isPlaying;
		return false;
	}

	/// <summary>
	/// Checks the clip's channelsCount slots in order. The first slot with no table entry gets a
	/// new AudioSource; failing that, the first recorded source that is not playing is reused. When
	/// every slot is busy, the channel with the largest playback position is stopped and reused,
	/// e.g. positions 0.4, 2.1 and 1.0 pick channel 1. If all positions are 0, channel 0 is used.
	/// </summary>
	private AudioSourceProperties getNextChannel(AudioClipProperties audioClipProperties) {

		AudioSourceProperties sound;
		
		for(int i=0; i<audioClipProperties.channelsCount; i++) {
		
			if(soundChannelTable.ContainsKey(audioClipProperties.name+i) == false) {
				// The new channel is not recorded here; play adds it to the table after starting
				// it.
				sound = new AudioSourceProperties(gameObject, audioClipProperties);
				sound.channelIndex=i;
				return sound;
			}

			sound = soundChannelTable[audioClipProperties.name+i];
			if(sound.isPlaying == false) return sound;
		}

		float time=0;
		sound = soundChannelTable[audioClipProperties.name+0];

		for(int i=0; i<audioClipProperties.channelsCount; i++) {
			AudioSourceProperties tmpSound = soundChannelTable[audioClipProperties.name+i];
			if(tmpSound.position>time) {
				time=tmpSound.position;
				sound=tmpSound;
			}
		}

		sound.stop();
		return sound;
	}

	/// <summary>
	/// Returns the channel index that was used. The caller passes it to pause, stop and the volume
	/// methods to reach this playback.
	/// </summary>
	public int play(string id, bool loop=false, string streamGroup="sound") {

		if(isAssetExist(id) == false) throw new UnityException("Cannot find "+id+" sound asset.");

		AudioClipProperties audioClipProperties = getAssetByName(id);
		AudioSourceProperties sound = getNextChannel(audioClipProperties);
		sound.minDistance=1.0f;
		sound.maxDistance=50f;
		sound.loop=loop;
		sound.group=streamGroup;
		sound.volume=1.0f*getVolumeByGroup(streamGroup);
		sound.play();

		// A reused channel is already stored under this key, so only a newly created one is added.
		if(soundChannelTable.ContainsKey(id+sound.channelIndex) == false) {
			soundChannelTable.Add(id+sound.channelIndex, sound);
		}

		return sound.channelIndex;
	}

	/// <summary>
	/// Stops every recorded channel, then empties the asset list and both tables.
	/// </summary>
	public void OnDestroy() {
		stopAll();
		clearAssetList();
		soundGroupTable.Clear();
		soundChannelTable.Clear();
	}

	/// <summary>
	/// Acts only on a channel that is playing right now. An unknown or idle channel returns false,
	/// and stop below does the same.
	/// </summary>
	public bool pause(string id, int channelIndex=0) {
		if(isPlaying(id, channelIndex)) {
			soundChannelTable[id+channelIndex].pause();
			return true;
		}
		return false;
	}

	public bool stop(string id, int channelIndex=0) {
		if(isPlaying(id, channelIndex)) {
			soundChannelTable[id+channelIndex].stop();
			return true;
		}
		return false;
	}

	public void stopAll() {
		foreach(KeyValuePair<string, AudioSourceProperties> pair in soundChannelTable) {			
			AudioSourceProperties sound = pair.Value;
			if(sound.isPlaying) sound.stop();
		}
	}

	/// <summary>
	/// Master level for all audio through AudioListener, applied on top of the group and channel
	/// levels.
	/// </summary>
	public float volume {
		get {return AudioListener.volume;}
			set {AudioListener.volume=value;}
	}

	/// <summary>
	/// The id and channel must have been played already; an unknown key throws KeyNotFoundException
	/// from the dictionary.
	/// </summary>
	public float getVolume(string id, int channelIndex=0) {
		return soundChannelTable[id+channelIndex].volume;
	}

	/// <summary>
	/// Scales the given volume by the channel's group level, e.g. 0.5 in a group at 0.8 gives 0.4.
	/// An unknown key is ignored.
	/// </summary>
	public void setVolume(string id, float volume, int channelIndex=0) {
		if(soundChannelTable.ContainsKey(id+channelIndex)) {
			AudioSourceProperties sound = soundChannelTable[id+channelIndex];
			sound.volume=(volume*getVolumeByGroup(sound.group));
		}
	}

	public float getVolumeByGroup(string streamGroup) {
		if(soundGroupTable.ContainsKey(streamGroup) == false) soundGroupTable.Add(streamGroup, 1.0f);
		return soundGroupTable[streamGroup];
	}

	/// <summary>
	/// In a group already in the table, existing channels get the new level directly, which
	/// replaces any level set through setVolume. A group not yet in the table only has its value
	/// stored, and later play calls use it.
	/// </summary>
	public void setVolumeByGroup(string streamGroup, float volume) {
		
		if(soundGroupTable.ContainsKey(streamGroup)) {
			foreach(KeyValuePair<string, AudioSourceProperties> pair in soundChannelTable) {			
				AudioSourceProperties sound = pair.Value;
				if(sound.group == streamGroup) {
					sound.volume=1.0f*volume;
				}
			}
		}

		soundGroupTable[streamGroup] = volume;

	}

	public void Update() {
	}


}
