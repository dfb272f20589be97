using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// The scene's canvases: the screen-space overlay canvas that menus and pop-ups go under, and a
/// world-space canvas for panels placed in the 3D view. Each is found or made on first use and
/// made again once destroyed, e.g. after a scene load.
/// </summary>
public static class CanvasManager
{
	static GameObject overlayCanvasGO;
	static GameObject worldCanvasGO;

	public static GameObject GetOverlayCanvasGO()
	{
		if (overlayCanvasGO == null)
		{
			foreach (Canvas canvas in Object.FindObjectsOfType<Canvas>())
			{
				if (canvas.renderMode == RenderMode.ScreenSpaceOverlay && canvas.transform.parent == null)
				{
					overlayCanvasGO = canvas.gameObject;
					break;
				}
			}
		}
		if (overlayCanvasGO == null)
		{
			overlayCanvasGO = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas), typeof(CanvasScaler), typeof(GraphicRaycaster));
			overlayCanvasGO.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
		}
		return overlayCanvasGO;
	}

	public static Canvas GetOverlayCanvas()
	{
		return GetOverlayCanvasGO().GetComponent<Canvas>();
	}

	public static GameObject GetWorldCanvasGO()
	{
		if (worldCanvasGO == null)
		{
			worldCanvasGO = new GameObject("WorldCanvas", typeof(RectTransform), typeof(Canvas), typeof(GraphicRaycaster));
			Canvas canvas = worldCanvasGO.GetComponent<Canvas>();
			canvas.renderMode = RenderMode.WorldSpace;
			canvas.worldCamera = Camera.main;
		}
		return worldCanvasGO;
	}

	/// <summary>
	/// True while the pointer is over a UI object of the scene's EventSystem; false without one.
	/// </summary>
	public static bool IsMouseOverGUI()
	{
		return EventSystem.current != null && EventSystem.current.IsPointerOverGameObject();
	}
}
