using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ScrInTest2 : MonoBehaviour {

    public Collider toggleCollider;
    public Collider actionCollider;

    public GameObject toggler;

    public Text outputText;
    public Text dragText;
    public Text nTouches;
    public Text cursor;
    public Text cursorDelta;

    public Toggle validPos;

    List<string> lines = new List<string>();

    // Use this for initialization
    void Start () {
        ScreenInput.ShortClick(OpenClose, toggleCollider, 0);

        ScreenInput.ShortClick(F1, actionCollider, 0);
        ScreenInput.LongClick(F2, actionCollider, 0);
        ScreenInput.Drag(F3, actionCollider, 2);
        ScreenInput.DragStart(F4, actionCollider, 2);
        ScreenInput.DragEnd(F5, actionCollider, 2);
        ScreenInput.DoubleClick(F6, actionCollider, 0);
        ScreenInput.Hold(F7, actionCollider, 2);
    }
	
    void Update()
    {
        // Mirrors ScreenInput's global state every frame so the panel shows live touch count,
        // cursor position and whether the pointer is over the GUI.
        validPos.isOn = ScreenInput.overGui;
        nTouches.text = ScreenInput.nTouches.ToString();
        cursor.text = ScreenInput.lastPos.ToString();
        // Only overwrites the delta text when the cursor moved, so the last non-zero delta stays
        // visible after movement stops.
        if(ScreenInput.deltaPos.magnitude > 0)
            cursorDelta.text = "" + ScreenInput.deltaPos + " " + ScreenInput.deltaPos.magnitude;
    }

    void OpenClose()
    {
        if (toggler != null)
            toggler.SetActive(!toggler.activeSelf);
    }

	void F1() {  AddLine("ShortClick"); }
    void F2() {  AddLine("LongClick"); }
    /// <summary>
    /// Drag and Hold write to their own text field instead of the log, since they can fire
    /// repeatedly and would push out the discrete gestures.
    /// </summary>
    void F3() {  dragText.text = "Drag:" + ScreenInput.deltaPos;  }
    void F4() {  AddLine("DragStart"); }
    void F5() {   AddLine("DragEnd"); }
    void F6() {  AddLine("DoubleClick"); }
    void F7() {  dragText.text = "Hold:" + ScreenInput.deltaPos; }


    /// <summary>
    /// Keeps a rolling log of at most three lines: with three already held, the oldest is dropped
    /// before the new one is added.
    /// </summary>
    void AddLine(string text)
    {
        if (lines.Count >= 3) lines.RemoveAt(0);
     
        lines.Add(text);

        Print();
    }

    void Print()
    {
        string result = "";
        foreach(string item in lines)
        {
            result += item + "\n";
        }

        outputText.text = result;
    }
}
