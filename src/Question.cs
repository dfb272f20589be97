using UnityEngine;
using System.Xml;
using System.Collections.Generic;
using System;

/// <summary>
/// Question data read from XML; text lives elsewhere and is looked up by id.
/// </summary>
[System.Serializable]
public class Question {
  
  //Id field that is unique and used to retrieve the Text in the Messages file
  public string id = "0";
  //Reference field that may be used by building a link in a showing system
  public string reference = "";
  //Style field that may be used to vary the exibition of the question in the template
  public string style = "default";
  //Block of elements that is filled to 
  public List<string> recap = new List<string>();
  public int maxNResp = 1; //numero maximo de respostas
  public int minNResp; //numero minimo de respostas
  //Block of elements that represent possible answers and which one is correct
  public List<Alternative> alternatives = new List<Alternative>();
  //Block of tags that can be used to filter questions
  public List<string> tags = new List<string>();  
  //Block of elements that represent the candidates answers
  public List<Answer> answers = new List<Answer>();
  //Block of elements that represent hints to student
  public List<string> hints = new List<string>();
  
  [System.Serializable]
  public class Alternative {
    public static readonly string weightRId = "weightRight";
    public static readonly string weightWId = "weightWrong";
    public static readonly string rightID = "right";
    public string id = "0";
    public float pesoCorreto = 1f;
    public float pesoErrado = 0f;
    public bool correct = false;
    public bool selecionada = false;
    
    /// <summary>
    /// The node text is the message id. Weights are kept only when their attributes parse.
    /// </summary>
    public static Alternative ReadNode (XmlNode node) {
      Alternative alt = new Alternative();
      alt.id = node.InnerText;
      
      float w = 0;
      if (node.Attributes [weightRId] != null && Single.TryParse(node.Attributes[weightRId].Value, out w)){
        alt.pesoCorreto = w;
      }
      
      float wr = 0;
      if (node.Attributes [weightWId] != null && Single.TryParse(node.Attributes[weightWId].Value, out wr)){
        alt.pesoErrado = wr;
      }
      
      // Without the attribute the alternative is wrong, an empty value counts as wrong, and any
      // non-boolean text counts as correct.
      if (node.Attributes [rightID] != null) {
        if (node.Attributes[rightID].Value == "") {
          alt.correct = false;
        } else {
        try {
          alt.correct = XmlConvert.ToBoolean(node.Attributes[rightID].Value);
        } catch {
          alt.correct = true;
        }
      }
    }
    return alt;
  }
}  

[System.Serializable]
public class Answer {
    public static readonly string tipoId = "tipo";
    public static readonly string corretoId = "correta";
    public string id;
    public string resposta;
    public string correta;
    public string tipo;

  /// <summary>
  /// Only the inner text and the correta and tipo attributes are read; resposta is left unset.
  /// </summary>
  public static Answer ReadNode (XmlNode node) {
    Answer q = new Answer();

    q.id = node.InnerText;

    if (node.Attributes[corretoId] != null) {
      q.correta = node.Attributes[corretoId].Value;
    }
    if (node.Attributes[tipoId] != null) {
      q.tipo = node.Attributes[tipoId].Value;
    }
    return q;
  }
}
//=============================================================

public static readonly string idId = "IdQuestion";
public static readonly string refId = "Reference";
public static readonly string styleId = "Style";
public static readonly string alternativesId = "Alternatives";
public static readonly string maxNId = "maxNRep"; //numero maximo de respostas
public static readonly string minNId = "minNRep"; //numero minimo de respostas
public static readonly string alternativeId = "Alternative";
public static readonly string tagsId = "Tags";
public static readonly string tagId = "Tag";
public static readonly string answersId = "Answers";
public static readonly string answerId = "Answer";
public static readonly string recapId = "Recap";
public static readonly string stepId = "StepId";
public static readonly string hintsId = "Hints";
public static readonly string hintId = "Hint";

/// <summary>
/// Only Id, Reference, Style and Tags are optional. Alternatives, Answers, Recap and Hints must
/// exist, or the indexer returns null and the lookup throws.
/// </summary>
public static Question ReadNode (XmlNode node) {
  Question q = new Question();
  if (node[idId] != null) {
    q.id = node[idId].InnerText;
  }
  if (node[refId] != null) {
    q.reference = node[refId].InnerText;
  }
  // An empty Style element keeps the default value.
  if (node[styleId] != null && node[styleId].InnerText.Length > 0) {
    q.style = node[styleId].InnerText;
  }
  if (node[tagsId] != null) {
    XmlNodeList tags = node[tagsId].SelectNodes(tagId);
    foreach (XmlNode n in tags) {
        q.tags.Add(n.InnerText);
    }
  }
  
  int readValue;
  
  //Current code only favor multiple correct options, doesn't truly support arbitrary multiple options
  q.minNResp = 0; //seta o numero minimo de respostas
  q.maxNResp = 1; //seta o número máximo de respostas

  // CHECA O NUMERO MINIMO DE RESPOSTAS (muda, mas não muda para 1)
  if (node[alternativesId].HasAttribute(minNId) && Int32.TryParse(node[alternativesId].Attributes[minNId].Value, out readValue)) {
    q.minNResp = readValue;
  }
  // CHECA O NUMERO MÁXIMO DE RESPOSTAS (necessário por hora)
  if (node[alternativesId].HasAttribute(maxNId) && Int32.TryParse(node[alternativesId].Attributes[maxNId].Value, out readValue)) {
    q.maxNResp = readValue;
  }
  //LoadAlternatives
  XmlNodeList alternativesElement = node[alternativesId].SelectNodes(alternativeId);
  foreach (XmlNode n in alternativesElement) {
    q.alternatives.Add(Question.Alternative.ReadNode(n));
  }
    //LoadAnswers
    XmlNodeList answersElement = node[answersId].SelectNodes(answerId);
    foreach (XmlNode n in answersElement) {
        q.answers.Add(Question.Answer.ReadNode(n));
    }
  
  //LoadRecap
  XmlNodeList recapElement = node[recapId].SelectNodes(stepId);
  foreach (XmlNode n in recapElement) {
    q.recap.Add(n.InnerText);
  }  
  
  //LoadHints
  XmlNodeList hintsElement = node[hintsId].SelectNodes(hintId);
  foreach (XmlNode n in hintsElement) {
    q.hints.Add(n.InnerText);
  }
  
  return q;
}
}
