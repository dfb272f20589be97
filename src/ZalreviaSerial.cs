/// <summary>
/// State that PersistenceManager saves into a class file and gives back on restore.
/// </summary>
public interface ZalreviaSerial {
	string Serialize();
	void Restore(string serial);
	bool KeepOnSceneChange();
}
