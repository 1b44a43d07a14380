/*
 * A screen of the menu system. Every Menu registers in a static list on Awake and leaves it when
 * destroyed, so Show can activate itself and deactivate all the others. Start finds the camera
 * corner marker, points all child anchors at the main camera and hides the menu at once. Show
 * moves the camera limits, swaps the active menus and unblocks input when the group's show
 * callback runs; Hide blocks input until then.
 */
using UnityEngine;
using System.Collections.Generic;

public class Menu : MonoBehaviour
{
    public CameraUpperLeftLimit cameraUpperLeftLimit;
    public string menuName;

    public delegate void GotoMenuDelegate();

    private UIShowHideGroup mShowHideGroup;

    private static List<Menu> allMenus;

    public virtual void Awake()
    {
        if (allMenus == null)
        {
            allMenus = new List<Menu>();
        }
        allMenus.Add(this);

        if (string.IsNullOrEmpty(menuName))
        {
            menuName = name;
        }
    }

    public void OnDestroy()
    {
        if (allMenus != null)
        {
            allMenus.Remove(this);
        }
    }

    public virtual void Start()
    {
        if (cameraUpperLeftLimit == null)
        {
            cameraUpperLeftLimit = GetComponentInChildren<CameraUpperLeftLimit>();
            if (cameraUpperLeftLimit == null)
            {
                Debug.LogError("Menu.Start: Missing component CameraUpperLeftLimit");
            }
        }

        // The true argument includes inactive children, so anchors in hidden parts also get the
        // camera.
        UIAnchor[] uiAnchors = GetComponentsInChildren<UIAnchor>(true);
        for (int i = 0; i < uiAnchors.Length; i++)
        {
            uiAnchors[i].enabled = true;
            uiAnchors[i].uiCamera = Main.Camera;
        }

        mShowHideGroup = GetComponent<UIShowHideGroup>();
        if (mShowHideGroup == null)
        {
            mShowHideGroup = gameObject.AddComponent<UIShowHideGroup>();
        }
        mShowHideGroup.HideImmediate();
    }

    public virtual void Show()
    {
        CameraController.Limit = cameraUpperLeftLimit;
        DisableAllMenusBut(this);
        mShowHideGroup.Show(TempOnShow);
    }

    private void TempOnShow()
    {
        Main.BlockInput = false;
    }

    public virtual void Hide( UIShowHideGroup.UIOnShowHideDelegate OnHideDelegate )
    {
        // Input stays blocked after hiding until some menu's Show callback clears it.
        Main.BlockInput = true;
        mShowHideGroup.Hide(OnHideDelegate);
    }

    public Vector3 LowerRightLimit
    {
        set
        {
            // Moves the lower-right marker and has the camera re-read it without snapping, unlike
            // Show.
            cameraUpperLeftLimit.lowerRightLimit.transform.localPosition = value;
            CameraController.UpdateLowerRightLimit(cameraUpperLeftLimit.lowerRightLimit);
        }
    }

    private static void DisableAllMenusBut(Menu menuToActivate)
    {
        menuToActivate.gameObject.SetActiveRecursively(true);
        foreach (Menu menu in allMenus)
        {
            if (menu != menuToActivate)
            {
                menu.gameObject.SetActiveRecursively(false);
            }
        }
    }
}
