using System.IO;

/// <summary>
/// Folders under paths that may be written with '\\' as separator (see XFile).
/// </summary>
public static class XDirectory
{
	public static string current
	{
		get { return Directory.GetCurrentDirectory(); }
	}

	/// <summary>
	/// Makes the folder and its parents; an empty path does nothing.
	/// </summary>
	public static void Create(string path)
	{
		if (string.IsNullOrEmpty(path)) return;
		Directory.CreateDirectory(XFile.LocalPath(path));
	}

	public static bool Exists(string path)
	{
		return Directory.Exists(XFile.LocalPath(path));
	}

	/// <summary>
	/// Null at a root.
	/// </summary>
	public static DirectoryInfo GetParent(string path)
	{
		return Directory.GetParent(XFile.LocalPath(path));
	}
}
