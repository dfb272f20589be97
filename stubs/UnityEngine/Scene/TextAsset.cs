// Plain stand-in for Unity, written here: TextAsset (a text or binary file under Resources/).
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] m_Bytes;

		public TextAsset() : this("") { }
		public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? ""); }
		internal TextAsset(string name, byte[] bytes) { m_Name = name; m_Bytes = bytes; }

		public byte[] bytes => m_Bytes;

		// As Unity: UTF-8 unless a byte order mark says otherwise; the mark itself is dropped.
		public string text
		{
			get
			{
				using (var reader = new StreamReader(new MemoryStream(m_Bytes), new UTF8Encoding(false), true))
					return reader.ReadToEnd();
			}
		}

		public override string ToString() => text;
	}
}
