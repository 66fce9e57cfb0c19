using UnityEngine.EventSystems;

namespace Jalbelio.MHInput
{
	/// <summary>
	/// On a selectable object: hears the controller's button events while the object is selected.
	/// </summary>
	public interface IButtonHandler : IEventSystemHandler
	{
		void OnButton(ButtonEventData eventData);
	}
}
