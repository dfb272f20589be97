using System.Collections.Generic;

namespace AssemblyCSharp
{
	/// <summary>
	/// Adds tool-use records to the shared analytics data.
	/// </summary>
	public class ToolHistoryController
	{
		public List<ToolHistory> toolsHistories;

		public ToolHistoryController(AnalyticsData data)
		{
			this.toolsHistories = data.toolsHistories;
		}

		public void newRegisterTool(ToolHistory tool)
		{
			this.toolsHistories.Add(tool);
		}
	}
}
