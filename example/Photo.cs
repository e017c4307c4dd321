// The photo screen of the patient scene (its End stage), under its own root "PhotoScreen": the
// EndGameManager's buttons, sticker menu and prefabs (a sticker, a text sticker), two DragObjects
// stickers and the trash, the Facebook popup, and the picManager's picker with its help prompt;
// all of it on layers that only its camera, CameraLast, sees.
using UnityEngine;
using static Example.Build;

namespace Example
{
	public static class Photo
	{
		/// <summary>The photo screen's layers, which only CameraLast sees: the screen, and its help's buttons, which gestures do not pick.</summary>
		public const int Layer = 11, HelpLayer = 12;

		/// <summary>The picker's sticker prefabs: eight-character names, and one of nine.</summary>
		public static readonly string[] Stickers =
		{
			"stickr00", "stickr01", "stickr02", "stickr03", "stickr04", "stickr05", "stickr06", "stickr07", "stickr08", "stickr09", "stickr10", "stickr11b"
		};

		/// <summary>
		/// Every photo button is 70 pixels wide, drawn at z -20 under the given parent.
		/// </summary>
		static GameObject Button(string name, GameObject parent, float x, float y, GameObject target, string message)
		{
			return SpriteButton(name, x, y, -20, 70, target, message, parent);
		}

