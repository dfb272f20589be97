/// <summary>
/// An object that InteractivityManager can point out to the user, grouped by its tip type.
/// </summary>
public interface IInteractiveTip
{
    void Show();
    void Hide();
    InteractivityManager.TipType GetTipType();
    bool IsShowable();
}
