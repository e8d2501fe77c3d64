using System;
using System.Data;
using System.Data.Odbc;
using System.IO;
using CyvoLix;

namespace CyvoLix.Tests
{
	/// <summary>
	/// Builds a project against the PostgreSQL server that tests/dbserver starts, through the
	/// project's own API: one page of group boxes (which act as buttons through their MouseUp
	/// event, or show a bound field) and data performers, the server's connection in
	/// LibItemData.DBConnects, actions, tasks and event handlers. The server is found through the
	/// settings tests/dbserver reads: CYVOLIX_DB_HOST, _PORT, _NAME, _USER, _PASSWORD, and
	/// CYVOLIX_DB_DRIVER for the ODBC driver's name.
	/// </summary>
	public class DataProject : SampleProject
	{
		public const int ConnectionID = 1;
		public const int ID_BoxDataBind = 17;
		public const int IDE_BoxMouseUp = 2;

		public static string Setting(string name, string def)
		{
			string s = Environment.GetEnvironmentVariable("CYVOLIX_DB_" + name);
			return string.IsNullOrEmpty(s) ? def : s;
		}
		public static string ConnectString
		{
			get
			{
				return "Driver={" + Setting("DRIVER", "PostgreSQL Unicode") + "};Server=" + Setting("HOST", "127.0.0.1")
					+ ";Port=" + Setting("PORT", "5433") + ";Database=" + Setting("NAME", "cyvolix") + ";";
			}
		}

		/// <summary>
		/// The server as an ODBC connection of the project: the account and password go into the
		/// connection's own fields, PostgreSQL's double quotes delimit names.
		/// </summary>
		public static EPConnectionString Connection()
		{
			EPConnectionString cn = new EPConnectionString();
			cn.ConnectionID = ConnectionID;
			cn.Name = "Shop";
			cn.ServerType = 2;
			cn.Delimeter = EnumQulifierDelimiter.PostgresSQL;
			cn.AllowTop = false;
			cn.SetString(1, ConnectString);
			cn.UserAccount = "Uid=" + Setting("USER", "cyvolix");
			cn.SetUserPass(1, Setting("PASSWORD", "cyvolix"));
			return cn;
		}

		/// <summary>
		/// Runs statements on the server directly, to make the tables a test starts from.
		/// </summary>
		public static void Exec(params string[] sql)
		{
			using(OdbcConnection c = new OdbcConnection(Connection().ConnectionString))
			{
				c.Open();
				foreach(string s in sql)
				{
					OdbcCommand cmd = c.CreateCommand();
					cmd.CommandText = s;
					cmd.ExecuteNonQuery();
				}
			}
		}

		public DataProject()
		{
			lib.ItemType = LibItemData.ITEMTYPE_PAGE;
			lib.ItemID = 1;
			lib.AddDBConnection(Connection());
			page = lib.CreatePage();
			Place(page, 20, 20, 640, 480);
		}

		/// <summary>
		/// A SELECT parsed by the query builder's parser on the project's connection, which types
		/// its fields from the server.
		/// </summary>
		public static EPQuery Query(string sql)
		{
			EPQuery q = new EPQuery();
			q.QueryName = "Query1";
			q.SetConnection(Connection());
			QueryParser parser = new QueryParser();
			parser.LoadData(q);
			string err;
			EPQuery ret = parser.ParseQuery(sql, out err);
			if(ret == null)
				throw new Exception(err);
			return ret;
		}

		public T Add<T>(T p, int id, string name) where T : IPerformer
		{
			p.ID = id;
			p.ParentID = page.ID;
			p.setDefault();
			((Iepid)p).InstanceName = name;
			System.Windows.Forms.Control c = p as System.Windows.Forms.Control;
			if(c != null)
				page.Controls.Add(c);
			else
				page.AddChildPerformer(p);
			return p;
		}

		public DataQuery AddQuery(int id, string name, EPQuery q)
		{
			DataQuery dq = Add(new DataQuery(), id, name);
			((IProperties)dq).setProperty(DataQuery.ID_Query, null, q);
			return dq;
		}

