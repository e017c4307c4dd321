// The scenes the scripts load by name, built with what their scripts look up or read.
using UnityEngine;
using static Example.Build;

namespace Example
{
	public static class Scenes
	{
		/// <summary>The layer of the main menu's raycast buttons.</summary>
		public const int ButtonLayer = 8;

		public static void Register()
		{
			Engine.RegisterScene("1_Main_Menu", MainMenu);
		}

		static GameObject StartAppPrefab()
		{
			return Engine.Prefab(() =>
			{
				var g = Obj("StartAppPrefab");
				Add<ManageStartApp>(g);
				return g;
			});
		}

		static GameObject CrossAdsPrefab()
		{
			return Engine.Prefab(() =>
			{
				var g = Obj("CrossAds");
				Add<CrossAdsManager>(g);
				return g;
			});
		}

		/// <summary>The music object: the menu's music source, AudioManager's one-shots, kept across scenes while music is on.</summary>
		static GameObject Music()
		{
			var g = Obj("AudioManager");
			Add<AudioSource>(g, a => { a.clip = new AudioClip("menu music", 60f); a.loop = true; });
			Add<AudioManager>(g, m =>
			{
				m.BoySounds = Clips("dog"); m.GirlSounds = Clips("cat"); m.ClownSounds = Clips("koala"); m.PigSounds = Clips("panda");
				m.ToolCutterNail = new AudioClip("cutter nail"); m.ToolSelectedSound = new AudioClip("tool selected");
				m.ToolLazerSound = new AudioClip("lazer"); m.ToolMedicalPomadeSound = new AudioClip("medical pomade");
				m.ThornFallMetalSound = new AudioClip("thorn fall metal"); m.TamponSound = new AudioClip("tampon");
				m.ToolSprayMedicine = new AudioClip("spray medicine"); m.ToolSprayWater = new AudioClip("spray water");
				m.ToolWacumWater = new AudioClip("wacum water");
			});
			Add<MyUnitySingleton>(g);
			return g;
		}
		static AudioClip[] Clips(string animal)
		{
			string[] kinds = { "angry", "blink", "cough", "cry", "laugh", "scream" };
			return System.Array.ConvertAll(kinds, k => new AudioClip(animal + " " + k));
		}

		/// <summary>The cross-promotion popup: its root starts hidden; Ad and closeAd call the manager.</summary>
		static GameObject CrossPopup(GameObject manager)
		{
			var root = Obj("CrossPopup", 512, 384, -50);
			root.SetActive(false);
			var popUp = Obj("popUp", 512, 384, -50, root);
			Add<MeshRenderer>(popUp);
			foreach (string name in new[] { "mask1", "Ad", "closeAd" })
			{
				var g = Obj(name, name == "closeAd" ? 760 : 512, name == "closeAd" ? 600 : 384, name == "mask1" ? -49 : -51, root);
				Add<MeshRenderer>(g).enabled = false;
				Box(g, name == "mask1" ? 1024 : name == "Ad" ? 400 : 60, name == "mask1" ? 768 : name == "Ad" ? 300 : 60).enabled = false;
				if (name == "Ad") Button(g, manager, "callAd");
				if (name == "closeAd") Button(g, manager, "closeAd");
			}
			return popUp;
		}

		static void MainMenu()
		{
			Add<DorraLinManager>(Obj("DorraLinManager"));
			Music();
			var cameraGui = Obj("GuiCamera", 512, 384, -100);
			var camera = Add<Camera>(cameraGui);
			cameraGui.tag = "MainCamera";

			var manager = Obj("MenuManager");
			var popUp = CrossPopup(manager);
			SkeletonAnimation button(string name, float x, float y, string message, string skin = "default")
			{
				var g = Obj(name, x, y);
				Box(g, 200, 120);
				UIItem(g, manager, message);
				return Skeleton(g, skin, ("pressed", 0.5f), ("one frame", 1 / 30f), ("dorraLin_TV_btt", 1f), ("dorraLin_TV_btt_pressed", 0.5f));
			}
			var play = button("ButtonPlay", 512, 300, "Play");
			var music = button("ButtonMusicOnOff", 900, 680, "VolumeOnOff", "music on");
			var store = button("ButtonStore", 700, 120, "Store");
			var channel = button("ButtonDorraLin", 320, 120, "DorraLin");
			var channelTv = button("ButtonDorraLinTv", 120, 680, "DorraLinNew");
			var moreGames = Obj("buttonMoreGames", 120, 120);
			Sprite(moreGames, "more_games");
			var moreGamesCollider = Box2D(moreGames, 160, 160, ButtonLayer);

			Add<MenuManager>(manager, m =>
			{
				m.ButtonPlay = play; m.ButtonMusicOnOff = music; m.ButtonStore = store;
				m.ButtonDorraLin = channel; m.ButtonDorraLinTv = channelTv;
				m.cameraButton = camera; m.buttonMoreGames = moreGamesCollider;
				m.layerMaskButton = 1 << ButtonLayer;
				m.StartAppPrefab = StartAppPrefab();
				Set(m, "CrossAds", CrossAdsPrefab());
				Set(m, "popUpGameObject", popUp);
				Set(m, "allStores", new StoreManager[0]);
			});
		}
	}
}
