/*
 * Lets callers fetch the module a build carries by its type.
 */
namespace Jalbelio.Framework.Modules
{
	public interface IMHModuleManager
	{
		T GetModuleFromBuild<T>() where T : MHModule;
	}
}
