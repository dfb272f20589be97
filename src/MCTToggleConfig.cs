/*
 * Holds several camera setups for an MCTGDefault and switches between them by copying one into it
 * and calling its Setup again. Start applies currentConfigIndex when it is not negative. Pressing
 * S cycles to the next setup and wraps to the first, and a setup can also be chosen by title.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MCTToggleConfig : MonoBehaviour
{
	private void Start()
	{
		if (mctgDefault == null)
		{
			mctgDefault = base.GetComponent<MCTGDefault>();
			if (mctgDefault == null)
			{
				Debug.Log("Error: MCTGDefault cannot be null in MCToggleConfig. [obj:" + base.gameObject.name + "]");
			}
			else
			{
				Debug.Log("Warning: MCTGDefault not set, setting automatically. [obj:" + base.gameObject.name + "]");
			}
		}
		// The default of -1 leaves the MCTGDefault's own settings in place until the first toggle.
		if (currentConfigIndex >= 0)
		{
			ApplyCamConfig(currentConfigIndex);
		}
	}

	/// <summary>
	/// Copies only the limits, anchors, collider and parent; moveTime, lookScale and the other
	/// MCTGDefault fields keep their values.
	/// </summary>
	private void ApplyCamConfig(int index)
	{
		currentConfigIndex = index;
		mctgDefault.minDist = camConfigs[index].minDist;
		mctgDefault.maxDist = camConfigs[index].maxDist;
		mctgDefault.minY = camConfigs[index].minY;
		mctgDefault.maxY = camConfigs[index].maxY;
		mctgDefault.minX = camConfigs[index].minX;
		mctgDefault.maxX = camConfigs[index].maxX;
		mctgDefault.cameraPosition = camConfigs[index].cameraPosition;
		mctgDefault.center = camConfigs[index].center;
		mctgDefault.targetCollider = camConfigs[index].targetCollider;
		mctgDefault.parentSelectable = camConfigs[index].parentSelectable;
		mctgDefault.Setup();
	}

	public void ApplyCamConfigWithTitle(string title)
	{
		// The title match is exact and case-sensitive, and the first matching setup is applied.
		foreach (MCTToggleConfig.CamConfig camConfig in camConfigs)
		{
			if (camConfig.title.Equals(title))
			{
				this.ApplyCamConfig(camConfigs.IndexOf(camConfig));
				return;
			}
		}
		Debug.Log("Error: There is no camConfig with title '" + title + "'. [obj:" + base.gameObject.name + "]");
	}

	/// <summary>
	/// Example with three setups: index 2 becomes 3, which is not below 3, so setup 0 is applied.
	/// Starting from -1, the first press applies setup 0.
	/// </summary>
	public void ToggleCamConfig()
	{
		currentConfigIndex++;
		if (currentConfigIndex < camConfigs.Count)
		{
			ApplyCamConfig(currentConfigIndex);
		}
		else
		{
			ApplyCamConfig(0);
		}
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.S))
		{
			ToggleCamConfig();
		}
	}

	public List<MCTToggleConfig.CamConfig> camConfigs;

	public MCTGDefault mctgDefault;

	public int currentConfigIndex = -1;

	[Serializable]
	public struct CamConfig
	{
		public string title;

		public float minDist;

		public float maxDist;

		public float minY;

		public float maxY;

		public float minX;

		public float maxX;

		public Transform cameraPosition;

		public Transform center;

		public Collider targetCollider;

		[Tooltip("Select this parent when we are doubly selected")]
		public GameObject parentSelectable;
	}
}
