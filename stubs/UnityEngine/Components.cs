// Stand-in for the engine's built-in components (UnityEngine): renderers and materials, colliders,
// camera, sound, legacy animation, particles, text, textures. Where the phone would show or play
// something, a tagged line is printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material materialValue;
		public bool enabled { get; set; } = true;
		public Material material { get { return materialValue ?? (materialValue = new Material()); } set { materialValue = value; } }
	}
	public class MeshRenderer : Renderer { }
	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}
	public sealed class Sprite : Object
	{
		public Sprite(string name) { this.name = name; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		public Color GetColor(string property) { return colors.TryGetValue(property, out Color c) ? c : Color.white; }
		public void SetColor(string property, Color value) { colors[property] = value; }
		public Texture GetTexture(string property) { return textures.TryGetValue(property, out Texture t) ? t : null; }
		public void SetTexture(string property, Texture value) { textures[property] = value; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}
	public sealed class Texture2D : Texture
	{
		byte[] pixels;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGB24, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width; this.height = height;
			// Format and mipmap are ignored: every texture keeps three bytes a pixel and encodes
			// without alpha, unlike Unity, where ARGB32 keeps an alpha channel.
			pixels = new byte[width * height * 3];
		}
		/// <summary>The screen here is blank: the pixels read are white.</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			// Source and destination are ignored and every pixel is set, whereas Unity copies only
			// the rectangle to the given position.
			for (int i = 0; i < pixels.Length; i++) pixels[i] = 255;
		}
		/// <summary>
		/// Does nothing, unlike Unity, which uploads the pixels; EncodeToPNG reads the array, so
		/// its result is the same with or without Apply.
		/// </summary>
		public void Apply() { }
		/// <summary>A real PNG of the texture's pixels (8-bit RGB, no filter, zlib-compressed).</summary>
		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			for (int y = height - 1; y >= 0; y--) { raw.WriteByte(0); raw.Write(pixels, y * width * 3, width * 3); }
			var zipped = new MemoryStream();
			using (var z = new ZLibStream(zipped, CompressionLevel.Optimal, true)) raw.WriteTo(z);
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			var header = new byte[13];
			WriteInt(header, 0, width); WriteInt(header, 4, height);
			header[8] = 8; header[9] = 2;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", zipped.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static void WriteInt(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
		static void Chunk(Stream s, string type, byte[] data)
		{
			var head = new byte[4]; WriteInt(head, 0, data.Length); s.Write(head);
			byte[] body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
			s.Write(body);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			WriteInt(head, 0, (int)~crc); s.Write(head);
		}
	}
	public enum TextureFormat { RGB24, ARGB32 }

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger;
		internal virtual Vector3 Size { get { return Vector3.one; } }
		internal virtual Vector3 Center { get { return Vector3.zero; } }
		public Bounds bounds
		{
			// Rotation is ignored: the box is the scaled size around the scaled center, whereas
			// Unity's bounds enclose the rotated collider.
			get { return new Bounds(transform.position + Vector3.Scale(Center, transform.lossyScale), Vector3.Scale(Size, transform.lossyScale)); }
		}
	}
	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
		public Vector3 center { get; set; }
		internal override Vector3 Size { get { return size; } }
		internal override Vector3 Center { get { return center; } }
	}
	public class Collider2D : Behaviour
	{
		internal virtual Vector2 Size { get { return new Vector2(1, 1); } }
		internal bool Contains(Vector2 p)
		{
			Vector3 s = transform.lossyScale, c = transform.position;
			return Math.Abs(p.x - c.x) <= Math.Abs(Size.x * s.x) / 2 && Math.Abs(p.y - c.y) <= Math.Abs(Size.y * s.y) / 2;
		}
	}
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		internal override Vector2 Size { get { return size; } }
	}

	public sealed class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				var all = (Camera[])FindObjectsOfType(typeof(Camera));
				// Falls back to any camera when none is tagged MainCamera and ignores whether it
				// is enabled; Unity gives only an enabled MainCamera, or null.
				return all.FirstOrDefault(c => c.tag == "MainCamera") ?? all.FirstOrDefault();
			}
		}
		/// <summary>The layers it sees, set by the scene builders: only what a camera that is on sees can be picked.</summary>
		public int cullingMask = -1;
		/// <summary>One screen pixel is one world unit: x and y are kept, z is the caller's.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p) { return p; }
	}

	public sealed class AudioClip : Object
	{
		public float length = 1f;
		public AudioClip(string name) { this.name = name; }
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}
	public sealed class AudioSource : Behaviour
	{
		bool playing;
		float startedAt;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool mute { get; set; }
		public bool loop;
		public bool isPlaying { get { return playing && (loop || clip == null || Time.time - startedAt < clip.length); } }
		string ClipName { get { return clip != null ? clip.name : gameObject.name; } }
		public void Play() { playing = true; startedAt = Time.time; Console.WriteLine("[sound] play " + ClipName); }
		public void Stop() { playing = false; Console.WriteLine("[sound] stop"); }
		public void PlayOneShot(AudioClip oneShot) { Console.WriteLine("[sound] play " + (oneShot != null ? oneShot.name : "nothing")); }
	}

	/// <summary>The legacy animation: clips by name with a length, played at a speed from a time.</summary>
	public sealed class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> clips = new Dictionary<string, AnimationState>();
		AnimationState current;
		public AnimationState this[string name]
		{
			get
			{
				if (!clips.ContainsKey(name)) clips[name] = new AnimationState { name = name };
				return clips[name];
			}
		}
		/// <summary>For the scene builders: a clip and its length in seconds.</summary>
		public void AddClip(string name, float length) { this[name].length = length; }
		public bool isPlaying { get { return current != null; } }
		public bool Play() { return clips.Count > 0 && Play(clips.Keys.First()); }
		public bool Play(string name)
		{
			// An unknown name makes a clip of the default one-second length and still returns
			// true; Unity returns false for a clip it lacks.
			current = this[name];
			if (current.time > current.length) current.time = current.length;
			return true;
		}
		public void Stop() { if (current != null) current.time = 0; current = null; }
		void Update()
		{
			if (current == null) return;
			current.time += Time.deltaTime * current.speed;
			if (current.time > current.length || current.time < 0) { current.time = 0; current = null; }
		}
	}
	public sealed class AnimationState
	{
		public string name;
		public float length { get; set; } = 1f;
		public float speed { get; set; } = 1f;
		public float time { get; set; }
	}

	public sealed class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public sealed class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
	}
}
