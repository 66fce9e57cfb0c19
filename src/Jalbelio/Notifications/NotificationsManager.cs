/*
 * Schedules and cancels three local notifications (cooldown over, tutorial reminder, daily free
 * reward) through NotificationsProvider, reacting to EventBus events. Start runs only when
 * LocalNotificationsMHModule exists and is enabled: it reads the module's minute settings into
 * second delays, counts the launch in player prefs, then attaches the listeners. Each scheduling
 * request goes through the ScheduleNotification coroutine, which cancels any pending notification
 * with the same id before scheduling again, so a repeat replaces the old notification rather than
 * adding one. The launch counter decides whether a finished tutorial cancels the tutorial
 * reminder.
 */
using System.Collections;
using System.Collections.Generic;
using Jalbelio.Base;
using Jalbelio.Events;
using Jalbelio.Framework.FTUE;
using UnityEngine;

namespace Jalbelio.Notifications
{
    public class NotificationsManager : MHBehaviour
    {
        private string notificationTitle;
        /// <summary>
        /// Each id names one notification slot in the provider, and scheduling or cancelling always
        /// works on a whole slot.
        /// </summary>
        private readonly int COOLDOWN_NOTIFICATION_ID = 1;
        private readonly int FTUE_NOTIFICATION_ID = 2;
        private readonly int DAILY_FREE_NOTIFICATION_ID = 3;

        readonly string APP_START_COUNTER_KEY = "APP_START_COUNTER";

        /// <summary>
        /// Delays in seconds, kept at -1 until Start reads the module, so they remain -1 when the
        /// module is disabled.
        /// </summary>
        int COOLDOWN_NOTIFICATION_DELAY = -1;
        int FTUE_NOTIFICATION_DELAY = -1;
        int DAILY_FREE_NOTIFICATION_DELAY = -1;

        void Start()
        {
            base.Start();

            if(CheckIfEnabled())
            {
                notificationTitle = ConfigManager.ConfigMain.App_name;
                // Minutes become seconds; for example, an after_cooldown_minutes of 30 gives a
                // 1800 second delay.
                COOLDOWN_NOTIFICATION_DELAY = GetMHModule<LocalNotificationsMHModule>().after_cooldown_minutes.AsInt * 60;
                FTUE_NOTIFICATION_DELAY = GetMHModule<LocalNotificationsMHModule>().after_ftue_minutes.AsInt * 60;
                DAILY_FREE_NOTIFICATION_DELAY = GetMHModule<LocalNotificationsMHModule>().after_free_magic_minutes.AsInt * 60;
                
                // Runs once per Start, and only when notifications are enabled, so disabled
                // launches are not counted.
                IncreaseAppStartCounter();

                AttachListeners();
                NotificationsProvider.Instance.LogLocalNotifications();
            }

        }

        /// <summary>
        /// Called from Start and again from event handlers, so a module that is later disabled
        /// stops further scheduling and hides this object.
        /// </summary>
        protected bool CheckIfEnabled()
        {
            LocalNotificationsMHModule localNotificationModule = GetMHModule<LocalNotificationsMHModule>();
            if(localNotificationModule == null || !localNotificationModule.enabled.AsBool)
            {
                gameObject.SetActive(false);
                return false;
            }
            
            return true;
        }
        
        void AttachListeners()
        {
            // Tutorial progress reaches this class only through this request event, which
            // AtFtueManager handles.
            EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<IFtueStorage>>(this, AtFtueManager);

            EventBus.Instance.AddListener<GameChannel.StartGame>(this, AtStartGame);

            EventBus.Instance.AddListener<NotificationsChannel.ScheduleNotification>(this, AtScheduleNotificationEvent);
            EventBus.Instance.AddListener<NotificationsChannel.CancelNotification>(this, AtCancelNotificationEvent);
            EventBus.Instance.AddListener<TournamentChannel.CooldownFinished>(this, (e) => {
                ScheduleCooldownNotification();
            });
        }
        
        private void AtFtueManager(StickyChannel.ProviderRequestAsync<IFtueStorage> ev)
        {
            // Step 1 of the "main" tutorial schedules the reminder. A finished tutorial cancels it
            // only from the second counted launch on: the first launch raises the counter from 0
            // to 1, so the test fails and the reminder stays pending.
            if(ev.instance.GetStepFor("main") == 1) // first tutorial step
            {
                ScheduleFTUENotification();
            }
            else if(ev.instance.HasFinished("main") && GetAppStartCounter() > 1)
            {
                StartCoroutine(CancelNotification(FTUE_NOTIFICATION_ID));
            }
        }

