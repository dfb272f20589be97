/*
 * Quiz slot that holds at most one token and moves that token's world object onto the slot. The
 * token is right when its Id equals idToReceive, which defaults to the object's name.
 */
using UnityEngine;

public class OMSlotQuiz : OMSlot {
	[SerializeField]private string idToReceive;
	[SerializeField]private GameObject slotObject;

	private OMUIToken tokenOn;
	private Vector3 startPos;

	public bool needConfirmation; 

	#region Implementation of OMSlot
	void Start () {
		if(slotObject == null){
			slotObject = gameObject;
		}
		if(idToReceive == ""){
			idToReceive = name;
		}
	}

	public override void Receive(OMUIToken token){

		if(tokenOn != null) return;

		token.Release ();

		// With needConfirmation any token is accepted, and Confirmed later checks it and resets a
		// wrong one.
		if(token.Id == idToReceive || needConfirmation){

			tokenOn = token;

			token.Hide();

			if(token.worldToken != null){
				if(!token.worldToken.gameObject.activeSelf){
					token.worldToken.gameObject.SetActive(true);
				}
				// The world token's position is saved so DoReset can put it back.
				startPos = token.worldToken.tokenObj.transform.position;
				token.worldToken.tokenObj.transform.position = slotObject.transform.position;
			}
		}
	}

	public override void DoReset(){
		if(tokenOn == null) return;

		tokenOn.Reset();
		if(tokenOn.worldToken != null){
			tokenOn.worldToken.tokenObj.transform.position = startPos;

			if(tokenOn.worldToken != null){
				tokenOn.worldToken.gameObject.SetActive(false);
			}
		}
		tokenOn = null;
	}

	public override void DoSelect(){}

	#endregion

	public bool Confirmed(){
		if(tokenOn == null) return false;
		if(tokenOn.Id == idToReceive){
			return true;
		}
		else{
			DoReset();
		}
		return false;
	}

	/// <summary>
	/// Runs the check but drops its result.
	/// </summary>
	public void Confirm(){
		Confirmed ();
	}
}
