using System;

namespace CyvoLix
{
	/// <summary>
	/// Bits of clsPropertyDesc.nAttributes under the names the performers use: 1 marks the Name
	/// property, 2 lets a property picker offer every property, read-only at run time included.
	/// </summary>
	public enum SetIDFlags { SIF_NAME = 1, SIF_ALLPROPERTIES = 2 };
	public enum eDescAttributes { MainAttribute = 1, WritableAttribute = 2 };
	public enum DesignPropAttribs { Deleteable = 1 };
	public enum PerformerPropAttributes { BindWriteAttr = 2 };
	public class PropertyAttributes
	{
		public const int DesignTimeOnly = 1;
		public const int IgnoreDefaultValue = 2;
	}

	/// <summary>
	/// EPConnectionString.ServerType values: 0 = OleDb (Access), 1 = MS SQL, 2 = ODBC.
	/// </summary>
	public enum ServerTypes { ACCESS = 0, SQLSERVER = 1, ODBC = 2 };
	public class dbTypes
	{
		public const byte OLEDB = 0;
		public const byte MSSQL = 1;
		public const byte ODBC = 2;
	}
	public class dbLib
	{
		public const int OLEDB = 0;
		public const int SQLNET = 1;
		public const int ODBCLIB = 2;
	}

	/// <summary>
	/// Indexes of texts in the ep tables: UIMenu in ep.objMenus, UIButton in ep.objButtons,
	/// UIForms in ep.objUIForms.
	/// </summary>
	public enum UIMenu { New_Action = 0, Boolean_On_Off = 1, Edit_Properties = 2, ShowConnections = 18 };
	public enum UIButton { Delete = 2 };
	public enum UIForms { Edit_properties = 59 };

	/// <summary>
	/// Text subsets of a performer's UI texts and its category in ep.objCtrlTypes.
	/// </summary>
	public enum No { WidgetType = 0, WidgetProperties = 100, WidgetPropertyDesc = 300,
		WidgetEvents = 600, WidgetEventDesc = 800, WidgetMethods = 1000, WidgetMethodDesc = 1200, eData = 5 };

	public class clsCtrlTypes
	{
		public enum UICats { PERFORMERS = 5 };
	}

	/// <summary>
	/// The form the host gives for OnRequestMainForm.
	/// </summary>
	public class enumRequestFormTypes
	{
		public const int byType = 0;
	}

	/// <summary>
	/// Method id of an action that runs its own task (clsAction.objTask) instead of a method of
	/// a performer.
	/// </summary>
	public class Performer
	{
		public enum enumEPFunctions { Execute_action_list = -100 };
	}

	public class EPConstants
	{
		public enum UICategoryIDs { System = 0 };
		public enum UISubsets { ListBoxItem = 1600, LoadTF = 1650 };
		public enum Form_ListBoxItem { Title = 0 };
		public enum Form_LoadTF { Title = 0 };
		public enum Obj_UIForms { Ok = 2, Cancel = 3 };
		public enum Obj_Menus { Name = 3 };
	}
}
