using MHExtensions;

namespace Jalbelio.Framework.Modules
{
	/// <summary>
	/// Module menu option data class
	/// </summary>
    public class MHModuleMenuOption
    {

    }
}
