/*
 * Schedules one repeating local notification a second after start, with a message picked at random
 * from Notifications.
 */
using UnityEngine;
using System.Collections;

public class NotificationScript : MonoBehaviour {
    public  string[] Notifications;
    IEnumerator Start()
    {
        yield return new WaitForSeconds(1);
        // Integer Random.Range excludes its upper bound, so the index is always valid, but
        // Notifications needs at least one entry.
        LocalNotification.SendRepeatingNotification(1, 3600000, 86400000, Application.productName, Notifications[Random.Range(0, Notifications.Length)], new Color32(0xff, 0x44, 0x44, 255), true, true, true, string.Empty, null, "default",
          new LocalNotification.Action[] {
             });
    }
}
