// The store panels the scenes share: the daily reward store with its top gold bar, the boosts
// shop, the unlock panel with an item to unlock, the store buttons, the daily presents and the
// item store. Each panel starts hidden; a full-screen mask keeps taps off what lies behind it.
using System;
using UnityEngine;
using static Example.Build;

namespace Example
{
	/// <summary>
	/// Every panel is built by Panel and filled through Set with named fields, then hidden with
	/// Hidden as its last step. Shared, Presents and ItemStore depend on one another's objects, so
	/// the scene builders must call them in order.
	/// </summary>
	public static class Stores
	{
		/// <summary>Layers: the stores' own buttons, and the items inside a panel.</summary>
		public const int StoreLayer = 9, ItemsLayer = 10;

		/// <summary>
		/// The order of this array defines the action indices that DayliReward's items pass as
		/// SelectedActionName. Index 0 is "RewardFacebookItem" and index 6 is "RewardDayliItem", so
		/// reordering it changes what every reward row does.
		/// </summary>
		static readonly string[] rewardActions =
		{
			"RewardFacebookItem", "RewardMoreGames", "RewardTwitterItem", "RewardSendMail", "RewardRateUsItem", "RewardDorraLinTv", "RewardDayliItem"
		};

		/// <summary>The stores every scene with a top gold bar holds.</summary>
		public static void Shared(Camera camera)
		{
			// TopCoins is at z -10, so Label places TopGold at -11. The other scripts find these
			// two objects by name later.
			var topCoins = Obj("TopCoins", 700, 740, -10);
			var topGold = Label("TopGold", topCoins, 700, 740);
			var plus = Obj("ButtonPlusTop", 780, 740, -10, topCoins);
			Sprite(plus, "plus");
			// This collider becomes the daily reward store's buttonPlusTop, and it sits on
			// StoreLayer with the other store buttons.
			var plusCollider = Box2D(plus, 50, 50, StoreLayer);
			Add<StoreButton>(plus);

			// DayliReward runs before Unlock because the unlock store needs a reference to the
			// reward store.
			var reward = DayliReward(camera, topGold, plusCollider);
			Boosts(camera, topGold);
			Unlock(camera, reward);
			Add<StoreButtonsManager>(Obj("StoreButtonsManager"), m =>
			{
				Set(m, "cameraButtons", camera);
				// StoreLayer 9 gives a mask of 1 << 9 = 512.
				Set(m, "layerMaskButtons", (LayerMask)(1 << StoreLayer));
			});
		}

		/// <summary>
		/// The panel root is at z -70. Its full-screen Mask sits at -60, between the scene (z 0 to
		/// -10) and the panel's contents (z -70 to -73), so taps hit the mask instead of what lies
		/// behind.
		/// </summary>
		static GameObject Panel(string name, StoreManager store, Camera camera, Func<StoreManager, Collider2D> openButton)
		{
			var panel = Obj(name, 512, 384, -70);
			Box(Obj(name + "Mask", 512, 384, -60, panel), 1024, 768);
			// The 800x600 back is on ItemsLayer, while the close button is on StoreLayer. The
			// store is handed a separate mask for each layer.
			Box2D(Obj(name + "Back", 512, 384, -70, panel), 800, 600, ItemsLayer);
			var close = Obj(name + "Close", 880, 650, -72, panel);
			Sprite(close, "close");
			Set(store, "cameraStore", camera);
			Set(store, "layerStore", (LayerMask)(1 << StoreLayer));
			Set(store, "layerStoreItems", (LayerMask)(1 << ItemsLayer));
			Set(store, "buttonToClose", Box2D(close, 60, 60, StoreLayer));
			// Presents and ItemStore pass null and get no open button. The other callers' lambdas
			// ignore the store they are given.
			if (openButton != null) Set(store, "buttonToOpenStore", openButton(store));
			return panel;
		}

		/// <summary>
		/// Each open button is a 100x100 collider on StoreLayer, with a sprite that has the same
		/// name as the object.
		/// </summary>
		static Collider2D OpenButton(string name, float x, float y)
		{
			var g = Obj(name, x, y, -10);
			Sprite(g, name);
			Add<StoreButton>(g);
			return Box2D(g, 100, 100, StoreLayer);
		}

		/// <summary>A panel starts hidden at its full size, as the stores' show and hide animations leave it.</summary>
		static void Hidden(GameObject panel) { panel.SetActive(false); }

