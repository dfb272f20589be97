/*
 * A part holds its steps in insertion order and creates each new step with itself as parent. Its
 * scene falls back to the loaded level name when given as empty.
 */
using System.Collections.Generic;

public class TrackPart 
{
	TrackLesson parentLesson;

	string id;
	string sceneId;

	public string Id { get { return id; } }
	public string displayName { get { return LanguageManager.GetMessage("TrackNames" + sceneId, id, "Translation"); } }
	public string SceneId { get { return sceneId; } }

	public TrackLesson parent { get { return parentLesson; } }

	/// <summary>
	/// Returns a copy, so callers cannot change the part's steps through it.
	/// </summary>
	public List<TrackStep> steps
	{
		get
		{
			return new List<TrackStep>(_steps);
		}
	}
	List<TrackStep> _steps = new List<TrackStep>();


	public TrackPart(string id, TrackLesson parent, string scene) 
	{
        // Uses the level loaded at construction time.
        if (scene == "") scene = ZalreviaSceneManager.loadedLevelName;

		this.sceneId = scene;
		this.id = id;
        this.parentLesson = parent;
	}

	public TrackStep AddStep(string stepId, string scene) {

		TrackStep step = new TrackStep( stepId, this, scene);
		AddStep( step );

		return step;
	}

	public void AddStep(TrackStep step)
	{
		_steps.Add(step);
	}
}
