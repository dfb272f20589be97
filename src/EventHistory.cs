using System;

namespace AssemblyCSharp
{
	/// <summary>
	/// Something that happened in the app, such as a scene being opened: its category, its name,
	/// and when.
	/// </summary>
	[Serializable]
	public class EventHistory
	{
		public string application;

		public string productKey;

		public string category;

		public string name;

		public string timeStamp;

		public EventHistory()
		{
		}

		public EventHistory(string application, string productKey, string category, string name, string timeStamp)
		{
			this.application = application;
			this.productKey = productKey;
			this.category = category;
			this.name = name;
			this.timeStamp = timeStamp;
		}
	}
}
