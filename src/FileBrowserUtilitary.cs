/*
 * Builds the entry list for an in-app file browser. BaseFolder picks and creates the per-platform
 * root, and GetFiles lists one folder through CreateFileInformation, which sets each entry's name
 * and icon and decides whether it is kept. GetPreviewImage loads an entry's "_prev.png" as a
 * sprite. IDs follow list position, and stored paths use forward slashes.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class FileBrowserUtilitary
{
    public static string BaseFolder()
    {
        string parent = "";

        // Windows roots under Documents and Android under /sdcard; colons are removed from the app
        // name, and other platforms leave the path empty.
        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
        {
            parent = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            parent = parent.Replace("\\", "/") + "/DradeVo/" + GlobalSettings.appDisplayName.Replace(":", "");
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            parent = "/sdcard/DradeVo/" + GlobalSettings.appDisplayName.Replace(":", "");
        }

        XDirectory.Create(parent);
        return parent;
    }

    public static List<FileLoadInformation> GetFiles(string path, string[] filter, bool allowNavigation)
    {
        List<FileLoadInformation> fileList = new List<FileLoadInformation>();

        if (!System.IO.Directory.Exists(path)) { return fileList; }

        if (allowNavigation)
        {
            // If finding the parent throws, the ".." entry is skipped.
            try
            {
                var parent = XDirectory.GetParent(path.Replace("/", "\\"));
                FileLoadInformation file = new FileLoadInformation();
                file.ID = "file" + fileList.Count;
                file.path = parent.FullName.Replace("\\", "/");
                file.name = "..";
                file.isFolder = true;
                file.imagePath = "ExtraHtml/images/FolderIcon.png";
                fileList.Add(file);
            }
            catch { }

            foreach (string dirPath in System.IO.Directory.GetDirectories(path))
            {
                string file = dirPath;

                CreateFileInformation(fileList, file, "", true);
            }
        }

        foreach (string filePath in System.IO.Directory.GetFiles(path))
        {
            string file = filePath.Replace("\\", "/");

            // With a filter, a file is added once for each listed extension it ends with.
            if (filter != null)
            {
                foreach (string ext in filter)
                {
                    if (file.EndsWith(ext))
                    {
                        CreateFileInformation(fileList, file, ext, false);
                    }
                }
            }
            else
            {
                // The pattern matches from the first dot in the whole path to its end, and the
                // dots are then removed, so "/data/scene.xml" gives the extension "xml".
                Match m = new Regex(@"\..*$", RegexOptions.IgnoreCase).Match(file);
                var att = "";

                if (m.Success) { att = m.ToString().Replace(".", ""); }

                CreateFileInformation(fileList, file, att, false);
            }
        }

        return fileList;
    }

    static void CreateFileInformation(List<FileLoadInformation> fileList, string file, string extension, bool isFolder)
    {
        // The display name is the last path segment with ".extension" removed, so "scene.xml" with
        // "xml" becomes "scene".
        var name = file.Split('/')[file.Split('/').Length - 1];
        if (extension != "") { name = name.Replace("." + extension, ""); }

        // Names starting with a dot are hidden, and a "_prev.png" is hidden when a matching ".xml"
        // exists, because it serves as that file's thumbnail.
        if (name.StartsWith(".")) { return; }
        if (file.EndsWith("_prev.png") && System.IO.File.Exists(file.Replace("_prev.png", ".xml"))) { return; }

        file = file.Replace("\\", "/");

        FileLoadInformation fileInfo = new FileLoadInformation();
        fileInfo.ID = "file" + fileList.Count;
        fileInfo.path = file;
        fileInfo.name = name;
        fileInfo.isFolder = isFolder;
        fileInfo.isForbidden = false;

        if (System.IO.File.Exists(file.Replace("." + extension, "_prev.png")))
        {
            fileInfo.imagePath = "file://" + file.Replace("." + extension, "_prev.png");
        }
        else if (fileInfo.isFolder)
        {
            fileInfo.name = file.Split('/')[file.Split('/').Length - 1];
            fileInfo.imagePath = "ExtraHtml/images/FolderIcon.png";

            try { System.IO.Directory.GetDirectories(fileInfo.path); } catch { fileInfo.isForbidden = true; }
        }
        else
        {
            fileInfo.imagePath = "ExtraHtml/images/DefaultFilePrev.png";
        }

        if (!fileInfo.isForbidden) { fileList.Add(fileInfo); }
    }

    /// <summary>
    /// Returns null when no preview exists; LoadImage resizes the empty texture to the image, and
    /// the sprite pivots at its bottom-left.
    /// </summary>
    public static Sprite GetPreviewImage(FileLoadInformation file)
    {
        if (System.IO.File.Exists(file.path.Replace(".xml", "_prev.png")))
        {
            Texture2D tex = new Texture2D(0, 0, TextureFormat.RGB24, false);
            tex.LoadImage(XFile.ReadAllBytes(file.path.Replace(".xml", "_prev.png")));

            return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
        }

        return null;
    }
}

/// <summary>
/// Record for one browser entry; the shown code fills only ID, path, name, imagePath, isFolder and
/// isForbidden.
/// </summary>
public class FileLoadInformation
{
    public string ID;
    public string path;
    public string name;
    public string imagePath;
    public string sceneName;
    public string className;
    public string observations;
    public string date;
    public int annotations;
    public float aspectCorrection;
    public bool isFolder;
    public bool isForbidden;
}
