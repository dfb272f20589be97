/*
 * Parses a text asset into a dictionary of named entries, once, at Start or on the first GetInfo
 * call, whichever comes first. GetInfo adds presetPrefix to the requested id and returns the
 * matching text, or an empty string when the id is missing. Without an assigned asset, the
 * component removes itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class TextTokenHandler : MonoBehaviour
{
    public string presetPrefix = "";  

	void Start () {
        if (!initialized)
        {
            Initialize();
        }
	}

    void Initialize()
    {
        if (contentHtml == null)
        {
            Destroy(this);
            return;
        }

        ParseContent();

        initialized = true;
    }
	
	void Update () {
	
	}

    void ParseContent()
    {
        string[] lines = contentHtml.text.Split('\n');

        string lastCmd = "";
        string txt = "";

        foreach (string l in lines)
        {
            // Lines are trimmed and later joined without separators. "#title", then "Hello" and
            // "World", store "HelloWorld" under "title".
            string line = l.Trim();

            //Adding some basic complexity:
            //Accepting setted variables
            if (line.StartsWith("#"))
            {                
                if (lastCmd != "")
                    content.Add(lastCmd, txt);
                lastCmd = line.Substring(1);
                txt = "";
            }
            else
            {
                // Text lines before the first "#" line belong to no id and are dropped.
                if (lastCmd == "")//invalid format
                    continue;

                txt += line;
                
            }
        }

        // Stores the last entry, which has no following "#" line to trigger its storage.
        if (lastCmd != "")
            content.Add(lastCmd, txt);

    }

    public string GetInfo(string id)
    {
        if (!initialized)
            Initialize();

        id = presetPrefix + id;

        if (!content.ContainsKey(id))
            return "";

        return content[id];
    }

    Dictionary<string, string> content = new Dictionary<string, string>();
    public TextAsset contentHtml;

    bool initialized;
}
