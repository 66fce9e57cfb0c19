namespace Jalbelio.Analytics
{
	using System.Collections.Generic;

	/// <summary>
	/// Where logged analytics events wait to be sent: rows are added, handed out oldest first in
	/// batches (marked in flight), then deleted once sent or put back in the queue.
	/// </summary>
	public interface IMHAnalyticsStorage
	{
		int InsertAll(List<MHAnalyticsSchema> items);

		List<MHAnalyticsSchema> GetEvents(int count);

		void DeleteQueuedEvents();

		void ResetQueuedEvents();
	}
}
