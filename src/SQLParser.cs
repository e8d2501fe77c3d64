using System;
using System.Collections;

namespace CyvoLix
{
	/// <summary>
	/// Reads SQL text for the query classes. A parameter is written in the text as @name, where
	/// name is the Name of an EPField in the parameter list; text in quotes, in brackets and in
	/// comments is never read as a parameter.
	/// </summary>
	public class SQLParser
	{
		/// <summary>
		/// One piece of SQL text: a word (name, keyword, number or @parameter), a quoted part or
		/// one punctuation character. Depth is the number of open parentheses before it.
		/// </summary>
		internal class Token
		{
			public int Start;
			public int End;
			public int Depth;
			public bool Word;
			public string Text;
			public Token(string s, int start, int end, int depth, bool word)
			{
				Start = start;
				End = end;
				Depth = depth;
				Word = word;
				Text = s.Substring(start, end - start);
			}
			public bool Is(string keyword)
			{
				return Word && string.Compare(Text, keyword, true) == 0;
			}
			/// <summary>
			/// A name: a word that is no number and no @parameter, or text in "", [] or ``.
			/// </summary>
			public bool IsName
			{
				get
				{
					if(Word)
						return !char.IsDigit(Text[0]) && Text[0] != '@';
					return Text.Length > 0 && Text[0] != '\'' && IsQuote(Text[0]);
				}
			}
		}

		private SQLParser()
		{
		}

		/// <summary>
		/// Replaces each @name of the list "parameters" in sql with a "?" placeholder and appends
		/// that parameter to paramMap, once per occurrence, so paramMap follows the placeholders'
		/// order. Other @words are left as they are. For example "a=@x OR b=@x" gives "a=? OR b=?"
		/// and x twice in paramMap.
		/// </summary>
		public static string MapParameters(string sql, FieldList parameters, FieldList paramMap)
		{
			if(sql == null || parameters == null || parameters.Count == 0)
				return sql;
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			int nLast = 0;
			foreach(Token t in Tokenize(sql))
			{
				if(t.Word && t.Text[0] == '@' && t.Text.Length > 1)
				{
					EPField f = parameters[t.Text.Substring(1)];
					if(f != null)
					{
						sb.Append(sql, nLast, t.Start - nLast);
						sb.Append("?");
						nLast = t.End;
						paramMap.AddFieldDup(f);
					}
				}
			}
			sb.Append(sql, nLast, sql.Length - nLast);
			return sb.ToString();
		}

		/// <summary>
		/// The names of the @parameters in sql, each once, in the order they first appear.
		/// </summary>
		internal static string[] ParameterNames(string sql)
		{
			ArrayList lst = new ArrayList();
			ArrayList upper = new ArrayList();
			foreach(Token t in Tokenize(sql))
			{
				if(t.Word && t.Text[0] == '@' && t.Text.Length > 1 && t.Text[1] != '@')
				{
					string s = t.Text.Substring(1);
					if(!upper.Contains(s.ToUpper()))
					{
						upper.Add(s.ToUpper());
						lst.Add(s);
					}
				}
			}
			return (string[])lst.ToArray(typeof(string));
		}

		/// <summary>
		/// Splits sql into tokens; comments and white space are dropped.
		/// </summary>
		internal static ArrayList Tokenize(string s)
		{
			ArrayList lst = new ArrayList();
			int depth = 0;
			int i = 0;
			while(i < s.Length)
			{
				char c = s[i];
				if(char.IsWhiteSpace(c))
					i++;
				else if(c == '-' && i + 1 < s.Length && s[i + 1] == '-')
				{
					while(i < s.Length && s[i] != '\n')
						i++;
				}
				else if(c == '/' && i + 1 < s.Length && s[i + 1] == '*')
				{
					int k = s.IndexOf("*/", i + 2);
					i = (k < 0) ? s.Length : k + 2;
				}
				else if(IsQuote(c))
				{
					char cEnd = (c == '[') ? ']' : c;
					int k = i + 1;
					while(k < s.Length)
					{
						if(s[k] == cEnd)
						{
							// a doubled closing quote stands for one quote inside the text
							if(k + 1 < s.Length && s[k + 1] == cEnd)
								k += 2;
							else
								break;
						}
						else
							k++;
					}
					k = Math.Min(k + 1, s.Length);
					lst.Add(new Token(s, i, k, depth, false));
					i = k;
				}
				else if(IsWordChar(c) || (c == '@' && i + 1 < s.Length && (IsWordChar(s[i + 1]) || s[i + 1] == '@')))
				{
					int k = i + 1;
					while(k < s.Length && (IsWordChar(s[k]) || s[k] == '@'))
						k++;
					lst.Add(new Token(s, i, k, depth, true));
					i = k;
				}
				else
				{
					if(c == ')' && depth > 0)
						depth--;
					lst.Add(new Token(s, i, i + 1, depth, false));
					if(c == '(')
						depth++;
					i++;
				}
			}
			return lst;
		}

		internal static bool IsQuote(char c)
		{
			return c == '\'' || c == '"' || c == '[' || c == '`';
		}
		private static bool IsWordChar(char c)
		{
			return char.IsLetterOrDigit(c) || c == '_' || c == '$' || c == '#';
		}

		/// <summary>
		/// Removes the delimiters around a quoted name: [Order Date] gives Order Date.
		/// </summary>
		internal static string Unquote(string s)
		{
			if(s.Length >= 2 && s[0] != '\'' && IsQuote(s[0]))
			{
				char cEnd = (s[0] == '[') ? ']' : s[0];
				if(s[s.Length - 1] == cEnd)
					return s.Substring(1, s.Length - 2).Replace(new string(cEnd, 2), new string(cEnd, 1));
			}
			return s;
		}

		/// <summary>
		/// True for a plain name or a dotted path of names: Amount, o.[Amount], dbo.Orders.
		/// </summary>
		internal static bool IsNamePath(string s)
		{
			ArrayList toks = Tokenize(s);
			if(toks.Count % 2 == 0)
				return false;
			for(int i = 0; i < toks.Count; i++)
			{
				Token t = (Token)toks[i];
				if((i % 2 == 0 && !t.IsName) || (i % 2 == 1 && t.Text != "."))
					return false;
			}
			return true;
		}

		/// <summary>
		/// The column name a select-list expression yields: the last part of a name such as
		/// o.[Amount] (here Amount); for anything else, the expression itself.
		/// </summary>
		internal static string ColumnNameOf(string expr)
		{
			if(!IsNamePath(expr))
				return expr;
			ArrayList toks = Tokenize(expr);
			return Unquote(((Token)toks[toks.Count - 1]).Text);
		}
	}
}
