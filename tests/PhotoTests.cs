/*
 * Tests the photo screen reached at the patient scene's End stage, where stickers, text and photo
 * pieces are placed, moved, scaled, turned, deleted, saved and shared. PhotoScreen gets there with
 * three forward taps and clears the printed output, so later asserts see only what the test itself
 * caused. Place opens the sticker menu, taps a sprite and returns the container of the newest
 * tagged sticker. DragBy drags from a collider's centre by an offset through the host. Sticker
 * selection is read both from the static EndGameManager.currentSelectedSticker and from each
 * container.
 */
using System.IO;
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;

public class PhotoTests : PatientTest
{
	EndGameManager End { get { return Find<EndGameManager>("EndGameManager"); } }

	void PhotoScreen(bool lockStickers = false)
	{
		Patient();
		End.isLockingStickers = lockStickers;
		for (int i = 0; i < 3; i++) Do("tap ArrowForward");
		Engine.Run(1);
		Forget();
	}

	static GameObject[] Placed() { return GameObject.FindGameObjectsWithTag("Sticker"); }
	StickerContainer Place(string sprite)
	{
		Do("tap StickersButton");
		Do("tap " + sprite);
		// The newest sticker is taken to be the last tagged object; its sprite sits under the
		// container, hence the parent.
		return Placed().Last().transform.parent.GetComponent<StickerContainer>();
	}
	static void DragBy(GameObject g, Vector2 by)
	{
		Vector2 from = g.collider.bounds.center;
		Example.Host.Drag(from, from + by);
	}

	[Fact]
	public void StickerMenuFreezesPlacedStickersAndPlacesNewOnesInFront()
	{
		PhotoScreen();
		var first = Place("heart");
		Assert.False(Active("StickersParent"));
		Assert.Equal("heart", first.sticker.spriteName);
		Assert.True(first.selected && EndGameManager.currentSelectedSticker == first);

		Do("tap StickersButton");
		Assert.True(Active("StickersParent"));
		Assert.False(first.sticker.GetComponent<StickerDrag>().enabled);
		Do("tap star");
		var second = Placed().Last().transform.parent.GetComponent<StickerContainer>();
		// Lower z is nearer a camera looking along +z, so the newer sticker draws in front.
		Assert.True(second.transform.position.z < first.transform.position.z);
		Assert.False(first.selected);
		Assert.True(first.sticker.GetComponent<StickerDrag>().enabled);
	}

	[Fact]
	public void TextStickerTakesTypingAndEndsEditingAfterADrag()
	{
		PhotoScreen();
		Do("tap TextButton");
		var input = Find<tk2dUITextInput>("TextInput");
		Assert.True(input.IsFocus);
		Do("type Hello");
		Assert.Equal("Hello", input.inputLabel.text);
		// After typing "Hello" the collider is 100 wide and the delete button sits at -50, half
		// that width, on the left edge.
		Assert.Equal(100f, input.GetComponent<BoxCollider>().size.x, 1);
		Assert.Equal(-50f, Engine.FindAny("TextSticker(Clone)").transform.Find("DeleteStickerButton").localPosition.x, 1);

		DragBy(input.gameObject, new Vector2(0, 80));
		Assert.False(input.enabled);
		Assert.False(Engine.FindAny("Cursor").renderer.enabled);
		Do("type more");
		Assert.Equal("Hello", input.inputLabel.text);
	}

	[Fact]
	public void OnlyOneStickerIsSelectedAndATapTogglesIt()
	{
		PhotoScreen();
		var heart = Place("heart");
		DragBy(heart.sticker.gameObject, new Vector2(150, 100));
		// The heart ends at (450, 420) after a (150, 100) drag, so it was placed at (300, 320);
		// its z stays as placed.
		Assert.Equal(new Vector3(450, 420, heart.transform.position.z), heart.transform.position);
		var star = Place("star");
		Assert.True(star.selected && !heart.selected);

		Do("tap " + heart.sticker.name);
		Assert.True(heart.selected && !star.selected);
		// The delete buttons update a frame after the selection changes, hence the step before
		// checking them.
		Engine.Step();
		Assert.True(heart.deleteButton.activeSelf && !star.deleteButton.activeSelf);
		Do("tap " + heart.sticker.name);
		Assert.False(heart.selected);
	}

