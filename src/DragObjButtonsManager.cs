/*
 * Tracks which draggable object is selected and shows or hides its children whose names contain
 * "Button". It toggles them when the same object is passed again.
 */
using UnityEngine;

public class DragObjButtonsManager : MonoBehaviour {
	 
    private static DragObjButtonsManager instance;
    private GameObject lastObjSelected;
    private bool clickedSameObject;

	public static DragObjButtonsManager Instance
	{
		get 
        {
			// With no instance yet, a new GameObject hosting this component is created, so callers
			// never get null.
			if (instance == null)
            {
			    instance = new GameObject("DragObjButtonsManager").AddComponent<DragObjButtonsManager>();
	        }
            return instance;
		}
	}
	
	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

    public void DeselectSelectedObject()
    {
        ShowActionButtons();
    }

    public void ShowActionButtons(GameObject obj = null)
    {
        if (obj == null)
        {
            ActiveDeactiveObjects(lastObjSelected, false);
        }

        // A repeat of the same object toggles: the first repeat passes false and hides, the next
        // passes true and shows. A different object, or null, hides the previous object's buttons
        // and shows the new one's.
        if (obj == lastObjSelected)
        {
            ActiveDeactiveObjects(obj, clickedSameObject);
            clickedSameObject = !clickedSameObject;
        }
        else
        {
            ActiveDeactiveObjects(lastObjSelected, false);
            clickedSameObject = false;
            lastObjSelected = obj;
            ActiveDeactiveObjects(obj, true);
        }
    }

    private void ActiveDeactiveObjects(GameObject obj, bool active = true)
    {
        if (obj != null)
        {
            for (int i = 0; i < obj.transform.childCount; i++)
            {
                GameObject buttonChild = obj.transform.GetChild(i).gameObject;

                if (buttonChild.name.Contains("Button"))
                {
                    buttonChild.SetActive(active);
                }
            }
        }
    }	
}
