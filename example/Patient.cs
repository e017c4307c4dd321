// The patient scene, "3_Patient2": the patient and its hand, the four stages (the start with the
// lantern and tool 1, the hand tools, the teeth and mouth, the photo), the telescope close-up,
// and the stores. MucusParts[2] (teeth, mouth and their tools) is built first: its tools share
// names with the hand tools, and the scripts find whichever is active.
using System;
using UnityEngine;
using static Example.Build;

namespace Example
{
	public static class Patient
	{
		/// <summary>
		/// Pairs of an animation name and its length, handed to Skeleton for the patient. The names
		/// are strings, so spaces and spelling are part of the key.
		/// </summary>
		static readonly (string, float)[] patientAnimations =
		{
			("Start", 2f), ("Breathing_sad_loop", 2f), ("Breathing_smile_loop", 2f), ("Blinck_on touch", 0.5f),
			("double touch over the face", 1f), ("laugh", 1f), ("smile_cream", 1f), ("pain_start", 0.5f), ("pain_loop", 1f),
			("pain_end", 0.5f), ("spray_start", 0.5f), ("spray_freeze", 1f), ("spray_end", 0.5f), ("syringe_start", 0.5f),
			("syringe_freeze", 1f), ("syringe_end", 0.5f), ("tweezers_after shaking", 1f), ("tool", 1f)
		};

