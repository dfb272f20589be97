using System.Collections.Generic;

namespace AssemblyCSharp
{
	/// <summary>
	/// Adds event records (scene openings) to the shared analytics data.
	/// </summary>
	public class EventHistoryController
	{
		public List<EventHistory> eventsHistories;

		public EventHistoryController(AnalyticsData data)
		{
			this.eventsHistories = data.eventsHistories;
		}

		public void newRegisterEvent(EventHistory ev)
		{
			this.eventsHistories.Add(ev);
		}
	}
}
