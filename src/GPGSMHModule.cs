using Jalbelio.Framework.Modules;

/// <summary>
/// Google Play Games services: whether GPGManager activates the platform at start, signs in at
/// start (else on the main menu or a tournament start), and fetches the quests once signed in.
/// </summary>
[System.Serializable]
public class GPGSMHModule : MHModule
{
	public MHModuleProperty app_start_init = new MHModuleProperty("app_start_init", "true");
	public MHModuleProperty app_start_sign_in = new MHModuleProperty("app_start_sign_in", "false");
	public MHModuleProperty app_start_fetch_quests = new MHModuleProperty("app_start_fetch_quests", "true");
}