	[Fact]
	public void RotateHandleTurnsAndScalesWithinItsLimits()
	{
		PhotoScreen();
		var sticker = Place("heart");
		var sprite = sticker.sticker;
		Vector3 handle = sticker.rotateButton.transform.position, centre = sprite.transform.position;
		// The finger goes down on the handle, then moves outward along the line from the centre
		// through the handle; moving away from the centre both grows and turns the sticker.
		Input.SetFinger(0, true, handle); Engine.Step();
		Input.SetFinger(0, true, handle + (handle - centre) * 0.1f); Engine.Step();
		Input.SetFinger(0, true, handle + (handle - centre) * 0.5f); Engine.Step();
		Assert.InRange(sprite.scale.x, 1.3f, 1.4f);
		Assert.NotEqual(0f, sprite.transform.eulerAngles.z);
		// Pulling three times as far still leaves the scale between 1.3 and 1.4, so growth is
		// capped.
		Input.SetFinger(0, true, handle + (handle - centre) * 3f); Engine.Step();
		Assert.InRange(sprite.scale.x, 1.3f, 1.4f);
		Input.SetFinger(0, false, handle + (handle - centre) * 3f); Engine.Step();
		Assert.Equal(sprite.scale.x * 100, sprite.GetComponent<BoxCollider>().size.x, 1);
	}

	[Fact]
	public void DeleteButtonRemovesTheSticker()
	{
		PhotoScreen();
		var sticker = Place("heart");
		Do("tap DeleteStickerButton");
		Engine.Step();
		// Unity's == reports a destroyed object as null, and the step lets the destroy take
		// effect.
		Assert.True(sticker == null);
	}

	[Fact]
	public void DragObjectsPinchTwistShowButtonsAndGoInTheTrash()
	{
		PhotoScreen();
		var g = Engine.FindAny("DragSticker");
		Do("pinch DragSticker 200");
		Assert.InRange(g.transform.localScale.x, 1.01f, 3f);
		Do("twist DragSticker 90");
		Assert.InRange(g.transform.localEulerAngles.z, 10f, 100f);
		Do("tap DragSticker");
		Assert.True(g.transform.Find("DeleteStickerButton").gameObject.activeSelf);
		Do("tap DragSticker");
		Assert.False(g.transform.Find("DeleteStickerButton").gameObject.activeSelf);

		Do("drag DragSticker ButtonGarbage");
		Engine.Step();
		Assert.True(g == null);
		Assert.Equal("trash_closed", SpriteOf("ButtonGarbage"));
	}

	[Fact]
	public void SaveWritesAPngAndShowsWhereAndEmailAttachesIt()
	{
		PhotoScreen();
		Place("heart");
		Do("tap SaveButton");
		string line = Output.Split('\n').First(l => l.StartsWith("[alert] Image saved"));
		// The path is cut from the alert line, starting at /sdcard/ and ending at the next space.
		string path = line.Substring(line.IndexOf("/sdcard/")).Split(' ')[0];
		Assert.Matches(@"^/sdcard/dorraLin\.com/[0-9a-f]{8}\.png$", path);
		// 137 80 78 71 are the first bytes of the PNG signature.
		Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(path).Take(4));
		Assert.True(Active("PhotoButtons"));
		File.Delete(path);

		Do("tap EmailButton");
		Assert.Matches(@"\[email\] to yourname@example.com, subject Animal Hand Doctor, attached /sdcard/dorraLin\.com/[0-9a-f]{8}\.png", Output);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void FacebookPostsTheImageOnlyWithASession(bool granted)
	{
		PhotoScreen();
		if (granted) FacebookAndroid.GrantSession("email", "publish_actions");
		Do("tap FacebookButton");
		Engine.Step();
		Assert.Equal(granted, Output.Contains("[facebook] post image ("));
		Assert.Equal(granted, Output.Contains("posted"));
		Assert.False(Active("FacebookPopUp"));
	}

	[Fact]
	public void LockerOpensTheFacebookPopupOverTheLockedMenu()
	{
		PhotoScreen(lockStickers: true);
		Assert.False(Active("StickersParent") || Active("FacebookPopUp"));
		Do("tap LockerButton");
		Assert.True(Active("FacebookPopUp") && !Active("StickersParent"));
		Do("tap ClosePopup");
		Assert.False(Active("FacebookPopUp"));
	}

