/*
 * Reads text files, returning an empty string instead of failing when the file is absent.
 * ReadExtFile looks names up under the ext folder in persistentDataPath.
 */
using UnityEngine;
using System.IO;


public static class FileHandler{

	static private string externalPath
	{
		get { return Application.persistentDataPath + "/ext/"; }
	}

    public static string ReadFile(string path)
    {

        if (!File.Exists(path))
        {
            return "";
        }

        return File.ReadAllText(path);
    }

    public static string ReadExtFile(string path)
    {
        return ReadFile(externalPath + path);
    }

}
