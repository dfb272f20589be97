using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace AssemblyCSharp
{
	/// <summary>
	/// Holds the analytics data that the history controllers fill, and writes it to a file.
	/// </summary>
	public class AnalyticsDataController
	{
		public AnalyticsData analyticsData = new AnalyticsData();

		public void updateAnalyticsData(List<ActionHistory> actions, List<ToolHistory> tools, List<EventHistory> events)
		{
			this.analyticsData.actionsHistories = actions;
			this.analyticsData.toolsHistories = tools;
			this.analyticsData.eventsHistories = events;
		}

		/// <summary>
		/// Writes all the data as XML to "id.xml" in Application.persistentDataPath, replacing the
		/// file's earlier content.
		/// </summary>
		public void sendToFile(string id)
		{
			File.WriteAllText(Path.Combine(Application.persistentDataPath, id + ".xml"), XmlManipulator.SerializeObject(this.analyticsData));
		}
	}
}
