// The teeth and mouth of the patient scene, in MucusParts[2]: four teeth (two with 8-character
// names, two with 6), their shapes, the shake prompt, the tooth gallery, the mouth's water, the
// plate, and the teeth tools on the tray that slides in (tool1 to tool7, tips tool11 to tool51,
// tool3_ and tool6_ for water).
using UnityEngine;
using static Example.Build;

namespace Example
{
	/// <summary>
	/// The gallery buttons, the drill's UIItem and the tooth extractor's clips are all wired by
	/// name: the gallery targets the GameManager object, and the extractor gets one clip per entry
	/// in Names.
	/// </summary>
	public static class Teeth
	{
		/// <summary>The gallery buttons' layer, which gestures do not pick.</summary>
		public const int GalleryLayer = 5;

		/// <summary>
		/// The name length selects the companion's name in Build, so any new name must have 6 or 8
		/// characters.
		/// </summary>
		public static readonly string[] Names = { "lo01t001", "lo02t002", "up01t1", "up02t2" };

		public static void Build(GameObject part)
		{
			// A GameManager object must already exist, because every gallery button sends its
			// message to it.
			var game = Engine.FindAny("GameManager");
			for (int i = 0; i < Names.Length; i++)
			{
				string name = Names[i];
				// The teeth are spaced 50 apart, at x 440, 490, 540 and 590, with root, tooth,
				// companion and shape at z 0.5, 0.4, 0.3 and 0.2.
				float x = 440 + i * 50;
				var root = Obj(name + "Root", x, 520, 0.5f, part);
				Sprite(root, name + "_root");
				Box(root, 40, 50, true);
				Add<teethInteract>(root);
				var shape = Obj("shape_" + name, x, 520, 0.2f, part);
				Sprite(shape, "shape_" + name);
				shape.renderer.enabled = false;
				Add<Animation>(shape).AddClip(shape.name, 1f);
				var tooth = Obj(name, x, 520, 0.4f, root);
				Sprite(tooth, name);
				Box(tooth, 40, 50, true);
				Add<AudioSource>(tooth);
				Add<teethInit>(tooth, t =>
				{
					t.shape = shape;
					Set(t, "cry", new AudioClip("tooth cry"));
					Set(t, "scream", new AudioClip("tooth scream"));
				});
				// For example, "lo01t001" gives "d" + "t001" = "dt001", and "up01t1" gives "u" +
				// "01t1" = "u01t1".
				string companion = name.Length == 8 ? "d" + name.Substring(4, 4) : "u" + name.Substring(2, 4);
				// The companion starts fully transparent, with alpha 0.
				Sprite(Obj(companion, x, 470, 0.3f, part), companion).color = new Color(1, 1, 1, 0);
			}

			var device = Obj("device", 850, 600, -20, part);
			Sprite(device, "device");
			device.renderer.enabled = false;
			Add<Animation>(device).AddClip("device_shake", 1f);
			Add<AudioSource>(device, a => a.clip = new AudioClip("tooth in place"));
			var shake = Obj("deviceShake", 850, 520, -20, part);
			Sprite(shake, "shake_it");
			shake.renderer.enabled = false;
			var gallery = Obj("bgTeeth", 512, 384, -30, part);
			Sprite(gallery, "bg_teeth");
			gallery.renderer.enabled = false;
			string[] buttons = { "_8_0", "_9_0", "_10_0", "_11_0", "_12_0", "_13_0", "_14_0", "_15_0", "_16_0", "_17_0", "_19_0", "close", "def" };
			for (int i = 0; i < buttons.Length; i++)
			{
				// The first seven buttons form a row at y 450 and the rest a row at y 330, with x
				// = 200 + (i % 7) × 100. For example, "_19_0" at i = 10 lands at (500, 330).
				var b = Obj(buttons[i], 200 + (i % 7) * 100, i < 7 ? 450 : 330, -31, gallery);
				Sprite(b, buttons[i]);
				b.renderer.enabled = false;
				Box(b, 80, 80);
				b.layer = GalleryLayer;
				// Splitting on '_' turns "_8_0" into "", "8" and "0", so the message is "t8". The
				// "close" and "def" buttons send "closeIt" and "def".
				string message = buttons[i] == "close" ? "closeIt" : buttons[i] == "def" ? "def" : "t" + buttons[i].Split('_')[1];
				Button(b, game, message).enabled = false;
			}

			var mouth = Obj("Mouth", 512, 440, 0.5f, part);
			Box(mouth, 200, 50, true);
			var water = Obj("Water", 512, 440, 0.4f, mouth);
			Sprite(water, "water_8");
			water.renderer.enabled = false;
			Add<mouthTrigger>(mouth, m => { m.water = water; m.MedicalStickMouthPos = mouth.transform; });
			var plate = Obj("plate", 820, 300, 0.5f, part);
			Sprite(plate, "plate");
			Box(plate, 120, 80, true);
			Add<plateInteract>(plate);

			// The tray starts out of view at y -150 and slides to y 100 at speed 4.
			var moving = Obj("MovingTools", 512, -150, -7, part);
			Add<SimpleSlideAnimation>(moving, s => { s.Speed = 4; s.InitialPosition = new Vector3(512, -150, -7); s.DesiredPosition = new Vector3(512, 100, -7); s.SensitivityToStop = 0.5f; });
			(string name, string[] tips)[] tools =
			{
				("tool1", new[] { "tool11" }), ("tool2", new[] { "tool21" }), ("tool3", new[] { "tool31", "tool3_" }), ("tool4", new[] { "tool41" }),
				("tool5", new[] { "tool51" }), ("tool6", new[] { "tool6_" }), ("tool7", new[] { "tool7_" }),
			};
			for (int i = 0; i < tools.Length; i++)
			{
				// The tools are spaced 70 apart, from x 300 to 720. Each tip is 16x16, one unit in
				// front of its body.
				float x = 300 + i * 70;
				var body = Obj(tools[i].name, x, -150, -7, moving);
				Sprite(body, tools[i].name);
				Box(body, 50, 80);
				Add<Drag>(body);
				Add<AudioSource>(body, a => { a.clip = new AudioClip(tools[i].name + " sound"); a.loop = true; });
				foreach (string tipName in tools[i].tips)
				{
					var tip = Obj(tipName, x, -150, -6, body);
					Box(tip, 16, 16, true);
					if (tipName == "tool3_") Add<ParticleSystem>(Obj("WaterParticles", x, -170, -6, tip));
				}
			}
			// FindAny finds the tool1 body built in the loop above; the drill's UIItem sends an
			// empty message.
			var drill = Engine.FindAny("tool1");
			Add<drillRotate>(drill);
			UIItem(drill, drill, "", "drill");
			var extractor = Engine.FindAny("tool4").AddComponent<Animation>();
			foreach (string name in Names) extractor.AddClip(name, 1f);
		}
	}
}
