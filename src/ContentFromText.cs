using System;
using System.Linq;
using System.IO;
using System.Globalization;

using UnityEngine;

/// <summary>
/// Content from text.
/// Object that extends from text file and gets information from the file.
/// This script is made using a TextFile with a .txt extension or a .text extension
/// </summary>
[System.Serializable]
public class ContentFromText {

	// Source file
	public TextAsset txt;
	/// <summary>
	/// Path of the loaded file, used by GetFieldInFile to skip reloading the same file.
	/// </summary>
	public string currentPath;
	
	// Placeholder string full of text
	protected string text;
	
	// Placeholder string array full of lines
	protected string[] lines;

	// Define file
	public void SetFile(string fileToUse)
	{
		txt = ZalreviaResources.Load<TextAsset>("TextFiles/" + fileToUse);
		currentPath = "TextFiles/"+fileToUse;
		text = txt.ToString();

		// Splits on "\n" after turning "\r\n" into "\n", so files with Windows line endings
		// give clean lines.
		lines = text.Replace("\r\n", "\n").Split("\n"[0]);
	}

	/// <summary>
	/// Sets the file's path.
	/// </summary>
	/// <param name="fileToUse">File to use.</param>
	public void SetFilePath(string fileToUse)
	{
		txt = ZalreviaResources.Load<TextAsset>(fileToUse);

		currentPath = fileToUse;
		text = txt.ToString();

		// Splits on "\n" after turning "\r\n" into "\n", so a "\r\n" pair counts as one line
		// break.
		lines = text.Replace("\r\n", "\n").Split("\n"[0]);
	}
	
	// Return amount of lines in file
	public int GetLineCount() {
		return lines.Length;
	}
	
	// Return amount of fields in desired line
	public float GetFieldCountInCSV(int desiredLine) {
		// Semicolon-separated fields; the count is returned as a float.
		return lines[desiredLine].Split(";"[0]).Length;
	}

	/// <summary>
	///  Gets the minimum value in the file with a field of 'campo'
	/// </summary>
	/// <returns>The minimum.</returns>
	/// <param name="campo">Value of the field.</param>
	public float GetMin(int campo)
	{
		// Starts from the first line and then checks every non-blank line, so one line that does
		// not parse or has too few fields throws.
		float value = float.Parse(lines[0].Split (","[0])[campo], CultureInfo.InvariantCulture);
		foreach(string line in lines)
		{
			if(line.Trim().Length == 0)
				continue;
			string[] values  = line.Split (","[0]);
			if(float.Parse(values[campo], CultureInfo.InvariantCulture) < value)
			{
				value = float.Parse(values[campo], CultureInfo.InvariantCulture);
			}
		}
		return value;
	}

	/// <summary>
	/// Gets the maximum value in the file with a field of 'campo'. 
	/// </summary>
	/// <returns>The max.</returns>
	/// <param name="campo">Value of the field.</param>
	public float GetMax(int campo)
	{
		float value = float.Parse(lines[0].Split (","[0])[campo], CultureInfo.InvariantCulture);
		foreach(string line in lines)
		{
			if(line.Trim().Length == 0)
				continue;
			string[] values  = line.Split (","[0]);
			if(float.Parse(values[campo], CultureInfo.InvariantCulture) > value)
			{
				value = float.Parse(values[campo], CultureInfo.InvariantCulture);
			}
		}
		return value;
	}

	/// <summary>
	/// Gets the minimum value in the file with a field of 'campo'
	/// </summary>
	/// <returns>The minimum.</returns>
	/// <param name="campo">Campo.</param>
	public float GetMinInCSV(int campo)
	{
		float value = float.Parse(lines[0].Split (";"[0])[campo], CultureInfo.InvariantCulture);
		foreach(string line in lines)
		{
			if(line.Trim().Length == 0)
				continue;
			string[] values  = line.Split (";"[0]);
			if(float.Parse(values[campo], CultureInfo.InvariantCulture) < value)
			{
				value = float.Parse(values[campo], CultureInfo.InvariantCulture);
			}
		}
		return value;
	}