		/// <summary>
		/// A DataUpdator on the project's connection running sql, its parameters typed as the
		/// parameters dialog leaves them: name and type pairs, e.g. "qty", OleDbType.Integer.
		/// </summary>
		public DataUpdator AddUpdator(int id, string name, string sql, params object[] types)
		{
			DataUpdator du = Add(new DataUpdator(), id, name);
			((IProperties)du).setProperty(DataUpdator.ID_Connect, null, Connection());
			SQLNoneQuery cmd = new SQLNoneQuery();
			cmd.dbConnect = Connection();
			string err;
			if(!cmd.parseSQLNoneQuery(sql, out err))
				throw new Exception(err);
			((IProperties)du).setProperty(DataUpdator.ID_SQL, null, cmd);
			FieldList prms = (FieldList)((IProperties)du)[DataUpdator.ID_Parms].objProperty.getCoreValue();
			for(int i = 0; i < types.Length; i += 2)
				prms[(string)types[i]].OleDbType = (System.Data.OleDb.OleDbType)types[i + 1];
			return du;
		}

		public clsGroupBox AddBox(int id, int x, int y, string text)
		{
			clsGroupBox box = Add(new clsGroupBox(), id, "Box" + id);
			Place(box, x, y, 150, 40);
			((IProperties)box).setProperty(ID_BoxText, null, text);
			return box;
		}

		/// <summary>
		/// Binds the box's text to a field of a data performer (its DataBind property).
		/// </summary>
		public void Bind(clsGroupBox box, IPerformer table, string field)
		{
			DataBind db = new DataBind();
			db.table = new clsPerformer(table);
			db.field = new EPField(0, field);
			((IProperties)box).setProperty(ID_BoxDataBind, null, db);
		}

		/// <summary>
		/// A reference to a property of a performer of the page, for an action parameter.
		/// </summary>
		public clsProperty Ref(IPerformer p, int propertyID, object key)
		{
			clsPerformerProp pp = new clsPerformerProp();
			pp.PageID = page.ID;
			pp.PerformerID = p.ID;
			pp.PropertyID = propertyID;
			pp.AdditionalID = key;
			clsProperty prop = new clsProperty();
			prop.setProperty(pp);
			return prop;
		}

		/// <summary>
		/// A task or action as an action parameter (BatchExecute's).
		/// </summary>
		public static clsProperty Actions(int id, bool bIsTask)
		{
			clsPerformerActions acts = new clsPerformerActions();
			acts.ActionID = id;
			acts.bIsTask = bIsTask;
			return new clsPropActions(acts);
		}

		public static clsProperty Field(string name)
		{
			return new PropField(new EPField(0, name));
		}

		public int Action(IPerformer p, int methodID, params clsProperty[] ps)
		{
			clsAction act = new clsAction();
			act.sName = p.InstanceName + "." + methodID + "." + (lib.Actions == null ? 0 : lib.Actions.Length);
			act.nPageID = page.ID;
			act.nPerformerID = p.ID;
			act.nMethodID = methodID;
			foreach(clsProperty prop in ps)
				act.addParam(prop);
			lib.SaveAction(act);
			return act.nID;
		}

		/// <summary>
		/// Sets a property of a box: the SetProp method (1) with the box's property and a value.
		/// </summary>
		public int SetText(clsGroupBox box, clsProperty value)
		{
			clsPropPerformerProp target = new clsPropPerformerProp();
			clsPerformerProp pp = (clsPerformerProp)target.getValue();
			pp.PageID = page.ID;
			pp.PerformerID = ((IPerformer)box).ID;
			pp.PropertyID = ID_BoxText;
			return Action(box, 1, target, value);
		}

		public void OnEvent(IPerformer p, int eventID, int task)
		{
			lib.SaveEventHandler(page.ID, p.ID, eventID, task, 0);
		}

		/// <summary>
		/// Releases a box's mouse button the way Windows Forms does, through OnMouseUp, which
		/// fires its MouseUp event.
		/// </summary>
		public static void Press(System.Windows.Forms.Control c)
		{
			typeof(System.Windows.Forms.Control).GetMethod("OnMouseUp", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.Invoke(c, new object[] { new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, 5, 5, 0) });
		}
	}
}
