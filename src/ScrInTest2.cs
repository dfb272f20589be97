/*
 * A test screen for ScreenInput. A short click on one collider toggles a GameObject, and gestures
 * on a second collider are shown on screen. Click-type gestures go into a rolling three-line log,
 * while drag and hold write the current delta. Update copies ScreenInput's touch count, cursor
 * position, delta and over-GUI state into the UI every frame.
 */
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

    /// <summary>
    /// A rolling log that holds at most three entries.
    /// </summary>
    List<string> lines = new List<string>();

    // Use this for initialization
    void Start () {
        ScreenInput.ShortClick(OpenClose, toggleCollider, 0);

        ScreenInput.ShortClick(HandleShortClick, actionCollider, 0);
        ScreenInput.LongClick(HandleLongClick, actionCollider, 0);
        ScreenInput.Drag(HandleDrag, actionCollider, 2);
        ScreenInput.DragStart(HandleDragStart, actionCollider, 2);
        ScreenInput.DragEnd(HandleDragEnd, actionCollider, 2);
        ScreenInput.DoubleClick(HandleDoubleClick, actionCollider, 0);
        ScreenInput.Hold(HandleHold, actionCollider, 2);
    }
	
    void Update()
    {
        // These values are polled every frame rather than delivered through callbacks.
        validPos.isOn = ScreenInput.overGui;
        nTouches.text = ScreenInput.nTouches.ToString();
        cursor.text = ScreenInput.lastPos.ToString();
        // The delta text only changes while there is movement, so the last non-zero delta stays
        // visible.
        if(ScreenInput.deltaPos.magnitude > 0)
            cursorDelta.text = "" + ScreenInput.deltaPos + " " + ScreenInput.deltaPos.magnitude;
    }

    void OpenClose()
    {
        if (toggler != null)
            toggler.SetActive(!toggler.activeSelf);
    }

	void HandleShortClick() {  AddLine("ShortClick"); }
    void HandleLongClick() {  AddLine("LongClick"); }
    /// <summary>
    /// Drag and Hold overwrite dragText instead of adding log lines.
    /// </summary>
    void HandleDrag() {  dragText.text = "Drag:" + ScreenInput.deltaPos;  }
    void HandleDragStart() {  AddLine("DragStart"); }
    void HandleDragEnd() {   AddLine("DragEnd"); }
    void HandleDoubleClick() {  AddLine("DoubleClick"); }
    void HandleHold() {  dragText.text = "Hold:" + ScreenInput.deltaPos; }


    /// <summary>
    /// The oldest entry is dropped first. For example, the log A,B,C becomes B,C,D after adding D.
    /// </summary>
    void AddLine(string text)
    {
        if (lines.Count >= 3) lines.RemoveAt(0);
     
        lines.Add(text);

        Print();
    }

    /// <summary>
    /// Rebuilds the whole text from the list, with a newline after each entry.
    /// </summary>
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
