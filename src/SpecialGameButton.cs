/*
 * A limited-use power-up button. It calls the game handler's tool that matches type and spends one
 * charge. It stays clickable only while charges remain and the handler allows use.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpecialGameButton : MonoBehaviour {

  public ExamGameShowHandler gameHandler;
  
  public Button myButton;
  public Text myCountText;
  public string type = "skip";
  public int resourceCount = 1;
  public bool allowUse = true;
	// Use this for initialization
	void Start () {
	  myCountText.text = resourceCount.ToString();
	}
	
	// Update is called once per frame
	void Update () {
	  myButton.interactable = allowUse && resourceCount > 0;
	}
	
	public void UseResource () {
	  if (resourceCount == 0 || !allowUse) return;
    
    ActuallyUseResource();
    
    resourceCount--;
    myCountText.text = resourceCount.ToString();
    if (resourceCount == 0) {
      myCountText.color = Color.red;
    }
	}
	
	private void ActuallyUseResource() {
	  // A type that matches no tool calls nothing, yet UseResource still spends a charge.
	  if (type == "skip") {
	    gameHandler.UseSkipTool();
	  }
	  if (type == "time") {
	    gameHandler.UseTimeTool();
	  }
	  if (type == "vote") {
	    gameHandler.UseVoteTool();
	  }
	  if (type == "wheel") {
	    gameHandler.UseWheelTool();
	  }
	}
}
