/*
 * Dispatches a UI click by matching the inspector-set Command string to a case, each calling into
 * shared manager singletons for screens, vehicles, items, adverts, missions and help overlays. An
 * unmatched command does nothing. Purchase and equip commands act on VehicleManager.CurrentVehicle
 * and on the item or vehicle that RightDockManager currently displays. Several menu commands first
 * set the screen, and then, if a drive is in progress, stop the vehicle, close the pause screen
 * and unpause the game.
 */
using UnityEngine;

public class ButtonHandler : MonoBehaviour {

    public string Command;


    void OnClick()
    {
        switch (Command)
        {
            case "ReturnUpgrades":
                // The same -1 argument goes to all three setters before the right dock is hidden
                // and the upgrade screen returns with nothing selected.
                VehicleSetupManager.Instance.UpdateWheelMaterial(-1);
                VehicleSetupManager.Instance.UpdateSirenID(-1);
                VehicleSetupManager.Instance.UpdateWindowID(-1);
                RightDockManager.Instance.FakeHideDock();

                ScreenManager.Instance.SetScreen("VehicleUpgradesNoSelect");
                break;
            case "GoRootMenu":
                ScreenManager.Instance.SetScreen("RootMenu");

                // Leaving a drive for this menu also clears the pause screen and the pause state.
                if (VehicleSetupManager.Instance.IsDrivingVehicle)
                {
                    VehicleSetupManager.Instance.StopDrivingVehicle();
                    HelpScreenManager.Instance.SetPauseScreen(false);
                    PropertyManager.Instance.PauseGame(false);
                }
                break;
            case "GoMainMenu":
                ScreenManager.Instance.SetScreen("MainMenu");
                // Unlike the root menu, the main menu also makes the current vehicle active.
                VehicleSetupManager.Instance.SetCurrentVehicleActive(true);

                if (VehicleSetupManager.Instance.IsDrivingVehicle)
                {
                    VehicleSetupManager.Instance.StopDrivingVehicle();
                    HelpScreenManager.Instance.SetPauseScreen(false);
                    PropertyManager.Instance.PauseGame(false);
                }
                break;
            case "GoVehiclePurchase":
                // All vehicles are unequipped before the purchase screen opens.
                VehicleManager.Instance.UnequipAllVehicles();
                ScreenManager.Instance.SetScreen("VehiclePurchase");
                break;
            case "GoVehicleUpgrades":
                // A negative CurrentVehicle is treated as no vehicle, and a message dialog is
                // shown instead of the screen change.
                if (VehicleManager.Instance.CurrentVehicle >= 0)
                {
                    ScreenManager.Instance.SetScreen("VehicleUpgradesNoSelect");
                }
                else
                    HelpScreenManager.Instance.SetAfterAdvert(true, "No vehicle selected!", "You need to purchase a vehicle to start upgrading!");
                break;

            case "GoDrive":
                if (VehicleManager.Instance.CurrentVehicle >= 0)
                {
                    TutorialManager.Instance.HideTutorial();

                    // When the map is ready, driving starts at once. Otherwise this click only
                    // queues loading and does not start the drive.
                    if (PreloadManager.Instance.IsMapReady)
                    {
                        ScreenManager.Instance.SetScreen("MainGame");
                        VehicleSetupManager.Instance.StartDrivingVehicle();
                    }
                    else
                    {
                        // A new loading step is added with 0 progress, and the list's new count
                        // becomes CityPreloadID. Example: with 2 entries already present, the new
                        // entry sits at index 2 and CityPreloadID is 3.
                        LoadingOverlayManager.Instance.LoadingPercentCurAction.Add(0);
                        PreloadManager.Instance.CityPreloadID = LoadingOverlayManager.Instance.LoadingPercentCurAction.Count;
                        LoadingOverlayManager.Instance.SetLoadingState(true,true);
                        LoadingOverlayManager.Instance.SetLoadingSubTitle("Loading City..");

                        // The first interstitial is shown once at most. If no advert is ready, the
                        // flag stays false and a later drive attempt tries again.
                        if (!PropertyManager.Instance.HasPoppedInitialInterstitial)
                        {
                            if (AdMob_Manager.Instance.isInterstitialReady) {
                                AdMob_Manager.Instance.showInterstitial (false);
                                PropertyManager.Instance.HasPoppedInitialInterstitial = true;
                            }
                        }
                    }
                }
                else
                    HelpScreenManager.Instance.SetAfterAdvert(true, "No vehicle selected!", "You need to purchase a vehicle to start driving!");
                break;

            case "EndDrive":
                // All three in-game overlays are cleared before leaving the drive.
                HelpScreenManager.Instance.SetVehicleFlipped(false);
                HelpScreenManager.Instance.SetPauseScreen(false);
                HelpScreenManager.Instance.SetEndScreen(false);

                ScreenManager.Instance.SetScreen("RootMenu");
                VehicleSetupManager.Instance.StopDrivingVehicle();
                // The menu camera is re-enabled so that its Update runs, and is sent to
                // destination 0, which glides it from its current pose back to the menu position.
                CameraMenuMovement.Instance.ToggleSelfCamera(true);
                CameraMenuMovement.Instance.SetNewDestination(0);

                HelpScreenManager.Instance.SetPauseScreen(false);
                PropertyManager.Instance.PauseGame(false);
                break;

            case "EndDriveVehiclePurchase":
                // These two end-drive variants skip the camera reset and the unpause that EndDrive
                // performs.
                HelpScreenManager.Instance.SetVehicleFlipped(false);
                HelpScreenManager.Instance.SetPauseScreen(false);
                HelpScreenManager.Instance.SetEndScreen(false);

                ScreenManager.Instance.SetScreen("VehiclePurchase");
                VehicleSetupManager.Instance.StopDrivingVehicle();
                break;
            case "EndDriveVehicleUpgrade":
                HelpScreenManager.Instance.SetVehicleFlipped(false);
                HelpScreenManager.Instance.SetPauseScreen(false);
                HelpScreenManager.Instance.SetEndScreen(false);

                ScreenManager.Instance.SetScreen("VehicleUpgradesNoSelect");
                VehicleSetupManager.Instance.StopDrivingVehicle();
                // The upgrade variant also hides the after-advert message.
                HelpScreenManager.Instance.SetAfterAdvert(false,null,null);
                break;

            case "GoStats":
                ScreenManager.Instance.SetScreen("Stats");

                if (VehicleSetupManager.Instance.IsDrivingVehicle)
                {
                    VehicleSetupManager.Instance.StopDrivingVehicle();
                    HelpScreenManager.Instance.SetPauseScreen(false);
                    PropertyManager.Instance.PauseGame(false);

                    // Stats and Options also re-enable the menu camera and return it to
                    // destination 0, which the root and main menu cases do not.
                    CameraMenuMovement.Instance.ToggleSelfCamera(true);
                    CameraMenuMovement.Instance.SetNewDestination(0);
                }
                break;
            case "GoOptions":
                ScreenManager.Instance.SetScreen("Options");

                if (VehicleSetupManager.Instance.IsDrivingVehicle)
                {
                    VehicleSetupManager.Instance.StopDrivingVehicle();
                    HelpScreenManager.Instance.SetPauseScreen(false);
                    PropertyManager.Instance.PauseGame(false);

                    CameraMenuMovement.Instance.ToggleSelfCamera(true);
                    CameraMenuMovement.Instance.SetNewDestination(0);
                }
                break;

            case "ToggleSound":
                SoundManager.Instance.ToggleMuteAudio();
                break;
            case "MoreGames":
                Application.OpenURL(PropertyManager.Instance.MoreGamesURL);
                break;

            case "GoCheats":
                ScreenManager.Instance.SetScreen("Developer");
                break;

            case "PurchaseItem":
                TutorialManager.Instance.HideTutorial();
                // Any open tutorial is hidden and tutorial 5 is shown before the purchase is
                // attempted.
                TutorialManager.Instance.ShowTutorial(5);
                ItemManager.Instance.PurchaseItem(VehicleManager.Instance.CurrentVehicle, RightDockManager.Instance.CurrentDisplayedUID);
                break;
            case "EquipItem":
                ItemManager.Instance.EquipItem(VehicleManager.Instance.CurrentVehicle, RightDockManager.Instance.CurrentDisplayedUID);
                break;
            case "PurchaseVehicle":
                VehicleManager.Instance.PurchaseVehicle(RightDockManager.Instance.CurrentDisplayedUID);
                break;
            case "EquipVehicle":
                VehicleManager.Instance.EquipVehicle(RightDockManager.Instance.CurrentDisplayedUID);
                // After equipping, the upgrade screen opens with nothing selected.
                ScreenManager.Instance.SetScreen("VehicleUpgradesNoSelect");
                break;
            case "ShowUnityAd":
                // Each advert variant differs only in the placement label string it passes.
                UnityAdManager.Instance.ShowAdvert("Other");
                break;
            case "ShowUnityAd_pause":
                UnityAdManager.Instance.ShowAdvert("Pause");
                break;
            case "ShowUnityAd_ingame":
                UnityAdManager.Instance.ShowAdvert("Ingame");
                break;
            case "ShowUnityAd_menu":
                UnityAdManager.Instance.ShowAdvert("Menu");
                break;
            case "ShowUnityAd_wrecked":
                UnityAdManager.Instance.ShowAdvert("Wrecked");
                break;
            case "ShowUnityAd_flipped":
                UnityAdManager.Instance.ShowAdvert("Flipped");
                break;
            case "HideAfterUnitAdMsg":
                HelpScreenManager.Instance.SetAfterAdvert(false,null,null);
                break;

            case "EndCurMission":
                if (MissionManager.Instance.PlayerInMission)
                {
                    // The mission ends with false and a quit message, and the pause screen is
                    // refreshed to reflect it.
                    MissionManager.Instance.PlayerEndMission(false, "You quit the active mission!");
                    HelpScreenManager.Instance.UpdatePauseScreen();
                }
                else
                    HelpScreenManager.Instance.SetAfterAdvert(true, "No active mission!", "There are no active missions to quit out of!");
                break;
            case "CurMissionHelp":
                if (MissionManager.Instance.PlayerInMission)
                {
                    MissionManager.Instance.ShowCurMissionHelp();
                }
                else
                    HelpScreenManager.Instance.SetAfterAdvert(true, "No active mission!", "There are no active missions!");
                break;
            case "ClosePauseScreen":
                HelpScreenManager.Instance.SetPauseScreen(false);
                break;
            case "ShowPauseScreen":
                HelpScreenManager.Instance.SetPauseScreen(true);
                break;
            case "TogglePauseScreen":
                HelpScreenManager.Instance.SetPauseScreen();
                break;
            case "CloseIngameTutorial":
                TutorialManager.Instance.HideTutorial();
                break;

            case "ResetGameData":
                SaveHackCheck.Instance.ResetGameData();
                break;

            case "ClosePreclose":
                PropertyManager.Instance.TogglePrecloseScreen(false);
                break;

            case "RateGame":
                // Uses the Google Play market scheme when IsGPlay is true and the Amazon Appstore
                // scheme otherwise, both with the bundle ID.
                Application.OpenURL((PropertyManager.Instance.IsGPlay()) ? "market://details?id=" + PropertyManager.Instance.BundleID : "amzn://apps/android?p=" + PropertyManager.Instance.BundleID);
                break;

            case "QuitGame":
                Application.Quit();
                break;
        }
    }
}