	[Fact]
	public void BackTurnsThePhotoScreenOffAndHomeLoadsTheMenu()
	{
		PhotoScreen();
		Do("tap BackNavigateButton");
		Assert.False(Active("PhotoScreen"));
		Assert.True(Game.ButtonBackwardArrow.activeInHierarchy);

		PhotoScreen();
		Do("tap GoHomeButton");
		Assert.Equal("1_Main_Menu", Application.loadedLevelName);
	}

	[Fact]
	public void PickerAsksForHelpUntilDeclinedAndPlacesThePickedSticker()
	{
		PhotoScreen();
		Do("tap stick");
		Assert.True(Engine.FindAny("help1").renderer.enabled);
		Assert.False(Engine.FindAny("stickr00").renderer.enabled);
		Do("tap okHelp1");
		Assert.True(picManager.showHelp && Engine.FindAny("stickr00").renderer.enabled && Engine.FindAny("Background1").renderer.enabled);
		Do("tap stickr03");
		var placed = Engine.FindAny("stickr03(Clone)1");
		// The picked piece appears at (600, 300, -25), and the choices hide again behind the stick
		// button.
		Assert.Equal(new Vector3(600, 300, -25), placed.transform.position);
		Assert.False(Engine.FindAny("stickr00").renderer.enabled);
		Assert.True(Engine.FindAny("stick").renderer.enabled);

		Do("tap stick");
		Do("tap noHelp1");
		// Opening the picker again turns off the placed piece's Photo1 component.
		Assert.False(placed.GetComponent<Photo1>().enabled);
		Do("tap stickr1");
		Assert.NotNull(Engine.FindAny("stickr11b(Clone)2"));
		Do("tap stick");
		Assert.False(Engine.FindAny("help1").renderer.enabled);
		Assert.True(Engine.FindAny("stickr00").renderer.enabled);
	}

	[Fact]
	public void EachPhotoDragsPinchesWithinLimitsAndTwistsOnItsOwn()
	{
		PhotoScreen();
		Do("tap input");
		var text = Engine.FindAny("photoText(Clone)1");
		Do("tap stick");
		Do("tap okHelp1");
		Do("tap stickr00");
		var photo = Engine.FindAny("stickr00(Clone)1");
		// The piece is moved to a known spot so the drag result is exact: 750 less 50 in x gives
		// 700.
		photo.transform.position = new Vector3(750, 550, -25);

		DragBy(photo, new Vector2(-50, 0));
		Assert.Equal(700, photo.transform.position.x, 0);
		Do("pinch photoText(Clone)1 600");
		Assert.True(text.transform.localScale.x > 1f);
		Assert.Equal(1f, photo.transform.localScale.x);

		// Eight large pinches end with a scale between 2 and 3, so the pinch is capped.
		for (int i = 0; i < 8; i++) Do("pinch stickr00(Clone)1 600");
		Assert.InRange(photo.transform.localScale.x, 2f, 3f);
		Do("twist stickr00(Clone)1 45");
		Assert.InRange(photo.transform.localEulerAngles.z, 10f, 45f);
		Assert.Equal(0f, text.transform.localEulerAngles.z);

		Do("tap GoHomeButton");
		PhotoScreen();
		Do("tap input");
		Do("twist photoText(Clone)1 45");
		Assert.InRange(Engine.FindAny("photoText(Clone)1").transform.localEulerAngles.z, 10f, 45f);
	}

	[Fact]
	public void OnlyWhatACameraThatIsOnSeesTakesTaps()
	{
		Patient();
		// Before the End stage the photo buttons' camera is off, so these taps must change
		// nothing.
		Do("tap SaveButton");
		Do("tap StickersButton");
		Assert.DoesNotContain("[alert]", Output);
		Assert.False(Active("StickersParent"));

		for (int i = 0; i < 3; i++) Do("tap ArrowForward");
		var sticker = Place("heart");
		// The drag of (30, 280) moves the sticker, and the delete tap after it must still reach
		// its button.
		DragBy(sticker.sticker.gameObject, new Vector2(30, 280));
		Do("tap DeleteStickerButton");
		Engine.Step();
		Assert.True(sticker == null);
	}
}