		public static void Build(GameObject game, GameObject patient, Camera gui)
		{
			var root = Obj("PhotoScreen", 512, 384, -20);
			var end = Obj("EndGameManager", 512, 384, -20, root);
			var popUp = Scenes.CrossPopup(end);
			var ui = Obj("PhotoButtons", 80, 384, -20, root);
			Button("SaveButton", ui, 80, 620, end, "SaveSD");
			Button("EmailButton", ui, 80, 540, end, "SendEmail");
			Button("FacebookButton", ui, 80, 460, end, "OnUpFacebook");
			Button("TextButton", ui, 80, 380, end, "OpenTextEditing");
			Button("StickersButton", ui, 80, 300, end, "OpenMenuStickers");
			Button("BackNavigateButton", ui, 80, 220, end, "NavigateBackLevel");
			Button("GoHomeButton", ui, 170, 460, end, "GoHome");
			Button("LockerButton", ui, 170, 380, end, "OnUpLocker");
			Button("DeselectButton", ui, 170, 300, end, "DeselectSticker");

			var menu = Obj("StickersParent", 512, 200, -35, root);
			Button("CloseStickers", menu, 760, 200, end, "CloseMenuStickers");
			foreach (var (name, x) in new[] { ("star", 350f), ("heart", 450f), ("flower", 550f), ("crown", 650f) })
			{
				var item = Obj(name, x, 200, -36, menu);
				Sprite(item, name);
				Box(item, 80, 80);
				UIItem(item, end, "SelectStickersType");
			}
			// The menu is deactivated only after its items are built. OnLayer still reaches it,
			// since enumerating a Transform includes inactive children.
			menu.SetActive(false);
			var facebook = Obj("FacebookPopUp", 512, 384, -40, root);
			Button("FacebookLogin", facebook, 512, 330, end, "LoginToFacebook");
			Button("ClosePopup", facebook, 700, 500, end, "OnClosePopup");
			facebook.SetActive(false);

			var trash = Obj("ButtonGarbage", 850, 150, -15, root);
			Add<tk2dSlicedSprite>(trash).SetSprite("trash_closed");
			Box(trash, 100, 100);
			DragSticker("DragSticker", root, 700, 250, false);
			DragSticker("DragText", root, 700, 400, true);

			// picManager starts disabled, as do its help buttons, background and scrollable area.
			var pic = Add<picManager>(Obj("picManager", 512, 384, -20, root), p => p.enabled = false);
			pic.stick = Button("stick", ui, 170, 620, pic.gameObject, "showStickers");
			pic.input = Button("input", ui, 170, 540, pic.gameObject, "showText");
			pic.help1 = Obj("help1", 512, 660, -45, root);
			Sprite(pic.help1, "help");
			pic.help1.renderer.enabled = false;
			GameObject helpButton(string name, float x, string message)
			{
				var g = Obj(name, x, 600, -46, pic.help1);
				Box(g, 70, 70);
				Example.Build.Button(g, pic.gameObject, message).enabled = false;
				return g;
			}
			pic.okHelp1 = helpButton("okHelp1", 450, "okHelp");
			pic.noHelp1 = helpButton("noHelp1", 570, "noHelp");
			var background = Obj("Background1", 512, 384, -44, root);
			Sprite(background, "picker_background");
			background.renderer.enabled = false;
			Add<tk2dUIScrollableArea>(Obj("ScrollableArea", 512, 384, -44, root)).enabled = false;
			pic.stickers = new GameObject[Stickers.Length];
			for (int i = 0; i < Stickers.Length; i++)
			{
				string name = Stickers[i];
				pic.stickers[i] = Engine.Prefab(() =>
				{
					var g = Obj(name);
					g.tag = i % 2 == 0 ? "stick1" : "stick2";
					Sprite(g, name);
					Box(g, 100, 100);
					Add<Photo1>(g);
					return OnLayer(g);
				});
				// Six buttons per row, 85 apart, with rows stepping down 85. For example, i = 7
				// sits at (385, 365). Eight-character names are used whole; the nine-character one
				// keeps its first seven.
				var button = Obj(name.Length == 9 ? name.Substring(0, 7) : name.Substring(0, 8), 300 + (i % 6) * 85, 450 - (i / 6) * 85, -46, root);
				Sprite(button, name);
				button.renderer.enabled = false;
				Box(button, 80, 80).enabled = false;
				// Button i sends "extras" plus i, so the message follows the sticker's index in
				// Stickers.
				Example.Build.Button(button, pic.gameObject, "extras" + i).enabled = false;
			}
			// The text prefab is not under root, so it sets its own layer, as the sticker prefabs
			// do.
			pic.textPrefab = Engine.Prefab(() =>
			{
				var g = Obj("photoText");
				g.tag = "stick1";
				Add<tk2dTextMesh>(g, t => t.text = "Get well soon!");
				Box(g, 200, 40);
				Add<Photo1>(g);
				return OnLayer(g);
			});
			pic.stickPlace = Obj("stickPlace", 600, 300, -25, root).transform;
			pic.textPlace = Obj("textPlace", 600, 200, -25, root).transform;

			Add<EndGameManager>(end, e =>
			{
				e.enabled = false;
				e.StickersParent = menu;
				e.PlayerSpineObj = patient.transform;
				e.FacebookPopUp = facebook;
				e.stickerPrefab = StickerPrefab();
				e.textStickerPrefab = TextStickerPrefab();
				// Only the button column is listed here.
				e.ObjectsDeactiveWhenPrinting = new[] { ui };
				e.ObjectsToActiveWhenBackNavigate = new[] { Engine.FindAny("ArrowBackward") };
				Set(e, "popUpGameObject", popUp);
			});
			// This walks the whole tree under root, so it must run after every child exists. It
			// must also run before 452, or it would overwrite the help layer.
			OnLayer(root);
			// The help's buttons are drawn with the help's picture.
			pic.okHelp1.layer = pic.noHelp1.layer = HelpLayer;
		}

		/// <summary>Puts an object and everything under it on the photo screen's layer.</summary>
		static GameObject OnLayer(GameObject g)
		{
			g.layer = Layer;
			// The recursion sets the layer on the whole subtree, inactive objects included.
			foreach (Transform child in g.transform) OnLayer(child.gameObject);
			return g;
		}

