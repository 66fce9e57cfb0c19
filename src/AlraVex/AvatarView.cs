using UnityEngine;
using UnityEngine.UI;
using Jalbelio.Base;

namespace AlraVex
{
	/// <summary>
	/// A player's avatar picture with the glow that marks the local player.
	/// </summary>
	public class AvatarView : MHBehaviour
	{
		public Image avatar;
		public GameObject glow;

		public void SetGlow(bool on)
		{
			glow.SetActive(on);
		}
	}
}
