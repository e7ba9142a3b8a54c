/*
 * On click, either hides the help screen or shows it with this button's title, body and resume
 * text, depending on DoClose.
 */
using UnityEngine;

public class HelpButtonHandler : MonoBehaviour {

    public bool DoClose;
    public string HelpTitle;
    [Multiline]
    public string HelpBody;
    public string HelpResume;

    void OnClick()
    {
        if (DoClose)
        {
            HelpScreenManager.Instance.HideScreen();
        }
        else
        {
            HelpScreenManager.Instance.ShowScreen(HelpTitle, HelpBody, HelpResume);
        }
    }
}
