using UnityEngine;

/// <summary>
/// An object menu behaviour that highlights its object in a colour.
/// </summary>
public interface IMOHighlight
{
    void Highlight(Color c);
    void Unhighlight();
}
