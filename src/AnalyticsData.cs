using System;
using System.Collections.Generic;

namespace AssemblyCSharp
{
	/// <summary>
	/// Every record of the app's use, as written to the analytics file.
	/// </summary>
	[Serializable]
	public class AnalyticsData
	{
		public List<ActionHistory> actionsHistories = new List<ActionHistory>();

		public List<ToolHistory> toolsHistories = new List<ToolHistory>();

		public List<EventHistory> eventsHistories = new List<EventHistory>();
	}
}
