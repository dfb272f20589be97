/*
 * Turns groups of GameObjects on or off for each annotation mode. Start registers with the
 * assigned AnnotationManagerMk2, or with its singleton if none is assigned. Each mode sets all
 * five lists, so the result never depends on the mode before it. Show turns on only looking, and
 * Hide only hide. Edit turns on looking and editing, Draw adds drawing to those, and Write adds
 * writing instead.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIAnnotationUIControl : MonoBehaviour {

    public List<GameObject> editing = new List<GameObject>();
    public List<GameObject> drawing = new List<GameObject>();
    public List<GameObject> writing = new List<GameObject>();
    public List<GameObject> looking = new List<GameObject>();
    public List<GameObject> hide = new List<GameObject>();

    public AnnotationManagerMk2 manager;

	// Use this for initialization
	void Start () {
		// If no manager is assigned and the singleton is null, nothing is registered.
		if(manager == null)
        {
            manager = AnnotationManagerMk2.instance;
        }
        if(manager != null)
        {
            manager.RegisterUIControl(this);
        }
    }

    public void Show()
    {
        SetList(looking, true);
        SetList(drawing, false);
        SetList(writing, false);
        SetList(editing, false);
        SetList(hide, false);
    }

    public void Hide()
    {
        SetList(looking, false);
        SetList(drawing, false);
        SetList(writing, false);
        SetList(editing, false);
        SetList(hide, true);
    }

    public void Edit()
    {
        SetList(looking, true);
        SetList(drawing, false);
        SetList(writing, false);
        SetList(editing, true);
        SetList(hide, false);
    }

    public void Draw()
    {
        SetList(looking, true);
        SetList(drawing, true);
        SetList(writing, false);
        SetList(editing, true);
        SetList(hide, false);
    }

    public void Write()
    {
        SetList(looking, true);
        SetList(drawing, false);
        SetList(writing, true);
        SetList(editing, true);
        SetList(hide, false);
    }

    private void SetList(List<GameObject> list, bool enable)
    {
        foreach (GameObject go in list)
        {
            SetObject(go, enable);
        }
    }

    private void SetObject(GameObject obj, bool enable)
    {
        if(obj == null)
        {
            return;
        }
        // Null entries are skipped, and SetActive is called only when the state actually changes.
        if(obj.activeSelf != enable)
        {
            obj.SetActive(enable);
        }
    }
}
