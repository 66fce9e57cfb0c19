/*
 * After a half-second DOTween delay set up in the constructor, publishes a request to attach the
 * "VolumeButton" object into a popup's "VolumeToggleParent", then republishes its toggle changes
 * as sound-button events.
 */
using UnityEngine;
using UnityEngine.UI;
using Jalbelio.Base;
using Jalbelio.Navigation;
using Jalbelio.Events;
using DG.Tweening;

namespace AlraVex {
	public class SoundToggleManager : MHModel {
		public SoundToggleManager() {
			// The attach request is deferred rather than published immediately, so it goes out 0.5
			// seconds after construction.
			Sequence actionSequence = DOTween.Sequence();
		    actionSequence.AppendInterval(0.5f);
			actionSequence.AppendCallback(() => {
				AttachVolumePrefab();
			});
			
		    actionSequence.Play();
		}
		void AttachVolumePrefab()
		{
			// The callback receives the attached object; a toggle value of true is published as
			// On, false as Off.
			EventBus.Instance.Publish(new SlotChannel.ForceAttachGameObject("slot_toggle_volume", Manager.ScreenType.Popup, "VolumeButton", "VolumeToggleParent", go =>
				go.GetComponentInChildren<Jalbelio.UI.DraggableToggle>().onValueChanged.AddListener(on => EventBus.Instance.Publish(new VolumeEventChannel.SoundButtonPressed(on ? Jalbelio.Interactables.MHButtonEvent.On : Jalbelio.Interactables.MHButtonEvent.Off)))));
		}
	}
}
