using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using UnityEngine;

/// <summary>
/// Messages in the current language (GlobalSettings.languageIndex) from message tables: text
/// assets at Resources/folder/file holding elements
/// &lt;message id="KEY"&gt;&lt;language type="PT"&gt;text&lt;/language&gt;...&lt;/message&gt;
/// anywhere in the file, with or without a root element. A table imported under
/// persistentDataPath/ext/folder/file.xml adds to it and overrides its keys. A key missing from
/// the table or from the current language gives "".
/// </summary>
public static class LanguageManager
{
	const string defaultFile = "GeneralTerms";
	static readonly string[] languageTypes = { "EN", "PT", "ES", "PT_PT" };

	class Table
	{
		public Dictionary<string, Dictionary<string, string>> messages = new Dictionary<string, Dictionary<string, string>>();
		public System.DateTime extWriteTime;
	}

	static Dictionary<string, Table> tables = new Dictionary<string, Table>();

	/// <summary>
	/// A message of the app's general table, Translation/GeneralTerms.
	/// </summary>
	public static string GetMessage(string key)
	{
		return GetMessage(defaultFile, key);
	}

	public static string GetMessage(string file, string key, string folder = "Translation")
	{
		Dictionary<string, string> message;
		if (key == null || !GetTable(file, folder).messages.TryGetValue(key, out message))
		{
			return "";
		}
		int index = GlobalSettings.languageIndex;
		string text;
		if (index < 0 || index >= languageTypes.Length || !message.TryGetValue(languageTypes[index], out text))
		{
			return "";
		}
		return text;
	}

	/// <summary>
	/// True when the table has the key in the current language.
	/// </summary>
	public static bool CheckMessage(string file, string key, string folder)
	{
		return GetMessage(file, key, folder) != "";
	}

	static Table GetTable(string file, string folder)
	{
		string path = folder + "/" + file;
		string extPath = Application.persistentDataPath + "/ext/" + path + ".xml";
		System.DateTime extWriteTime = File.GetLastWriteTimeUtc(extPath);
		Table table;
		if (tables.TryGetValue(path, out table) && table.extWriteTime == extWriteTime)
		{
			return table;
		}
		table = new Table();
		table.extWriteTime = extWriteTime;
		TextAsset asset = ZalreviaResources.Load<TextAsset>(path);
		if (asset != null)
		{
			ReadMessages(asset.text, path, table);
		}
		if (File.Exists(extPath))
		{
			ReadMessages(File.ReadAllText(extPath), extPath, table);
		}
		tables[path] = table;
		return table;
	}

	static void ReadMessages(string xml, string source, Table table)
	{
		XmlReaderSettings settings = new XmlReaderSettings();
		settings.ConformanceLevel = ConformanceLevel.Fragment;
		settings.IgnoreComments = true;
		try
		{
			using (XmlReader reader = XmlReader.Create(new StringReader(xml), settings))
			{
				reader.Read();
				while (!reader.EOF)
				{
					if (reader.NodeType != XmlNodeType.Element || reader.Name.ToLowerInvariant() != "message")
					{
						reader.Read();
						continue;
					}
					XElement element = (XElement)XNode.ReadFrom(reader);
					XAttribute id = element.Attribute("id");
					if (id == null) continue;
					Dictionary<string, string> message = new Dictionary<string, string>();
					foreach (XElement language in element.Elements())
					{
						XAttribute type = language.Attribute("type");
						if (language.Name.LocalName.ToLowerInvariant() == "language" && type != null)
						{
							message[type.Value] = language.Value;
						}
					}
					table.messages[id.Value] = message;
				}
			}
		}
		catch (XmlException e)
		{
			Debug.LogError("Message table " + source + " is not well formed: " + e.Message);
		}
	}
}
