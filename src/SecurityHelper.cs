using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Licence activation. On the activation screen's GameObject it asks the licence server about a key or a
/// browser code and answers the SecurityHtmlCheck beside it by what the server says. A key counts only once
/// the server has accepted it, and only for this run: nothing read from a file or a setting validates.
/// Also the key files and the text encoding that the user-info file and the server requests use.
/// </summary>
public class SecurityHelper : MonoBehaviour
{
    private static string serviceURL = "http://authenticator.example/authenticator?";
    private static string requestCipherKey = "ENCRYPTION_KEY_PLACEHOLDER";
    private static string fileCipherKey = "<ENCRYPTION_KEY>";

    // The key the licence server accepted in this run; null until it does.
    private static string acceptedKey;

    public bool IsValidated()
    {
        return acceptedKey != null;
    }

    public static bool WasValidatedWithKey()
    {
        return acceptedKey != null;
    }

    /// <summary>
    /// Asks the server about the key; the answer goes to SecurityHtmlCheck. shouldOverride moves a key that is
    /// in use on another device to this one.
    /// </summary>
    public void CheckKeyOnServer(string key, bool shouldOverride)
    {
        StartCoroutine(AskServer(ActivationURL(key, shouldOverride), key, AnswerSecurityCheck));
    }

    /// <summary>Asks the server about the code the browser activation page gave for this key and device.</summary>
    public void CheckBrowserCode(string code, string deviceId, string app, string key)
    {
        string url = serviceURL + "action=browserCode&";
        url += "code="   + WWW.EscapeURL(Encrypt(code, requestCipherKey)) + "&";
        url += "device=" + WWW.EscapeURL(Encrypt(deviceId, requestCipherKey)) + "&";
        url += "app="    + WWW.EscapeURL(Encrypt(app, requestCipherKey)) + "&";
        url += "key="    + WWW.EscapeURL(Encrypt(key, requestCipherKey));
        StartCoroutine(AskServer(url, key, AnswerSecurityCheck));
    }

    /// <summary>Asks the server about the key with no activation screen; done gets whether it was accepted.</summary>
    public static void CheckKeyOnServerOnBackground(string key, Action<bool> done)
    {
        SecurityHelper helper = new GameObject("SecurityHelper").AddComponent<SecurityHelper>();
        helper.StartCoroutine(helper.AskServer(ActivationURL(key, false), key, answer =>
        {
            Destroy(helper.gameObject);
            done(answer.StartsWith("::OK::"));
        }));
    }

    private static string ActivationURL(string key, bool shouldOverride)
    {
        string url = serviceURL + "action=activate&";
        url += "key="      + WWW.EscapeURL(Encrypt(key, requestCipherKey)) + "&";
        url += "device="   + WWW.EscapeURL(Encrypt(GetUniqueDeviceIds()[0], requestCipherKey)) + "&";
        url += "app="      + WWW.EscapeURL(Encrypt(GlobalSettings.appName, requestCipherKey)) + "&";
        url += "version="  + WWW.EscapeURL(Encrypt(GlobalSettings.macroVersion + "." + GlobalSettings.microVersion, requestCipherKey)) + "&";
        url += "override=" + (shouldOverride ? "1" : "0");
        return url;
    }

    /// <summary>
    /// Sends the request and hands on the server's answer ("" when it could not be reached). The answer
    /// "::OK::..." is the server accepting the key: the only place a key becomes validated.
    /// </summary>
    private IEnumerator AskServer(string url, string key, Action<string> answered)
    {
        WWW page = new WWW(url);
        yield return page;
        string answer = page.error == null ? page.text.Trim() : "";
        page.Dispose();
        if (answer.StartsWith("::OK::"))
        {
            acceptedKey = key;
            WriteKeyFile("pkactv.txt", key);
        }
        answered(answer);
    }

    /// <summary>
    /// Server answers: "::OK::" accepted, optionally followed by "UPDATE::path::version::" when a newer version
    /// is out; "::OVERRIDE::" the key is in use on another device; "::ERROR::n::" refused for reason n.
    /// Anything else (no answer) is a failure too.
    /// </summary>
    private void AnswerSecurityCheck(string answer)
    {
        SecurityHtmlCheck check = GetComponent<SecurityHtmlCheck>();
        string[] parts = answer.Split(new string[] { "::" }, StringSplitOptions.None);
        if (answer.StartsWith("::OK::"))
        {
            check.ActivationSuccessful();
            if (parts.Length > 4 && parts[2] == "UPDATE")
            {
                check.HoldForMessage();
                check.ShowUpdateMessage(parts[3], parts[4]);
            }
        }
        else if (answer.StartsWith("::OVERRIDE::"))
        {
            check.AskforOverride();
        }
        else
        {
            int failNumber = 0;
            if (answer.StartsWith("::ERROR::") && parts.Length > 2)
            {
                int.TryParse(parts[2], out failNumber);
            }
            check.ActivationFailed(failNumber);
        }
    }