		/// <summary>
		/// The x and y values are absolute positions, not offsets from the parent. Only z is
		/// derived: one unit in front of the parent, or 0 when there is no parent. For example, a
		/// label under a panel at -70 goes to -71.
		/// </summary>
		public static TextMesh Label(string name, GameObject parent, float x, float y, string text = "")
		{
			var g = Obj(name, x, y, parent != null ? parent.transform.position.z - 1 : 0, parent);
			return Add<TextMesh>(g, t => t.text = text);
		}

		static DayliRewardStoreManager DayliReward(Camera camera, TextMesh topGold, Collider2D plus)
		{
			var store = Add<DayliRewardStoreManager>(Obj("DayliRewardStore"));
			var panel = Panel("DayliRewardPanel", store, camera, s => OpenButton("ButtonDayliReward", 900, 560));
			Set(store, "storeObj", panel);
			Set(store, "labelGoldCoin", Label("DayliRewardGold", panel, 300, 650));
			Set(store, "labelDiamond", Label("DayliRewardDiamond", panel, 500, 650));
			Set(store, "labelGoldCoinTop", topGold);
			Set(store, "buttonPlusTop", (BoxCollider2D)plus);
			// Each row sits at z -71 with its action button 60 to the right at -72. The action is
			// an index into rewardActions. A row built inactive still gets its binder.
			GameObject item(string name, int action, float reward, bool oneTime, float x, float y, bool active = true)
			{
				var g = Obj(name, x, y, -71, panel);
				g.SetActive(active);
				var button = Obj(name + "Button", x + 60, y, -72, g);
				Sprite(button, "reward_button");
				Add<ItemRewardBinder>(g, b =>
				{
					b.StoreManagerRef = store;
					b.AllActionsName = rewardActions;
					b.SelectedActionName = action;
					Set(b, "cameraItem", camera);
					Set(b, "LayerItem", (LayerMask)(1 << ItemsLayer));
					Set(b, "isOneTimeAction", oneTime);
					Set(b, "reward", reward);
					// Each row has two ItemsLayer colliders: a 60x60 action button and a 200x90
					// box covering the whole row.
					Set(b, "buttonAction", Box2D(button, 60, 60, ItemsLayer));
					Set(b, "buttonBox", Box2D(g, 200, 90, ItemsLayer));
				});
				return g;
			}
			// For example, Facebook is action 0, "RewardFacebookItem", gives 50 and works only
			// once. MoreGames has the same position (250, 520) but starts inactive.
			Set(store, "itemFacebook", item("RewardFacebook", 0, 50, true, 250, 520));
			Set(store, "itemMoreGames", item("RewardMoreGames", 1, 10, false, 250, 520, false));
			// The Twitter, Mail and Dayli rows are not passed to the store, so they are reached
			// only through their own binders.
			item("RewardTwitter", 2, 20, false, 500, 520);
			item("RewardMail", 3, 30, true, 750, 520);
			Set(store, "itemRateUs", item("RewardRateUs", 4, 40, true, 250, 400));
			// DorraLinTv starts inactive at (500, 400). The third column of both rows is x 750.
			Set(store, "itemDorraLinTv", item("RewardDorraLinTv", 5, 20, false, 500, 400, false));
			item("RewardDayli", 6, 10, false, 750, 400);
			Hidden(panel);
			return store;
		}

		static void Boosts(Camera camera, TextMesh topGold)
		{
			var store = Add<UnlockBoostsStoreManager>(Obj("BoostsStore"));
			var panel = Panel("BoostsPanel", store, camera, s => OpenButton("ButtonBoosts", 900, 440));
			Set(store, "storeObj", panel);
			Set(store, "labelTopGoldCoin", topGold);
			Set(store, "labelGoldCoin", Label("BoostsGold", panel, 300, 650));
			Set(store, "labelDiamond", Label("BoostsDiamond", panel, 500, 650));
			// Each boost has its item at y 450, its price label at y 400 and its buy button at y
			// 350. The button has two graphics, and the "get coins" one starts hidden.
			void item(string name, string id, float price, bool exchange, float x)
			{
				var g = Obj(name, x, 450, -71, panel);
				var locked = Obj(name + "Lock", x, 450, -72, g);
				var buy = Obj(name + "Buy", x, 350, -72, g);
				var buyGraphic = Obj(name + "BuyGraphic", x, 350, -73, buy);
				var getCoins = Obj(name + "GetCoins", x, 350, -73, buy);
				getCoins.SetActive(false);
				Add<SpriteRenderer>(buyGraphic, r => r.sprite = new UnityEngine.Sprite("buy"));
				Add<SpriteRenderer>(getCoins, r => r.sprite = new UnityEngine.Sprite("get_coins"));
				Add<ItemUnlockFromStore>(g, b =>
				{
					b.StoreManagerRef = store;
					Set(b, "cameraItems", camera);
					Set(b, "layerMaskItems", (LayerMask)(1 << ItemsLayer));
					Set(b, "itemClockedSprite", Add<SpriteRenderer>(locked, r => r.sprite = new UnityEngine.Sprite("lock")));
					// The price label shows the plain number, for example "100".
					Set(b, "itemLabelPrice", Label(name + "Price", g, x, 400, price.ToString()));
					Set(b, "buttonBuy", Box2D(buy, 120, 60, ItemsLayer));
					Set(b, "buttonBuyObj", buyGraphic);
					Set(b, "buttonGetCoinsObj", getCoins);
					Set(b, "itemId", id);
					Set(b, "itemPrice", price);
					Set(b, "giveCoinToPlayer", exchange);
					// Both boosts use the Diamond coin type with amountCoin 1. Only BoostDiamond,
					// priced at 50, has giveCoinToPlayer set.
					Set(b, "coinType", PurchaseCoinType.Diamond);
					Set(b, "amountCoin", 1f);
				});
			}
			item("BoostGlove", "boost_glove", 100, false, 300);
			item("BoostDiamond", "boost_diamond", 50, true, 700);
			Hidden(panel);
		}