		public static void Build()
		{
			Add<DorraLinManager>(Obj("DorraLinManager"));
			Add<StartAppHomePlugin>(Obj("StartAppHome"));
			Scenes.Music();
			// CameraMain carries both a Camera and a tk2dCamera. CameraMain2 has only a
			// tk2dCamera, which is what Add returns here.
			var cameraMain = Add<Camera>(Obj("CameraMain", 512, 384, -100));
			Add<tk2dCamera>(cameraMain.gameObject);
			var cameraMain2 = Add<tk2dCamera>(Obj("CameraMain2", 512, 384, -100));
			var cameraLast = Add<Camera>(Obj("CameraLast", 512, 384, -100));
			// CameraLast starts inactive. GameManager receives it with the other two cameras.
			cameraLast.gameObject.SetActive(false);
			var cameraRender = Add<Camera>(Obj("CameraRenderScene", 512, 384, -100));
			var gui = Scenes.GuiCamera();
			// Each camera sees its own part of the scene: CameraLast the photo screen, the others the rest.
			cameraLast.cullingMask = 1 << Photo.Layer | 1 << Photo.HelpLayer;
			// CameraLast's mask is 1<<11 | 1<<12 = 6144, and every other camera gets its
			// complement, so each layer is drawn by one side only. Changing Photo's layers moves
			// both sides together.
			cameraMain.cullingMask = cameraRender.cullingMask = gui.cullingMask = ~cameraLast.cullingMask;
			var guiCamera = Add<tk2dCamera>(gui.gameObject);
			// Gestures pick every layer except the teeth gallery and the photo help's buttons. The
			// photo screen's own layer stays pickable.
			Add<EasyTouch>(Obj("EasyTouch"), e => e.pickableLayers3D = ~(1 << Teeth.GalleryLayer | 1 << Photo.HelpLayer));
			Stores.Shared(gui);
			// The only item in this store, "tool_raspador", is the one tool13's lock asks for.
			var toolsStore = Stores.ItemStore("ToolsStore", gui, false, new[] { "tool_raspador" }, new[] { 150f });

			var game = Obj("GameManager");
			var mucus = Obj("BoyMucus", 512, 250, 0, game);
			// All three stages share one position under BoyMucus. Their order here is the order
			// GameManager gets as MucusParts.
			var parts = new[] { Obj("MucusStart", 512, 250, 0, mucus), Obj("MucusFirstTools", 512, 250, 0, mucus), Obj("MucusSecondTools", 512, 250, 0, mucus) };
			// The teeth stage is built before the hand tools and, with the others, deactivated at
			// 48. That leaves the hand tools as the active objects with the shared names.
			Teeth.Build(parts[2]);
			var tools = Add<ToolManager>(Obj("ToolManager"));
			HandMucus(parts[0], parts[1]);
			// Every stage starts inactive, including the two HandMucus has just filled.
			foreach (var part in parts) part.SetActive(false);
			var targetTelescope = Obj("targetTelescope", 512, 600, 0, mucus);
			Add<MucusInit>(targetTelescope).enabled = false;
			foreach (string side in new[] { "left", "right" })
			{
				var target = Obj("targetTelescope-" + side, side == "left" ? 430 : 590, 600, 0, mucus);
				Sprite(target, "target_telescope");
				target.renderer.enabled = false;
				Box(target, 40, 40).enabled = false;
			}

			var patient = Obj("Patient", 512, 480, 2);
			var skeleton = Skeleton(patient, "Dog", patientAnimations);
			// The eyes box covers y 530 to 590 and the face box y 420 to 520, so the two taps
			// never overlap.
			var eyes = Obj("EyesCollider", 512, 560, 1, patient);
			Box(eyes, 200, 60);
			var face = Obj("FaceCollider", 512, 470, 1, patient);
			Box(face, 240, 100);
			var hand = Obj("CharacterHand", 512, 250, 1);
			var handSprite = Sprite(hand, "Dog-hand-A");
			var spine = Add<CharacterAnimationManager>(patient, c =>
			{
				c.Skeleton = skeleton;
				// Both normal slots hold the patient's own asset. The telescope slots hold one
				// asset each, as named.
				c.NormalSkeleton = new[] { skeleton.skeletonDataAsset, skeleton.skeletonDataAsset };
				c.TelescopeSkeleton = new[] { new SkeletonDataAsset("telescope dog and cat"), new SkeletonDataAsset("telescope koala and panda") };
			});
			Button(eyes, patient, "PlayBlinkOnTouch");
			Button(face, patient, "PlayDoubleTouchFace");

			var firstTools = Obj("FirstTools", 0, 0, 0, game);
			var secondTools = Obj("SecondTools", 0, 0, 0, game);
			HandTools(tools, firstTools, secondTools, toolsStore);
			SpriteButton("Hanky", 930, 300, -5, 80, tools.gameObject, "HankyClick");

			var hint = Obj("hint", 512, 700, -20);
			Sprite(hint, "h-");
			hint.renderer.enabled = false;
			var bandage = Obj("medicalBandage", 512, 250, -2);
			// The bandage starts fully transparent, with alpha 0.
			Sprite(bandage, "medical_bandage").color = new Color(1, 1, 1, 0);
			Add<SimpleAlphaAnimation>(bandage, a => a.Speed = 2);
			var clock = Obj("Clock", 850, 600, -30);
			// The clock starts at zero scale, so it is invisible until something scales it.
			clock.transform.localScale = Vector3.zero;
			Sprite(clock, "clock");
			var clockPoint = Obj("ClockPoint", 850, 600, -31, clock);
			Sprite(clockPoint, "clock_point");
			Add<ClockTimerAnimation>(clock, c => Set(c, "clockPoint", clockPoint.transform));
			var plate = Obj("metal_plate", 900, -100, -3);
			Sprite(plate, "metal_plate");
			// The plate starts below the bottom edge at y -100 and slides up to y 180.
			Add<SimpleSlideAnimation>(plate, s => { s.Speed = 4; s.InitialPosition = new Vector3(900, -100, -3); s.DesiredPosition = new Vector3(900, 180, -3); });

			var forward = Arrow("ArrowForward", 950, game, "right_A", "NextPage");
			var backward = Arrow("ArrowBackward", 74, game, "left_A", "PreviousPage");
			SpriteButton("ButtonHome", 74, 700, -10, 80, game, "homePage");
			SpriteButton("ButtonExit", 950, 700, -10, 80, game, "ExitGame");

			var fingers = Telescope(game, tools);
			var fade = Obj("FadeGroup", 512, 384, 1);
			foreach (string name in new[] { "FadeLeft", "FadeRight" })
			{
				var g = Obj(name, name == "FadeLeft" ? 150 : 870, 384, 1, fade);
				Sprite(g, name);
				Box(g, 100, 100);
				Add<SimpleAlphaAnimation>(g);
			}
			var stars = Add<ParticleSystem>(Obj("Stars", 512, 384, -40));
			// Photo.Build must come after the arrows, since its EndGameManager finds
			// "ArrowBackward" by name.
			Photo.Build(game, patient, gui);

			// GameManager is added last, once every object it is handed exists.
			Add<GameManager>(game, m =>
			{
				m.SpineCharacter = spine;
				m.CharacterHand = handSprite;
				m.MucusParts = parts;
				m.TelescopeFingerTools = fingers.tools;
				m.TelescopeForEachFinger = fingers.each;
				m.cameraRenderScene = cameraRender;
				m.cameraMain = cameraMain;
				m.cameraLast = cameraLast;
				m.StarsParticles = stars;
				m.ObjectsToFade = new[] { fade };
				m.ButtonForwardArrow = forward;
				m.ButtonBackwardArrow = backward;
			});
			// Only cameraMain's Camera was kept in the variable, so its tk2dCamera is fetched back
			// from the same object.
			Set(tools, "MainCamera", cameraMain.GetComponent<tk2dCamera>());
			Set(tools, "MainCamera2", cameraMain2);
			Set(tools, "GuiCamera", guiCamera);
		}

