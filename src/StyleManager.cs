/*
 * Holds the UI style, which is saved in PlayerPrefs under UsrStyle as the enum name and read back
 * once on first use. Resources load from that style's folder and fall back to the Default style's
 * folder.
 */
using UnityEngine;

public class StyleManager
{
	public enum Style {
		Default,
		DefaultVertical,
		DarkStyle,
		LightStyle,
		SimpleHorizontal
	}
	private static Style myStyle;
	private static bool initialized;
	public static Style currentStyle {
		get {
			Init();
			return myStyle;
		}
		set {
			myStyle = value;
			PlayerPrefs.SetString("UsrStyle", myStyle.ToString());
			PlayerPrefs.Save();
		}
	}

	private static void Init() 
	{
		if(initialized)
			return;
		initialized = true;
		if(PlayerPrefs.HasKey("UsrStyle"))
		{
			string styleString = PlayerPrefs.GetString("UsrStyle");
			foreach(Style s in System.Enum.GetValues(typeof(Style))) {
				if(s.ToString() == styleString) {
					currentStyle = s;
				}
			}
		}
	}

	public static T GetResource<T>(string name) where T : Object {
		Init();
		// For LightStyle and the name ImageViewer, this tries Style-LightStyle/ImageViewer first,
		// then Style-Default/ImageViewer.
		T result = ZalreviaResources.Load<T>("Style-"+myStyle.ToString()+"/"+name);
		if(result != null) {
			return result;
		} else {
			return ZalreviaResources.Load<T>("Style-"+StyleManager.Style.Default.ToString()+"/"+name);
		}
	}
}