		static void Unlock(Camera camera, DayliRewardStoreManager reward)
		{
			// The name "StickerPack" must match the unlockCarName of the third day's present in
			// Presents.
			var target = Obj("StickerPack", 220, 210, -5);
			Sprite(target, "sticker_pack");
			Box(target, 60, 60);
			// ShowStore is sent to the sticker pack itself, where ItemUnlockBinder is attached.
			// The binder sets a price of 200 gold.
			Button(target, target, "ShowStore");
			var itemLock = Obj("StickerPackLock", 220, 210, -6, target);
			Sprite(itemLock, "lock");
			var store = Add<UnlockStoreManager>(Obj("UnlockStore"));
			Add<ItemUnlockBinder>(target, b =>
			{
				b.StoreManagerRef = store;
				b.LockGraphic = itemLock;
				b.CoinType = PurchaseCoinType.GoldCoin;
				b.Price = 200;
			});

			// The unlock box is at z -80, in front of the -70 panels, and it has its own
			// full-screen mask at -60.
			var box = Obj("UnlockBox", 512, 384, -80);
			Box(Obj("UnlockBoxMask", 512, 384, -60, box), 1024, 768);
			var bigLock = Obj("UnlockBigLock", 512, 450, -81, box);
			Sprite(bigLock, "big_lock");
			var button = Obj("UnlockButton", 512, 300, -82, box);
			// The unlock button's renderer starts with no sprite. The store is given the two
			// sprites it can switch between.
			Add<SpriteRenderer>(button);
			Set(store, "cameraStore", camera);
			Set(store, "layerStore", (LayerMask)(1 << StoreLayer));
			Set(store, "layerStoreItems", (LayerMask)(1 << ItemsLayer));
			Set(store, "dayliRewardStoreRef", reward);
			Set(store, "bigLockGraphic", bigLock);
			Set(store, "unlockBoxObj", box);
			Set(store, "labelPriceUnlockBox", Label("UnlockPrice", box, 512, 360));
			Set(store, "buttonUnlock", Box2D(button, 160, 70, StoreLayer));
			Set(store, "spriteButtonUnlock", new UnityEngine.Sprite("button_unlock"));
			Set(store, "spriteButtonGetCoins", new UnityEngine.Sprite("button_get_coins"));
			Hidden(box);
		}