		/// <summary>An arrow: down and release change its sprite, its click turns the page.</summary>
		static GameObject Arrow(string name, float x, GameObject game, string sprite, string click)
		{
			var arrow = Obj(name, x, 60, -10);
			Box(arrow, 100, 80);
			UIItem(arrow, game, click, "OnDown", "OnRelease");
			Sprite(Obj(name + "Sprite", x, 60, -11, arrow), sprite);
			return arrow;
		}

		/// <summary>The mucus on the hand: what each one is, and the tools that take it away.</summary>
		static void HandMucus(GameObject start, GameObject firstTools)
		{
			(string name, float x, float y, ToolType[] tools)[] onStart =
			{
				("ic_1", 420, 220, new[] { ToolType.Ice }), ("li_1", 560, 300, new[] { ToolType.Lazer }), ("po_2", 500, 260, new[] { ToolType.MedicalSpray }),
			};
			(string name, float x, float y, ToolType[] tools)[] onFirstTools =
			{
				("t_nail_1", 380, 370, new[] { ToolType.CutterNail }), ("t_nail_2", 440, 370, new[] { ToolType.CutterNail }),
				("t_cl_1", 500, 370, new[] { ToolType.NailFile }), ("t_lm_1", 560, 370, new[] { ToolType.RaspadorNail }),
				("ic_2", 620, 370, new[] { ToolType.FixerBrokenFinger }),
				("t_cu_1", 380, 310, new[] { ToolType.CuticleRemover }), ("t_cu_2", 440, 310, new[] { ToolType.CuticleRemover }),
				("ne_li_2", 500, 310, new[] { ToolType.Needle }), ("la_1", 560, 310, new[] { ToolType.Lazer }),
				("po_1", 620, 310, new[] { ToolType.MedicalSpray }),
				("dr_1", 380, 250, new[] { ToolType.MedicalDrop }), ("pa_1", 440, 250, new[] { ToolType.Patch }),
				("ba_1", 500, 250, new[] { ToolType.MedicalBandage }), ("ba_2", 560, 250, new[] { ToolType.MedicalBandage }),
				("co_1", 620, 250, new[] { ToolType.CottonTweezer }),
				("tw_1", 380, 190, new[] { ToolType.Tweezer }), ("fi_dr_2", 440, 190, new[] { ToolType.MedicalDrop }),
				("fi_pa_2", 500, 190, new[] { ToolType.Patch }), ("ic_3", 560, 190, new[] { ToolType.Ice }),
			};
			// Each mucus uses its name as its sprite. It starts hidden, with the renderer off and
			// the box off, under the stage it belongs to.
			foreach (var (list, parent) in new[] { (onStart, start), (onFirstTools, firstTools) })
				foreach (var m in list)
				{
					var g = Obj(m.name, m.x, m.y, 0, parent);
					Sprite(g, m.name);
					g.renderer.enabled = false;
					Box(g, 40, 40, true).enabled = false;
					Add<SimpleAlphaAnimation>(g, a => a.Speed = 2);
					// Only the cuticles slide, 60 up. For example, t_cu_1 moves from y 310 to y
					// 370.
					if (m.name.StartsWith("t_cu"))
						Add<SimpleSlideAnimation>(g, s => { s.Speed = 3; s.InitialPosition = new Vector3(m.x, m.y, 0); s.DesiredPosition = new Vector3(m.x, m.y + 60, 0); });
					// Each mucus lists exactly one tool type that removes it.
					Add<MucusInit>(g, i => i.ToolsToRemove = m.tools);
				}
		}

