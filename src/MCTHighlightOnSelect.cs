/*
 * Highlights the object in targetColour when it is selected and unhighlights it when unselected.
 * If highlight is unset, Start takes an MOHighlightMesh, then an MOHighlight, and removes this
 * component when it finds neither.
 */
using UnityEngine;

public class MCTHighlightOnSelect : MCTargetBehaviour
{
	public IMOHighlight highlight;
	public bool unhighlight = true;
	public Color targetColour = Color.blue;

    public override int Priority()
    {
        return 1;
    }

	public override void Selected(MCam cam)
	{
		highlight.Highlight(targetColour);
	}

	public override void Unselected(MCam cam)
	{
		highlight.Unhighlight();
	}


    void Start(){
        if (highlight == null){
			highlight = GetComponent<MOHighlightMesh>();

			if (highlight == null){
				highlight = GetComponent<MOHighlight>();
				
			}
            if (highlight == null){
                Destroy(this);
                return;
            }
		}
    }
}
