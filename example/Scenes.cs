// The scenes the scripts load by name, built with what their scripts look up or read.
using UnityEngine;
using static Example.Build;

namespace Example
{
	/// <summary>
	/// Each builder creates its scene's objects through the Build helpers. A manager object is made
	/// first so that buttons and popups can be wired to it, and its script is added last, once
	/// every object it references exists.
	/// </summary>
	public static class Scenes
	{
		/// <summary>The layer of the main menu's raycast buttons.</summary>
		public const int ButtonLayer = 8;

		/// <summary>
		/// Each name here must match the name a script loads, or that scene has no builder.
		/// Patient.Build and TouchDemo.Build are passed as method groups, like the local builders.
		/// </summary>
		public static void Register()
		{
			Engine.RegisterScene("1_Main_Menu", MainMenu);
			Engine.RegisterScene("2_Select_Character", SelectCharacter);
			Engine.RegisterScene("3_Patient2", Patient.Build);
			Engine.RegisterScene("StartMenu", TouchDemo.Build);
			Engine.RegisterScene("CrossAdsSample", CrossAdsSample);
		}

		/// <summary>
		/// Engine.Prefab is handed a factory lambda rather than a built object; the lambda builds
		/// an object holding only ManageStartApp.
		/// </summary>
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
		internal static GameObject Music()
		{
			var g = Obj("AudioManager");
			// The menu music is a 60-unit clip set to loop.
			Add<AudioSource>(g, a => { a.clip = new AudioClip("menu music", 60f); a.loop = true; });
			Add<AudioManager>(g, m =>
			{
				// Each animal gets six clips in the order of Clips' kinds, so index 0 is always
				// "angry" and index 5 "scream".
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
			// For example, Clips("dog") gives "dog angry", "dog blink", "dog cough", "dog cry",
			// "dog laugh" and "dog scream".
			return System.Array.ConvertAll(kinds, k => new AudioClip(animal + " " + k));
		}

		/// <summary>The cross-promotion popup: its root starts hidden; Ad, which shows the game's picture, and closeAd call the manager.</summary>
		internal static GameObject CrossPopup(GameObject manager)
		{
			// The root is at z -50. The mask child sits at -49 and covers the whole 1024x768
			// screen, while Ad and closeAd sit in front of it at -51.
			var root = Obj("CrossPopup", 512, 384, -50);
			// The root is hidden before its children are added, so the whole popup starts hidden
			// with it.
			root.SetActive(false);
			GameObject popUp = null;
			foreach (string name in new[] { "mask1", "Ad", "closeAd" })
			{
				// The positions follow from the name: closeAd goes to (760, 600), and the other
				// two go to the screen centre (512, 384).
				var g = Obj(name, name == "closeAd" ? 760 : 512, name == "closeAd" ? 600 : 384, name == "mask1" ? -49 : -51, root);
				Add<MeshRenderer>(g).enabled = false;
				// The box sizes are 1024x768 for mask1, 400x300 for Ad and 60x60 for closeAd. Each
				// renderer and collider starts disabled.
				Box(g, name == "mask1" ? 1024 : name == "Ad" ? 400 : 60, name == "mask1" ? 768 : name == "Ad" ? 300 : 60).enabled = false;
				if (name == "Ad") { Button(g, manager, "callAd"); popUp = g; }
				if (name == "closeAd") Button(g, manager, "closeAd");
			}
			// The method returns the Ad child, not the root. This child is what the managers
			// receive as popUpGameObject.
			return popUp;
		}

		static void MainMenu()
		{
			Add<DorraLinManager>(Obj("DorraLinManager"));
			Add<StartAppBackAndHomePlugin>(Obj("StartAppBackAndHome"));
			// The music object is not kept in a variable here, because nothing in this scene wires
			// it to anything.
			Music();
			var cameraGui = Obj("GuiCamera", 512, 384, -100);
			var camera = Add<Camera>(cameraGui);
			cameraGui.tag = "MainCamera";

			// Shared has to run before Presents, because Presents looks up the TopCoins and
			// TopGold objects that Shared creates.
			Stores.Shared(camera);
			Stores.Presents(camera);
			var manager = Obj("MenuManager");
			var popUp = CrossPopup(manager);
			// Each menu button gets a 200x120 box and a UIItem that sends its message to the
			// manager. It also gets a skeleton with four timed animations. The skin is "default"
			// unless one is given, and the music button uses "music on".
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
			// The more-games button gets a 2D collider on ButtonLayer instead of a UIItem, so it
			// is found through MenuManager's cameraButton and layerMaskButton.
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
				// The store scripts built by Shared and Presents are StoreManagers, since Panel
				// accepts them as one. This finds whatever stores exist when the lambda runs.
				Set(m, "allStores", Object.FindObjectsOfType(typeof(StoreManager)));
			});
		}

