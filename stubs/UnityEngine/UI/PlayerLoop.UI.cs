// Plain stand-in for Unity, written here: the UI's part of the player loop (pointer events before Update, the layout
// pass before LateUpdate, and the UI statics cleared on Reset).
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
	public static partial class PlayerLoop
	{
		static partial void ResetUI()
		{
			PointerInput.ResetStatics();
			EventSystem.ResetStatics();
			Graphic.ResetStatics();
		}

		static partial void ProcessPointerEvents() { PointerInput.Process(); }

		static partial void LayoutPass() { LayoutRebuilder.RebuildAll(); }
	}
}
