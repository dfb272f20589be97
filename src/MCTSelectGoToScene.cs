/*
 * Selecting this target makes TrackManager jump to the step whose id is StepID.
 */
using UnityEngine;

public class MCTSelectGoToScene : MCTargetBehaviour
{
	public override void Selected(MCam cam)
	{
		TrackManager.SelectStepById(StepID, false);
	}

	public override int Priority()
	{
		return 0;
	}

	public string StepID;
}
