/*
 * Handles the notes Save and Edit buttons by calling the side content manager. Each time the
 * object is enabled, it shifts the note text layout's lower-left offset by one unit for a single
 * frame and then restores it, so the layout is recalculated.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class NotesEditorGOHandler : MonoBehaviour
{
    public RectTransform layoutForNoteText;

    public void SaveBtnClicked()
    {
        SideHtmlContentManager.UpdateStepNotes("");
    }

    public void EditButtonClicked()
    {
        SideHtmlContentManager.EditingNotes();
    }

    public void OnEnable()
    {
        StartCoroutine(RefreshLayout());
    }

    private IEnumerator RefreshLayout()
    {
        layoutForNoteText.offsetMin = Vector2.one;
        yield return null;
        layoutForNoteText.offsetMin = Vector2.zero;
    }
}
