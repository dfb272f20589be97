/*
 * Lazily parses every text asset under Resources/Sds whose name starts with "SDList" into a static
 * cached list of SD records. Every public lookup triggers the parse on first use and then scans
 * the cached list in order.
 */
using UnityEngine;
using System.Collections.Generic;

public class SDReader {

	static List<SD> sds;

	//private:
	static void ReadSDFile() {
		// Each record line has five comma-separated fields: ID, code, app, serie and subject. For
		// example, "A1, abc, app1, 3, m2" gives code "ABC". Blank lines and lines starting with
		// "//" are skipped, and lines with any other field count are logged and skipped.
		sds = new List<SD>();
		TextAsset[] sdsFile = Resources.LoadAll<TextAsset>("Sds");
		foreach (TextAsset ta in sdsFile) {
			if (!ta.name.StartsWith("SDList")) continue;

			// Splitting on each NewLine character turns "\r\n" into an extra empty entry, which
			// the blank-line check then drops.
			string[] linhas = ta.text.Split(System.Environment.NewLine.ToCharArray());

			foreach (string l in linhas) {
				if (l == null || l.Trim() == "" || l.Trim().StartsWith("//")) continue;
				string linha = l.Trim();
				SD sd = new SD();
				string[] atributos = linha.Split(new char[] { ',' });
				if (atributos.Length != 5) {
					Debug.LogError("Reading SD file, found strange line: " + linha);
					continue;
				}
				sd.ID = atributos[0].Trim();
				sd.SDCode = atributos[1].Trim().ToUpper();
				sd.appID = atributos[2].Trim();
				sd.serie = atributos[3].Trim();
				sd.materiaID = atributos[4].Trim();
				sds.Add(sd);
			}
		}
	}

	public static void PrintAllSds() {
		if (sds == null) {
			ReadSDFile();
		}

		foreach (SD s in sds) {
			Debug.Log("ID: " + s.ID + "; SDCode: " + s.SDCode + "; appID: " + s.appID + "; serie: " + s.serie + "; materiaID: " + s.materiaID + "; ");
		}
	}

	/// <summary>
	/// Both sides are upper-cased, so "abc" finds "ABC". Returns the first match, or null.
	/// </summary>
	public static SD GetSDByCode(string code) {
		if (sds == null) {
			ReadSDFile();
		}

		foreach (SD s in sds) {
			if (s.SDCode == code.ToUpper()) {
				return s;
			}
		}

		return null;
	}

	/// <summary>
	/// Stored IDs keep their case. The query matches either exactly or after upper-casing, so a
	/// stored "A1" is found by "a1" but a stored "a1" is found only by "a1".
	/// </summary>
	public static SD GetSDByID(string code) {
		if (sds == null) {
			ReadSDFile();
		}

		foreach (SD s in sds) {
			if (s.ID == code.ToUpper() || s.ID == code) {
				return s;
			}
		}

		return null;
	}

	/// <summary>
	/// Returns the cached list itself, not a copy.
	/// </summary>
	public static List<SD> GetAllSDs() {
		if (sds == null) {
			ReadSDFile();
		}
		return sds;
	}
}

public class SD {
	public string ID; //id physical SD
	public string SDCode; // the code that identifies this SD in its access link
	public string appID; //id of the application
	public string serie; //serie of the SD
	public string materiaID; //id of the subject
}
