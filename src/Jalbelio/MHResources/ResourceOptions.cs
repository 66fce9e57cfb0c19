/*
 * Pairs a resource's slugs with Required or Pooled and a count, such as 52 pooled cards.
 */
namespace Jalbelio.MHResources
{
	public class ResourceOptions
	{
		public FeatureSkinElementSlugs slugs;
		public ResourceType type;
		public int count;

		public ResourceOptions(FeatureSkinElementSlugs slugs, ResourceType type, int count = 1)
		{
			this.slugs = slugs;
			this.type = type;
			this.count = count;
		}
	}
}
