/*
 * Moves this object along a straight line between the current mark's startPos and endPos, using
 * the Tween base's deviation as the blend factor on each Calculate call. Idle leaves the object
 * where it is.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CenterAnimationControl : Tween {
	public List<AnimateCenterMark> marks;
	
	GameObject objectCenter;
	
	Vector3 tempPosVector = new Vector3();
	bool lastPassValue=false;
	
	void Start() {
		objectCenter = gameObject;
		_marks = marks;
	
		base.Start();
	}	
	
	public override void Calculate()
	{
		tempPosVector=objectCenter.transform.position;
		float dev = GetDeviation();
		print(dev);
		// Both branches on each axis compute start + (end - start) * dev. For example, startPos.x
		// 4, endPos.x 2 and dev 0.25 give 4 - 2 * 0.25 = 3.5, so dev 0 lands on startPos and dev 1
		// lands on endPos.
		if (((AnimateCenterMark)currentMark).startPos.x > ((AnimateCenterMark)currentMark).endPos.x)
		{
			tempPosVector.x = ((AnimateCenterMark)currentMark).startPos.x - (((AnimateCenterMark)currentMark).startPos.x - ((AnimateCenterMark)currentMark).endPos.x)*dev;
		}
		else
		{
		 	tempPosVector.x = ((AnimateCenterMark)currentMark).startPos.x + (((AnimateCenterMark)currentMark).endPos.x - ((AnimateCenterMark)currentMark).startPos.x)*dev;
		}
		
		if (((AnimateCenterMark)currentMark).startPos.y > ((AnimateCenterMark)currentMark).endPos.y)
		{
			tempPosVector.y = ((AnimateCenterMark)currentMark).startPos.y - (((AnimateCenterMark)currentMark).startPos.y - ((AnimateCenterMark)currentMark).endPos.y)*dev;
		}
		else
		{
		 	tempPosVector.y = ((AnimateCenterMark)currentMark).startPos.y + (((AnimateCenterMark)currentMark).endPos.y - ((AnimateCenterMark)currentMark).startPos.y)*dev;
		}
		
		if (((AnimateCenterMark)currentMark).startPos.z > ((AnimateCenterMark)currentMark).endPos.z)
		{
			tempPosVector.z = ((AnimateCenterMark)currentMark).startPos.z - (((AnimateCenterMark)currentMark).startPos.z - ((AnimateCenterMark)currentMark).endPos.z)*dev;
		}
		else
		{
		 	tempPosVector.z = ((AnimateCenterMark)currentMark).startPos.z + (((AnimateCenterMark)currentMark).endPos.z - ((AnimateCenterMark)currentMark).startPos.z)*dev;
		}
		// tempPosVector is a reused field seeded from the current position, but all three axes are
		// overwritten before it is assigned here.
		objectCenter.transform.position=tempPosVector;
	}
	
	public override void Idle()
	{
	}
}

[Serializable]
public class AnimateCenterMark : TweenMark{
	public Vector3 startPos;
	public Vector3 endPos;
}
