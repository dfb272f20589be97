/*
 * Each frame writes every non-null AnimatorControl's name and current frame, truncated to an
 * integer, one per line, into the GUIText if set.
 */
using UnityEngine;
using System.Collections.Generic;

public class TimeDebugger : MonoBehaviour 
{
	public List<AnimatorControl> animControl = new List<AnimatorControl>();
	public GUIText text;

	void Update()
	{
		string output = "";
		foreach(AnimatorControl a in animControl)
		{
			if(a==null)
			{
				continue;
			}
			output = output+a.name+"->"+(int)a.GetCurrentAnimationFrame()+"\n";
		}
		if(text!=null){
			text.text = output;
		}
	}
}
