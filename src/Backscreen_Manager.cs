/*
 * Toggles a back-screen state with the Escape key. Opening it slows game time to one percent of
 * normal through Time.timeScale, and closing it restores full speed. Only the first instance to
 * wake becomes the shared Instance.
 */
using UnityEngine;

public class Backscreen_Manager : MonoBehaviour {

    public static Backscreen_Manager Instance;

    bool _windowState;
    public bool windowState { get { return _windowState; } set { _windowState = value; } }

    void Awake()
    {
        if (!Instance) Instance = this;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (windowState == false)
            {
                openWindow();
            }
            else
                closeWindow();
        }
    }

    public void openWindow()
    {
        windowState = true;
        Time.timeScale = 0.01f;
    }

    public void closeWindow()
    {
        windowState = false;
        Time.timeScale = 1.0f;
    }
}