		/// <summary>Tool 1 and the lantern start the treatment; the hand tools slide in for the next stage.</summary>
		static void HandTools(ToolManager manager, GameObject firstTools, GameObject secondTools, StoreManager store)
		{
			var tm = manager.gameObject;
			var lantern = Obj("Lantern", 1100, 400, -5, firstTools);
			Sprite(lantern, "flashlight_0");
			Box(lantern, 80, 120);
			UIItem(lantern, tm, "TurnLanternOnOff");
			var light = Obj("LanternLight", 760, 300, -1, lantern);
			Sprite(light, "light");
			light.SetActive(false);
			// The lantern slides in from x 1100 to x 760. ToolManager holds this slide, not the
			// lantern itself.
			Set(manager, "tool2Lantern", Slide(lantern, new Vector3(1100, 400, -5), new Vector3(760, 400, -5)));

			var bar = Obj("Tool1Bar", 120, 420, -5, firstTools);
			Sprite(bar, "tool1_bar");
			Box(bar, 60, 200);
			UIItem(bar, tm, "Tool1BarAction");
			// The bar slides the other way, out from x 120 to x -100.
			Slide(bar, new Vector3(120, 420, -5), new Vector3(-100, 420, -5));
			var thumb = Obj("Tool1Thumb", 120, 340, -6, bar);
			Sprite(thumb, "tool1_thumb");
			// The thumb runs along the bar from y 340 to y 500.
			Set(manager, "tool1BarThumb", Slide(thumb, new Vector3(120, 340, -6), new Vector3(120, 500, -6)));
			var tool1 = Obj("Tool1", 200, 420, -5, firstTools);
			Sprite(tool1, "tool1");
			Set(manager, "tool1Scale", Add<SimpleScaleAnimation>(tool1, s => { s.Speed = 4; s.InitialScale = Vector3.one; s.DesiredScale = new Vector3(1.3f, 1.3f, 1); }));
			var tip = Obj("Tool1Tip", 200, 480, -6, tool1);
			Sprite(tip, "tool1_tip");
			Set(manager, "tool1Tip", Add<SimpleAlphaAnimation>(tip));

			(string field, string name, ToolType type, string click, string down, string release)[] all =
			{
				("toolIce", "tool1", ToolType.Ice, "", "", ""), ("toolMedicalDrop", "tool2", ToolType.MedicalDrop, "DropperDrop", "", ""),
				("toolPatch", "tool3", ToolType.Patch, "", "", ""), ("toolNailFile", "tool4", ToolType.NailFile, "", "", ""),
				("toolTweezer", "tool5", ToolType.Tweezer, "", "", ""), ("toolFixerBrokenFinger", "tool6", ToolType.FixerBrokenFinger, "", "", ""),
				("toolLazer", "tool7", ToolType.Lazer, "", "ShowLazerEffect", "HideLazerEffect"),
				("toolMedicalSpray", "tool8", ToolType.MedicalSpray, "", "WaterSprayStart", "WaterSprayEnd"),
				("toolMedicalBandage", "tool9", ToolType.MedicalBandage, "", "", ""), ("toolNeedle", "tool10", ToolType.Needle, "MedicalInjectionAbsorb", "", ""),
				("toolCutterNail", "tool11", ToolType.CutterNail, "", "", ""), ("toolCottonTweezer", "tool12", ToolType.CottonTweezer, "", "", ""),
				("toolRaspadorNail", "tool13", ToolType.RaspadorNail, "", "", ""), ("toolCuticleRemover", "tool14", ToolType.CuticleRemover, "", "", ""),
				("toolLensTool", "tool15", ToolType.LensTool, "", "", ""), ("toolRaioX", "tool16", ToolType.RaioX, "", "", ""),
			};
			for (int i = 0; i < all.Length; i++)
			{
				var t = all[i];
				// Two rows of eight, 60 apart. For example, i = 9 (tool10) lands at x 230, y 70.
				float x = 170 + (i % 8) * 60, y = i < 8 ? 150 : 70;
				// Every tool is built below the screen at y -200 and slides up to its slot at 233.
				var body = Obj(t.name, x, -200, -5, secondTools);
				Sprite(body, t.name);
				Box(body, 50, 80);
				var drag = Add<Drag>(body, d => d.CamebackDesiredPos = true);
				// The cuticle remover only moves vertically, between 150 and 500.
				if (t.name == "tool14")
				{
					drag.LimitDragAxis.y = true;
					drag.LimitDragMinMove = new Vector3(0, 150, 0);
					drag.LimitDragMaxMove = new Vector3(0, 500, 0);
				}
				Slide(body, new Vector3(x, -200, -5), new Vector3(x, y, -5));
				// Only tool2, tool7, tool8 and tool10 get a UIItem. No row has a release message
				// without a down message.
				if (t.click != "" || t.down != "") UIItem(body, tm, t.click, t.down, t.release);
				if (t.name == "tool7")
				{
					var effect = Obj("LazerEffect", x, -140, -6, body);
					Sprite(effect, "lazer_effect");
					effect.renderer.enabled = false;
				}
				// ToolManager's field gets the 16 by 16 tip carrying _Tool, not the tool's body.
				var tipObj = Obj(t.name + "_", x, -200, -4, body);
				Box(tipObj, 16, 16, true);
				Set(manager, t.field, Add<_Tool>(tipObj, tool => tool.Type = t.type));
				if (t.name == "tool2")
				{
					var drop = Obj("drop", x, -220, -6, body);
					Sprite(drop, "drop");
					drop.renderer.enabled = false;
					// The drop slides in local space, from 20 to 60 below its tool.
					Slide(drop, new Vector3(0, -20, -1), new Vector3(0, -60, -1), true);
					Add<SimpleAlphaAnimation>(drop, a => a.Speed = 3);
				}
				if (t.name == "tool4" || t.name == "tool12")
					Add<SimpleTk2DAnimation>(body, a => Set(a, "frames", new[] { t.name, t.name + "_b" }));
				if (t.name == "tool8")
				{
					Add<ParticleSystem>(Obj("SprayParticles", x, -150, -6, body));
					// The cloud is a top-level object, not under the spray. It starts inactive and
					// is listed in the drag's activeObjectsWhenDragging.
					var cloud = Obj("SprayCloud", 512, 300, -3);
					Sprite(cloud, "spray_cloud");
					cloud.SetActive(false);
					drag.activeObjectsWhenDragging = new[] { cloud };
				}
				// tool13 carries a lock tied to the store's "tool_raspador". A tap on it sends
				// UnlockItem to the store.
				if (t.name == "tool13")
				{
					var locked = Obj("tool13Lock", x, -200, -6, body);
					Sprite(locked, "lock");
					Add<IsItemUnlocked>(body, u =>
					{
						u.StoreManagerRef = store;
						Set(u, "itemId", "tool_raspador");
						Set(u, "lockedGraphic", locked);
					});
					UIItem(body, store.gameObject, "UnlockItem");
				}
			}
		}

