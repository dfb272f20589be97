/*
 * Saves a user's profile fields to a usrInf.txt file, one encrypted "key=value" line per field, in
 * a folder chosen by platform, and submits them to a web service as an encrypted query string.
 * TryToSendInfoOver and UserSubmitedInformation each create a temporary GameObject that carries
 * this component, so that the SendInformationOver coroutine can run. The coroutine reads the file
 * again and returns early if a SENT line is present, unless the send is forced. On an OK reply it
 * calls UserSubmitedInformation with sent=true, which rewrites the file with SENT added, and then
 * it destroys its GameObject. Reading and writing use the same key string and the same path
 * choices, so both sides must change together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class UserInfoHandler : MonoBehaviour
{
    /// <summary>
    /// SendInformationOver appends its query parameters directly after the trailing '?'.
    /// </summary>
    private static string serviceURL = "https://authenticator.example/authenticator?";

    /// <summary>
    /// Tries to send the data stored on userInfo.txt file to the server.
    /// </summary>
    public static void TryToSendInfoOver(bool forceSend = false)
    {
        // GetUserInfoFromFile returns null when this platform has no saved file or no known
        // location, so no coroutine is started in that case.
        if ( GetUserInfoFromFile() != null )
        {
            // A static method has no instance to run a coroutine on, so a new GameObject hosts
            // one; SendInformationOver destroys it after the server replies.
            UserInfoHandler userInfoHandler = new GameObject("UserInfoHandler").AddComponent<UserInfoHandler>();
            userInfoHandler.StartCoroutine(userInfoHandler.SendInformationOver(forceSend));
        }
    }

    /// <summary>
    /// Saves the given info into userInfo.txt, encrypted. Will also try to send it over to server, if not sent.
    /// </summary>
    public static void UserSubmitedInformation(string name, string email, string fone, string nasc, string country, string state, string muni, string occ, string tag, bool sent = false)
    {
        string productKey = SecurityHelper.GetPKFromTxtFile();
        if (productKey == null || productKey == "")
        {
            productKey = "none";
        }

        string chaveCifrar = "ENCRYPTION_KEY_PLACEHOLDER";

        // Each field is encrypted on its own and ends with a newline, so the file holds one
        // ciphertext per line; GetUserInfoFromFile decrypts line by line.
        string infoToSave  = SecurityHelper.Encrypt("name=" + name, chaveCifrar) + "\n";
               infoToSave += SecurityHelper.Encrypt("email=" + email, chaveCifrar) + "\n";
               infoToSave += SecurityHelper.Encrypt("fone=" + fone, chaveCifrar) + "\n";
               infoToSave += SecurityHelper.Encrypt("nasc=" + nasc, chaveCifrar) + "\n";
               infoToSave += SecurityHelper.Encrypt("country=" + country, chaveCifrar) + "\n";
               infoToSave += SecurityHelper.Encrypt("state=" + state, chaveCifrar) + "\n";
               infoToSave += SecurityHelper.Encrypt("muni=" + muni, chaveCifrar) + "\n";
               infoToSave += SecurityHelper.Encrypt("occ=" + occ, chaveCifrar) + "\n";
               infoToSave += SecurityHelper.Encrypt("tag=" + tag, chaveCifrar) + "\n";

        // The SENT marker is written only on the success callback from SendInformationOver, and it
        // makes later sends stop early unless forceSend is set.
        if (sent)
        {
            infoToSave += SecurityHelper.Encrypt("SENT", chaveCifrar) + "\n";
        }        

        // Most platforms write into the parent of persistentDataPath, Android into a fixed /sdcard
        // folder that is created first, and iOS into persistentDataPath itself;
        // GetUserInfoFromFile reads from the same places.
        if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
        {
            XFile.WriteAllText(XDirectory.GetParent(Application.persistentDataPath).FullName + "/usrInf.txt", infoToSave);
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            XDirectory.Create("/sdcard/DradeVo/");
            XFile.WriteAllText("/sdcard/DradeVo/usrInf.txt", infoToSave);
        }
        if ( Application.platform == RuntimePlatform.IPhonePlayer )
        {
            XFile.WriteAllText( Application.persistentDataPath + "/usrInf.txt", infoToSave);
        }

        // A new submission starts a send at once. The sent=true callback skips this, so a
        // successful reply does not start another request.
        if (!sent)
        {
            UserInfoHandler userInfoHandler = new GameObject("UserInfoHandler").AddComponent<UserInfoHandler>();
            userInfoHandler.StartCoroutine(userInfoHandler.SendInformationOver());
        }
    }

    /// <summary>
    /// Returns the decrypted lines of the saved file, or null when no file is found; a file that
    /// exists yields a list, which may be empty.
    /// </summary>
    public static List<string> GetUserInfoFromFile()
    {
        string chaveCifrar = "ENCRYPTION_KEY_PLACEHOLDER";
        if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
        {
            string root = XDirectory.GetParent(Application.persistentDataPath).FullName;
            // When the file is not next to persistentDataPath, the parent of XDirectory.current is
            // checked as a second place to read from.
            if (!XFile.Exists(root + "/usrInf.txt"))
            {
                root = XDirectory.GetParent(XDirectory.current).FullName;
                if ( !XFile.Exists(root + "/usrInf.txt") )
                {
                    return null;
                }
            }

            var myFile = XFile.OpenText(root + "/usrInf.txt");
            List<string> toReturn = new List<string>();
            while (true)
            {
                string line = myFile.ReadLine();
                // Reading stops at end of file or at the first empty line, and the reader is
                // closed before the list is returned.
                if (line == null || line == "") { myFile.Close(); return toReturn; }
                toReturn.Add(SecurityHelper.Decrypt(line, chaveCifrar));
            }
        }

        if( Application.platform == RuntimePlatform.Android)
        {
            if (!XFile.Exists("/sdcard/DradeVo/usrInf.txt")) { return null; }
            var myFile = XFile.OpenText("/sdcard/DradeVo/usrInf.txt");
            List<string> toReturn = new List<string>();
            while (true)
            {
                string line = myFile.ReadLine();
                if (line == null || line == "") { myFile.Close(); return toReturn; }
                toReturn.Add(SecurityHelper.Decrypt(line, chaveCifrar));
            }
        }
        
        if ( Application.platform == RuntimePlatform.IPhonePlayer)
        {
             if (!XFile.Exists(Application.persistentDataPath + "/usrInf.txt")) { return null; }
             var myFile = XFile.OpenText(Application.persistentDataPath + "/usrInf.txt");
             List<string> toReturn = new List<string>();
             while (true)
             {
                 string line = myFile.ReadLine();
                 if (line == null || line == "") { myFile.Close(); return toReturn; }
                 toReturn.Add(SecurityHelper.Decrypt(line, chaveCifrar));
             }
        }

        // Platforms other than the three handled above count as having no saved data.
        return null;
    }

    /// <summary>
    /// Sends  the data over to the server. If suceesful saves saves it to disk.
    /// </summary>
    public IEnumerator SendInformationOver(bool forceSend = false)
    {
        // Yielding once defers the file reading to the next frame, after StartCoroutine has
        // returned.
        yield return null;

        List<string> tokens = GetUserInfoFromFile();

        if (tokens == null)
        {
            yield break;
        }
        // A decrypted SENT line means this data was already accepted; forceSend ignores that and
        // sends again.
        foreach ( string s in tokens )
        {
            if (s == "SENT" && !forceSend)
            {
                yield break;
            }
        }

        // A missing or empty product key is sent as "none", so the key parameter always carries a
        // value.
        string productKey = SecurityHelper.GetPKFromTxtFile();
        if (productKey == null || productKey == "")
        {
            productKey = "none";
        }
        
        string name = "";
        string email = "";
        string fone = "";
        string nasc = "";
        string country = "";
        string state = "";
        string muni = "";        
        string occ = "";
        string tag  = "";
        // Each line is matched by its prefix, and the value is what follows it: "email=a@b" with
        // Substring(6) gives "a@b". Fields with no line stay empty, and a repeated prefix keeps
        // its last value.
        foreach ( string s in tokens)
        {
            if (s.StartsWith("name="))
            {
                name = s.Substring(5);
            }
            if (s.StartsWith("email="))
            {
                email = s.Substring(6);
            }
            if (s.StartsWith("fone="))
            {
                fone = s.Substring(5);
            }
            if (s.StartsWith("nasc="))
            {
                nasc = s.Substring(5);
            }
            if (s.StartsWith("country="))
            {
                country = s.Substring(8);
            }
            if (s.StartsWith("state="))
            {
                state = s.Substring(6);
            }
            if (s.StartsWith("muni="))
            {
                muni = s.Substring(5);
            }            
            if (s.StartsWith("occ="))
            {
                occ = s.Substring(4);
            }
            if (s.StartsWith("tag="))
            {
                tag = s.Substring(4);
            }

        }

        string keyCipher = "ENCRYPTION_KEY_PLACEHOLDER";

        // Every value, the product key included, is encrypted with the same key string and then
        // URL-escaped so that reserved characters cannot split the query string.
        string url = UserInfoHandler.serviceURL + "action=userInfoSubmit&";
               url += "key="       + WWW.EscapeURL(SecurityHelper.Encrypt(productKey, keyCipher)) + "&";
               url += "userName="  + WWW.EscapeURL(SecurityHelper.Encrypt(name, keyCipher)) + "&";
               url += "userEmail=" + WWW.EscapeURL(SecurityHelper.Encrypt(email, keyCipher)) + "&";
               url += "userPhone=" + WWW.EscapeURL(SecurityHelper.Encrypt(fone, keyCipher)) + "&";
               url += "userNasc="   + WWW.EscapeURL(SecurityHelper.Encrypt(nasc, keyCipher)) + "&";
               url += "userCountry=" + WWW.EscapeURL(SecurityHelper.Encrypt(country, keyCipher)) + "&";
               url += "userEstate=" + WWW.EscapeURL(SecurityHelper.Encrypt(state, keyCipher)) + "&";
               url += "userMun=" + WWW.EscapeURL(SecurityHelper.Encrypt(muni, keyCipher)) + "&";
               url += "userOcc="    + WWW.EscapeURL(SecurityHelper.Encrypt(occ, keyCipher)) + "&";
               url += "tag="        + WWW.EscapeURL(SecurityHelper.Encrypt(tag, keyCipher));

        WWW page = new WWW(url);
        // Yielding the WWW object pauses the coroutine until the request has finished.
        yield return page;
        // The send counts as successful if the trimmed reply contains "OK" anywhere. The file is
        // then rewritten with the SENT marker.
        if (page.text.Trim().Contains("OK"))
        {
            UserInfoHandler.UserSubmitedInformation(name, email, fone, nasc, country, state, muni, occ, tag, true);
        }
        // Removes the helper GameObject that hosted this coroutine once the server has answered.
        Destroy(this.gameObject);
    }
}
