namespace CyvoLix
{
	/// <summary>
	/// Values start at 0 and are numbered in order, so stored or cast integers depend on this
	/// order; add new members only at the end.
	/// </summary>
	public enum enmNonQueryType {Insert=0, Update, Delete};
	public enum enmQueryType {SELECT_QUERY = 0, FROM_QUERY, WHERE_QUERY, GROUPBY_QUERY, ORDERBY_QUERY};
	public enum enumRecSource {Table = 0,View,StoredProcedure};
	public enum enumSourceTextDelimiter { TAB = 0, Comma };
	public enum enmTableRelation {INNER=0, LEFT, RIGHT, NONE};
	public enum enumChildCreation {NotCreate = 0, Create, CreateNoRecursive};
	public enum enumDBType {SQLServer = 0, OleDB};

#if DUPLICATE_COPY // built from epPropertyWnd.cs, where a public class exposes it
	internal enum enumEditType:int {NORMAL=0, EDIT, LIST, DIALOG};
#endif
	public enum enumLogicType {Equal = 0, NotEqual, Contains, Included, BeginWith, EndWith, Larger, Smaller, LargerEqual, SmallerEqual};
	/// <summary>
	/// Starts with the same values as enumLogicType (Equal through SmallerEqual, 0 to 9), so the
	/// two can be cast to each other in that range; BeginOf and later have no match in
	/// enumLogicType.
	/// </summary>
	public enum enumLogicType2 {Equal = 0, NotEqual, Contains, Included, BeginWith, EndWith,
									  Larger, Smaller,LargerEqual,SmallerEqual,BeginOf,EndOf,
		/// <summary>
		/// Each _NoCase member repeats an earlier one but without case sensitivity, e.g.
		/// Equal_NoCase is 12.
		/// </summary>
		Equal_NoCase, NotEqual_NoCase, Contains_NoCase, Included_NoCase, BeginWith_NoCase, EndWith_NoCase,
		BeginOf_NoCase, EndOf_NoCase
	};

	public enum enumTaskSelect {NONE=0,TASK,ACTION,TASK_ACTION};
	public enum enumPicSizeMode {Normal=0, AutoSize, CenterImage, StretchImage, FitToSize};
	public enum enumWinState {None = 0, Show, TopMost};
	public enum enumDTMethod {Direct = 0, LAN, FTP, EMail};
	public enum enumSchedule {None=0,Hourly,Daily};

	internal enum enumAddFileResult {OK=0,SYS,ADDED,CANCEL,NOTYPES};
	public enum enmTailCallStatus {START=0,STEP,FINISH}
	public enum enumPerformerType {PAGE = 0, CONTROL, OTHER};
	/// <summary>
	/// Starts at 1, so a zero default is not a valid member and can show the value was never set.
	/// </summary>
	public enum enumSecurityTypes {NotProtected=1,Protected=2,Restricted=3};

	public enum enumLicRegStatus {NONE=0,REG,LIC,UNREG};
	public enum enumPA_unit { Pixel = 0,Inch,Centimeter};
	/// <summary>
	/// Starts at 1, so 0 is not a defined option.
	/// </summary>
	public enum enumPrintOption {BestFit = 1, StretchToPage, Scale};
	public enum enumTextOrientation {Horizontal = 0, TopDown, BottomUp};
	public enum enumDroptype {NONE = 0, STRING, FILE, FOLDER, FILES, FOLDERS, PERFORMER};
	internal enum enumCellDrawType {Draw_None = 0, Draw_CreateCell, Draw_curCell, Draw_PrevBlock, Draw_block, Draw_blockCreateCell, Draw_blockDrawCell};
	internal enum enumCursorType {Default = 0, Hand};
	#region PageSize
	/// <summary>
	/// No explicit values: Custom is 0 and each size follows in order, e.g. A4 is 7 and B0 is 14,
	/// so inserting a member changes every stored value after it.
	/// </summary>
	public enum enumPA_size
	{
		Custom,
		A04,
		A02,
		A0,
		A1,
		A2,
		A3,
		A4,
		A5,
		A6,
		A7,
		A8,
		A9,
		A10,
		
		B0,
		B1,
		B2,
		B3,
		B4,
		B5,
		B6,
		B7,
		B8,
		B9,
		B10,
		
		C0,
		C1,
		C2,
		C3,
		C4,
		C5,
		C6,
		C7,
		C8,
		C9,
		C10
	}
  #endregion

}
