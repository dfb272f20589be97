using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TextXMLTokenRich : TextXMLToken {
    
    /// <summary>
    /// Brackets stand in for angle brackets, and a backslash-escaped bracket stays literal:
    /// eXtendsString.Replace matches the longer escape before the bare bracket.
    /// </summary>
    private static readonly Dictionary<string, string> toReplace = new Dictionary<string, string>()
        {
            {"[", "<"}, //Se ele achar um "<" na string vai se confundir com rich tags, então troca qualquer [ para < para poder operar com as biblitoteca normal
            {"]", ">"}, //Se ele achar um ">" na string vai se confundir com rich tags, então troca qualquer ] para > para poder operar com as biblitoteca normal
            {"\\[", "["}, //Dessa forma, precisam de um escape. Então primeiro escapa as chaves, transformando "\<" -> "<", "\>" -> ">", "\[" -> "[" e "\]" -> "]" para depois deixar só < e >.
            {"\\]", "]"}, //Isso se dá porque as chaves são bem mais rápidas de serem digitadas
        };

    protected override string GetText() {
        return eXtendsString.Replace(base.GetText(), toReplace);
    }

}
