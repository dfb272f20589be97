/*
 * Keeps one selected token among a set of tokens and slots, shows its description, and sends it to
 * a slot when that slot is clicked. Start fills in missing group links and registers a short click
 * that clears the selection when it hits nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class OMUIGroup : MonoBehaviour {
	[SerializeField]private UnityEngine.UI.Text display;
	[SerializeField]private List<OMUIToken> tokens = new List<OMUIToken>();

	[SerializeField]private List<OMSlot> slots = new List<OMSlot>();

	private OMUIToken selected;

	public bool deactivateWorld = false;

	// Use this for initialization
	void Start () {
		if(tokens.Count == 0){
			// Used only when no tokens were assigned; without the include-inactive flag, inactive
			// tokens are not found.
			OMUIToken[] toks = transform.GetComponentsInChildren<OMUIToken>();
			tokens = new List<OMUIToken>(toks);
		}
			
		foreach(OMUIToken t in tokens){
			if(t.group == null){
				t.group = this;
			}
		}

		foreach(OMSlot s in slots){
			if(s.group == null){
				s.group = this;
			}
		}

		ScreenInput.ShortClick (UnselectCheck);
	}

	#region selecting
	public void Select(OMUIToken token){
		if(token != null){

			if(token.group != this) return;

			if(!token.TokenEnabled) return;

			// Selecting the current token again deselects it.
			if(token == selected){
				Unselect();
				return;
			}
			if(display != null){
				display.text = token.description;
			}
		}
		else{
			if(display != null){
				display.text = "";
			}
		}

		// Only the chosen token is highlighted; passing null unhighlights all.
		foreach(OMUIToken tok in tokens){
			if(tok == token && tok.TokenEnabled){
				tok.Highlight();
			}
			else{
				tok.UnHighlight();
			}
		}

		selected = token;
	}

	public void Unselect(){
		Select (null);
		selected = null;
	}

	public void Unselect(OMUIToken token){
		if (token == selected) {
			Unselect ();
		}
	}

	public void SelectSlot(OMSlot slot){
		// Slots of another group only get DoSelect, even when a token is selected.
		if(selected != null && slot.group == this){
			selected.SendTo(slot);
		}
		else{
			slot.DoSelect();
		}
	}

	public OMUIToken Selected(){
		return selected;
	}
	#endregion

	public void AddSlot(OMSlot slot){
		if(slot != null && !slots.Contains(slot)){
			slots.Add (slot);
		}
	}
	public void RemoveSlot(OMSlot slot){
		if(slot != null && slots.Contains(slot)){
			slots.Remove (slot);
		}
	}

	public void Reset(){
		// Slots are reset before tokens, then the selection is cleared.
		foreach(OMSlot s in slots){
			s.DoReset();
		}
		foreach(OMUIToken t in tokens){
			t.Reset();
			if(deactivateWorld && t.worldToken != null){
				t.worldToken.gameObject.SetActive(false);
			}
		}
		Unselect ();
	}

	public void UnselectCheck(){
		if(ScreenInput.GetHits().Length == 0){
			Unselect();
		}
	}
}