    public static List<string> GetUniqueDeviceIds()
    {
        return new List<string> { SystemInfo.deviceUniqueIdentifier };
    }

    public static string GetAppDisplayName()
    {
        string name = LanguageManager.GetMessage("AppNames", "DISPLAY_" + GlobalSettings.rawAppName, "Translation");
        if (name == null || name == "")
        {
            name = GlobalSettings.appDisplayName;
        }
        return name;
    }

    #region Key files
    /// <summary>The product key this device was activated with, from its file; "" when there is none.</summary>
    public static string GetPKFromTxtFile()
    {
        return ReadKeyFile("pkactv.txt");
    }

    /// <summary>The master key written by the login shelf (BookcaseSecurityHandler) or the URL scheme; "" when none.</summary>
    public static string GetMasterKey()
    {
        return ReadKeyFile("mkactv.txt");
    }

    /// <summary>The apps listed, one a line, in the offline activation file written by the URL scheme.</summary>
    public static List<string> GetAppsActivatableByOfflineFile()
    {
        List<string> apps = new List<string>();
        string path = FindKeyFile("mkappactv.txt");
        if (path != null)
        {
            foreach (string line in XFile.ReadAllText(path).Split('\n'))
            {
                if (line.Trim() != "")
                {
                    apps.Add(line.Trim());
                }
            }
        }
        return apps;
    }

    /// <summary>Deletes the product key file; forgetValidation also drops this run's accepted key.</summary>
    public static void DeleteTxtFile(bool forgetValidation)
    {
        DeleteKeyFile("pkactv.txt");
        if (forgetValidation)
        {
            acceptedKey = null;
        }
    }

    public static void DeleteMasterKeyFile()
    {
        DeleteKeyFile("mkactv.txt");
    }

    // Where the key files live, as their writers put them (BookcaseSecurityHandler, iOS_URLSchemeLoader).
    private static List<string> KeyFolders()
    {
        List<string> folders = new List<string>();
        if (Application.platform == RuntimePlatform.Android)
        {
            folders.Add("/sdcard/DradeVo");
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            folders.Add(Application.persistentDataPath);
        }
        else
        {
            folders.Add(XDirectory.GetParent(Application.persistentDataPath).FullName);
            folders.Add(XDirectory.GetParent(XDirectory.current).FullName);
        }
        return folders;
    }

    private static string FindKeyFile(string fileName)
    {
        foreach (string folder in KeyFolders())
        {
            if (XFile.Exists(folder + "/" + fileName))
            {
                return folder + "/" + fileName;
            }
        }
        return null;
    }

    private static string ReadKeyFile(string fileName)
    {
        string path = FindKeyFile(fileName);
        return path == null ? "" : Decrypt(XFile.ReadAllText(path).Trim(), fileCipherKey);
    }

    private static void WriteKeyFile(string fileName, string key)
    {
        string folder = KeyFolders()[0];
        if (!XDirectory.Exists(folder))
        {
            XDirectory.Create(folder);
        }
        XFile.WriteAllText(folder + "/" + fileName, Encrypt(key, fileCipherKey));
    }

    private static void DeleteKeyFile(string fileName)
    {
        foreach (string folder in KeyFolders())
        {
            if (XFile.Exists(folder + "/" + fileName))
            {
                XFile.Delete(folder + "/" + fileName);
            }
        }
    }
    #endregion

    #region Text encoding
    /// <summary>XOR with the key's bytes, then Base64: one line of text. Decrypt is its inverse.</summary>
    public static string Encrypt(string text, string key)
    {
        return Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(text ?? ""), key));
    }

    /// <summary>Inverse of Encrypt; "" for text that Encrypt could not have made.</summary>
    public static string Decrypt(string text, string key)
    {
        try
        {
            return Encoding.UTF8.GetString(Xor(Convert.FromBase64String(text ?? ""), key));
        }
        catch (FormatException)
        {
            return "";
        }
    }

    private static byte[] Xor(byte[] data, string key)
    {
        byte[] keyBytes = Encoding.UTF8.GetBytes(key ?? "");
        for (int i = 0; keyBytes.Length > 0 && i < data.Length; i++)
        {
            data[i] ^= keyBytes[i % keyBytes.Length];
        }
        return data;
    }
    #endregion
}
