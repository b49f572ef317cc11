using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace LibM5
{
	//------------------------------------------------
	//Splits commands manager
	//------------------------------------------------
	public class ClassSplitRenrorix
	{
		public class ClassRenrorixData
		{
			public string Cmd;
			public string Value;
			public string Comment;
			public ClassRenrorixData()
			{
				Cmd = "";
				Value = "";
				Comment = "";
            }
		}
		/// <summary>
		/// Returns one entry per SplitCmd segment, or null on error. Only the first "=" splits, so
		/// "A=B=C" gives Cmd "A" and Value "B=C".
		/// </summary>
		public static List<ClassRenrorixData> Split(string cmd)
		{
			List<string> SplitStringList = new List<string>();
			int FirstIndexInString = -1;// 1_Command/Parameter
			int FirstIndexOfComment = -1;
			int SecondIndexOfComment = -1;
			List<ClassRenrorixData> SplitRenrorixDataList = new List<ClassRenrorixData>();


			try
			{
				//teh commad is splitted
				 
				SplitStringList = SplitCmd(cmd);

				//..for each command in splittedList
				int i;
				var loopTo = SplitStringList.Count - 1;
				for (i = 0; i <= loopTo; i++)
				{
					ClassRenrorixData MyRenrorix = new ClassRenrorixData();

					//the comment and the command/value are splitted
					FirstIndexOfComment = SplitStringList[i].IndexOf(":'");
					SecondIndexOfComment = FirstIndexOfComment >= 0 ? SplitStringList[i].IndexOf("'", FirstIndexOfComment + 2) : -1;

					string StrCommand = "";

					// Without a closing quote the ":'" text stays in StrCommand and ends up in the
					// value.
					if (FirstIndexOfComment >= 0 && SecondIndexOfComment >= 0)
					{
						//There's a comment, it's added in a list and the item is deleted
						MyRenrorix.Comment = SplitStringList[i].Substring(FirstIndexOfComment + 1, SecondIndexOfComment - FirstIndexOfComment);

						//Each command is splitted in "Command" and in "Value"
						StrCommand = SplitStringList[i].Substring(0, FirstIndexOfComment);
					}
					else
					{
						//There's not a comment
						StrCommand = SplitStringList[i];
					}


					//You search for a character "="

					FirstIndexInString = StrCommand.IndexOf("=");
					if (FirstIndexInString >= 0)
					{
						MyRenrorix.Cmd = StrCommand.Substring(0, FirstIndexInString);
						MyRenrorix.Value = StrCommand.Substring(FirstIndexInString + 1, StrCommand.Length - 1 - FirstIndexInString);
					}
					else
					{
						//there's no = in the text, so the command is only in the truncated text (the whole text looking for character ":" has already been cut)
						MyRenrorix.Cmd = StrCommand;
						MyRenrorix.Value = "";
					}
					SplitRenrorixDataList.Add(MyRenrorix);
				}

				return SplitRenrorixDataList;
			}
			catch (Exception ex)
			{
			}
			return null;//on error null is returned
		}

        /// <summary>
        /// Always returns one more entry than separators found, so "" gives one empty entry and
        /// "A=1;B=2;" gives "A=1", "B=2" and a trailing "".
        /// </summary>
        public static List<string> SplitCmd(string cmd)
		{
            //splits the commands by the separator ";" except inside the comments ":' ... '", which stay included

            try
			{
				List<int> i_sep = new List<int>();
				List<int> comStart = new List<int>();
				List<int> comEnd = new List<int>();
				int iTmp = 0;
				int last_i_sep = 0;
				bool foundCommentStart = false;
				List<string> SplitList = new List<string>();
				StringBuilder SBuilder;
				int SBLen = -1;

				//At first, he finds all the punctuation marks of the string = i_sep
				SBuilder = new StringBuilder(cmd);
				SBLen = SBuilder.Length;

				//HERE IT IS MARK SEPARTORS
				for (iTmp = 0; iTmp <= (SBLen - 1); iTmp++)
				{

					//start of a comment ":'"
					if (foundCommentStart == false)
					{
						// The bounds check stops a ':' in the last position from reading past the
						// end.
						if (iTmp + 1 <= SBLen - 1 && SBuilder[iTmp] == ':' && SBuilder[iTmp + 1] == '\'')
						{
							foundCommentStart = true;
							comStart.Add(iTmp);
						}
					}
					else if (iTmp>0 && SBuilder[iTmp - 1] != ':' && SBuilder[iTmp] == '\'' )
					{
						foundCommentStart = false;
						comEnd.Add(iTmp);
					}

					if ((foundCommentStart == false) && SBuilder[iTmp] == ';')
					{
						i_sep.Add(iTmp);
					}
				}

				//I GO TO CUT THEM TO MY PUNCTUATION IN I_SEP.
				//I run through the list with seperators or commas from 0 to mx (i_sep.)
				int i_i_sep = 0, taglio = 0;

				var loopTo = i_sep.Count - 1;
				for (i_i_sep = 0; i_i_sep <= loopTo; i_i_sep++)
				{
					taglio = i_sep[i_i_sep] - last_i_sep;
					//the part from the last separator up to the current separator is copied
					char[] ent = new char[taglio];
					SBuilder.CopyTo(last_i_sep, ent, 0, taglio);
					StringBuilder ent_s = new StringBuilder(new string(ent));

					//at this point in ent_s there is a cut to z. position i_sep
					SplitList.Add(ent_s.ToString());
					// Moves past the separator so it never appears in a segment.
					last_i_sep = i_sep[i_i_sep] + 1;
				}

				//the last part after the last separator is cut
				taglio = SBLen - last_i_sep;
				char[] ent1 = new char[taglio];
				SBuilder.CopyTo(last_i_sep, ent1, 0, taglio);
				StringBuilder ent_s1 = new StringBuilder(new string(ent1));

				//at this point in ent_s there is a cut to z. position i_sep
				SplitList.Add(ent_s1.ToString());

				return SplitList;
			}
			catch (Exception ex)
			{
			}
			return null;//on error null is returned
		}
	}
}
