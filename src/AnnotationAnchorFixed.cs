/*
 * Anchor variant created for orthographic cameras. Select does nothing, and DestroyAnnotation only
 * clears texts and strokes, keeping the component, selector and click handler.
 */
using UnityEngine;

public class AnnotationAnchorFixed : AnnotationAnchor {

	public override void Initialize(){
		base.Initialize ();
		MCAMoveCentre moveCentre = GetComponent<MCAMoveCentre> ();
		if (moveCentre != null) {
			MCTGDefault mctg = GetComponent<MCTGDefault>();
			lookThrough = mctg.cameraPosition.position;
			anchorPosition = moveCentre.OriginalCentre ();
			CalcPosition ();
		}
		anchorPosition = Vector3.zero;
	}

	public override void DestroyAnnotation(){
		DestroyElements ();
	}

	public override void Select(MCam targetCamera, bool enter){
		//nothing should happen here!
	}
}
