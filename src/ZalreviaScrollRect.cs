using UnityEngine.UI;

/// <summary>
/// The project's own ScrollRect. Its only use is the type of a field in MOVerticalMenuHandler,
/// which nothing assigns or reads, so it adds nothing to ScrollRect.
/// </summary>
public class ZalreviaScrollRect : ScrollRect
{
}
