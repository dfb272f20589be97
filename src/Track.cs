using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A track is a tree of lessons, parts and steps plus a flat ordered step list used for navigation.
/// </summary>
public class Track {

	string id;
	public string Id { get { return id; } }

	/// <summary>
	/// Returns a copy, so callers cannot add lessons without going through AddLesson.
	/// </summary>
	public List<TrackLesson> lessons
	{
		get
		{
			return new List<TrackLesson>(_lessons);
		}
	}
	List<TrackLesson> _lessons = new List<TrackLesson>();

	/// Separator between a id and repetitions
	public readonly string repetSmb = "@";

	List<TrackStep> stepsList = new List<TrackStep>();
	Dictionary<string, TrackStep> stepsId = new Dictionary<string, TrackStep>();

	int currentStep = -1;
	List<string> ids;

	/// if the tracks extension changes the version of this track will change.
	public int version = -1;

	public Track(string id) 
	{
		this.id = id;
	}

	// Structure manipulation

	public void AddLesson(string lesson, string scene) 
	{
		_lessons.Add(new TrackLesson(lesson.Trim(), this, scene));
	}
	
	public void AddLesson(TrackLesson lesson) 
	{
		_lessons.Add(lesson);
	}

	/// will add this part to the end of the last lesson added
	public void AddPart(string partId, string scene) 
	{
		// With no lessons the index is -1 and the part is silently dropped.
		AddPart(partId, _lessons.Count - 1, scene);
	}
		
	/// Add this part to the end of whatever lesson has the same id as the one provided
	public void AddPart(string partId, string lessonId, string scene) 
	{
		for (int i = 0; i<_lessons.Count; i++) 
		{
			// Every lesson with a matching id gets the part, not just the first.
			if (_lessons[i].Id == lessonId) {
				AddPart(partId, i, scene);
			}
		}
	}

	/// Add this part to the end of the lesson with the provided index
	/// if it does not exist the part will not be created
	public void AddPart(string partId, int lessonIndex, string scene) 
	{
		if (lessonIndex >= _lessons.Count || lessonIndex < 0) return;

		_lessons[lessonIndex].AddPart(partId.Trim(), scene);
	}

	/// Will add this step to the end of the last part, of the last lesson, of this track
	public void AddStep(string stepId, string scene) {
		AddStep(stepId, _lessons.Count -1, scene);
	}
	
	/// Add this step to the end of the first part that has that id, either whithin a specific lesson or in the last lesson
	public void AddStep(string stepId, string lessonId, string scene, string partId = null) 
	{
		for (int i = 0; i<_lessons.Count; i++) 
		{
			if (_lessons[i].Id == lessonId) {
				AddStep(stepId, i, scene, -1, partId);
			}
		}
	}
	
	/// Add this step to the end of the part of the indicated part and lesson.
	/// Step will not be added if either you provide both a partId and a partIndex or one of them does not exist
	public void AddStep(string stepId, int lessonIndex, string scene, int partIndex = -1, string partId = null) 
	{
		if (lessonIndex >= _lessons.Count || lessonIndex < 0) return;

		// trims the stepId so to not cause any identifier inconsistency
		// creates a repetition for this step, so it does not override the added one
		int i = 1;
		stepId = stepId.Trim();
		string trimmed = stepId;
		// Duplicate step ids get a two-digit suffix, for example "intro", "intro@01", "intro@02",
		// so every step stays reachable by id.
		while ( stepsId.ContainsKey(trimmed) ) {
			trimmed = stepId + repetSmb + (i++).ToString("00");
		}
		stepId = trimmed.Trim();

		//adds the step to the right lesson/part
		TrackStep ts;
		// A partId takes precedence over partIndex.
		if (partId == null && partIndex < 0) { //STEP WILL BE ADDED TO THE END OF THE LESSON
			ts = _lessons[lessonIndex].AddStep(stepId, scene); 
		} else if (partId != null) { // STEP WILL BE ADDED TO THE END THE PART WITH THE GIVEN ID
			ts = _lessons[lessonIndex].AddStep(stepId, partId, scene);
		} else { // STEP WILL BE ADDED TO THE END OF THE GIVEN PART
			ts = _lessons[lessonIndex].AddStep(stepId, partIndex, scene);
		}
		if (ts == null) return;
		// adds the step to the list of steps in the whole track
		stepsId.Add(stepId, ts);
		stepsList.Add(ts);
	}

	/// updates the track's current position to the selected step
	/// optionally it will simply return it without changing the selected step
	public TrackStep SelectStep( string id, bool select = true ) 
	{
		if (stepsId.ContainsKey(id)) {
			return SelectStep(stepsList.IndexOf( stepsId[id] ), select);
		}

		return null;
	}

	//updates the track's current position to the selected step
	public TrackStep SelectStep( int index, bool select = true) 
	{
		// Out-of-range indexes clamp to the first or last step, so Next at the end stays on the
		// last step; an empty track throws.
		index = Mathf.Clamp(index, 0, stepsList.Count - 1);

		if (select) 
		{
			currentStep = index;
		}

		return stepsList[index];
	}

    public void ResetCurrent()
    {
        currentStep = -1;
    }

	public TrackStep NextStep(bool select = true) 
	{
		return SelectStep(currentStep + 1, select);
	}

	public TrackStep PrevStep( bool select = true)
	{
		return SelectStep(currentStep - 1, select);
	}

	public TrackStep Current() 
	{
		// Before any selection (-1) this returns the first step without selecting it.
		return stepsList[ Mathf.Clamp(currentStep, 0, stepsList.Count - 1) ];
	}

    /// <summary>
    /// Reports "init" before any step was selected, unlike Current.
    /// </summary>
    public string CurrentStepIDIncludingInit()
    {
        if (currentStep == -1)
        {
            return "init";
        }

        return stepsList[Mathf.Clamp(currentStep, 0, stepsList.Count - 1)].Id;
    }

	public TrackStep PeekNext( string id ) 
	{
		return SelectStep( GetIndex(id) + 1, false );
	}

	public int GetIndex( string id ) 
	{
		if (stepsId.ContainsKey(id)) 
		{
			return stepsList.IndexOf( stepsId[id] );
		}

		// Unknown ids map to index 0, so PeekNext on an unknown id returns the second step.
		return 0;
	}

	public List<string> GetAllStepIds() 
	{
		// The id list is cached on first call and will not include steps added afterwards.
		if (ids == null) 
		{
			ids = new List<string>(stepsId.Keys);
		}
		return ids;
	}

	public List<TrackStep> GetAllSteps() 
	{
		return stepsList;
	}

	public string GetStartingScene() {
		// An empty track has starting scene "", which the picker groups as its own key.
		if (stepsList.Count <= 0) return "";

		return stepsList[0].SceneId;
	}

}
