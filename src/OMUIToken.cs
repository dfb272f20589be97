using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A token of the matching quiz shown as a button. Clicking it selects it in its group (a second
/// click unselects it); a slot that takes it hides it until Reset. Highlighting tints the button's
/// graphic.
/// </summary>
[RequireComponent(typeof(Button))]
public class OMUIToken : MonoBehaviour {
	public OMUIGroup group;
	public bool TokenEnabled = true;
	public string description;
	public string Id;
	public OMWorldToken worldToken;

	public Color highlightColor = Color.yellow;

	private Graphic graphic;
	private Color normalColor;

	void Awake() {
		GetComponent<Button>().onClick.AddListener(OnClick);
	}

	void OnClick() {
		if (group != null) {
			group.Select(this);
		}
	}

	public void Highlight() {
		if (FindGraphic()) {
			graphic.color = highlightColor;
		}
	}

	public void UnHighlight() {
		if (FindGraphic()) {
			graphic.color = normalColor;
		}
	}

	// The colour the graphic has when first found is the one UnHighlight puts back.
	bool FindGraphic() {
		if (graphic == null) {
			graphic = GetComponent<Graphic>();
			if (graphic != null) {
				normalColor = graphic.color;
			}
		}
		return graphic != null;
	}

	public void SendTo(OMSlot slot) {
		slot.Receive(this);
	}

	public bool IsSelected() {
		return group != null && group.Selected() == this;
	}

	public void Release() {
		if (group != null) {
			group.Unselect(this);
		}
	}

	public void Hide() {
		TokenEnabled = false;
		gameObject.SetActive(false);
	}

	public void Reset() {
		TokenEnabled = true;
		gameObject.SetActive(true);
		UnHighlight();
	}
}
