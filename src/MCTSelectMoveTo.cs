/*
 * Moves the camera to targetTransform when selected, and can keep targetTransform following the
 * camera until unselection.
 */
using UnityEngine;

public class MCTSelectMoveTo : MCTargetBehaviour
{
	/// <summary>
	/// Repeats the last selection with the remembered camera; it does nothing before a selection or
	/// after unselection.
	/// </summary>
	public void Selected()
	{
		if (cam != null)
		{
			Selected(cam);
		}
	}

	public override void Selected(MCam cam)
	{
		this.cam = cam;
		cam.MoveTo(targetTransform);
		if (updateToCameraPos)
		{
			updating = true;
		}
		if (lookAt != null)
		{
			cam.LookAt(lookAt.gameObject);
		}
	}

	public override void Unselected(MCam cam)
	{
		this.cam = null;
		updating = false;
	}

	/// <summary>
	/// Writes the camera position back into targetTransform each frame, so the next selection
	/// returns to where the camera was left.
	/// </summary>
	private void Update()
	{
		if (updating)
		{
			if (cam == null)
			{
				updating = false;
				return;
			}
			targetTransform.position = cam.transform.position;
		}
	}

	public Transform targetTransform;

	public Transform lookAt;

	public bool updateToCameraPos;

	private bool updating;

	private MCam cam;
}
