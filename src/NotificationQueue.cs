/*
 * Holds one notification's title and message as a plain data pair.
 */
using UnityEngine;

public class NotificationQueue {

    public string Title;
    public string Message;

    public NotificationQueue(string inTitle, string inMessage)
    {
        Title = inTitle;
        Message = inMessage;
    }
}
