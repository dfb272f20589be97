using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Converts text between the user markup (openOut/closeOut) and the internal markup
/// (openIn/closeIn) using the tags list.
/// </summary>
public class RichTextOrganizer 
{
	public string ProcessIn(string targetText)
	{
		return Process (targetText, true);
	}

	/// <summary>
	/// pIn true turns user markup into internal markup; false goes the other way.
	/// </summary>
	public string Process(string targetText, bool pIn)
	{
		
		string outText = "";
		Stack<int> open = new Stack<int>();
		int i = 0;
		while(i < targetText.Length)
		{
			
			string s;
			// Each call consumes text up to and including the next tag, so this loop moves forward
			// until the whole string is used.
			i +=  ProcessOne(targetText.Substring(i), open, pIn, out s);
			outText += s;
		}
		while(open.Count > 0)
		{
			outText += GetTag(-open.Pop(), !pIn);
		}
		return outText;
	}



	private int ProcessOne(string text, Stack<int> open, bool reverse, out string outText)
	{
		
		bool outTag = reverse;
		bool inTag = !reverse;
		outText = "";
		for(int i = 0; i < text.Length;i++)
		{
			int tag = CheckTag (text.Substring(i), outTag);

			if(tag !=0)
			{
				if(tag >0)
				{
					open.Push (tag);
					outText = text.Substring (0,i)+GetTag(tag,inTag);
					return i + GetTag(tag, outTag).Length;
				}else
				{
					outText = text.Substring (0, i);
					int[] tags = CheckAllTags(GetTag(tag,outTag), outTag);
					int t = 0;
					for(t = 0 ; t < tags.Length;t++)
					{
						if(open.Contains(-tags[t]))
						{
							break;
						}
					}
					
					// A closing tag with no matching open tag is dropped.
					if(t == tags.Length)
					{
						return i + GetTag(tag,outTag).Length;
					}
					Stack<int> tagStack = new Stack<int>();
					// Tags opened after the one being closed are closed first and then reopened,
					// so output nesting stays valid. For example, "{b}x{i}y{/b}z" closes i, closes
					// b, then reopens i.
					while(GetTag(-open.Peek(), outTag) != GetTag(tag,outTag))//discard of any other tags untill it finds the equivalent tag or empties
					{
						int oldTag = open.Pop ();
						//add the pop with the mirrored version
						outText += GetTag(-oldTag, inTag);
						tagStack.Push (oldTag);
					}

					//remove the same tag from the pile too
					int thisTag = open.Pop();
					outText += GetTag(-thisTag,inTag);
					while(tagStack.Count > 0)
					{
						int oldTag = tagStack.Pop ();
						outText += GetTag(oldTag, inTag);
						open.Push (oldTag);
					}
					
					
					return (i+GetTag(tag, outTag).Length);
				}
			}
			
		}

		//if no motherfucking tags
		outText = text;
		// Tags still open when no tag remains are closed here; Process closes any left when the
		// text ends on a tag.
		while(open.Count >0)
		{
			//add everything left over to the end
			outText+=GetTag(-open.Pop(), inTag);
		}

		return text.Length;
	}

	#region textToolbox

	private int CheckTag(string targetText, bool outTag)
	{
		
		for(int i = 0; i < tags.Count;i++)
		{
			if(targetText.StartsWith(tags[i].OpenTag(outTag)))
			{
				// Tag numbers start at one: +n is an opening tag and -n a closing tag, and 0 means
				// no tag. The first matching entry in the list wins.
				return i+1 ;
			}else if(targetText.StartsWith(tags[i].CloseTag(outTag)))
			{
				
				return -(i+1 );
			}
		}
		return 0;
	}

	private int[] CheckAllTags(string targetText, bool outTag)
	{
		List<int> retVal = new List<int> ();

		for(int i = 0; i < tags.Count;i++)
		{
			if(targetText.StartsWith(tags[i].OpenTag(outTag)))
			{
				retVal.Add (i+1);
			}
			if(targetText.StartsWith(tags[i].CloseTag(outTag)))
			{
				retVal.Add (-(i+1));
			}
		}
		return retVal.ToArray ();
	}

	public string GetTag(int index, bool outTag)
	{

		int nIndex = Mathf.Abs (index)-1;
		if(nIndex < 0 || nIndex >= tags.Count)
		{
			return "";
		}else if(index > 0)
		{
			if(outTag)
			{
				return tags[nIndex].openOut;
			}else
			{
				return tags[nIndex].openIn;
			}

		}else if(outTag)
		{
			return tags[nIndex].closeOut;
		}else
		{
			return tags[nIndex].closeIn;
		}

	}
	#endregion

	public List<TagHolder> tags = new List<TagHolder> ();

	[System.Serializable]
	public class TagHolder
	{
		public string openIn;//tag for internal purposes ex: <b>
		public string closeIn;//ex: <\b>
		public string openOut;//tag for the user ex: {b}~
		public string closeOut; //ex: {\b}
		public TagHolder(string openIn, string closeIn)
		{
			this.openIn = openIn;
			this.closeIn = closeIn;
		}
		public TagHolder(){}
		public string OpenTag(bool outTag)
		{
			
			if(outTag)
			{
				return openOut;
			}
			return openIn;
		}
		public string CloseTag(bool outTag)
		{
			if(outTag)
			{
				return closeOut;
			}
			return closeIn;
		}
	}
}