		/// <summary>A sticker's delete and rotate handles, hidden until it is selected.</summary>
		static (GameObject delete, GameObject rotate) Handles(GameObject parent, float x, float y)
		{
			// Delete sits 50 up and left of the given point, rotate 50 down and right. Both start
			// inactive.
			var delete = Obj("DeleteStickerButton", x - 50, y + 50, -2, parent);
			Sprite(delete, "delete_sticker");
			Box(delete, 30, 30);
			var rotate = Obj("RotateStickerButton", x + 50, y - 50, -2, parent);
			Sprite(rotate, "rotate_sticker");
			Box(rotate, 30, 30);
			delete.SetActive(false);
			rotate.SetActive(false);
			return (delete, rotate);
		}

		static void DragSticker(string name, GameObject root, float x, float y, bool text)
		{
			var g = Obj(name, x, y, -15, root);
			var (delete, rotate) = Handles(g, x, y);
			if (text)
			{
				var label = Add<tk2dTextMesh>(Obj(name + "Label", x, y, -15, g), t => { t.text = "Hello"; t.scale = new Vector3(500, 500, 1); });
				Add<tk2dUITextInput>(g, t => t.inputLabel = label);
			}
			else Sprite(g, "drag_sticker");
			Box(g, 100, 60);
			Add<DragObjects>(g);
		}

		/// <summary>The sticker EndGameManager places: a container, the sprite that drags, its handles.</summary>
		static GameObject StickerPrefab()
		{
			return Engine.Prefab(() =>
			{
				var container = Obj("Sticker", 300, 320, 0);
				var sprite = Obj("StickerSprite", 300, 320, 0, container);
				sprite.tag = "Sticker";
				var tk2d = Sprite(sprite, "star");
				Box(sprite, 100, 100);
				var (delete, rotate) = Handles(container, 300, 320);
				// A placed sticker shows its handles from the start. They are activated before
				// OnLayer runs.
				delete.SetActive(true);
				rotate.SetActive(true);
				Add<StickerDeleteScript>(delete, d => d.stickerContainer = container);
				Add<StickerRotateScript>(rotate, r => r.sticker = sprite);
				var drag = Add<StickerDrag>(sprite, d => { d.container = container; d.deleteButton = delete; d.rotateButton = rotate; });
				// The rotate script was added before the drag existed, so its sd is set
				// afterwards. The text prefab adds them in the other order and sets tsd directly.
				rotate.GetComponent<StickerRotateScript>().sd = drag;
				Add<StickerContainer>(container, c => { c.sticker = tk2d; c.deleteButton = delete; c.rotateButton = rotate; });
				return OnLayer(container);
			});
		}

		/// <summary>The text sticker: a container, the text input that drags, its cursor and handles.</summary>
		static GameObject TextStickerPrefab()
		{
			return Engine.Prefab(() =>
			{
				var container = Obj("TextSticker", 500, 320, 0);
				var input = Obj("TextInput", 500, 320, 0, container);
				var label = Add<tk2dTextMesh>(Obj("Label", 500, 320, 0, input), t => t.scale = new Vector3(500, 500, 1));
				var cursor = Obj("Cursor", 500, 320, -1, label.gameObject);
				Sprite(cursor, "cursor");
				Box(input, 200, 40);
				var (delete, rotate) = Handles(container, 500, 320);
				var textInput = Add<tk2dUITextInput>(input, t => { t.inputLabel = label; t.sendMessageTarget = input; t.SendMessageOnTextChangeMethodName = "OnTextChange"; });
				Add<StickerDeleteScript>(delete, d => d.stickerContainer = container);
				var drag = Add<TextStickerDrag>(input, d => { d.container = container; d.deleteButton = delete; d.rotateButton = rotate; d.inputText = input; });
				Add<StickerRotateScript>(rotate, r => { r.sticker = input; r.tsd = drag; });
				Add<StickerContainer>(container, c => { c.textInput = textInput; c.deleteButton = delete; c.rotateButton = rotate; c.isText = true; });
				return OnLayer(container);
			});
		}
	}
}
