/*
 * Holds serialized step data and has no behaviour of its own: a list of objects for the table,
 * plus ordered steps. Each step carries a play flag and time, objects to place, per-object
 * highlight colours and detail on/off entries.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ObjectStepManager : MonoBehaviour {
    /*
     * Esse script controle todos os passos que um objeto pode ter.
     */

    [System.Serializable]
    public class HighlightColor
    {
        public SelectableObject objectToHighlight;
        public Color color;
    }

    [System.Serializable]
    public class ShowDetail
    {
        public SelectableObject objectToShow;
        public bool show;
    }

    [System.Serializable]
    public class ObjectStepHolder
    {
        public bool playScene = false;
        public float playAt = 0;
        public List<SelectableObject> toPutOnTheTable = new List<SelectableObject>();
        public List<HighlightColor> toHighlight = new List<HighlightColor>();
        public List<ShowDetail> toShowDetails = new List<ShowDetail>();
    }

    public List<SelectableObject> toPutOnTheTable = new List<SelectableObject>();
    public List<ObjectStepHolder> steps = new List<ObjectStepHolder>();
}
