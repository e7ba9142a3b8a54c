/*
 * Handles a click on a back-screen button, with the action chosen per instance by the button
 * field. Each choice logs an analytics event and then either resumes the game, quits the
 * application, or opens the app's store page built from the bundle ID.
 */
using UnityEngine;

public class Backscreen_Handler : MonoBehaviour {

    public enum buttons { no, yes, rate }

    public buttons button;

    void OnClick()
    {
        switch (button)
        {
            case buttons.no: GoogleAnalytics.Instance.LogEvent("Backscreen", "Return to game", string.Empty, 0);
                // Closing through the manager also restores normal time scale.
                Backscreen_Manager.Instance.closeWindow();
                break;

            case buttons.yes:
                GoogleAnalytics.Instance.LogEvent("Backscreen", "Quit", string.Empty, 0);
                Application.Quit();
                break;

            case buttons.rate:
			GoogleAnalytics.Instance.LogEvent("Backscreen", "Rate", string.Empty, 0);
                Application.OpenURL("https://play.google.com/store/apps/details?id=" + PropertyManager.Instance.BundleID);
                break;
        }
    }
}
