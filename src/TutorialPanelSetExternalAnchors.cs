/*
 * At Start, points this object's ExternalAnchors at edges taken from TopMenu, chosen by panel
 * type. COVER_3D anchors the top to the menu's bottom anchor and the left to the parent of the
 * special-button holder. COVER_TOP anchors the bottom, and PARENT changes nothing.
 */
using UnityEngine;

public class TutorialPanelSetExternalAnchors : MonoBehaviour {
	public PanelType type;
	public enum PanelType{COVER_3D, COVER_TOP, PARENT};
	void Start () {
		if (type == PanelType.COVER_3D) {
			this.gameObject.GetComponent<ExternalAnchors>().topAnchor = TopMenu.GetBottomAnchor();
			this.gameObject.GetComponent<ExternalAnchors>().leftAnchor = TopMenu.GetSpecialButtonsHolder().parent;
		} else if (type == PanelType.COVER_TOP) {
			this.gameObject.GetComponent<ExternalAnchors>().bottomAnchor = TopMenu.GetBottomAnchor();
		}
	}
}
