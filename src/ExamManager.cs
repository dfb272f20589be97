/*
 * A lazily created singleton: the first access makes a GameObject, adds this component, calls
 * Initialize and parents the object under InterfaceInitializer's GameObject.
 */
using UnityEngine;

public class ExamManager : MonoBehaviour
{
	private static ExamManager _instance;

	private static ExamManager instance
	{
		get
		{
			return ExamManager.Instance();
		}
	}

	private static ExamManager Instance() {
		if (ExamManager._instance == null) {
			GameObject gameObject = new GameObject("ExamManager");
			ExamManager._instance = gameObject.AddComponent<ExamManager>();
			ExamManager._instance.Initialize();
			gameObject.GetComponent<Transform>().parent = InterfaceInitializer.instance.gameObject.transform;
		}
		return ExamManager._instance;
	}

	private void Initialize() {
	}
}
