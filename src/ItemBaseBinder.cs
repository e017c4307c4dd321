/*
 * Base for store item binders, giving each a serialized StoreManager reference and a transform
 * field for subclasses to cache.
 */
using UnityEngine;

public class ItemBaseBinder : MonoBehaviour {

	[SerializeField]
	protected StoreManager storeManager;
	public StoreManager StoreManagerRef{
		get{
			return storeManager;
		}
		set{
			storeManager = value;
		}
	}

	//Cache
	protected Transform ownTransform;



}
