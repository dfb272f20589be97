/// <summary>
/// A leaf of the track tree that stores its id, its parent part and its scene. An empty scene is
/// replaced by the level loaded at construction, and the id's display name is looked up in the
/// scene's "TrackNames" table.
/// </summary>
public class TrackStep 
{
	TrackPart parentPart;

	string id;
	string sceneId;

	public string Id { get { return id; } }
	public string displayName { get { return LanguageManager.GetMessage("TrackNames" + sceneId, id, "Translation"); } }
	public string SceneId { get { return sceneId; } }

	public TrackPart parent { get { return parentPart; } }

	public TrackStep(string id, TrackPart parent, string scene) 
	{
		if (scene == "") scene = ZalreviaSceneManager.loadedLevelName;

		this.sceneId = scene;
		this.parentPart = parent;
		this.id = id;
	}

}
