using System.IO;

/// <summary>
/// Files under paths that may be written with '\\' as separator, as on Windows; it becomes the
/// machine's separator.
/// </summary>
public static class XFile
{
	internal static string LocalPath(string path)
	{
		return path == null ? null : path.Replace('\\', Path.DirectorySeparatorChar);
	}

	public static bool Exists(string path)
	{
		return File.Exists(LocalPath(path));
	}

	public static string ReadAllText(string path)
	{
		return File.ReadAllText(LocalPath(path));
	}

	public static byte[] ReadAllBytes(string path)
	{
		return File.ReadAllBytes(LocalPath(path));
	}

	public static void WriteAllText(string path, string contents)
	{
		File.WriteAllText(LocalPath(path), contents);
	}

	public static StreamReader OpenText(string path)
	{
		return File.OpenText(LocalPath(path));
	}

	public static void Copy(string sourcePath, string destPath, bool overwrite)
	{
		File.Copy(LocalPath(sourcePath), LocalPath(destPath), overwrite);
	}

	public static void Delete(string path)
	{
		File.Delete(LocalPath(path));
	}
}
