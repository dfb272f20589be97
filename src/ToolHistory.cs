using System;

namespace AssemblyCSharp
{
	/// <summary>
	/// Use of a tool on a step: product key first, then app (the order its callers pass them), the
	/// step path, the time in milliseconds, how many uses, when, and the tool's type name.
	/// </summary>
	[Serializable]
	public class ToolHistory
	{
		public string productKey;

		public string application;

		public string step;

		public long elapsedTime;

		public int count;

		public string timeStamp;

		public string type;

		public ToolHistory()
		{
		}

		public ToolHistory(string productKey, string application, string step, long elapsedTime, int count, string timeStamp, string type)
		{
			this.productKey = productKey;
			this.application = application;
			this.step = step;
			this.elapsedTime = elapsedTime;
			this.count = count;
			this.timeStamp = timeStamp;
			this.type = type;
		}
	}
}
