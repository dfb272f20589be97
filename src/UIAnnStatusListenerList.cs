/*
 * MetaAnnotation is a serializable pair of id and data. UIAnnStatusListenerList is a plain class
 * holding a list of UIAnnStatusListener objects with no duplicates. It sends mode changes (Show,
 * Hide, Edit, Draw, Erase, Write) and metadata to every listener in the list, and calls Clean
 * before each pass to remove null entries.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// GetMeta takes an empty id to mean "nothing to report".
/// </summary>
[System.Serializable]
public class MetaAnnotation
{
    public string id = "";
    public string data = "";
}

public class UIAnnStatusListenerList  {

    private List<UIAnnStatusListener> list = new List<UIAnnStatusListener>();

    public void Add(UIAnnStatusListener listener)
    {
        // Duplicates are ignored, so each listener gets every broadcast once.
        if (!list.Contains(listener))
        {
            list.Add(listener);
        }
    }

    public void Remove(UIAnnStatusListener listener)
    {
        if (list.Contains(listener))
        {
            list.Remove(listener);
        }
    }

    private void Clean()
    {
        // Removes entries that compare equal to null, so the broadcast loops don't call a listener
        // that is gone.
        list.RemoveAll(item => item == null);
    }

    public void Show()
    {
        Clean();
        foreach (UIAnnStatusListener listener in list)
        {
            listener.Show();
        }
    }

    public void Hide()
    {
        Clean();
        foreach (UIAnnStatusListener listener in list)
        {
            listener.Hide();
        }
    }

    public void Edit()
    {
        Clean();
        foreach (UIAnnStatusListener listener in list)
        {
            listener.Edit();
        }
    }

    public void Draw()
    {
        Clean();
        foreach (UIAnnStatusListener listener in list)
        {
            listener.Draw();
        }
    }

    public void Erase()
    {
        Clean();
        foreach (UIAnnStatusListener listener in list)
        {
            listener.Erase();
        }
    }

    public void Write()
    {
        Clean();
        foreach (UIAnnStatusListener listener in list)
        {
            listener.Write();
        }
    }

    public List<MetaAnnotation> GetMeta()
    {
        Clean();
        List<MetaAnnotation> all = new List<MetaAnnotation>();
        foreach (UIAnnStatusListener listener in list)
        {
            MetaAnnotation meta = listener.GetMeta();
            // Only listeners that return a non-empty id are collected; a null meta or a null id
            // would throw here.
            if(meta.id.Length > 0)
            {
                all.Add(meta);
            }
        }
        return all;
    }

    public void SetMeta(MetaAnnotation meta)
    {
        Clean();
        foreach (UIAnnStatusListener listener in list)
        {
            // The same object is passed to every listener; no filtering by id is done here.
            listener.SetMeta(meta);
        }
    }
}
