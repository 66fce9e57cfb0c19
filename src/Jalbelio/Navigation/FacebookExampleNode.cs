/*
 * Wires the Facebook example modal to the FacebookManager provided over the event bus. Login,
 * logout and login-failure events refresh the status text, but the text is only written once
 * CustomModalSetup has found it.
 */
using Jalbelio.Events;
using Jalbelio.Events.FacebookChannel;
using UnityEngine;
using UnityEngine.UI;

namespace Jalbelio.Navigation
{
	/// <summary>
	/// The Facebook example modal: "Panel/Login" logs in, "Panel/Logout" logs out, and
	/// "Panel/Status" tells whether the user is logged in.
	/// </summary>
	public class FacebookExampleNode : Node
	{
		protected FacebookManager fbManager;
		protected Text status;

		public FacebookExampleNode()
		{
			// Until a manager is provided, the buttons do nothing and the status reads not logged
			// in.
			EventBus.Instance.AddListener<StickyChannel.ProviderRequestAsync<FacebookManager>>(this, (ev) => fbManager = ev.instance);
			EventBus.Instance.AddListener<Login>(this, (ev) => ShowStatus());
			EventBus.Instance.AddListener<Logout>(this, (ev) => ShowStatus());
			EventBus.Instance.AddListener<LoginFailed>(this, (ev) => ShowStatus());
		}

		protected override void CustomModalSetup(GameObject go)
		{
			status = go.transform.Find("Panel/Status").GetComponent<Text>();
			go.transform.Find("Panel/Login").GetComponent<Button>().onClick.AddListener(() => { if (fbManager != null) fbManager.LoginFB(); });
			go.transform.Find("Panel/Logout").GetComponent<Button>().onClick.AddListener(() => { if (fbManager != null) fbManager.Logout(); });
			ShowStatus();
		}

		protected void ShowStatus()
		{
			if (status != null)
			{
				// Login alone is not enough: isLoggedInAndHasData must hold, or the status still
				// reads not logged in.
				status.text = fbManager != null && fbManager.isLoggedInAndHasData() ? "Logged in as " + fbManager.GetUserName() : "Not logged in";
			}
		}
	}
}
