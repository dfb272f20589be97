/*
 * Loads step tracks from indented text files and drives step navigation through a lazily created
 * instance. In a file, "#" starts a track, "@" sets a default schema, and indent depth 0, 1 and 2
 * adds a lesson, part or step; a "//v=" comment gives the file's version, and a track id already
 * loaded is replaced only by a higher version. Selecting a step moves the current track's cursor,
 * loads another scene after a prompt when the step lives elsewhere, and updates the menus and
 * managers; CheckStepChange then reports exit and, after a delay, entry.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class TrackManager
{
    public delegate void EnterStep(TrackStep step);

    public delegate void ExitStep(TrackStep step);

    /// <summary>
    /// Turns a line's leading indent into a nesting depth by remembering the indent counts seen so
    /// far, so the first indented level becomes depth 1 and the next deeper one depth 2, whatever
    /// number of tabs or spaces each uses.
    /// </summary>
    private class IdentationIndexor
    {
        private List<int> identationIndexes = new List<int>();
        public string[] identators = new string[2] { "\t", " " };

        /// <summary>
        /// The indent character is taken from the line's start, tab checked before space; its
        /// repeats are counted and stripped into token. Example with known counts [4]: 8 spaces is
        /// new and gets depth 2, and a later line of 4 spaces gets 1.
        /// </summary>
        public int IdentationCount(string line, ref string token)
        {
            // An unindented line returns 0 with token holding the whole untrimmed line.
            token = line;
            string indent = "";
            foreach (string candidate in identators)
            {
                if (line.StartsWith(candidate))
                {
                    indent = candidate;
                    break;
                }
            }
            if (indent == "")
            {
                return 0;
            }
            int indentCount = 0;
            while (token.StartsWith(indent))
            {
                indentCount++;
                token = token.Substring(indent.Length);
            }
            int depth;
            for (depth = 0; depth < identationIndexes.Count; depth++)
            {
                if (indentCount == identationIndexes[depth])
                {
                    return depth + 1;
                }
                // A count between two known levels falls back to the shallower one; with counts
                // [4, 8], 6 spaces logs the warning and returns 1, and 2 spaces returns 0.
                if (indentCount < identationIndexes[depth])
                {
                    Debug.LogWarning("Indentation Index missmach! (" + depth + " < " + indentCount + " < " + (depth + 1) + "), assuming " + depth + " [" + line + "]");
                    return depth;
                }
            }
            // Reached only when the count is deeper than every known level, so the list stays in
            // ascending order.
            identationIndexes.Add(indentCount);
            return depth + 1;
        }

        /// <summary>
        /// ReadFile calls this first so each file learns its own indent levels.
        /// </summary>
        public void ResetIndexes()
        {
            identationIndexes.Clear();
        }
    }

    private static TrackManager _instance;

    /// <summary>
    /// Every loaded track by id, merged across files by AddTracks.
    /// </summary>
    private Dictionary<string, Track> tracks = new Dictionary<string, Track>();

    /// <summary>
    /// Set by _SetupTrack; the static step accessors read it, so a track must be set up before they
    /// are called.
    /// </summary>
    private Track currentTrack;

    private static string defaultTrack = "__DEFAULT__";

    private static string defaultTracksPath = "Tracks/DefaultSDs";

    /// <summary>
    /// The pending scene and step for LoadScene's prompt are kept static so the DoLoadScene
    /// callback can read them.
    /// </summary>
    private static string toLoadStep = "";

    private static string toLoadScene = "";

    /// <summary>
    /// Id of the track _SetupTrack will pick; empty means the loaded scene's "default_" track.
    /// </summary>
    private static string trackToUse = "";

    private static IdentationIndexor _identator;

    /// <summary>
    /// lastStep is the step last reported as entered, or as current when no entry was pending;
    /// enteringStep waits for the delayed entry check, which is scheduled enterTime later.
    /// </summary>
    private TrackStep lastStep = null;
    private TrackStep enteringStep = null;
    private int enterTime = 1;

    /// <summary>
    /// Set when SelectPreviousStep shows the index instead of moving; the next navigation call then
    /// re-selects the current step instead of stepping on.
    /// </summary>
    private bool nextStepIsSameStep = false;

    public static TrackManager instance => Instance();

    /// <summary>
    /// Creates the manager on first use, which loads every track file during Initialize.
    /// </summary>
    private static TrackManager Instance()
    {
        if (_instance == null)
        {
            _instance = new TrackManager();
            _instance.Initialize();
        }
        return _instance;
    }

    private static IdentationIndexor identator => GetIdentator();

    private static string sceneTracksPath => "SDs/SDs_" + GlobalSettings.rawAppName;

    public event EnterStep onEnterStep;
    public event ExitStep onExitStep;
 
    private void Initialize()
    {
        SetupTracks();
    }

    /// <summary>
    /// Files load in order: default tracks, the app's tracks, tutorial tracks, then an external
    /// file at the app path plus ".txt". Because an existing id is kept unless the new file's
    /// version is higher, a later file replaces a track only by declaring a larger "//v=" number.
    /// </summary>
    public void SetupTracks()
    {
        AddTracks(defaultTracksPath);
        AddTracks(sceneTracksPath);
        AddTracks("Tracks/TracksTutorial");
        AddTracks(sceneTracksPath, true);
    }

    public void ClearLoadedTracks()
    {
        foreach (Track track in tracks.Values)
        {
            track.ResetCurrent();
        }
    }

    /// <summary>
    /// Parses one file into a scratch dictionary, stamps each track with the file's version and
    /// merges it in; the returned list holds every track the file defined, including ones not kept
    /// because an equal or newer version was already loaded.
    /// </summary>
    public List<Track> AddTracks(string trackFile, bool external = false)
    {
        List<Track> list = new List<Track>();
        Dictionary<string, Track> dictionary = new Dictionary<string, Track>();
        int version = -1;
        if (!external)
        {
            TextAsset textAsset = ZalreviaResources.Load<TextAsset>(trackFile);
            if (!textAsset)
            {
                return list;
            }
            version = ReadFile(textAsset, dictionary);
        }
        else
        {
            version = ReadFile(FileHandler.ReadExtFile(trackFile + ".txt"), dictionary);
        }
        // A negative version, such as from a "//v=-1" comment, returns an empty list and merges
        // nothing.
        if (version < 0)
        {
            return list;
        }
        foreach (string key in dictionary.Keys)
        {
            Track track = dictionary[key];
            track.version = version;
            if (!tracks.ContainsKey(key))
            {
                tracks.Add(key, track);
            }
            else if (tracks[key].version < version)
            {
                tracks[key] = track;
            }
            list.Add(track);
        }
        return list;
    }

    /// <summary>
    /// Skips all work when the requested track is already current unless forceSetup is set;
    /// clearing lastStep means the next step change reports no exit for the old track.
    /// </summary>
    public static void DoLoadTrack(string track, bool forceSetup)
    {

        if (instance.currentTrack != null && instance.currentTrack.Id == track && !forceSetup)
            return;

        instance._SetToLoad(track);
        instance._SetupTrack();
        instance.lastStep = null;
    }

    public static void SetToLoad(string track)
    {
        instance._SetToLoad(track);
    }

    /// <summary>
    /// An unknown id only logs an error and leaves the previous trackToUse in place.
    /// </summary>
    private void _SetToLoad(string track)
    {
        if (!tracks.ContainsKey(track))
        {
            Debug.LogError("Track not found! " + track);
        }
        else
        {
            trackToUse = track;
        }
    }

    public static void SetupTrack()
    {
        instance._SetupTrack();
    }

    /// <summary>
    /// With no track chosen, falls back to "default_" plus the loaded scene name, and that id must
    /// exist in tracks; breadcrumbs are rebuilt only for non-vertical layouts.
    /// </summary>
    private void _SetupTrack()
    {
        if (trackToUse == "")
        {
            trackToUse = "default_" + ZalreviaSceneManager.loadedLevelName;
        }
        currentTrack = tracks[trackToUse];
        if (!InterfaceInitializer.isVertical)
            BreadcrumbsMenu.SetupStructure(currentTrack);
    }

    public static List<string> GetStepIds()
    {
        return instance.currentTrack.GetAllStepIds();
    }

    public static List<TrackStep> GetSteps()
    {
        return instance.currentTrack.GetAllSteps();
    }

    public static Track GetCurrentTrack()
    {
        return instance.currentTrack;
    }

    public static TrackStep GetSelectedStep()
    {
        return instance.currentTrack.Current();
    }

    public static TrackPart GetSelectedPart()
    {
        return instance.currentTrack.Current().parent;
    }

    public static TrackLesson GetSelectedLesson()
    {
        return instance.currentTrack.Current().parent.parent;
    }

    /// <summary>
    /// When a Previous press left the index showing, the current step is re-selected instead of
    /// advancing; at the last step of the track nothing is selected and no analytics event is sent.
    /// </summary>
    public static void SelectNextStep()
    {
        TrackStep trackStep = instance.currentTrack.NextStep(false);
        if (instance.nextStepIsSameStep)
        {
            instance.nextStepIsSameStep = false;
            SelectStepById(instance.currentTrack.Current().Id);
        }
        else
        {
            if (instance.currentTrack.GetIndex(instance.currentTrack.Current().Id) == instance.currentTrack.GetAllSteps().Count - 1)
                return;

            SelectStepById(trackStep.Id);
        }
        AnalyticsManager.OnSelectStep(trackStep.Id, StepSelectType.Navigation);
    }

    /// <summary>
    /// Moves back only when a step was entered and the previous step differs from it; otherwise the
    /// index is shown and nextStepIsSameStep is set, so a following Next re-selects the current
    /// step.
    /// </summary>
    public static void SelectPreviousStep()
    {
        TrackStep trackStep = instance.currentTrack.PrevStep();
        if (instance.lastStep != null && instance.lastStep != trackStep)
        {
            if (instance.nextStepIsSameStep)
            {
                instance.nextStepIsSameStep = false;
                SelectStepById(instance.currentTrack.Current().Id);
            }
            else
            {
                SelectStepById(trackStep.Id);
            }
        }
        else
        {
            ShowIndex();
            instance.nextStepIsSameStep = true;
        }
        AnalyticsManager.OnSelectStep(trackStep.Id, StepSelectType.Navigation);
    }

    private static void DebugLogSteps()
    {
        if (instance.currentTrack != null && instance.currentTrack.Current() != null)
            Debug.Log("Id-current: " + instance.currentTrack.Current().Id);
        else
            Debug.Log("Id-current: null");
        if (instance.enteringStep != null)
            Debug.Log("Id-entering: " + instance.enteringStep.Id);
        else
            Debug.Log("Id-entering: null");
        if (instance.lastStep != null)
            Debug.Log("Id-last: " + instance.lastStep.Id);
        else
            Debug.Log("Id-last: null");
    }

    /// <summary>
    /// Positions are checked against each list's length, so any index past the end gives an empty
    /// string; (0, 0, 5) on a part with 3 steps returns "".
    /// </summary>
    public static string GetStepId(int lesson, int part, int step)
    {
        List<TrackLesson> lessons = instance.currentTrack.lessons;
        if (lesson < lessons.Count)
        {
            List<TrackPart> parts = lessons[lesson].parts;
            if (part < parts.Count)
            {
                List<TrackStep> steps = parts[part].steps;
                if (step < steps.Count)
                {
                    return steps[step].Id;
                }
            }
        }
        return "";
    }

    /// <summary>
    /// A step that lives in another scene is handed to LoadScene before any menu updates; otherwise
    /// the step is selected again with the flag set, extra content is cleared only when the id
    /// changed, and the breadcrumbs, side content and step-aware managers are told before the exit
    /// and entry check starts.
    /// </summary>
    public static void SelectStepById(string ID, bool forceLoad = false)
    {
        // Read before either SelectStep call, so the comparison below is against the step that was
        // showing.
        string currentStepID = instance.currentTrack.CurrentStepIDIncludingInit();
        TrackStep trackStep = instance.currentTrack.SelectStep(ID);
        if (trackStep == null)
        {
            Debug.LogWarning("No step found on track: " + ID);
            return; 
        }

        AnnotationManagerMk2.ShowStep(ID);

        if (trackStep.SceneId != ZalreviaSceneManager.loadedLevelName)
        {
            LoadScene(trackStep.SceneId, ID, forceLoad);
            return;
        }
        instance.currentTrack.SelectStep(ID, true);

        if (ID != currentStepID)
        {
            ContentMenu.RemoveKnowMoreContent();
        }

        BreadcrumbsMenu.SelectStep(trackStep);
        SideHtmlContentManager.instance.SetStepContent(trackStep.Id);

        UniqueLessonManager.Instance.StepWasSelected(ID);
        StepSetupManager.SelectStep(ID);
        PopUpTriggerManager.StepWasSelected(ID);
        ExamTriggerManager.StepWasSelected(ID);

        instance.CheckStepChange();
    }

    /// <summary>
    /// The target is stored in static fields, then the user is asked to confirm unless forceLoad is
    /// set; the yes callback runs DoLoadScene and the no callback runs ResetLoadScene.
    /// </summary>
    public static void LoadScene(string scene, string step, bool forceLoad = false)
    {
        toLoadStep = step;
        toLoadScene = scene;

        if (!forceLoad)
        {
            UIMessager.ShowOkCancel(LanguageManager.GetMessage("SDTerms", "MLoadTitle"), LanguageManager.GetMessage("SDTerms", "MLoadMessage"), LanguageManager.GetMessage("SDTerms", "MLoadYes"), LanguageManager.GetMessage("SDTerms", "MLoadNo"), DoLoadScene, ResetLoadScene);
        }
        else
        {
            DoLoadScene();
        }
    }

    public static void DoLoadScene()
    {
        CreateStepSelectionGO(toLoadScene, toLoadStep);
        SDLoader.OpenSD(toLoadScene, Instance().currentTrack.Id);

        instance.CheckStepChange();
    }

    public static GameObject CreateStepSelectionGO(string scene, string stepId)
    {
        GameObject gameObject = new GameObject("StepSetter");
        StartSceneAtParticularStep startSceneAtParticularStep = gameObject.AddComponent<StartSceneAtParticularStep>();
        startSceneAtParticularStep.stepName = stepId;
        startSceneAtParticularStep.scene = scene;
        // DontDestroyOnLoad keeps this object through the scene load, carrying stepName and scene
        // across it.
        UnityEngine.Object.DontDestroyOnLoad(gameObject);
        return gameObject;
    }

    /// <summary>
    /// Clearing trackToUse makes the next _SetupTrack fall back to the scene's default track; the
    /// current track's cursor is also reset.
    /// </summary>
    public static void ResetLoadScene()
    {
        toLoadStep = "";
        toLoadScene = "";
        trackToUse = "";
        instance.lastStep = null;
        if (instance != null && instance.currentTrack != null)
        {
            instance.currentTrack.ResetCurrent();
        }
    }

    public static string PeekNextStep(string stepID)
    {
        return instance.currentTrack.PeekNext(stepID).Id;
    }

    public static void ShowIndex()
    {
        SideHtmlContentManager.instance.SetStepContent("index");
    }

     /// <summary>
     /// Brings back the selected step's content after ShowIndex replaced it with the "index" page.
     /// </summary>
     public static void HideIndex()
    {
         SideHtmlContentManager.instance.SetStepContent(TrackManager.GetSelectedStep().Id);
    }

    /// <summary>
    /// A null asset gives version 0 and adds no tracks.
    /// </summary>
    public static int ReadFile(TextAsset descriptionFile, Dictionary<string, Track> tracks)
    {
        if (descriptionFile == null)
            return 0;

        return ReadFile(descriptionFile.text, tracks);
    }

    /// <summary>
    /// Fills tracks from the text and returns the version from the first "//v=&lt;int&gt;" comment,
    /// or 0 when there is none. The "//", "#" and "@" checks use the trimmed line, but indentation
    /// is measured on the raw line.
    /// </summary>
    public static int ReadFile(string text, Dictionary<string, Track> tracks)
    {
        int version = 0;
        string[] lines = text.Replace("\r", "").Split('\n');
        string schemaVersion = "";
        int lineIndex = -1;
        identator.ResetIndexes();
        Track track = null;
        List<string> comments = new List<string>();
        foreach (string line in lines)
        {
            // lineIndex is the zero-based line index used in warnings.
            lineIndex++;
            string trimmed = line.Trim();
            if (trimmed.StartsWith("//"))
            {
                comments.Add(trimmed.Substring(2));
                continue;
            }
            if (trimmed == "")
            {
                continue;
            }
            // A "#name" line opens a new track; a name starting with "default_" also sets the
            // running schema to the rest of the name, so "#default_abc" sets schema "abc".
            if (trimmed.StartsWith("#"))
            {
                trimmed = trimmed.Substring(1).Trim();
                if (trimmed.StartsWith("default_"))
                {
                    schemaVersion = trimmed.Substring("default_".Length);
                }
                // The check covers the dictionary passed in, which includes tracks from earlier in
                // this same file.
                if (tracks.ContainsKey(trimmed))
                {
                    Debug.LogWarning("Repeted Track! [" + trimmed + "] on line " + lineIndex + " [" + line + "]");
                    // A repeated name sets track to null, so its entries fall into the
                    // "__DEFAULT__" track created or reused below.
                    track = null;
                    continue;
                }
                track = new Track(trimmed);
                tracks.Add(trimmed, track);
                continue;
            }

            // An "@name" line sets the schema for every following entry until another "@" or
            // "#default_" line.
            if (trimmed.StartsWith("@"))
            {
                schemaVersion = trimmed.Substring(1).Trim();
                continue;
            }
             
            string token = "";
            int depth = identator.IdentationCount(line, ref token);
            if (token.Length == 0) 
            {
                continue;
            }

            // Entries before any "#" line also go into "__DEFAULT__". A second such group in one
            // file is added to the same track.
            if (track == null)
            {
                Debug.LogWarning("No initial Track found! Creating " + defaultTrack + " [" + trimmed + "] on line " + lineIndex + " [" + line + "]");
                if (!tracks.TryGetValue(defaultTrack, out track))
                {
                    track = new Track(defaultTrack);
                    tracks.Add(defaultTrack, track);
                }
            }
            string schema = schemaVersion;
            // An inline "@" overrides the schema for this entry only; "Intro @ b" adds "Intro"
            // with schema "b".
            string[] nameAndSchema = token.Split('@');
            if (nameAndSchema.Length > 1)
            {
                token = nameAndSchema[0].Trim();
                schema = nameAndSchema[1].Trim();
            }
            // Entries at depth 3 or deeper add nothing.
            if (depth == 0)
            {
                track.AddLesson(token, schema);
            }
            else if (depth == 1)
            {
                track.AddPart(token, schema);
            }
            else if (depth == 2)
            {
                track.AddStep(token, schema);
            }
            
        }
        // Only the first comment made of "v=" and an integer counts; "// v=2" is skipped because
        // of the space, while "//v=2" gives 2.
        foreach (string item in comments)
        {
            int parsed;
            if (item.StartsWith("v=") && int.TryParse(item.Substring(2), out parsed))
            {
                version = parsed;
                break;
            }
        }
        return version;
    }

    /// <summary>
    /// Parses the file into a fresh dictionary and returns the scene of stepId, or of the first
    /// step when stepId is empty; trackName must be a track in that file.
    /// </summary>
    public static string FindScene(TextAsset descriptionFile, string trackName, string stepId)
    {
        Dictionary<string, Track> dictionary = new Dictionary<string, Track>();
        ReadFile(descriptionFile, dictionary);
        if (stepId != "")
        {
            return dictionary[trackName].SelectStep(stepId).SceneId;
        }
        return dictionary[trackName].SelectStep(0).SceneId;
    }

    public List<string> GetAllSteps()
    {
        if (currentTrack != null)
        {
            return currentTrack.GetAllStepIds();
        }
        return new List<string>();
    }

    public bool HasTrackId(string id)
    {
        return tracks.ContainsKey(id);
    }

    public Track GetTrackById(string id)
    {
        if (tracks.ContainsKey(id))
        {
            return tracks[id];
        }
        return null;
    }

    public List<Track> GetAllTracks()
    {
        // A new list, so adding or removing its entries does not touch the registry.
        return new List<Track>(tracks.Values);
    }

    private static IdentationIndexor GetIdentator()
    {
        if (_identator == null)
        {
            _identator = new IdentationIndexor();
        }
        return _identator;
    }

    /// <summary>
    /// With no entry pending, the previous step is reported as exited and the current one recorded;
    /// otherwise lastStep is kept. For A to B to C within the delay, only A's exit and C's entry
    /// fire, and B gets neither.
    /// </summary>
    private void CheckStepChange()
    {
         
        TrackStep trackStep = GetCurrentTrack().Current();

        if(enteringStep == null)
        {
            if(onExitStep != null && lastStep != null)
             onExitStep(lastStep);

            lastStep = trackStep; 
        }

        enteringStep = trackStep;

        CoroutineHelper.CallMethodLater(enterTime, CheckEntreStep);
    }

    /// <summary>
    /// onEnterStep fires only if the step being entered is still current when the delay ends; an
    /// earlier scheduled call that finds enteringStep already cleared returns here.
    /// </summary>
    private void  CheckEntreStep ()
    {
        if(GetCurrentTrack().Current() != enteringStep)
            return;

        if(onEnterStep != null)
            onEnterStep(enteringStep);
        
        lastStep = enteringStep;
        enteringStep = null;
    }
}
