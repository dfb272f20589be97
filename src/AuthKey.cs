using System;

namespace AssemblyCSharp
{
	/// <summary>
	/// A product key and the id it is registered under.
	/// </summary>
	[Serializable]
	public class AuthKey
	{
		public int id;

		public string key;

		public AuthKey(int id, string key)
		{
			this.id = id;
			this.key = key;
		}
	}
}
