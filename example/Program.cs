// The start: registers the scenes, loads the main menu, then runs one command a line from standard
// input, with frames at 60 a second, until "quit" or the input's end.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Example
{
	public static class Program
	{
		const float Frame = 1f / 60f;

		public static void Main()
		{
			Scenes.Register();
			Engine.LoadLevel("1_Main_Menu");
			// One frame runs after the menu loads, before any command.
			Engine.Step();
			string line;
			// ReadLine returns null at the end of input, which ends the loop like "quit".
			while ((line = Console.ReadLine()) != null)
			{
				line = line.Trim();
				// Blank lines and lines starting with # are skipped.
				if (line == "" || line.StartsWith("#")) continue;
				if (line == "quit") break;
				try { Host.Run(line); }
				catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
				{
					Console.WriteLine("? " + e.Message);
				}
			}
		}
	}

	/// <summary>The host's commands; the tests drive the game through the same calls.</summary>
	public static class Host
	{
		public static void Run(string line)
		{
			string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			// rest is everything after the command, inner spaces kept, so names with spaces work
			// for load, show, tap, tap2 and type.
			string rest = line.Substring(w[0].Length).Trim();
			switch (w[0])
			{
				case "wait": Engine.Run(Num(w[1])); break;
				case "load": Application.LoadLevel(rest); Engine.Step(); break;
				case "show": Console.WriteLine(Show(rest)); break;
				// Two numbers mean a point, as in "tap 512 300". Anything else is an object name.
				case "tap": if (w.Length == 3 && IsNum(w[1])) Tap(new Vector2(Num(w[1]), Num(w[2]))); else Tap(At(rest)); break;
				case "drag":
					// The source is always a one-word object name. The target is either two
					// numbers or a name.
					Vector2 to = w.Length == 4 && IsNum(w[2]) ? new Vector2(Num(w[2]), Num(w[3])) : At(w[2]);
					Drag(At(w[1]), to);
					break;
				case "pinch": Pinch(At(w[1]), Num(w[2])); break;
				case "twist": Twist(At(w[1]), Num(w[2])); break;
				case "tap2": Tap2(At(rest)); break;
				case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), rest)); break;
				// A typed "\b" (backslash, b) becomes a backspace character.
				case "type": Input.Type(rest.Replace("\\b", "\b")); Engine.Step(); break;
				case "shake": Shake(); break;
				case "online": Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; break;
				case "offline": Application.internetReachability = NetworkReachability.NotReachable; break;
				case "pause": Engine.Pause(true); break;
				case "resume": Engine.Pause(false); break;
				case "yes": case "no": if (!DialogManager.Answer(w[0] == "yes")) Console.WriteLine("no dialog is open"); break;
				default: throw new ArgumentException("unknown command " + w[0]);
			}
		}

		/// <summary>
		/// Invariant culture makes "0.5" parse the same whatever the machine's locale.
		/// </summary>
		static bool IsNum(string s) { float f; return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f); }
		static float Num(string s) { return float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture); }

		/// <summary>Where a finger touches an object: its collider's centre, else its position.</summary>
		public static Vector2 At(string name)
		{
			GameObject g = Engine.FindAny(name);
			if (g == null) throw new ArgumentException("no object " + name);
			Collider c = g.GetComponent<Collider>();
			return c != null ? (Vector2)c.bounds.center : (Vector2)g.transform.position;
		}

		public static void Tap(Vector2 at)
		{
			Input.SetFinger(0, true, at); Engine.Step();
			Input.SetFinger(0, false, at); Engine.Step();
		}

		/// <summary>Presses, moves a few pixels so that the drag starts, then carries the pressed point to the other in ten steps.</summary>
		public static void Drag(Vector2 from, Vector2 to)
		{
			Input.SetFinger(0, true, from); Engine.Step();
			float length = Vector2.Distance(from, to);
			// The path is shifted 6 pixels along the drag direction. For example, (0,0) to (100,0)
			// moves through (6,0) to (106,0). A zero-length drag gets no shift, which avoids
			// dividing by zero.
			Vector2 start = length > 0 ? new Vector2((to.x - from.x) * 6 / length, (to.y - from.y) * 6 / length) : Vector2.zero;
			from += start; to += start;
			// Eleven frames, both ends included, then the release.
			for (int i = 0; i <= 10; i++) { Input.SetFinger(0, true, from + new Vector2((to.x - from.x) * i / 10, (to.y - from.y) * i / 10)); Engine.Step(); }
			Input.SetFinger(0, false, to); Engine.Step();
		}

		/// <summary>One finger presses and starts a drag, a second lands 100 pixels to its right and moves D further, then both lift.</summary>
		public static void Pinch(Vector2 at, float distance)
		{
			// With distance 50, the second finger moves from 100 to 150 pixels right of the first.
			TwoFingers(at, (first, i) => first + new Vector2(100 + distance * i / 10, 0));
		}

		/// <summary>As Pinch, the second finger turning DEG degrees counter-clockwise around the first.</summary>
		public static void Twist(Vector2 at, float degrees)
		{
			TwoFingers(at, (first, i) =>
			{
				// With 90 degrees, step 5 is at 45 degrees. The radius stays 100.
				float a = degrees * i / 10 * Mathf.PI / 180;
				return first + new Vector2(100 * (float)Math.Cos(a), 100 * (float)Math.Sin(a));
			});
		}

		static void TwoFingers(Vector2 at, Func<Vector2, int, Vector2> second)
		{
			// The first finger moves 6 up from the press before the second lands. Both lift in the
			// same frame.
			Vector2 first = at + new Vector2(0, 6);
			Input.SetFinger(0, true, at); Engine.Step();
			Input.SetFinger(0, true, first); Engine.Step();
			for (int i = 0; i <= 10; i++) { Input.SetFinger(1, true, second(first, i)); Engine.Step(); }
			Input.SetFinger(0, false, first); Input.SetFinger(1, false, second(first, 10)); Engine.Step();
		}

		public static void Tap2(Vector2 at)
		{
			for (int i = 0; i < 2; i++)
			{
				// Two fingers 60 apart press and release twice, taking four frames in all.
				Input.SetFinger(0, true, at); Input.SetFinger(1, true, at + new Vector2(60, 0)); Engine.Step();
				Input.SetFinger(0, false, at); Input.SetFinger(1, false, at + new Vector2(60, 0)); Engine.Step();
			}
		}

		public static void Key(KeyCode key)
		{
			Input.SetKey(key, true); Engine.Step();
			Input.SetKey(key, false); Engine.Step();
		}

		public static void Shake()
		{
			// Acceleration of 2.5 upward is held for ten frames, then zero for one.
			Input.SetAcceleration(new Vector3(0, 2.5f, 0));
			for (int i = 0; i < 10; i++) Engine.Step();
			Input.SetAcceleration(Vector3.zero); Engine.Step();
		}

		/// <summary>An object's state: active, place, sprite, renderer, collider, text, sound, skin and animations.</summary>
		public static string Show(string name)
		{
			GameObject g = Engine.FindAny(name);
			// A missing object is reported, not thrown as At does.
			if (g == null) return name + ": none";
			Transform t = g.transform;
			string s = name + ": active=" + g.activeInHierarchy + " position=" + t.position + " scale=" + t.localScale + " rotation=" + t.eulerAngles;
			var sprite = g.GetComponent<tk2dBaseSprite>();
			if (sprite != null) s += " sprite=" + sprite.spriteName + " color=" + sprite.color;
			// The material colour is shown only when there is no tk2d sprite.
			if (g.renderer != null) s += " renderer=" + (g.renderer.enabled ? "on" : "off") + (sprite == null ? " material=" + g.renderer.material.color : "");
			if (g.collider != null) s += " collider=" + (g.collider.enabled ? "on" : "off");
			if (g.collider2D != null) s += " collider2D=" + (g.collider2D.enabled ? "on" : "off");
			var text = g.GetComponent<tk2dTextMesh>();
			if (text != null) s += " text=\"" + text.text + "\"";
			var textMesh = g.GetComponent<TextMesh>();
			if (textMesh != null) s += " text=\"" + textMesh.text + "\"";
			var audio = g.GetComponent<AudioSource>();
			if (audio != null) s += " sound=" + (audio.isPlaying ? "playing" : "stopped") + " volume=" + audio.volume + " mute=" + audio.mute;
			var skeleton = g.GetComponent<SkeletonAnimation>();
			if (skeleton != null)
			{
				// Before the skeleton is built, the initial skin name is shown. Only tracks 0 to 3
				// are listed.
				s += " skin=\"" + (skeleton.skeleton != null ? skeleton.skeleton.SkinName : skeleton.initialSkinName) + "\" animations=[";
				for (int i = 0; i < 4; i++)
				{
					var e = skeleton.state.GetCurrent(i);
					if (e != null) s += (s.EndsWith("[") ? "" : ", ") + i + ":" + e.Animation.Name;
				}
				s += "]";
			}
			return s;
		}
	}
}
