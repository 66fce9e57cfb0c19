using System.Collections.Generic;

namespace Jalbelio.MHResources
{
	/// <summary>
	/// The resources a node declares.
	/// </summary>
	public class NodeResources
	{
		public List<ResourceOptions> resources;

		public NodeResources(List<ResourceOptions> resources)
		{
			this.resources = resources;
		}
	}
}
