/*
 * Wires the settings screen controls. The statistics and score rules buttons each publish a
 * navigation Open for their screen as a modal. The auto-win toggle starts from the stored setting,
 * and on a change it publishes an AutoWin event and then stores the new value.
 */
using Jalbelio.Navigation;
using Jalbelio.UI;
using Jalbelio.Base;
using Jalbelio.Events;
using AlraVex;
using UnityEngine;
using UnityEngine.UI;

namespace Jalbelio.SinglePlayer
{
    public class SettingsMenuViewModel : MHBehaviour
    {
        public Button statisticsButton;
        public Button scoreRulesButton;
        public DraggableToggle autoWinToggle;

        void Start()
        {
            base.Start();

            statisticsButton.onClick.AddListener(OpenStatisticsModal);
            scoreRulesButton.onClick.AddListener(OpenScoreRulesModal);

            // The toggle is set before its listener is added, so this initial value does not reach
            // the handler.
            autoWinToggle.SetValue(UserProfileSettings.AutoWinSetting);

            autoWinToggle.onValueChanged.AddListener((bool newValue) => 
            {
                // Skips events when the toggle reports the value already stored.
                if (newValue != UserProfileSettings.AutoWinSetting)
                {
                    // The event is published before UserProfileSettings is updated.
                    EventBus.Instance.Publish(new UserProfileSettingsChannel.AutoWin(newValue));
                    UserProfileSettings.AutoWinSetting = newValue;
                }
            });
        }

        void OpenStatisticsModal()
        {
            // Opened as a Modal screen type, on top of the settings screen.
            eventBus.Publish(new NavigationChannel.Open(new SinglePlayerNavigationChannel.StatisticsScreen(Jalbelio.Navigation.Manager.ScreenType.Modal)));
        }

        private void OpenScoreRulesModal()
        {
            eventBus.Publish(new NavigationChannel.Open(new SinglePlayerNavigationChannel.ScoreRulesScreen(Jalbelio.Navigation.Manager.ScreenType.Modal)));
        }
    }
}