	/// <summary>
	/// Debug field content.
	/// </summary>
	/// <param name="desiredLine">Desired line.</param>
	public void DebugFieldContent (int desiredLine)
	{
		float i = 0f;
		// Field numbering in the log starts at 1.
		foreach(string coluna in lines[desiredLine].Split(";"[0]))
		{
			i++;
			Debug.Log ("field:"+i+" / Content:"+coluna);
		}
	}

	/// <summary>
	/// Debug field count.
	/// </summary>
	public void DebugFieldCount()
	{

		int numLines = GetLineCount ();
		int lineIndex = 0;
		for(int linha = 0; linha< numLines;linha++)
		{
			float coluna = GetFieldCountInCSV(linha);
			Debug.Log("line: "+lineIndex+" / Fields:"+coluna);
			Debug.Log ("Line: "+lineIndex+" / Content: "+ReadWholeLine(linha));
			lineIndex++;
		}
	}

	public string ReadWholeLine(int desiredLine)
	{
		return lines[desiredLine];
	}
	
	/// <summary>
	/// Gets the maximum value in the file with a field of 'campo'
	/// </summary>
	/// <returns>The max.</returns>
	/// <param name="campo">Campo.</param>
	public float GetMaxInCSV(int campo)
	{
		float value = float.Parse(lines[0].Split (";"[0])[campo], CultureInfo.InvariantCulture);
		foreach(string line in lines)
		{
			if(line.Trim().Length == 0)
				continue;
			string[] values  = line.Split (";"[0]);
			if(float.Parse(values[campo], CultureInfo.InvariantCulture) > value)
			{
				value = float.Parse(values[campo], CultureInfo.InvariantCulture);
			}
		}
		
		return value;
	}

	// Return text from a template file
	public string GetTemplate(string filename) {
		TextAsset txt = ZalreviaResources.Load<TextAsset>("TextFiles/Templates/" + filename);
		return txt.ToString();
	}
	
	// Returns field
	public string GetField(int linha,int campo) {
		return lines[linha].Split(","[0])[campo];
	}

	public int GetLine(string content)
	{
		for(int i = 0; i < lines.Length;i++)
		{
			foreach(string column in lines[i].Split(","[0]))
			{
				if(column == content)
				{
					return i;
				}
			}
		}
		// Returns 0 when nothing matches, which looks the same as a match on the first line.
		return 0;
	}

	public int GetLineInCSV(string content)
	{
		for(int i = 0; i < lines.Length;i++)
		{
			foreach(string column in lines[i].Split(";"[0]))
			{
				if(column == content)
				{
					return i;
				}
			}
		}
		return 0;
	}
	
	// Returns field from file
	public string GetFieldInFile(string file,int linha,int campo) {
		// Reloads only when the path differs from the last one loaded through SetFilePath.
		if(file !=currentPath){
			SetFilePath(file);
		}
		return GetField(linha,campo);
	}

	/// <summary>
	/// Reads a text file in the form: x;x;x;x;x\nx;x;x;x;x\nx;x;x;x;x depending on the line and column given
	/// </summary>
	/// <returns>The CSV.</returns>
	/// <param name="linha">Linha.</param>
	/// <param name="campo">Campo.</param>
	public string ReadAsCSV(int linha, int campo)
	{
		//CSV only detection
		return lines[linha].Split(";"[0])[campo];
	}

	/// <summary>
	/// Gets the line with a desired content field
	/// </summary>
	/// <returns>The line.</returns>
	/// <param name="content">Content.</param>
	/// <param name="desiredField">Desired field.</param>
	public int GetLineWithField(string content, int desiredField)
	{
		for(int i = 0; i < lines.Length;i++)
		{
			// Only the given field is compared. A line with fewer fields throws.
			if(lines[i].Split(";"[0])[desiredField] == content)
			{
				return i;
			}
		}
		return 0;
	}
}
