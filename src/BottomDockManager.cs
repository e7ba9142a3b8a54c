/*
 * Switches which bottom dock panel is visible by screen name, together with a shared background,
 * and shows the vehicle or upgrade list for the purchase and upgrade screens. Moving between two
 * docks takes two passes. ShowDock hides the current dock through HideDock, and SetDockState, once
 * deactivated, clears CurrentDock and calls ShowDock again with the same name. That second call
 * finds no previous dock and activates the new one.
 */
using UnityEngine;

public class BottomDockManager : MonoBehaviour {
    public static BottomDockManager Instance;

    public GameObject BottomDock_Root;
    public GameObject BottomDock_Menu;
    public GameObject BottomDock_VehiclePurchase;
    public GameObject BottomDock_VehicleUpgrades;
    public GameObject BottomDock_Options;
    public GameObject BottomDock_Stats;
    public GameObject BottomDock_MainGame;
    public GameObject BottomDock_DeveloperCheat;
    public GameObject Background;

    public GameObject UpgradeList;
    public GameObject VehicleList;

    EventDelegate RemoveOnFinish;

    GameObject CurrentDock;

    void Awake()
    {
        Instance = this;
    }
    
    void Start()
    {
        Background.SetActive(false);
        UpgradeList.SetActive(false);
        VehicleList.SetActive(false);
    }

    public void ShowDock(string ScreenName)
    {
        GameObject _LastDock = CurrentDock;

        switch (ScreenName)
        {
            case "RootMenu":
                CurrentDock = BottomDock_Root;
                break;
            case "MainMenu":
                CurrentDock = BottomDock_Menu;
                break;
            case "VehiclePurchase":
                CurrentDock = BottomDock_VehiclePurchase;
                break;
            case "VehicleUpgrades":
                CurrentDock = BottomDock_VehicleUpgrades;
                break;
            case "Options":
                CurrentDock = BottomDock_Options;
                break;
            case "Stats":
                CurrentDock = BottomDock_Stats;
                break;
            case "Developer":
                CurrentDock = BottomDock_DeveloperCheat;
                break;
            case "MainGame":
                CurrentDock = BottomDock_MainGame;
                break;
        }

        // An unrecognised name leaves CurrentDock as it was, so it returns here with no effect, as
        // does re-showing the dock already open.
        if (CurrentDock == _LastDock)
            return;

        if (_LastDock != null)
        {
            // The old dock is put back so that HideDock deactivates it. Example: showing "Options"
            // while the menu dock is open hides the menu, nulls CurrentDock, then recurses and
            // activates Options.
            CurrentDock = _LastDock;
            HideDock(ScreenName);
        }
        else if (CurrentDock != null)
        {
            SetDockState(true,ScreenName);
        }
    }

    public void HideDock(string ScreenName = null)
    {
        SetDockState(false,ScreenName);
    }

    public void SetDockState(bool IsActive, string ScreenName = null)
    {
        // Requires CurrentDock to be non-null; ShowDock only reaches this method with a dock set.
        CurrentDock.SetActive(IsActive);

        Background.SetActive(IsActive);
        VehicleList.SetActive(false);
        UpgradeList.SetActive(false);

        if (ScreenName == "VehiclePurchase")
            VehicleList.SetActive(IsActive);

        if (ScreenName == "VehicleUpgrades")
            UpgradeList.SetActive(IsActive);

        if (!IsActive)
        {
                CurrentDock = null;

            // HideDock with no name just hides everything and stops here.
            if (ScreenName != null)
                ShowDock(ScreenName);
        }
    }
}
