// Plain stand-in for Unity, written here: the player loop's scene hooks (Resources cache, scene loads at the end of the frame).
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static partial class PlayerLoop
	{
		static partial void ResetScene()
		{
			Resources.ResetState();
			SceneManager.ResetState();
		}

		static partial void ProcessSceneLoad() { SceneManager.ProcessPendingLoads(); }
	}
}
