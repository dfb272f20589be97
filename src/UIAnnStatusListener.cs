/// <summary>
/// Told by the annotation manager when the annotation mode changes, and asked for its saved data.
/// </summary>
public interface UIAnnStatusListener {
    void Show();
    void Hide();
    void Edit();
    void Draw();
    void Erase();
    void Write();
    MetaAnnotation GetMeta();
    void SetMeta(MetaAnnotation meta);
}
