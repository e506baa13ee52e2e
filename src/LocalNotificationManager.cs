/*
 * Schedules the game's local notifications on Android through ELANManager and ELANNotification,
 * and persists whether they are enabled. PostConstruct loads the enabled flag from dataService,
 * defaulting to true on first use, and changing notificationsActive saves the new value and
 * reschedules. SetupLocalNotifications first cancels everything pending. When enabled, it then
 * schedules reminders 3, 7 and 24 days out, one for when the timed achievements become ready, and
 * one daily-bonus reminder. Each date passes through ManageNotificationTime so nothing fires
 * between 22:00 and 10:00, and each notification takes the next ID from a rotating list of seven.
 */
using UnityEngine;
using System;
using net.fendenor.mobile.localization;

namespace net.fendenor.mobile.evliya
{
    public class LocalNotificationManager: EvliyaService
    {
        /// <summary>
        /// ScheduleLocalNotificationAndroid hands out these IDs in rotation. A full setup uses
        /// five, so the starting ID shifts between setups: the second setup on an instance uses
        /// 2006, 2007, 2001, 2002, 2003.
        /// </summary>
        private readonly int[] ELAN_ID_LIST = { 2001, 2002, 2003, 2004, 2005, 2006, 2007 };

        private int _currElanNotificationIndex;
        private bool _notificationsActive;

        #region Injections
        [Inject]
        public IDataService dataService{ get;	set; }
        [Inject]
        public ILocalizationManager localizationManager{ get;	set; }
        [Inject]
        public AchievementManager achievementManager{ get;	set; }

        #endregion
        

        #region Properties

        public bool notificationsActive{
            get { 
                return _notificationsActive;
            }
            set
            { 
                // Only a real change writes to dataService and reschedules; assigning the current
                // value again does nothing.
                if (_notificationsActive != value) 
                {
                    _notificationsActive = value;
                    dataService.SetValue("notification_active", value);
                    dataService.SaveAsync();
                    SetupLocalNotifications();
                }
            }
        }
        #endregion
        
        [PostConstruct]
        public void PostConstruct(){
            // Stops the load from running twice if PostConstruct is invoked again on the same
            // instance.
            if (didPostConstructed) 
            {
                return;
            }
            
            didPostConstructed = true;
            
            if (dataService.GetValue("notification_active") == null) 
            {
                _notificationsActive = true;
                dataService.SetValue("notification_active", true);
                dataService.SaveAsync();
            } 
            else 
            {
                // The stored value is unboxed directly, so it must have been saved as a bool, as
                // both the setter and the first-use branch do.
                _notificationsActive = (bool)dataService.GetValue("notification_active");
            }
        }

        public void SetupLocalNotifications()
        {
            if (Application.isEditor)
            {
                return;
            }
            
            // Pending notifications are cleared before the active check, so turning notifications
            // off also removes the ones already scheduled.
            CancelAllLocalNotifications();
            if (_notificationsActive != true) 
            {
                return;
            }
            
            int[] notificationDayList = {3, 7, 24};
            
            string notTitle = localizationManager.GetLocalizedString("LOCAL_NOT_TITLE");
            string notMessage = localizationManager.GetLocalizedString("LOCAL_NOT_MESSAGE");
            string notAction = localizationManager.GetLocalizedString("LOCAL_NOT_ACTION");
            
            foreach (int day in notificationDayList) 
            {
                ScheduleLocalNotification(DateTime.Now.AddDays(day), notTitle, notMessage, notAction);
            }
            
            SetupLocalNotificationsForAchievements();
            SetupDailyBonusNotification();
        }


        private void SetupLocalNotificationsForAchievements()
        {
            TimeSpan timeSpan = achievementManager.TimeRemainingForTimedAchievements();
            // Fractional minutes are truncated, so 90.8 minutes remaining schedules the
            // notification 90 minutes from now.
            int minute = (int)timeSpan.TotalMinutes;
            
            string titleText = localizationManager.GetLocalizedString("LOCAL_NOT_TITLE");
            string messageText = localizationManager.GetLocalizedString("LOCAL_NOT_ACHIEVEMENT_MESSAGE");
            string actionText = localizationManager.GetLocalizedString("LOCAL_NOT_ACTION");
            
            ScheduleLocalNotification(DateTime.Now.AddMinutes(minute), titleText, messageText, actionText);
        }


