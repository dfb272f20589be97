/*
 * On iOS, reads the arguments stored in PlayerPrefs under "urlSchemeArgs". It strips the scheme
 * prefix, URL-unescapes the rest, and splits it on a separator token into fields. Field values are
 * written to files under persistentDataPath/ext, with an optional subfolder, and two optional
 * values go to files in persistentDataPath. Parsing runs at Awake and whenever the app regains
 * focus, in both cases only after SecurityHelper.WasValidatedWithKey returns true.
 */
using System;
using System.IO;
using UnityEngine;

public class iOS_URLSchemeLoader : MonoBehaviour {

    void Awake()
    {
        if(SecurityHelper.WasValidatedWithKey())
        {
            ParseURLSchemeArgs();
        }
    }

    void OnApplicationFocus( bool focusStatus )
    {
        if(focusStatus && SecurityHelper.WasValidatedWithKey())
        {
            ParseURLSchemeArgs(true);
        }
    }

    public static void ParseURLSchemeArgs(bool executeSDHook = true)
    {

        if(Application.platform != RuntimePlatform.IPhonePlayer)
        {
            return;
        }

        // An empty or whitespace-only value ends the call. This is also what happens after a
        // previous run has cleared the key.
        string args = PlayerPrefs.GetString("urlSchemeArgs");
        
        if(args == null || args.Trim().Length == 0)
        {
            return;
        }

        string[] sealing = args.Split( new string[] {"://"}, System.StringSplitOptions.None);
        
        if(sealing.Length > 1 && sealing[1].Length > 0) {
            args = sealing[1];
        } else if(sealing[0].Length > 0) {
            args = sealing[0];
        } else {
            args = "";
        }

        args = WWW.UnEscapeURL(args);

        // security args
        string appToken, renderToken, confToken;
        string sdHook, renderer, conf, actv, acav, mkav;

        // Expects at least eleven parts; indexes 7 and 9 are not read. The pairs 1 with 2, 3 with
        // 4 and 5 with 6 each give a file name and the text written into that file.
        sealing = args.Split( new string[] {"&EVOJOIN&"}, System.StringSplitOptions.None);
        appToken = sealing[0];

        renderer = sealing[1];
        renderToken = sealing[2];

        conf = sealing[3];
        confToken = sealing[4];

        actv = sealing[5];
        sdHook = sealing[6];

        acav = sealing[8];
        mkav = sealing[10];

        string path = Application.persistentDataPath + "/ext/";
        string subpath = "";

        // A file name field "name@sub" writes into ext/sub/name, and one without '@' writes
        // straight into ext. Any further '@' parts are ignored.
        sealing = renderer.Split( new char[] {'@'});
        renderer = sealing[0];
        if(sealing.Length > 1)
        {
            subpath = sealing[1] + "/";
        } else subpath = "";

        // Both the folder and the file path must resolve inside ext before the folder is created
        // and the file is written.
        if(IsInsideFolder(path, path + subpath) && IsInsideFolder(path, path + subpath + renderer))
        {
            if(!XDirectory.Exists(path + subpath)) { XDirectory.Create(path + subpath); }

            XFile.WriteAllText(path + subpath + renderer, renderToken);
        }

        sealing = conf.Split( new char[] {'@'});
        conf = sealing[0];
        if(sealing.Length > 1)
        {
            subpath = sealing[1] + "/";
        } else subpath = "";

        if(IsInsideFolder(path, path + subpath) && IsInsideFolder(path, path + subpath + conf))
        {
            if(!XDirectory.Exists(path + subpath)) { XDirectory.Create(path + subpath); }

            XFile.WriteAllText(path + subpath + conf, confToken);
        }

        sealing = actv.Split( new char[] {'@'});
        actv = sealing[0];
        if(sealing.Length > 1)
        {
            subpath = sealing[1] + "/";
        } else subpath = "";

        if(IsInsideFolder(path, path + subpath) && IsInsideFolder(path, path + subpath + actv))
        {
            if(!XDirectory.Exists(path + subpath)) { XDirectory.Create(path + subpath); }

            XFile.WriteAllText(path + subpath + actv, sdHook);
        }

        // These two values are written only when they differ from the marker string.
        if(!acav.Equals("&EVOEMPTY&"))
        {
            XFile.WriteAllText(Application.persistentDataPath + "/mkappactv.txt", acav);
        }

        if(!mkav.Equals("&EVOEMPTY&"))
        {
            XFile.WriteAllText(Application.persistentDataPath + "/mkactv.txt", mkav);
        }

        if(executeSDHook)
        {
            // Clearing the stored value makes the next Awake or focus call stop at the empty check
            // instead of writing the files again.
            PlayerPrefs.SetString("urlSchemeArgs", "");
            PlayerPrefs.Save();
        }

        if(appToken.Length > 0 && executeSDHook)
        {
            sealing = appToken.Split( new char[] {'@'});
            // The third '@'-separated part of the first field is what gets passed on.
            SDLoader.TryToOpenSD(sealing[2]);
        }

    }

    /// <summary>
    /// Compares fully resolved paths, so a target like ext/../other resolves outside the base and
    /// returns false. The root gets a trailing separator so that a sibling such as ext2 does not
    /// pass as a prefix match of ext. The comparison is ordinal and therefore case-sensitive.
    /// </summary>
    private static bool IsInsideFolder(string baseFolder, string target)
    {
        string root = Path.GetFullPath(baseFolder);
        if(!root.EndsWith("/") && !root.EndsWith(Path.DirectorySeparatorChar.ToString()))
        {
            root += Path.DirectorySeparatorChar;
        }
        string full = Path.GetFullPath(target);
        return full.StartsWith(root, StringComparison.Ordinal);
    }

}