		/// <summary>
		/// This builds the same camera object that MainMenu builds inline: centred at (512, 384),
		/// at z -100 and tagged MainCamera.
		/// </summary>
		internal static Camera GuiCamera()
		{
			var g = Obj("GuiCamera", 512, 384, -100);
			g.tag = "MainCamera";
			return Add<Camera>(g);
		}

		static void SelectCharacter()
		{
			// The camera comes first because Shared and ItemStore both need it. Shared must also
			// run before ItemStore, which looks up TopGold.
			var camera = GuiCamera();
			Add<StartAppBackPlugin>(Obj("StartAppBack"));
			Stores.Shared(camera);
			// The ids and prices are matched by index: char_koala costs 300 and char_panda costs
			// 400.
			var store = Stores.ItemStore("CharacterStore", camera, true, new[] { "char_koala", "char_panda" }, new[] { 300f, 400f });
			var manager = Obj("SelectionManager");
			var popUp = CrossPopup(manager);
			// The skin is the lower-cased name, for example "koala". A null lockedId leaves the
			// character free. Otherwise a lock sprite is placed one unit in front, and
			// IsItemUnlocked ties the id to the character store.
			SkeletonAnimation character(string name, float x, string lockedId)
			{
				var g = Obj(name, x, 350);
				Box(g, 180, 260);
				UIItem(g, manager, "SelectChar");
				var skeleton = Skeleton(g, name.ToLower(), ("characters_start", 1.5f), ("shaking_after character start", 1f),
					("character_select", 1f), ("character swing_once randomly", 1f));
				skeleton._animationName = "characters_start";
				if (lockedId != null)
				{
					var locked = Obj(name + "Lock", x, 350, -1, g);
					Sprite(locked, "lock");
					Add<IsItemUnlocked>(g, u =>
					{
						u.StoreManagerRef = store;
						Set(u, "itemId", lockedId);
						Set(u, "lockedGraphic", locked);
						Set(u, "disableUIItem", false);
					});
				}
				return skeleton;
			}
			// The characters are spaced 220 apart, at x 170, 390, 610 and 830. Dog and Cat are
			// free; Koala and Panda are locked behind the store ids.
			var characters = new[] { character("Dog", 170, null), character("Cat", 390, null), character("Koala", 610, "char_koala"), character("Panda", 830, "char_panda") };
			var clipboard = Skeleton(Obj("Clipboard", 512, 650), "default", ("shaking_after character start", 1f));
			// The popup is at z -40 with its buttons at -41. It is hidden only after both buttons
			// are built.
			var popup = Obj("FacebookPopup", 512, 384, -40);
			var login = Obj("FacebookLogin", 512, 330, -41, popup);
			Box(login, 200, 80);
			Button(login, manager, "LoginToFacebook");
			var closePopup = Obj("FacebookClose", 700, 500, -41, popup);
			Box(closePopup, 60, 60);
			Button(closePopup, manager, "OnClosePopup");
			popup.SetActive(false);
			var locker = Obj("ButtonLocker", 900, 150);
			Box(locker, 100, 100);
			Button(locker, manager, "OnUpLocker");
			var back = Obj("ButtonBack", 80, 700);
			Box(back, 100, 100);
			Button(back, manager, "GoToMainMenu");
			// SelectionManager is added last, when the skeletons, popups and lock button it
			// references exist.
			Add<SelectionManager>(manager, m =>
			{
				m.CharactersSkeleton = characters;
				m.ClipboardSkeleton = clipboard;
				m.FacebookPopup = popup;
				m.BtnLock = locker;
				Set(m, "popUpGameObject", popUp);
			});
		}

		/// <summary>The cross-promotion package's sample: CROSS_ADS_URL points it at a games list.</summary>
		static void CrossAdsSample()
		{
			GuiCamera();
			var manager = Obj("ExampleManager");
			var popUp = CrossPopup(manager);
			Add<ExampleManager>(manager, m =>
			{
				// The URL comes from the CROSS_ADS_URL environment variable when it is set, and
				// the built-in address is used otherwise.
				Set(m, "url", System.Environment.GetEnvironmentVariable("CROSS_ADS_URL") ?? "http://games.example:3000/games.json");
				// This reads DorraLinManager's static sGameName at build time.
				Set(m, "currentGameName", DorraLinManager.sGameName);
				Set(m, "CrossAds", CrossAdsPrefab());
				Set(m, "popUpGameObject", popUp);
			});
		}
	}
}
