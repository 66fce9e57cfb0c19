using UnityEngine;

/// <summary>
/// Facts about the device the game runs on.
/// </summary>
public static class DeviceUtils
{
	public enum NetworkConnectionType
	{
		no_internet,
		mobile_internet,
		wifi
	}

	/// <summary>
	/// How the device reaches the internet now: not at all, over the carrier, or over a local network.
	/// </summary>
	public static NetworkConnectionType GetNetworkConnectionType()
	{
		switch (Application.internetReachability)
		{
		case NetworkReachability.ReachableViaCarrierDataNetwork:
			return NetworkConnectionType.mobile_internet;
		case NetworkReachability.ReachableViaLocalAreaNetwork:
			return NetworkConnectionType.wifi;
		default:
			return NetworkConnectionType.no_internet;
		}
	}
}
