using System.IO;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// Turns a state object into XML text and back with XmlSerializer: public fields and nested lists,
/// Vector3 and Color included. The text has no XML declaration, so it can be written to a file in
/// any encoding or put inside another document.
/// </summary>
public static class XmlManipulator {

	public static string SerializeObject(object obj){
		XmlWriterSettings settings = new XmlWriterSettings ();
		settings.Indent = true;
		settings.OmitXmlDeclaration = true;
		StringWriter text = new StringWriter ();
		using (XmlWriter writer = XmlWriter.Create (text, settings)) {
			new XmlSerializer (obj.GetType ()).Serialize (writer, obj);
		}
		return text.ToString ();
	}

	public static T DeserializeObject<T>(string xml){
		XmlSerializer serializer = new XmlSerializer (typeof(T));
		using (StringReader reader = new StringReader (xml)) {
			return (T)serializer.Deserialize (reader);
		}
	}
}
