/*
 * Enums for database qualifier-delimiter styles and save-file choices; Unknown and
 * SaveToOriginalFile are 0, the defaults.
 */
namespace CyvoLix
{
	public enum EnumQulifierDelimiter
    {
        Unknown,
        Microsoft,
        MySQL,
        PostgresSQL,
    }
	public enum EnumSaveFile
    {
        SaveToOriginalFile,
        SaveToFilename,
        AskFilename,
    };
}
