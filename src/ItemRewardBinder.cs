/*
 * Lets a store item trigger a StoreManager method chosen by name. A tap on the action button or
 * the item box, seen through cameraItem on LayerItem, plays a press animation. The callback then
 * invokes the chosen method on storeManager, passing this binder as its only argument. The method
 * is found by reflection from allActionsName at the selectedActionName index.
 */
using UnityEngine;
using System.Reflection;

public class ItemRewardBinder : ItemBaseBinder {
	
	
	[SerializeField]
	protected Camera cameraItem;
	[SerializeField]
	protected LayerMask LayerItem;
	[SerializeField]
	private bool isOneTimeAction;
	[SerializeField]
	protected Collider2D buttonAction;
	[SerializeField]
	protected Collider2D buttonBox;
	[SerializeField]
	protected float reward;
	protected int layerMask;

	[SerializeField, HideInInspector]
	protected string[] allActionsName;

	[SerializeField, HideInInspector]
	protected int selectedActionName;
	protected MethodInfo action;
	

	public bool IsOneTimeAction{
		get{
			return isOneTimeAction;
		}
	}

	public float Reward {
		get {
			return reward;
		}
	}
	
	public string[] AllActionsName {
		get {
			return allActionsName;
		}
		set {
			allActionsName = value;
		}
	}
	
	public int SelectedActionName {
		get {
			return selectedActionName;
		}
		set {
			selectedActionName = value;
		}
	}
	
	public MethodInfo Action {
		get {	
			if(action == null){
				// Resolved on first use and then cached, so a later change to SelectedActionName
				// takes effect only if Action is cleared; GetMethod with a bare name finds public
				// methods only.
				action = storeManager.GetType().GetMethod(allActionsName[SelectedActionName]);	
			}
			return action;
		}
		set {
			action = value;
		}
	}

	void Start(){
		ownTransform = this.transform;
		layerMask = LayerItem.value;
	}

	void Update () {
		if(Input.GetMouseButtonDown(0)){
			RaycastHit2D r = Physics2D.Raycast(cameraItem.ScreenToWorldPoint(Input.mousePosition),Vector2.zero,100,layerMask);
			if(r.collider == buttonAction || r.collider == buttonBox){
				BasicAnimation.Instance.Scale(buttonAction.transform,new Vector3(0.85f,0.85f,0.85f),15f,delegate {
					Action.Invoke(storeManager,new object[] {this});
				});
			}
		}
	}

	public void Bind(){

	}
	public void Remove(){
	}
}
