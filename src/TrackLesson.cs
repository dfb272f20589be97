/*
 * A lesson in the track tree holds its parts in insertion order. Its scene falls back to the
 * loaded level name when empty. AddStep calls pick a part by position or id and pass the step to
 * it. They return null when no part matches, and Track.AddStep then leaves the step out of the
 * track's lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrackLesson {


	Track parentTrack;

	string id;
	string sceneId;

	public string Id { get { return id; } }
	/// <summary>
	/// Looked up by id in the table "TrackNames" plus the lesson's scene.
	/// </summary>
	public string displayName { get { return LanguageManager.GetMessage("TrackNames"+sceneId, id, "Translation"); } }
	public string SceneId { get { return sceneId; } }

	public Track parent { get { return parentTrack; } }

	/// <summary>
	/// Returns a copy, so changing the list does not change the lesson.
	/// </summary>
	public List<TrackPart> parts
	{
		get
		{
			return new List<TrackPart>(_parts);
		}
	}
	List<TrackPart> _parts = new List<TrackPart>();


	public TrackLesson(string id, Track parent, string scene) {
		// An empty scene is replaced once at construction by the level loaded at that moment.
		if (scene == "") scene = ZalreviaSceneManager.loadedLevelName;

		this.sceneId = scene;
		this.parentTrack = parent;
		this.id = id;
	}

	// Structure manipulation
	
	public TrackPart AddPart(string partId, string scene) 
	{
		TrackPart newPart = new TrackPart(partId, this, scene);
		AddPart(newPart);
		return newPart;
	}

	public void AddPart(TrackPart part) 
	{
		_parts.Add(part);
	}

	/// <summary>
	/// Targets the last part. With no parts the index is -1 and the result is null.
	/// </summary>
	public TrackStep AddStep(string stepId, string scene) 
	{
		return AddStep(stepId, _parts.Count - 1, scene);
	}

	/// <summary>
	/// Only the first part with a matching id receives the step.
	/// </summary>
	public TrackStep AddStep(string stepId, string partId, string scene) 
	{
		for (int i = 0; i < _parts.Count; i++) 
		{
			if (_parts[i].Id == partId) 
			{
				return AddStep(stepId, i, scene);
			}
		}

		return null;
	}

	/// <summary>
	/// Out-of-range indexes return null, and no step is created.
	/// </summary>
	public TrackStep AddStep(string stepId, int partIndex, string scene) 
	{
		if (partIndex >= _parts.Count || partIndex < 0) return null;
			
		return _parts[partIndex].AddStep(stepId, scene);

	}
}
