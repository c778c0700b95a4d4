// Stand-in for the Unity engine (UnityEngine): audio clips and sources whose playback time runs with the frames; no sound.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; private set; }

		private AudioClip()
		{
		}

		public static AudioClip Create(string name, float length)
		{
			return new AudioClip { name = name, length = length };
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;

		// Holds every source: they stay playing but their time does not advance.
		public static bool pause;
	}

	public class AudioSource : Behaviour
	{
		[NonSerialized] private bool playing;
		[NonSerialized] private bool paused;
		[NonSerialized] private float position;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;
		public bool playOnAwake { get; set; } = true;

		public float time
		{
			get { return position; }
			set { position = value; }
		}

		public bool isPlaying
		{
			get { return playing && !paused; }
		}

		// Resumes a paused source; otherwise starts from the beginning. Needs a clip and an enabled source on an active object.
		public void Play()
		{
			if (clip == null || !notified)
			{
				return;
			}
			if (!paused)
			{
				position = 0f;
			}
			playing = true;
			paused = false;
		}

		public void Pause()
		{
			if (playing)
			{
				paused = true;
			}
		}

		public void Stop()
		{
			playing = false;
			paused = false;
			position = 0f;
		}

		internal void Advance(float dt)
		{
			if (!isPlaying || AudioListener.pause || clip == null)
			{
				return;
			}
			position += dt;
			if (position >= clip.length)
			{
				if (loop && clip.length > 0f)
				{
					position %= clip.length;
				}
				else
				{
					Stop();
				}
			}
		}

		internal override void EngineEnable()
		{
			if (playOnAwake && clip != null)
			{
				Play();
			}
		}

		internal override void EngineDisable()
		{
			Stop();
		}
	}
}
