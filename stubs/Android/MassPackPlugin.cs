// Stand-in for the device side of the MassPack plug-in (Java class
// com.solvavo.unityandroidmasspackplugin.MassPackPlugin): the device's kind, crash reporting, the
// native alert dialog, and the device's notifications (services available, push registration,
// scheduled local notifications). It keeps what it is given and answers MassPack by UnitySendMessage.
using System;
using System.Collections.Generic;
using com.unity3d.player;
using UnityEngine;

namespace com.solvavo.unityandroidmasspackplugin
{
    public sealed class MassPackPlugin
    {
        public sealed class Notification
        {
            public int id;
            public string message;
            public DateTime fireTime;
            public string sound;
            public int badge;
        }

        private static readonly MassPackPlugin instance_ = new MassPackPlugin();

        public object context;
        public bool tablet;
        public bool googlePlayServices = true;
        public bool amazonServices = true;
        public bool crashReportingStarted;
        public int crashReports;
        public readonly List<string> dialogs = new List<string>();
        public string senderId;
        public string pushToken;
        public readonly List<Notification> scheduled = new List<Notification>();
        private int nextNotificationId_ = 1000;

        public static MassPackPlugin instance() { return instance_; }

        public void setContext(object activity) { context = activity; }

        public bool isTablet() { return tablet; }

        public void _InitializeCrashlytics() { crashReportingStarted = true; }

        /// <summary>The app goes down; a started crash reporter keeps the report.</summary>
        public void _CrashlyticsCrash()
        {
            if (crashReportingStarted) crashReports++;
            Debug.Log("MassPackPlugin crash requested, reports kept: " + crashReports);
        }

        /// <summary>The dialog is shown and the player taps its OK button.</summary>
        public void AndroidShowNativeAlertDialog(string title, string text, string buttonOkText, string buttonCancelText)
        {
            dialogs.Add(title + ": " + text);
            UnityPlayer.UnitySendMessage("MassPack", "NativeAlertDialogOk", "");
        }

        public bool _IsGooglePlayAvailable() { return googlePlayServices; }
        public bool _IsAmazonGameCircleAvailable() { return amazonServices; }
        public bool _IsAmazonInAppPurchaseAvailable() { return amazonServices; }
        public bool _IsAmazonPushNotificationAvailable() { return amazonServices; }

        /// <summary>Push messages need the sender id given here, and push switched on.</summary>
        public void _RegisterForLocalNotificationTypes(string senderIdValue, bool isPushNotificationAvailable)
        {
            senderId = isPushNotificationAvailable ? senderIdValue : null;
        }

        /// <summary>The device's registration token for the sender, kept once made.</summary>
        public void _RegisterForRemoteNotificationTypes()
        {
            if (string.IsNullOrEmpty(senderId))
            {
                Debug.Log("MassPackPlugin push registration failed: no sender id");
                return;
            }
            if (pushToken == null) pushToken = senderId + ":" + Guid.NewGuid().ToString("N");
            UnityPlayer.UnitySendMessage("MassPack", "AndroidPushNotificationSetDeviceToken", pushToken);
        }

        /// <summary>Removes the notifications already shown; those still to come stay.</summary>
        public void _ClearLocalNotifications() { scheduled.RemoveAll(n => n.fireTime <= DateTime.Now); }

        /// <summary>No push message arrives on this device, so there is none to clear.</summary>
        public void _ClearRemoteNotifications() { }

        public void _ScheduleLocalNotification(string message, int seconds, string sound, int badge)
        {
            _ScheduleLocalNotificationWithId(nextNotificationId_++, message, seconds, sound, badge);
        }

        /// <summary>A notification with the id of one still scheduled replaces it.</summary>
        public void _ScheduleLocalNotificationWithId(int id, string message, int seconds, string sound, int badge)
        {
            _CancelLocalNotificationWithId(id);
            scheduled.Add(new Notification { id = id, message = message, fireTime = DateTime.Now.AddSeconds(seconds), sound = sound, badge = badge });
            Debug.Log("MassPackPlugin notification " + id + " scheduled in " + seconds + " s: " + message);
        }

        public void _CancelLocalNotificationWithId(int id)
        {
            if (scheduled.RemoveAll(n => n.id == id) > 0) Debug.Log("MassPackPlugin notification " + id + " cancelled");
        }
    }
}
