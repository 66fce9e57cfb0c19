/*
 * Modal that shows a fixed magic-currency reward for the weekly leaderboard and grants it once. On
 * attach it requests the balance prefab, subscribes to the leaderboard provider and to the end of
 * the magic currency animation, fills the texts and wires the Get button. Clicking, or closing
 * before claiming, clears the GLOBAL_WEEKLY last-version reward, starts the currency animation and
 * adds the currency; the animation's end then finishes the modal.
 */
using Jalbelio.Base;
using Jalbelio.Events;
using Jalbelio.Leaderboard;
using Jalbelio.Modals;
using Jalbelio.Currencies;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LeaderboardRewardModal : MHBehaviour, IModalEventListener
{
    protected LeaderboardManager ldbManager;
    protected ModalViewModel myModalView;

    protected bool alreadyRewarded = false;
    /// <summary>
    /// The amount shown and granted is always this field, 5 unless changed, not the reward value
    /// held by the leaderboard.
    /// </summary>
    protected int rewardAmount = 5;

    public void AtModalAttach(ModalChannel.AtModalAttach e)
    {
        myModalView = e.modalViewModel;

        // The balance prefab goes into the 'slot_balance' slot, and its holder gets this modal's
        // components; a prefab without BalanceHolder throws.
        EventBus.Instance.Publish(new SlotChannel.AttachPrefab("CurrencyBalance", "BalanceHolderPrefab", "slot_balance",
        (GameObject go) =>
        {
            BalanceHolder bh = go.GetComponent<BalanceHolder>();
            if (bh != null)
            {
                bh.AddComponentsInHolders(this.gameObject, null, true, this);
            }
            else
            {
                throw new UnityException("BalanceHolder prefab missing the BalanceHolder.cs!");
            }
        }, this.gameObject, false));

        EventBus.Instance.AddListener<ShopChannel.CurrencyAnimationFinished<Currency.Magic>>(this, AtAnimationFinished);
        EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<LeaderboardBase>>(this, (StickyChannel.ProviderRequestAsync<LeaderboardBase> ev) =>
        {
            // The provided instance is cast to LeaderboardManager, so a LeaderboardBase of another
            // type makes this cast throw.
            ldbManager = (LeaderboardManager)ev.instance;
        });

        Text magicText = transform.Find("RewardRibbon/Text").GetComponent<Text>();
        magicText.text = rewardAmount.ToString() + " " + Language.Get("MAGIC_TEXT");

        Text ribbonText = transform.Find("TitleRibbon/RibbonText").GetComponent<Text>();
        ribbonText.text = Language.Get("LDB_REWARD_TITLE");

        Button button = transform.Find("GetButton").GetComponent<Button>();
        button.onClick.AddListener(delegate()
        {
            // Clicking before the leaderboard provider has arrived throws instead of granting.
            if (ldbManager == null)
            {
                throw new UnityException("Click on get ldb reward but no ldb manager yet");
            }

            if (alreadyRewarded)
            {
                return;
            }

            // The button is disabled and the flag set before anything is published, so a second
            // click or a close cannot grant twice.
            button.interactable = false;
            alreadyRewarded = true;
            SetMagicAnimationPositionForItem(magicText.transform.position);
            ldbManager.ClearLastVersionReward(LeaderboardTypes.Types.GLOBAL_WEEKLY);
            // The animation position is published before the reward is cleared and the currency
            // added.
            EventBus.Instance.Publish(new CurrenciesChannel.UpdateCurrencyQuantity<Currency.Magic>(rewardAmount, CurrencyUpdateSource.Reward, null));
        });
    }

    public void AtModalShow(ModalChannel.AtModalShow e)
    {
    }

    public void AtModalClickOverlay(ModalChannel.AtModalClickOverlay e)
    {
    }

    public void AtModalClickClose(ModalChannel.AtModalTouchClose e)
    {
            Button button = transform.Find("GetButton").GetComponent<Button>();
        // Closing before claiming fires the Get button's click, so the reward is still granted and
        // the modal then finishes when the animation ends.
        if (!alreadyRewarded && button.interactable)
        {
            button.OnPointerClick( new PointerEventData(EventSystem.current));
        }
    }

    public void AtModalHide(ModalChannel.AtModalHide e)
    {
    }

    public void AtModalDetach(ModalChannel.AtModalDetach e)
    {
        // Drops the animation and provider subscriptions made in AtModalAttach.
        EventBus.Instance.RemoveAllListeners(this);
    }

    public void AtModalEnter(ModalChannel.AtModalEnter e)
    {
    }

    public void AtModalExit(ModalChannel.AtModalExit e)
    {
    }

    public void AtModalInAnimationFinished(ModalChannel.AtModalInAnimationFinished e)
    {
    }

    public void AtModalOutAnimationFinished(ModalChannel.AtModalOutAnimationFinished e)
    {
    }

    public void AtAnimationFinished(ShopChannel.CurrencyAnimationFinished<Currency.Magic> e)
    {
        // The modal finishes only after the magic currency animation reports it is done.
        myModalView.Finish();
    }

    private void SetMagicAnimationPositionForItem(Vector3 pos )
    {
        EventBus.Instance.Publish(new ShopChannel.CurrencyPackReceived<Currency.Magic>(pos));
    }
}
