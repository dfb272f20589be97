using System;

namespace AssemblyCSharp
{
	/// <summary>
	/// One use of a lesson step: which app and product key, the step path ("Scene/Step"), the time
	/// spent on it in milliseconds, when it started, and any extra note (how it was selected).
	/// </summary>
	[Serializable]
	public class ActionHistory
	{
		public string application;

		public string productKey;

		public string step;

		public string track = "";

		public long elapsedTime;

		public string timeStamp;

		public string extra;

		public ActionHistory()
		{
		}

		public ActionHistory(string application, string productKey, string step, long elapsedTime, string timeStamp, string extra)
		{
			this.application = application;
			this.productKey = productKey;
			this.step = step;
			this.elapsedTime = elapsedTime;
			this.timeStamp = timeStamp;
			this.extra = extra;
		}
	}
}
