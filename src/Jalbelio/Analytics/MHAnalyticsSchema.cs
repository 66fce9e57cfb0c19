/*
 * Row type holding event text in Data and a 0 or 1 IsQueued flag.
 */
namespace Jalbelio.Analytics
{
    using UnityEngine;

	public class MHAnalyticsSchema : DBSchemaBase {

		public MHAnalyticsSchema()
        {
		}

        public string Data { get; set; }
        public int IsQueued { get; set; }
    }
}
