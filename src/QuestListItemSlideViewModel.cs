/*
 * Drives one quest list item in the UI. On first use it finds its widgets among its direct
 * children by name. The first UpdateUI overload shows a placeholder: it hides the quest widgets
 * and shows either a loader or a no-quest text. The second overload fills and shows the quest
 * widgets, wires the button and starts a countdown. ShowButtonLoader and HideButtonLoader switch
 * the button between its text and its spinner and gate clicks through canClick.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Jalbelio.Base;
using Jalbelio.Timers;
using System;

public class QuestListItemSlideViewModel : MHBehaviour
{
	private Text questName;
	private Text questDescription;
	private Image questIcon;
	private Button button;
	private Text buttonText;
	private Image buttonLoader;
	private Image backgroundImage;
	private Slider progressBar;
	private Text rewardCount;
	private Image rewardImage;
	private Text timeRemaining;
	private Text noQuest;
	private GameObject loader;
	private SmarterCountdown countdown;
	/// <summary>
	/// Set on the first InitComponents call, so children added afterwards are never looked up.
	/// </summary>
	private bool init;
	bool canClick = true;

	void Start()
	{
		base.Start();
	}

	void InitComponents()
	{
		if (init) return;
		init = true;

		// Only direct children are scanned by exact name. A child that is missing leaves its field
		// null, and every UpdateUI path checks for that.
		foreach (Transform child in this.transform)
		{
			if (child.name == "Background")
			{
				backgroundImage = child.GetComponent<Image>();
			}

			if (child.name == "QuestName")
			{
				questName = child.GetComponent<Text>();
			}

			if (child.name == "QuestDescription")
			{
				questDescription = child.GetComponent<Text>();
			}

			if (child.name == "QuestIconBackground")
			{
				// This expects the icon Image two levels down, at child index 0 of child index 0;
				// GetChild throws if that path does not exist.
				questIcon = child.GetChild(0).GetChild(0).GetComponent<Image>();
			}

			if (child.name == "Button")
			{
				button = child.GetComponent<Button>();
				buttonText = child.GetComponentInChildren<Text>();
				Transform loaderObject = child.FindChild("Loader");
				if (loaderObject != null)
					buttonLoader = loaderObject.GetComponent<Image>();
			}

			if (child.name == "Progress")
			{
				progressBar = child.GetComponent<Slider>();
			}

			if (child.name == "TimeRemaining")
			{
				timeRemaining = child.GetComponent<Text>();
			}
			if (child.name == "Reward")
			{
				rewardCount = child.GetComponent<Text>();
			}
			if (child.name == "NoQuest")
			{
				noQuest = child.GetComponent<Text>();
			}
			if (child.name == "RewardImage")
			{
				rewardImage = child.GetComponent<Image>();
			}
			if (child.name == "Loader")
			{
				loader = child.gameObject;
			}
		}
	}

	/// <summary>
	/// The placeholder overload does not touch the reward image or the countdown. With loading true
	/// the loader shows; with false the no-quest text shows.
	/// </summary>
	public void UpdateUI(Color backgroundColor, bool loading)
	{
		InitComponents();


		if (backgroundImage != null)
		{
			backgroundImage.color = backgroundColor;
		}
		if (questName != null)
		{
			questName.gameObject.SetActive(false);
		}
		if (questDescription != null)
		{
			questDescription.gameObject.SetActive(false);
		}
		if (questIcon != null)
		{
			questIcon.gameObject.SetActive(false);
		}
		if (button != null)
		{
			button.gameObject.SetActive(false);
		}
		if (progressBar != null)
		{
			progressBar.gameObject.SetActive(false);
		}
		if (timeRemaining != null)
		{
			timeRemaining.gameObject.SetActive(false);
		}
		if (rewardCount != null)
		{
			rewardCount.gameObject.SetActive(false);
		}

		if (loading)
		{
			if (loader != null)
			{
				loader.SetActive(true);
			}
			if (noQuest != null)
			{
				noQuest.gameObject.SetActive(false);
			}
		}
		else
		{
			if (loader != null)
			{
				loader.SetActive(false);
			}
			if (noQuest != null)
			{
				noQuest.gameObject.SetActive(true);
			}

		}
	}

	public void UpdateUI(Color backgroundColor, string questName, string questDescription, Sprite questIcon, string buttonText, UnityAction onClick, float progressBarValue, string timeRemaining, DateTime? questTime, string rewardCount, Sprite rewardSprite)
	{
		// Resets the click gate, so a button loader left over from an earlier quest does not block
		// the new quest's button.
		canClick = true;

		InitComponents();



		if (backgroundImage != null)
		{
			backgroundImage.color = backgroundColor;
		}

		// The placeholder UpdateUI hides the quest parts, so each is shown again here.
		if (this.questName != null) 
		{
			this.questName.gameObject.SetActive(true);
			this.questName.text = questName;
		}
		if (this.questDescription != null) 
		{
			this.questDescription.gameObject.SetActive(true);
			this.questDescription.text = questDescription;
		}
		if (this.questIcon != null) 
		{
			this.questIcon.gameObject.SetActive(true);
			this.questIcon.sprite = questIcon;
		}

		if (button != null)
		{
			this.button.gameObject.SetActive(true);
			this.buttonText.gameObject.SetActive(true);
			if (this.buttonLoader != null)
				this.buttonLoader.gameObject.SetActive(false);
			this.buttonText.text = buttonText;
			// Clearing the listeners first keeps repeated calls from stacking handlers. Clicks
			// pass through canClick, so they are ignored while the button loader is shown.
			this.button.onClick.RemoveAllListeners();
			this.button.onClick.AddListener(delegate 
			{
				if(canClick) onClick();
			});
		}
		if (progressBar != null)
		{
			this.progressBar.gameObject.SetActive(true);
			this.progressBar.value = progressBarValue;
		}
		if (this.timeRemaining != null)
		{
			this.timeRemaining.gameObject.SetActive(true);
			// The previous quest's countdown would keep writing its own time into the text.
			StopTimer();
			string cooldownText = string.Empty;
			// questTime is subtracted from DateTime.UtcNow, so it has to be UTC for the span to be
			// correct. The absolute value is taken, so a past or future time both count: a
			// questTime 90 seconds ahead gives -90, which becomes 90.
			if(questTime != null)
			{
				countdown = new SmarterCountdown(questName+"QuestCountdown");
				int timeFromStart = (int)(DateTime.UtcNow - questTime.GetValueOrDefault()).TotalSeconds;

				if(timeFromStart < 0)
					timeFromStart = -timeFromStart;

				countdown.countToSeconds = timeFromStart;
				countdown.periodsDisplayCount = 1;
				countdown.StartCount();
				countdown.StepChanged.AddListener(delegate(SmarterCountdown e) 
				{
					cooldownText = e.GetCurrentStepAsText(false);
					this.timeRemaining.text = timeRemaining + " " + cooldownText;
				});	
				cooldownText = countdown.GetCurrentStepAsText(false);
			}
			// When questTime is null, the text is just the label followed by a space.
			this.timeRemaining.text = timeRemaining + " " + cooldownText;
		}
		if (this.rewardCount != null)
		{
			this.rewardCount.gameObject.SetActive(true);
			this.rewardCount.text = rewardCount;
		}
		if (rewardImage != null)
		{
			rewardImage.sprite = rewardSprite;
			// Resizes the image to the sprite's own pixel size. This overload never changes the
			// image's active state.
			rewardImage.SetNativeSize();
		}

		if (noQuest != null)
		{
			noQuest.gameObject.SetActive(false);
		}
		if (loader != null)
		{
			loader.SetActive(false);
		}
	}

	/// <summary>
	/// Clicks stay blocked until HideButtonLoader or the next full UpdateUI call.
	/// </summary>
	public void ShowButtonLoader()
	{
		canClick = false;
		if (buttonLoader != null)
		{
			buttonLoader.gameObject.SetActive(true);
		}
		if (buttonText != null)
		{
			buttonText.gameObject.SetActive(false);
		}
	}

	public void HideButtonLoader()
	{
		canClick = true;
		if (buttonLoader != null)
		{
			buttonLoader.gameObject.SetActive(false);
		}
		if (buttonText != null)
		{
			buttonText.gameObject.SetActive(true);

		}
	}

	/// <summary>
	/// Does nothing before the first countdown exists. The stopped countdown stays referenced until
	/// the next one replaces it.
	/// </summary>
	public void StopTimer()
	{
		if (countdown != null)
		{
			countdown.StopCount();
		}
	}
}
