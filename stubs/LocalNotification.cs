// Stand-in for the device's local notifications plug-in.
using System.Collections.Generic;
using UnityEngine;

public class LocalNotification
{
    public class Action { }

    public class Entry
    {
        public int Id;
        public long Delay, Repeat;
        public string Title, Message;
    }

    /// <summary>Every notification scheduled so far.</summary>
    public static List<Entry> Scheduled = new List<Entry>();

    public static void SendRepeatingNotification(int id, long delayMs, long timeoutMs, string title, string message,
        Color32 bgColor, bool sound, bool vibrate, bool lights, string bigIcon, string soundName, string channel,
        params Action[] actions)
    {
        // Only records and logs; nothing reaches the device, and the styling, sound and action
        // arguments are ignored.
        Scheduled.Add(new Entry { Id = id, Delay = delayMs, Repeat = timeoutMs, Title = title, Message = message });
        Debug.Log($"[LocalNotification] #{id} in {delayMs} ms, every {timeoutMs} ms: {title} - {message}");
    }
}
