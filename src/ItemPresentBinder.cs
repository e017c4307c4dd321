/*
 * Shows one daily present slot: UpdateItem sets its sprite and label and shows or hides the
 * checked marker, as DayliPresentsStoreManager does for each claimed day.
 */
using UnityEngine;

public class ItemPresentBinder : ItemBaseBinder {


	[SerializeField]
	private SpriteRenderer itemSprite;
	[SerializeField]
	private TextMesh itemLabel;
	[SerializeField]
	private GameObject itemChecked;
	public SpriteRenderer ItemSprite{
		get{
			return itemSprite;
		}
		set{

			itemSprite= value;
		}
	}
	public TextMesh ItemLabel{
		get{

			return itemLabel;
		}
	}
	public GameObject ItemChecked{
		get{
			return itemChecked;
		}
	}

	public void UpdateItem(Sprite itemSprite, string itemLabel, bool isChecked){
		ItemSprite.sprite = itemSprite;
		ItemLabel.text = itemLabel;
		ItemChecked.SetActive(isChecked);
	}
}