        private void AtStartGame(GameChannel.StartGame e)
        {
            if(CheckIfEnabled())
            {
                ScheduleDailyFreeNotification();
            }
           
        }
        
        void AtScheduleNotificationEvent(NotificationsChannel.ScheduleNotification ev)
        {

            
            if (!CheckIfEnabled())
                return;


            // Only the CooldownFinished and Debug types lead to scheduling; any other type is
            // ignored.
            if(ev.notificationType == NotificationsProvider.NotificationType.CooldownFinished)
            {
                ScheduleCooldownNotification();
            }
            
            if (ev.notificationType == NotificationsProvider.NotificationType.Debug)
            {
                ScheduleDebugNotification();
            }
        }

        /// <summary>
        /// Cancel requests act only on the cooldown slot; other types are ignored.
        /// </summary>
        void AtCancelNotificationEvent(NotificationsChannel.CancelNotification e)
        {
            if (e.notificationType == NotificationsProvider.NotificationType.CooldownFinished)
            {
                StartCoroutine(CancelNotification(COOLDOWN_NOTIFICATION_ID));
            }
        }

        IEnumerator ScheduleNotification(int id, string title, string textBody, int delay)
        {
            // Waiting for the cancel to finish before scheduling keeps the cancel from removing
            // the new notification that uses the same id.
            yield return StartCoroutine(CancelNotification(id));
            yield return null;
            yield return null;
            NotificationsProvider.Instance.ScheduleLocalNotification(
                id,
                title,
                textBody,
                delay
            );
            yield return null;
            yield return null;
            
        }


        private void ScheduleCooldownNotification()
        {
            string text = Language.Get("COOLDOWN_RESET_NOTIFICATION", new Dictionary<string, string> { { "application_name", ConfigManager.ConfigMain.App_name } });

            StartCoroutine(
                ScheduleNotification(
                    COOLDOWN_NOTIFICATION_ID,
                    notificationTitle,
                    text,
                    COOLDOWN_NOTIFICATION_DELAY
                )
            );

        }

        private void ScheduleDailyFreeNotification()
        {
            string text = Language.Get("DAILY_FREE_NOTIFICATION", new Dictionary<string, string> { { "application_name", ConfigManager.ConfigMain.App_name } });

            StartCoroutine(
                ScheduleNotification(
                    DAILY_FREE_NOTIFICATION_ID,
                    notificationTitle,
                    text,
                    DAILY_FREE_NOTIFICATION_DELAY
                )
            );
        }

        private void ScheduleFTUENotification()
        {
            string text = Language.Get("FTUE_NOTIFICATION", new Dictionary<string, string> { { "application_name", ConfigManager.ConfigMain.App_name } });

            StartCoroutine(
                ScheduleNotification(
                    FTUE_NOTIFICATION_ID,
                    notificationTitle,
                    text,
                    FTUE_NOTIFICATION_DELAY
                )
            );
        }

        /// <summary>
        /// Uses the tutorial reminder's id with a fixed 5 second delay and English text that is not
        /// localised, so it replaces a pending tutorial reminder and is itself replaced by the next
        /// one.
        /// </summary>
        private void ScheduleDebugNotification()
        {
            string text = ConfigManager.ConfigMain.App_name +" is waiting for you! Come back for a round of Solitaire!";
            int delay = 5;
            StartCoroutine(
                ScheduleNotification(
                    FTUE_NOTIFICATION_ID,
                    notificationTitle,
                    text,
                    delay
                )
            );
        }

        /// <summary>
        /// Three frames pass before the provider is asked to cancel.
        /// </summary>
        IEnumerator CancelNotification(int notificationId)
        {
            yield return null;
            yield return null;
            yield return null;

            NotificationsProvider.Instance.CancelLocalNotification(notificationId);
        }

        /// <summary>
        /// The count stops at 5: it goes from 4 to 5, and a 5 stays 5. It therefore only ever
        /// ranges from 0 to 5.
        /// </summary>
        public void IncreaseAppStartCounter()
        {
            int appStartCounter = GetAppStartCounter();
            if (appStartCounter < 5)
            {
                MHPlayerPrefs.SetPref(PrefType.INT, APP_START_COUNTER_KEY, appStartCounter + 1);
            }
        }

        int GetAppStartCounter()
        {
            // A missing pref reads as 0, so the first counted launch stores 1.
            return (int)MHPlayerPrefs.GetPref(PrefType.INT, APP_START_COUNTER_KEY, 0);
        }
    }
}
