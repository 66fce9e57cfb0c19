/*
 * A button that ends a card game automatically once no face-down cards remain. AttachToBoard sets
 * up the board bus and click wrapper, hides the button, and subscribes to the game's start, stop
 * and finish events. On start it listens on the board bus for face-down card checks, and also for
 * cards reaching their destination when the module enables the auto-win toggle. A click, or the
 * user's auto-win setting, publishes AutoWin on the board bus. The autoWinRunning flag blocks
 * further clicks and repeat starts. AttachToBoard must run before any of these events, since every
 * handler uses boardBus.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Jalbelio.Events;
using Jalbelio.Framework.Modules;
using Jalbelio.Base;

namespace AlraVex
{

    public class AutoWinButton : MHBehaviour, IPointerClickHandler
    {

        /// <summary>
        /// Board-level bus passed to AttachToBoard; it stays null until then, and Trigger,
        /// AtStartGame, StartAutoWin and RemoveListeners all dereference it.
        /// </summary>
        protected IEventBus boardBus;
        protected ThrottleCallback eventTrigger;
        protected GameObject button;
        protected GameObject message;
        private AutoWinButtonMHModule module;
        protected bool autoWinRunning = false;
        /// <summary>
        /// Set when the board has no face-down cards but the user's auto-win setting is off; only
        /// while it is set does AtCardsReachedDestination react.
        /// </summary>
        protected bool listenToCardSentEvent = false;

        public void AttachToBoard(IEventBus boardBus)
        {
            module = MHBehaviour.GetMHModule<AutoWinButtonMHModule>();
            this.boardBus = boardBus;
            autoWinRunning = false;

            // Clicks reach Trigger only through this throttled wrapper, never directly.
            eventTrigger = new ThrottleCallback(Trigger, "AutoWinButton");
            eventTrigger.throttleTime = 0.5f;

            // The button starts hidden; only AtCheckFaceDownCards and AtCardsReachedDestination
            // show it again.
            gameObject.SetActive(false);

            EventBus.Instance.AddListener<GameChannel.StartGame>(this, AtStartGame);
            EventBus.Instance.AddListener<GameChannel.BeforeStopGame>(this, AtBeforeStopGame);
            EventBus.Instance.AddListener<GameChannel.TheGameHasFinished>(this, AtGameFinished);

            // The "Background" and "UserMessage" children are optional; StartAutoWin checks both
            // for null before toggling them.
            Transform buttonTransform = transform.FindChild("Background");
            if (buttonTransform != null)
            {
                button = buttonTransform.gameObject;
            }

            Transform messageTransform = transform.FindChild("UserMessage");
            if (messageTransform != null)
            {
                message = messageTransform.gameObject;
                if (message != null)
                {
                    message.SetActive(false);
                }
            }
        }

        /// <summary>
        /// When a pointer gets clicked, invoke all listeners on the clicked event.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            // Once auto-win has started, further clicks do nothing.
            if (autoWinRunning) return;
            eventTrigger.Trigger();
        }

        protected void Trigger()
        {
            // After publishing, listeners on both the global bus and the board bus are removed,
            // including the StartGame listener, so the button ignores later games unless
            // AttachToBoard runs again.
            boardBus.Publish<BoardChannel.AutoWin>(new BoardChannel.AutoWin(false));
            RemoveListeners();
            gameObject.SetActive(false);
        }

        protected void AtStartGame(GameChannel.StartGame startGameEvent)
        {

            boardBus.AddListener<BoardChannel.CheckFaceDownCards>(this, AtCheckFaceDownCards);
            if (HasAutoWinToggleSetting())
            {
                boardBus.AddListener<BoardChannel.AfterCardsReachedDestination>(this, AtCardsReachedDestination);
            }
        }

        private void AtCheckFaceDownCards(BoardChannel.CheckFaceDownCards e)
        {
            // The button is visible exactly when no face-down cards remain; hasFaceDownCards true
            // hides it.
            gameObject.SetActive(!e.hasFaceDownCards);
            if (HasAutoWinToggleSetting())
            {
                if (!e.hasFaceDownCards)
                {
                    // When the user setting is on, auto-win starts at once. When it is off, the
                    // button is hidden again and AtCardsReachedDestination is armed, so it only
                    // appears if the setting is switched on before later cards land.
                    if (UserProfileSettings.AutoWinSetting)
                    {
                        StartAutoWin();
                    }
                    else
                    {
                        listenToCardSentEvent = true;
                        if (gameObject.activeSelf)
                        {
                            gameObject.SetActive(false);
                        }
                    }
                }
                else
                {
                    // Face-down cards have come back, so later card arrivals are ignored again.
                    listenToCardSentEvent = false;
                }
            }
        }

        private void AtCardsReachedDestination(BoardChannel.AfterCardsReachedDestination e)
        {
            if (!listenToCardSentEvent)
                return;

            // The armed state alone does nothing; the user setting must also be on at the moment
            // the cards land.
            if (UserProfileSettings.AutoWinSetting)
            {
                if (!gameObject.activeSelf)
                {
                    gameObject.SetActive(true);
                }
                StartAutoWin();
            }
        }

        private void StartAutoWin()
        {
            // Guards against starting twice, for example when a face-down check and a card arrival
            // both lead here.
            if (autoWinRunning)
                return;

            autoWinRunning = true;
            boardBus.Publish(new BoardChannel.AutoWin(false));
            // Only board-bus listeners are dropped here. The global stop and finish listeners
            // stay, so the later cleanup still runs.
            boardBus.RemoveAllListeners(this);

            // Expects a Button on the same GameObject. The button stays visible but can't be
            // clicked, and the background is swapped for the user message.
            this.gameObject.GetComponent<Button>().interactable = false;

            if (button != null)
            {
                button.SetActive(false);
            }

            if (message != null)
            {
                message.SetActive(true);
            }

        }

        private bool HasAutoWinToggleSetting()
        {
            // The toggle counts as present only when the module exists, is enabled, and has
            // has_auto_win_toggle_setting true; a missing module gives false.
            return module != null && module.enabled.AsBool &&
                module.has_auto_win_toggle_setting.AsBool;
        }

        protected void AtBeforeStopGame(GameChannel.BeforeStopGame e)
        {
            // Cleanup failures are logged and not rethrown, so stopping the game carries on.
            try
            {
                RemoveListeners();
                gameObject.SetActive(false);
            }
            catch (Exception ex)
            {
                this.Log("Error removing listeners on AutoWinButton at before stop game : " + ex.Message);
            }
        }

        protected void AtGameFinished(GameChannel.TheGameHasFinished e)
        {
            try
            {
                RemoveListeners();
                gameObject.SetActive(false);
            }
            catch (Exception ex)
            {
                this.Log("Error removing listeners on AutoWinButton at game finish : " + ex.Message);
            }
        }

        private void RemoveListeners()
        {
            EventBus.Instance.RemoveAllListeners(this);
            boardBus.RemoveAllListeners(this);
        }

        void OnDestroy()
        {
            // Removes listeners on both buses when the component is destroyed.
            RemoveListeners();
        }
    }
}

/// <summary>
/// Module settings for the auto-win button; the toggle property defaults to "false".
/// </summary>
public class AutoWinButtonMHModule : MHModule
{
    public MHModuleProperty has_auto_win_toggle_setting = new MHModuleProperty("has_auto_win_toggle_setting", "false");
}