		/// <summary>
		/// Every slide made here moves at speed 4 and stops within 0.5. Positions are world
		/// positions unless local is set.
		/// </summary>
		static SimpleSlideAnimation Slide(GameObject g, Vector3 from, Vector3 to, bool local = false)
		{
			return Add<SimpleSlideAnimation>(g, s => { s.Speed = 4; s.InitialPosition = from; s.DesiredPosition = to; s.UseLocalPosition = local; s.SensitivityToStop = 0.5f; });
		}

		/// <summary>The telescope: the tool that opens the view, the joystick that moves the lens, the close-up per finger.</summary>
		static (GameObject tools, GameObject[] each) Telescope(GameObject game, ToolManager tools)
		{
			SpriteButton("TelescopeModeButton", 330, 700, -5, 70, game, "GotoTelescopeState");
			var telescope = Obj("TelescopeTool", 780, 620, -6);
			Sprite(telescope, "telescope");
			// The telescope's box starts disabled, so the tool cannot be clicked at first.
			Box(telescope, 80, 80).enabled = false;
			Add<SimpleAlphaAnimation>(telescope);
			UIItem(telescope, game, "ClickTelescope");
			Slide(telescope, new Vector3(780, 620, -6), new Vector3(600, 620, -6));

			var manager = Obj("TelescopeManager", 512, 700, -50);
			var mask = Obj("LensMask", 512, 700, -50);
			Sprite(mask, "lens_mask");
			var lens = Add<TelescopeManager>(manager, t => { t.Mask = mask; t.Speed = 3; });
			// The close-up has its own tk2d camera, at z -60, in front of the scene's cameras at
			// -100.
			var mini = Obj("tk2dCameraTelescopeMini", 512, 384, -60);
			Add<tk2dCamera>(mini);
			var miniGui = Obj("TelescopeGui", 512, 384, -60, mini);
			// This shares its name with the page arrow built at 98.
			var back = Obj("ArrowBackward", 74, 160, -61, miniGui);
			Sprite(back, "left_A");
			Box(back, 100, 80);
			// The click is empty, so this arrow only sends OnDown and OnRelease to the telescope
			// manager.
			UIItem(back, manager, "", "OnDown", "OnRelease");
			SpriteButton("TelescopeExit", 950, 160, -61, 80, manager, "ExitTelescope", miniGui);
			var area = Obj("JoystickArea", 330, 600, -40);
			Box(area, 160, 160);
			var stick = Obj("Joystick", 330, 600, -45);
			Sprite(stick, "joystick");
			Box(stick, 50, 50);
			// The joystick is dragged within the 160 by 160 JoystickArea box.
			Add<Drag>(stick, d => { d.IsJoystick = true; d.JoystickBounds = area.GetComponent<Collider>(); });

			var fingerTools = Obj("TelescopeFingerTools", 512, 100, -62);
			fingerTools.SetActive(false);
			// There are five close-ups, all inactive. Index i uses sprite telescope_finger_i.
			var each = new GameObject[5];
			for (int i = 0; i < 5; i++)
			{
				each[i] = Obj("TelescopeFinger" + i, 512, 384, -62);
				Sprite(each[i], "telescope_finger_" + i);
				each[i].SetActive(false);
			}
			return (fingerTools, each);
		}
	}
}