		/// <summary>The daily presents, a week long: coins on most days, the sticker pack's unlock on the third.</summary>
		public static void Presents(Camera camera)
		{
			var store = Add<DayliPresentsStoreManager>(Obj("PresentsStore"));
			var panel = Panel("PresentsPanel", store, camera, null);
			// The store finds the close collider by the name Panel gave it on the line above, so
			// this lookup depends on Panel's name + "Close" rule.
			Set(store, "buttonClose", (BoxCollider2D)Engine.FindAny("PresentsPanelClose").GetComponent<Collider2D>());
			Set(store, "storeObj", panel);
			// TopCoins and TopGold must already exist here, so Shared has to run before Presents.
			Set(store, "topCoinObj", Engine.FindAny("TopCoins"));
			Set(store, "labelGoldCoin", Label("PresentsGold", panel, 300, 650));
			Set(store, "labelGoldCoinTop", Engine.FindAny("TopGold").GetComponent<TextMesh>());
			Set(store, "labelDiamond", Label("PresentsDiamond", panel, 500, 650));
			// The two arrays are matched by index, with index 0 for day 1 through index 6 for day
			// 7.
			var presents = new ItemPresentData[7];
			var binders = new ItemPresentBinder[7];
			for (int day = 0; day < 7; day++)
			{
				// Day index 2, the third day, unlocks StickerPack. Index 4 gives 1 diamond. Every
				// other day gives 50 × (day + 1) gold, for example 50 on day 1, 200 on day 4 and
				// 350 on day 7.
				presents[day] = day == 2
					? new ItemPresentData { action = ItemPresentAction.Unlock, unlockCarName = "StickerPack", itemLabel = "Sticker pack", itemSprite = new UnityEngine.Sprite("sticker_pack") }
					: new ItemPresentData { action = ItemPresentAction.GiveCoin, coinType = day == 4 ? PurchaseCoinType.Diamond : PurchaseCoinType.GoldCoin, amountCoin = day == 4 ? 1 : 50 * (day + 1), itemLabel = "Day " + (day + 1), itemSprite = new UnityEngine.Sprite("coins") };
				// The present slots are at x = 200 + day × 100, from 200 to 800. Each tick is 30
				// below its slot and starts hidden.
				var g = Obj("PresentDay" + (day + 1), 200 + day * 100, 450, -71, panel);
				var check = Obj("PresentDay" + (day + 1) + "Check", 200 + day * 100, 420, -72, g);
				check.SetActive(false);
				binders[day] = Add<ItemPresentBinder>(g, b =>
				{
					b.ItemSprite = Add<SpriteRenderer>(g);
					Set(b, "itemLabel", Label("PresentDay" + (day + 1) + "Label", g, 200 + day * 100, 380));
					Set(b, "itemChecked", check);
				});
			}
			Set(store, "allPresents", presents);
			Set(store, "allStorePresents", binders);
			Hidden(panel);
		}

		/// <summary>A character or item store: isCharStore makes the unlock timed, skipped with a diamond.</summary>
		public static UnlockCharacterStoreManager ItemStore(string name, Camera camera, bool isCharStore, string[] ids, float[] prices)
		{
			var store = Add<UnlockCharacterStoreManager>(Obj(name));
			var panel = Panel(name + "Panel", store, camera, null);
			var unlockButton = Obj(name + "Unlock", 512, 300, -72, panel);
			Add<SpriteRenderer>(unlockButton);
			Obj(name + "UnlockCoin", 470, 300, -73, unlockButton);
			var instant = Obj(name + "Instant", 512, 300, -72, panel);
			Add<SpriteRenderer>(instant);
			Label(name + "InstantCost", instant, 470, 300, "1");
			instant.SetActive(false);
			// With isCharStore set, the timer and the diamond-priced instant button come into
			// play. This store's unlock button and instant button share the spot (512, 300), and
			// the instant one starts hidden.
			Set(store, "isCharStore", isCharStore);
			Set(store, "storeObj", panel);
			Set(store, "buttonUnlockCharGraphic", unlockButton);
			Set(store, "buttonInstantUnlockChar", instant);
			Set(store, "buttonUnlockChar", Box2D(unlockButton, 180, 80, StoreLayer));
			Box2D(instant, 180, 80, StoreLayer);
			Set(store, "buttonGraphicHasCoin", new UnityEngine.Sprite("button_has_coin"));
			Set(store, "buttonGraphicGetCoin", new UnityEngine.Sprite("button_get_coin"));
			Set(store, "labelGoldCoin", Label(name + "Gold", panel, 300, 650));
			Set(store, "labelDiamond", Label(name + "Diamond", panel, 500, 650));
			// This uses the TopGold label that Shared made, so Shared must run first.
			Set(store, "labelTopCoin", Engine.FindAny("TopGold").GetComponent<TextMesh>());
			Set(store, "labelPrice", Label(name + "Price", panel, 560, 300));
			Set(store, "spriteChar", Add<SpriteRenderer>(Obj(name + "Item", 512, 480, -72, panel)));
			Set(store, "timerUnlock", Label(name + "Timer", panel, 512, 380));
			Set(store, "totalTimeUnlock", 3600f);
			// The four lists are matched by index: id, a sprite named after the id, a gold price
			// and a diamond price of 1. For example, char_koala costs 300 gold or 1 diamond.
			Set(store, "itemIds", new System.Collections.Generic.List<string>(ids));
			Set(store, "itemSprites", Array.ConvertAll(ids, id => new UnityEngine.Sprite(id)));
			Set(store, "itemPrices", prices);
			Set(store, "itemPricesDiamond", Array.ConvertAll(ids, id => 1f));
			Hidden(panel);
			return store;
		}
	}
}
