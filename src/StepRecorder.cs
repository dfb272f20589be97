/*
 * Counts how many times each step has been entered, per scene, by listening to
 * TrackManager.onEnterStep. The counts are saved to stepRecord.txt under persistentDataPath in a
 * separator-based text format and loaded back in the constructor. A persistent helper object saves
 * them on quit and whenever focus is lost. GetRecorder returns the one recorder, whose constructor
 * registers itself as the shared instance.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class StepRecorder : ZalreviaSerial {
    /// <summary>
    /// Serialized form example: "#SceneA@step1:2@step2:1#SceneB@s:3". Scene and step ids must not
    /// contain '#', '@' or ':', or Restore splits them differently.
    /// </summary>
    readonly static private char trackDiv = '#';
    readonly static private char stepDiv = '@';
    readonly static private char countDiv = ':';
    
    Dictionary<string, Dictionary<string,int>> viewCount;

    static StepRecorder instance;
    /// <summary>
    /// The constructor stores itself in instance, so only the first call builds a recorder,
    /// subscribes to onEnterStep and reads the file.
    /// </summary>
    public static StepRecorder GetRecorder()
    {
        if (instance != null)
            return instance;

        return new StepRecorder();
    }

    private string persistFile = "stepRecord.txt";

    /// <summary>
    /// The subscription and the helper object are created once per recorder. The saved counts are
    /// loaded last, onto the empty dictionary.
    /// </summary>
    private StepRecorder()
    {
        instance = this;
        viewCount = new Dictionary<string, Dictionary<string, int>>();
        TrackManager.instance.onEnterStep += AddView;
        UnityEngine.Object.DontDestroyOnLoad(new GameObject("StepRecorder", typeof(StepRecorderCallerOnDestroy)));

        RestoreUse();
        
    }

    /// <summary>
    /// Every step in the part needs at least one view. Steps whose id contains "EluQuiz" also need
    /// a view of "&lt;id&gt;Answer". A part with no steps counts as viewed.
    /// </summary>
    public bool IsPartViewed( TrackPart part)
    {
        foreach (TrackStep step in part.steps)
        {
            if (GetView(step.Id, part.SceneId) == 0)
                return false;

            if (step.Id.Contains("EluQuiz") && GetView(step.Id + "Answer", part.SceneId) == 0)
                return false;
        }

        return true;
    }

    public int GetView(string stepId, string scene)
    {
        if (viewCount.ContainsKey(scene) && viewCount[scene].ContainsKey(stepId))
            return viewCount[scene][stepId];

        return 0;
    }

    public void AddView(TrackStep step)
    {
        AddView(step.Id, step.SceneId);
    }

    /// <summary>
    /// Creates the scene and step entries on first view with a count of 1, then adds one on each
    /// later view.
    /// </summary>
    public void AddView(string stepID, string sceneID)
    {
        if (!viewCount.ContainsKey(sceneID))
        {
            viewCount.Add(sceneID, new Dictionary<string, int>());
        }

        if (viewCount[sceneID].ContainsKey(stepID))
        {
            viewCount[sceneID][stepID]++;
        } else
        {
            viewCount[sceneID].Add(stepID, 1);
        }
    }

    public string Serialize()
    {
        string result = "";
        foreach (var k in viewCount.Keys)
        {
            result += trackDiv + k;
            foreach (var l in viewCount[k].Keys)
            {
                result += stepDiv + l + countDiv + viewCount[k][l];
            }
        }

        return result;
    }

    public void Restore( string serial )
    {
        
        // The first piece of each scene block is the scene id. It has no ':', so the inner loop
        // skips it. Loaded counts replace in-memory ones instead of adding to them. For example,
        // "#S@a:2@b:x" sets S.a to 2 and skips b because its count does not parse.
        var trackParts = serial.Split(new char[] { trackDiv }, System.StringSplitOptions.RemoveEmptyEntries);
        foreach (var track in trackParts )
        {
            var stepParts = track.Split(new char[] { stepDiv }, System.StringSplitOptions.RemoveEmptyEntries);
            
            if (!viewCount.ContainsKey(stepParts[0]))
            {
                viewCount.Add(stepParts[0], new Dictionary<string, int>());
            }
            
            // Key
            foreach(var keyView in stepParts)
            {
                var keyPart = keyView.Split(new char[] { countDiv });
                if (keyPart.Length < 2) continue;
                
                int viewCountValue = 0;
                if (!int.TryParse(keyPart[1], out viewCountValue)) continue;

                if (!viewCount[stepParts[0]].ContainsKey(keyPart[0]))
                {
                    viewCount[stepParts[0]].Add(keyPart[0], viewCountValue);
                } else
                {
                    viewCount[stepParts[0]][keyPart[0]] = viewCountValue;
                }
            }
        }
    }

    public void StoreUse()
    {
        string res = "";
        
        res = Serialize();

        // Rewrites the whole file with every count on each save.
        File.WriteAllText(Application.persistentDataPath + "/" + persistFile, res);
    }

    /// <summary>
    /// A missing or unreadable file, as on first run, is only logged, and counting starts from
    /// zero.
    /// </summary>
    private void RestoreUse()
    {
        string value;
        try
        {
            value = File.ReadAllText(Application.persistentDataPath + "/" + persistFile);
        } catch(System.Exception e)
        {
            Debug.LogWarning("Fail to Restore Step Records "+ e.Message);
            return;
        }

        Restore(value);
    }

    public bool KeepOnSceneChange()
    {
        return true;
    }
}


/// <summary>
/// Saves on quit and also on focus loss, since mobile apps may be closed without a quit event.
/// </summary>
public class StepRecorderCallerOnDestroy : MonoBehaviour
{
    void OnApplicationQuit()
    {
        StepRecorder.GetRecorder().StoreUse();
    }

    void OnApplicationFocus(bool focus)
    {
        if (!focus)
        {
            StepRecorder.GetRecorder().StoreUse();
        }
    }
}
