/*
 * Base class for the store panels. It holds the camera and layer masks used for tap raycasts and
 * the open and close buttons, and its Show and Hide track visibility.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StoreManager : MonoBehaviour
{

    [SerializeField] protected Camera cameraStore;
    [SerializeField] protected LayerMask layerStore;
    [SerializeField] protected LayerMask layerStoreItems;

    [SerializeField] protected Collider2D buttonToOpenStore;
    [SerializeField] protected Collider2D buttonToClose;

    protected int layerMask;

    /// <summary>
    /// Shared by all store types. A panel that hides another pushes it here, and closing pops the
    /// last one pushed and shows it again.
    /// </summary>
    protected static Stack<StoreManager> backStack = new Stack<StoreManager>();

    /// <summary>
    /// Static, so it is true while any store panel is showing, not just this one.
    /// </summary>
    protected static bool isShowing = false;

    /// <summary>
    /// Per instance; only the item overload of Show sets it, and Hide clears it.
    /// </summary>
    protected bool isOpen = false;

    public Camera CameraStore
    {
        get
        {
            return cameraStore;
        }
    }

    public LayerMask LayerStore
    {
        get
        {
            return layerStore;
        }
    }

    public LayerMask LayerStoreItems
    {
        get
        {
            return layerStoreItems;
        }
    }

    public static bool IsShowing
    {
        get
        {
            return isShowing;
        }
    }

    public bool IsOpen
    {
        get
        {
            return isOpen;
        }   
    }

    public virtual void Bind()
    {
    }

    public virtual void Show()
    {
        isShowing = true;
    }

    public virtual void Show(ItemUnlockBinder item)
    {
        isOpen = true;

        isShowing = true;
    }

    public virtual void Hide()
    {
        isOpen = false;
        isShowing = false;
    }
}