        private void SetupDailyBonusNotification()
        {
            string titleText = localizationManager.GetLocalizedString("LOCAL_NOT_TITLE");
            string messageText = localizationManager.GetLocalizedString("LOCAN_NOT_DAILY_BONUS");
            string actionText = localizationManager.GetLocalizedString("LOCAL_NOT_ACTION");
            
            DateTime date = GetDailyBonusNotificationTime(DateTime.Now);

            ScheduleLocalNotification(date, titleText, messageText, actionText);
        }


        private void ScheduleLocalNotification(DateTime date, string title, string message, string action)
        {
            date = ManageNotificationTime(date);

            ScheduleLocalNotificationAndroid(date, title, message);
        }
        
        
        
        /// <summary>
        /// Moves any time from 22:00 to 09:59 to 10:00. Seconds and minutes are first rounded up to
        /// the next full hour, then the hour is pushed to 10. For example, 23:15:20 becomes
        /// 23:16:00, then 00:00 the next day, then 10:00 the next day; 03:30 becomes 04:00, then
        /// 10:00 the same day; 22:00:00 gains 12 hours. Times from 10:00 to 21:59 are returned
        /// unchanged.
        /// </summary>
        public static DateTime ManageNotificationTime(DateTime originalDate)
        {
            if (originalDate.Hour >= 22 || originalDate.Hour < 10) 
            {
                if (originalDate.Second > 0) 
                {
                    originalDate = originalDate.AddSeconds(60 - originalDate.Second);
                }
                if (originalDate.Minute > 0) 
                {
                    originalDate = originalDate.AddMinutes(60 - originalDate.Minute);
                }
                if (originalDate.Hour < 10) 
                {
                    originalDate = originalDate.AddHours(10 - originalDate.Hour);
                } 
                else if (originalDate.Hour > 10) 
                {
                    originalDate = originalDate.AddHours(10 + (24 - originalDate.Hour));
                }
            }

            return originalDate;
        }
        
        
        /// <summary>
        /// Returns the next 17:30 at or after currentTime. Seconds round up to the next minute,
        /// then minutes move to :30, rolling into the next hour when already past :30. The hour
        /// then moves to 17, or to 17 on the next day when later. For example, 14:45:10 becomes
        /// 14:46, then 15:30, then 17:30 today; 17:40 becomes 18:30, then 17:30 tomorrow.
        /// </summary>
        public static DateTime GetDailyBonusNotificationTime(DateTime currentTime)
        {
            if (currentTime.Second > 0) 
            {
                currentTime = currentTime.AddSeconds(60 - currentTime.Second);
            }
            if (currentTime.Minute > 30) 
            {
                currentTime = currentTime.AddMinutes(30 + (60 - currentTime.Minute));
            } 
            else
            {
                currentTime = currentTime.AddMinutes(30 - currentTime.Minute);
            }
            if (currentTime.Hour > 17) 
            {
                currentTime = currentTime.AddHours(17 + (24 - currentTime.Hour));
            }
            else
            {
                currentTime = currentTime.AddHours( 17 - currentTime.Hour);
            }
            
            return currentTime;
        }




        private void CancelAllLocalNotifications()
        {
            CancelAllLocalNotificationsAndroid();
        }

        private void ScheduleLocalNotificationAndroid(DateTime date, String title, String message)
        {
            ELANNotification notification = new ELANNotification();
            // The index advances after each read and wraps to 0 at the list length, so IDs cycle
            // 2001 to 2007 for the life of this instance.
            notification.ID = ELAN_ID_LIST[_currElanNotificationIndex++];
            
            if (_currElanNotificationIndex >= ELAN_ID_LIST.Length) 
            {
                _currElanNotificationIndex = 0;
            }
            
            notification.setFireDate(date);
            notification.title = title;
            notification.message = message;
            notification.useVibration = true;
            notification.useSound = true;
            notification.send();
        }

        private void CancelAllLocalNotificationsAndroid()
        {
            ELANManager.CancelAllNotifications();
        }
    }
}
