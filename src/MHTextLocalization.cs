using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the string of localizationKey in the object's Text when it wakes. Views that fill in the
/// string's values read the key from here.
/// </summary>
public class MHTextLocalization : MonoBehaviour
{
	public string localizationKey;

	void Awake()
	{
		Text text = GetComponent<Text>();
		if (text != null && !string.IsNullOrEmpty(localizationKey))
		{
			text.text = Language.Get(localizationKey);
		}
	}
}
