/// <summary>
/// Supplies short localized messages. GetMessage returns hard-coded Portuguese text when
/// languageIndex is 1 and English otherwise, and an empty string for unknown codes. ReadMessage
/// splits a code such as "FILE_KEY" at underscores, looks up the row named by the second part in a
/// file under UniqueStrings, and reads the column after the language index.
/// </summary>
public class MessageStrings {

	protected static ContentFromText reader = new ContentFromText();

	public static void SetReader(string filepath) {
		reader.SetFilePath (filepath);
	}

	protected string ReadMessage(string message) {
		string[] messageA = message.Split ('_');
		// The reader is static, so this call switches the file for every user of MessageStrings.
		SetReader ("UniqueStrings/" + messageA [0]);
		int line = reader.GetLineInCSV (messageA [1]);
		return reader.ReadAsCSV (line, GlobalSettings.languageIndex + 1);
	}

	public static string GetMessage(string code)
	{
		if (code == "CANNOT_CUT") {
			if (GlobalSettings.languageIndex == 1)
				return "Não se pode cortar plantas de geração P nesse experimento.";
			else
				return "Cannot cut first generation plants in this experiment.";
		}
		else if (code == "MENDEL_SEED_BANK_ERROR") {
			if (GlobalSettings.languageIndex == 1)
				return "Por favor esvazie o pires antes de pegar uma semente do banco.";
			else
				return "Please free the receptacle before retrieving seeds from the bank.";
		}
		return "";
	}

}
