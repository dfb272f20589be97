/*
 * Makes sure a DragByCollider sits on the same object and caches the UniqueLessonManager instance
 * at start. SingleClick forwards uniqueActionParameter to that manager, so it needs Start to have
 * run first.
 */
using UnityEngine;

public class OnClickCallUniqueManager : MonoBehaviour {
    UniqueLessonManager manager;
    public string uniqueActionParameter = "";

	// Use this for initialization
	void Start () {
        if (gameObject.GetComponent<DragByCollider>() == null)
            gameObject.AddComponent<DragByCollider>();
        manager = UniqueLessonManager.Instance;
	}

    public void SingleClick(){
        manager.ExecuteUniqueAction(uniqueActionParameter);
    }
}
