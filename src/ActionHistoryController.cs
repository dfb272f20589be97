using System.Collections.Generic;

namespace AssemblyCSharp
{
	/// <summary>
	/// Adds step-use records to the shared analytics data.
	/// </summary>
	public class ActionHistoryController
	{
		public List<ActionHistory> actionsHistories;

		public ActionHistoryController(AnalyticsData data)
		{
			this.actionsHistories = data.actionsHistories;
		}

		public void newRegisterAction(ActionHistory action)
		{
			this.actionsHistories.Add(action);
		}
	}
}
