/*
 * Maps a qualifier-delimiter setting to the characters that open and close a quoted identifier,
 * one method for each side.
 */
namespace CyvoLix
{
	/// <summary>
	/// DatabaseEdit 輔助Lib
	/// </summary>
	public sealed class DatabaseEditUtil
	{
		/// <summary>
		/// The private constructor leaves the class usable only through its static methods.
		/// </summary>
		private DatabaseEditUtil()
		{
		}

		/// <summary>
		/// 名稱開頭分隔字元(MS SQL為方括號)
		/// </summary>
		/// <returns></returns>
		public static string SepBegin(EnumQulifierDelimiter delim){
			switch(delim)
			{
				case EnumQulifierDelimiter.Microsoft:
					return "[";
				case EnumQulifierDelimiter.MySQL:
					return "`";
				case EnumQulifierDelimiter.PostgresSQL:
					return "\"";
				default:
					// Unlisted delimiter values give an empty string, so names built with it stay
					// unquoted.
					return "";
			}
		}

		/// <summary>
		/// 名稱結尾分隔字元(MS SQL為方括號)
		/// </summary>
		/// <returns></returns>
		public static string SepEnd(EnumQulifierDelimiter delim){
			switch(delim)
			{
				case EnumQulifierDelimiter.Microsoft:
					return "]";
				case EnumQulifierDelimiter.MySQL:
					return "`";
				case EnumQulifierDelimiter.PostgresSQL:
					return "\"";
				default:
					return "";
			}
		}

	}
}
