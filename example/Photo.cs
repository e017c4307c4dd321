// The photo screen of the patient scene (its End stage): stickers, text stickers, the picker,
// saving and sharing.
using UnityEngine;
using static Example.Build;

namespace Example
{
	public static class Photo
	{
		public static void Build(GameObject game, GameObject patient, Camera gui)
		{
			var stickersParent = Obj("StickersParent", 512, 384, -30);
			var facebook = Obj("FacebookPopUp", 512, 384, -40);
			facebook.SetActive(false);
			Add<picManager>(Obj("picManager")).enabled = false;
			var end = Obj("EndGameManager");
			var popUp = Scenes.CrossPopup(end);
			Add<EndGameManager>(end, e =>
			{
				e.enabled = false;
				e.StickersParent = stickersParent;
				e.PlayerSpineObj = patient.transform;
				e.FacebookPopUp = facebook;
				Set(e, "popUpGameObject", popUp);
			});
		}
	}
}
