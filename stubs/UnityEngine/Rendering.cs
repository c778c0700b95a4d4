// Stand-in for the Unity engine (UnityEngine): cameras, renderers, materials, textures, lights, animators and particle
// systems; nothing is drawn, what would be drawn stays as state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		private float _aspect = -1f;

		public float fieldOfView { get; set; } = 60f;

		public float aspect
		{
			get { return _aspect > 0f ? _aspect : (float)Screen.width / Screen.height; }
			set { _aspect = value; }
		}

		// The first enabled camera on an active object tagged "MainCamera", else any enabled one.
		public static Camera main
		{
			get
			{
				Camera any = null;
				foreach (Component c in Engine.components)
				{
					if (c is Camera camera && camera.notified && !camera.destroyed)
					{
						if (camera.go.tag == "MainCamera")
						{
							return camera;
						}
						if (any == null)
						{
							any = camera;
						}
					}
				}
				return any;
			}
		}

		// Stand-in projection, not a perspective one: the ray starts at the camera position offset by
		// (x - Screen.width / 2, y - Screen.height / 2, 0) * (10 / Screen.height) in world axes (the offset is not
		// rotated) and points along the camera's forward (rotation * Vector3.forward).
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 offset = new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, 0f) * (10f / Screen.height);
			return new Ray(transform.position + offset, transform.rotation * Vector3.forward);
		}
	}

	public class Renderer : Component
	{
		private Material _material;

		public bool enabled { get; set; } = true;

		// Made on first use.
		public Material material
		{
			get
			{
				if (_material == null)
				{
					_material = new Material();
				}
				return _material;
			}
			set { _material = value; }
		}

		public Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.zero); }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Color color { get; set; } = Color.white;
	}

	public class Material : Object
	{
		public Texture mainTexture { get; set; }
		public Vector2 mainTextureOffset { get; set; }

		internal Material()
		{
			name = "Material";
		}
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		private readonly Color[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public void SetPixels(Color[] colors)
		{
			SetPixels(0, 0, width, height, colors);
		}

		// Like Unity, a block that does not fit in the texture or too few colors throws.
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			if (colors == null)
			{
				throw new ArgumentNullException("colors");
			}
			if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > width || y + blockHeight > height)
			{
				throw new ArgumentException("Texture2D.SetPixels: the block (" + x + ", " + y + ", " + blockWidth + ", " + blockHeight + ") is outside the " + width + "x" + height + " texture.");
			}
			if (colors.Length < blockWidth * blockHeight)
			{
				throw new ArgumentException("Texture2D.SetPixels: the array has " + colors.Length + " colors, the block needs " + blockWidth * blockHeight + ".");
			}
			for (int j = 0; j < blockHeight; j++)
			{
				for (int i = 0; i < blockWidth; i++)
				{
					pixels[(y + j) * width + x + i] = colors[j * blockWidth + i];
				}
			}
		}

		public Color GetPixel(int x, int y)
		{
			x = Math.Clamp(x, 0, width - 1);
			y = Math.Clamp(y, 0, height - 1);
			return pixels[y * width + x];
		}

		public void Apply()
		{
		}
	}

	public class Light : Behaviour
	{
		public float intensity { get; set; } = 1f;
	}

	public class Animator : Behaviour
	{
		private Dictionary<string, int> integers = new Dictionary<string, int>();

		public float speed { get; set; } = 1f;

		public void SetInteger(string name, int value)
		{
			integers[name] = value;
		}

		public int GetInteger(string name)
		{
			return integers.TryGetValue(name, out int value) ? value : 0;
		}
	}

	public class ParticleSystem : Component
	{
		[NonSerialized] private bool playing;

		public bool isPlaying
		{
			get { return playing; }
		}

		public void Play()
		{
			playing = true;
		}

		public void Stop()
		{
			playing = false;
		}
	}
}
