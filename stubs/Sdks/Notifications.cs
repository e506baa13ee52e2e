// Stand-in for the ELAN local notification plug-in: it prints each notification it schedules or cancels
// and keeps the pending ones.
using System;
using System.Collections.Generic;
using UnityEngine;

public class ELANNotification {
    public int ID;
    public string message;
    public string title;
    public bool useSound;
    public bool useVibration;
    public DateTime fireDate { get; private set; }
    public void setFireDate(DateTime d) { fireDate = d; }
    public void send() {
        ELANManager.pending.Add(this);
        Debug.Log("[notification] scheduled #" + ID + " at " + fireDate.ToString("yyyy-MM-dd HH:mm") + ": " + title + " - " + message);
    }
}

public class ELANManager : MonoBehaviour {
    public static readonly List<ELANNotification> pending = new List<ELANNotification>();
    public static void CancelAllNotifications() {
        Debug.Log("[notification] cancelled all (" + pending.Count + " pending)");
        pending.Clear();
    }
}
