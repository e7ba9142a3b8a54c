/*
 * Drives the game's overlay panels (help, small pop messages, after-advert notice, flipped
 * vehicle, end, pause and out-of-fuel) by switching their GameObjects on and off and playing their
 * tweens forward or in reverse. Awake publishes the instance and builds every tween finish
 * callback once, so the same delegate objects can later be removed from the tweens they were added
 * to. The out-of-fuel screen runs as a chain: SetFuelScreen(true) plays in, its finish calls
 * RefuelComplete, WaitThenRefuel refills and plays out, and that finish calls
 * SetFuelScreen(false). Small pop messages are queued in a list and shown one at a time, each
 * advancing when SmallPopTweenLast finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class HelpScreenManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it refers to whichever instance woke last.
    /// </summary>
    public static HelpScreenManager Instance;
    public GameObject HelpScreen;
    public UITweener HelpScreenTween;
    public UILabel TitleLabel;
    public UILabel MainLabel;
    public UILabel ResumeLabel;
    public GameObject SmallPopNotify;
    public UITweener SmallPopTween;
    public UITweener SmallPopTweenLast;
    public UILabel SmallPopTitle;
    public UILabel SmallPopMessage;
    public GameObject AfterAdvertNotify;
    public UITweener AfterAdvertTween;
    public UILabel AfterAdvertTitle;
    public UILabel AfterAdvertText;
    public GameObject AfterAdvertUpgradesButton;
    public GameObject VehicleFlippedNotify;
    public UITweener VehicleFlippedTween;
    public GameObject EndScreen;
    public UITweener EndScreenTween;
    public UILabel EndScreenCreditTotal;
    public GameObject PauseScreen;
    public UITweener PauseScreenTween;
    public GameObject PauseScreenMissionHelpLock;
    public GameObject PauseScreenMissionQuitLock;
    public GameObject OutofFuelScreen;
    public UITweener OutofFuelTween;
    /// <summary>
    /// Pending pop messages in arrival order; while the list is non-empty, index 0 is the message
    /// on screen.
    /// </summary>
    private List<NotificationQueue> Notifications = new List<NotificationQueue>();
    private EventDelegate RemoveOnFinish;
    private EventDelegate NextNotifyOnFinish;
    private EventDelegate RefuelOnFinish;
    private EventDelegate RefuelScreenFadeOnFinish;
    private void Awake()
    {
        Instance = this;
        RemoveOnFinish = new EventDelegate(delegate
        {
            SetScreenState(false);
        });
        NextNotifyOnFinish = new EventDelegate(delegate
        {
            ProcessNotifyQueue();
        });
        RefuelOnFinish = new EventDelegate(delegate
        {
            RefuelComplete();
        });
        RefuelScreenFadeOnFinish = new EventDelegate(delegate
        {
            SetFuelScreen(false);
        });
        // Attached once for the object's lifetime, so each time a pop's last tween finishes the
        // queue moves on.
        SmallPopTweenLast.AddOnFinished(NextNotifyOnFinish);
    }
    private void RefuelComplete()
    {
        // Detached first because the same tween is then played in reverse, and its finish would
        // otherwise call this method again.
        OutofFuelTween.RemoveOnFinished(RefuelOnFinish);
        AdMob_Manager.Instance.showInterstitial(false);
        StartCoroutine(WaitThenRefuel());
    }
    private IEnumerator WaitThenRefuel()
    {
        yield return new WaitForSeconds(0.2f);
        // Fuel is set to 1f before the screen plays out; finishing that reverse play calls
        // SetFuelScreen(false).
        VehicleSetupManager.Instance.RemainingFuel = 1f;
        OutofFuelTween.PlayReverse();
        OutofFuelTween.AddOnFinished(RefuelScreenFadeOnFinish);
    }
    public void SetFuelScreen(bool Active)
    {
        // Showing an already visible screen returns early, so RefuelOnFinish is not added twice
        // and the tween is not restarted.
        if (OutofFuelScreen.activeInHierarchy && Active) return;
        OutofFuelScreen.SetActive(Active);
        if (Active)
        {
            OutofFuelTween.PlayForward();
            OutofFuelTween.AddOnFinished(RefuelOnFinish);
        }
        else
        {
            // Detaches the fade-out callback so the next showing has only RefuelOnFinish attached.
            OutofFuelTween.RemoveOnFinished(RefuelScreenFadeOnFinish);
            // The check uses <=, so stored counts of 0 through 3 all pass and show the hint.
            if (PropertyManager.Instance.TotalFuelHintsDisplayed <= 3)
            {
                PropertyManager.Instance.IncTotalFuelHintsDisplayed();
                StartCoroutine(ShowFuelHint());
            }
        }
    }
    private IEnumerator ShowFuelHint()
    {
        // The hint borrows the stunt label: stunts are cancelled and disallowed while it shows,
        // then allowed again after three seconds.
        StuntManager.Instance.CancelActiveStunts();
        StuntManager.Instance.LastStuntLabel.text = "Upgrade your car to make\nyour fuel last longer!";
        StuntManager.Instance.LastStuntLabel.gameObject.SetActive(true);
        StuntManager.Instance.AllowStunts = false;
        yield return new WaitForSeconds(3);
        StuntManager.Instance.LastStuntLabel.text = string.Empty;
        StuntManager.Instance.LastStuntLabel.gameObject.SetActive(false);
        StuntManager.Instance.AllowStunts = true;
    }
    public void SetEndScreen(bool Active)
    {
        // Returning when already shown means a wreck is counted and logged once per showing.
        if (EndScreen.activeInHierarchy && Active) return;
        if (Active)
        {
            PropertyManager.Instance.IncTotalCarWrecks();
            GoogleAnalytics.Instance.LogEvent("Destroyed Car", PropertyManager.Instance.TotalCarWrecks.ToString(), string.Empty, 0);
        }
        // Runs on hide calls as well as show calls, so hiding also rewrites the total and resets
        // the per-play credit counter.
        EndScreenCreditTotal.text = CreditsManager.Instance.GetCreditsEarnedThisPlay().ToString() + " CR";
        CreditsManager.Instance.ResetCreditsEarnedThisPlay();
        EndScreen.SetActive(Active);
        if (Active)
        {
            // Resetting before playing makes the tween restart from its first frame on every
            // showing.
            EndScreenTween.ResetToBeginning();
            EndScreenTween.PlayForward();
        }
    }
    public void SetAfterAdvert(bool Active, string Title = null, string Text = null, bool ShowUpgradesButton = false)
    {
        // The game is paused while the notice shows, and its earlier pause state is given back when
        // it is hidden; a notice shown over another replaces it.
        if (AfterAdvertNotify.activeSelf != Active) PropertyManager.Instance.PauseGame(Active, true, !Active);
        AfterAdvertNotify.SetActive(Active);
        if (Active)
        {
            SoundManager.Instance.PopUpSFX1.Play();
            AfterAdvertTween.ResetToBeginning();
            AfterAdvertTween.PlayForward();
            if (ShowUpgradesButton)
            {
                AfterAdvertUpgradesButton.SetActive(true);
            }
        }
        else
        {
            AfterAdvertUpgradesButton.SetActive(false);
        }
        // Labels are written on hide as well as show, so a hide call with the default arguments
        // passes null to both.
        AfterAdvertTitle.text = Title;
        AfterAdvertText.text = Text;
    }
    public void SetVehicleFlipped(bool Active)
    {
        VehicleFlippedNotify.SetActive(Active);
        // Cleared on both show and hide calls.
        VehicleSetupManager.Instance.CurrentCarHandler.CarVisualsScript.HasShownFlippedScreen = false;
        if (Active) GoogleAnalytics.Instance.LogEvent("Flipped vehicle", "Vehicle: " + VehicleManager.Instance.CurrentVehicle.ToString(), string.Empty, 0);
        if (Active)
        {
            VehicleFlippedTween.ResetToBeginning();
            VehicleFlippedTween.PlayForward();
        }
    }
    public void UpdatePauseScreen()
    {
        // The lock overlays are shown only while the player is not in a mission.
        PauseScreenMissionHelpLock.SetActive(!MissionManager.Instance.PlayerInMission);
        PauseScreenMissionQuitLock.SetActive(!MissionManager.Instance.PlayerInMission);
    }
    public void SetPauseScreen(bool Active)
    {
        if (Active) GoogleAnalytics.Instance.LogEvent("Ingame Pause", "In mission? " + (MissionManager.Instance.PlayerInMission ? "YES" : "NO"), string.Empty, 0);
        PauseScreen.SetActive(Active);
        PropertyManager.Instance.PauseGame(Active, false, true);
        if (Active)
        {
            PauseScreenMissionHelpLock.SetActive(!MissionManager.Instance.PlayerInMission);
            PauseScreenMissionQuitLock.SetActive(!MissionManager.Instance.PlayerInMission);
            PauseScreenTween.ResetToBeginning();
            PauseScreenTween.PlayForward();
        }
    }
    /// <summary>
    /// Toggle overload: flips visibility, then uses the new state for pausing, logging and the
    /// tween.
    /// </summary>
    public void SetPauseScreen()
    {
        PauseScreen.SetActive(!PauseScreen.activeInHierarchy);
        PropertyManager.Instance.PauseGame(PauseScreen.activeInHierarchy, false, true);
        if (PauseScreen.activeInHierarchy) GoogleAnalytics.Instance.LogEvent("Ingame Pause", string.Empty, string.Empty, 0);
        if (PauseScreen.activeInHierarchy)
        {
            PauseScreenTween.ResetToBeginning();
            PauseScreenTween.PlayForward();
        }
    } 
    public void ShowScreen(string Title = "Whoops! The help text for this screen wasn't set!", string MainText = "Help", string ResumeText = "Tap to resume")
    {
        TitleLabel.text = Title;
        MainLabel.text = MainText;
        ResumeLabel.text = ResumeText;
        // Activated before PlayForward so the tween runs on a visible panel.
        SetScreenState(true);
        HelpScreenTween.PlayForward();
    }
    public void HideScreen()
    {
        // SetOnFinished replaces any existing finish callbacks, so when the reverse play ends only
        // RemoveOnFinish runs, deactivating the screen and clearing its labels.
        HelpScreenTween.SetOnFinished(RemoveOnFinish);
        HelpScreenTween.PlayReverse();
    }
    public void SetScreenState(bool IsActive)
    {
        if (!IsActive)
        {
            TitleLabel.text = string.Empty;
            MainLabel.text = string.Empty;
            ResumeLabel.text = string.Empty;
        }
        HelpScreen.SetActive(IsActive);
        // Removing the hide callback stops a later ShowScreen's forward play from closing the
        // screen when it finishes.
        if (HelpScreenTween.onFinished.Count > 0) HelpScreenTween.RemoveOnFinished(RemoveOnFinish);
    }
    private void OnApplicationFocus(bool HasFocus)
    {
        // On regaining focus the help screen is closed at once, without its tween.
        if (HasFocus) SetScreenState(false);
    }    
    public void PopSmallMessage(string title, string message)
    {
        // The count is read before adding. For example, two quick calls: the first sees 0 and
        // shows at once, while the second sees 1 and waits for ProcessNotifyQueue.
        int QueuedBefore = Notifications.Count;
        Notifications.Add(new NotificationQueue(title, message));
        if (QueuedBefore <= 0) MessagePop();
    }
    private void MessagePop()
    {
        SmallPopTitle.text = Notifications[0].Title;
        SmallPopMessage.text = Notifications[0].Message;
        // Opacity and scale are restored before each pop, so every message starts from the same
        // look whatever state the previous tweens left.
        SmallPopNotify.GetComponent<UIWidget>().alpha = 1;
        SmallPopNotify.transform.localScale = Vector3.one;
        SmallPopNotify.SetActive(true);
        SmallPopTween.ResetToBeginning();
        SmallPopTween.PlayForward();
        SmallPopTitle.MarkAsChanged();
        SmallPopMessage.MarkAsChanged();
    }
    private void ProcessNotifyQueue()
    {        
        // Drops the message that just finished. Once the list is empty, the next PopSmallMessage
        // shows its message directly.
        Notifications.RemoveAt(0);
        if (Notifications.Count > 0) MessagePop(); 
    }
}
