#if QUESTS
using UnityEngine;
using UnityEngine.UI;
using AlraVex;
using Jalbelio.Events;
using Jalbelio.Base;
using Jalbelio.GPG;

namespace AlraVex {
public class QuestsButton : MHBehaviour
{
	protected Button button;
	protected GPGQuestsManager questManager;

	public GameObject notificationGO;
	public Text notificationQuantity;

	private void Start() 
	{
		base.Start();
		button = GetComponent<Button>();
		notificationGO.SetActive(false);
		AddListeners();
	}

	private void AddListeners()
	{
		EventBus.Instance.AddListener<Jalbelio.Events.StickyChannel.ProviderRequestAsync<GPGQuestsManager>>(this, AtGPGQuestsManager);
		EventBus.Instance.AddListener<Jalbelio.GPG.GPGChannel.AcceptQuest>(this, (ev) => { UpdateUI(); });
		EventBus.Instance.AddListener<Jalbelio.GPG.GPGChannel.ClaimReward>(this, (ev) => { UpdateUI(); });
		EventBus.Instance.AddListener<Jalbelio.GPG.GPGChannel.FetchQuests>(this, (ev) => { UpdateUI(); });
	}
	
	protected void AtGPGQuestsManager(Jalbelio.Events.StickyChannel.ProviderRequestAsync<GPGQuestsManager> ev)
	{
		questManager = ev.instance;
		UpdateUI();
	}

	public void UpdateUI()
	{
		if (questManager == null || gameObject == null || questManager.countQuestsOpenAndToClaim == null)
		{
			this.Log("QuestsButton", "skipping updateUI");
			return;
		}

		this.Log("QuestsButton", "updateUI=" + questManager.countQuestsOpenAndToClaim);

		notificationQuantity.text = questManager.countQuestsOpenAndToClaim.ToString();
		notificationGO.SetActive(questManager.countQuestsOpenAndToClaim > 0);
	}

	private void OnDestroy()
	{
		EventBus.Instance.RemoveAllListeners(this);
	}
}
}
#endif
