using System;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// The drop-down list a lookup editor puts in a grid cell. Its items are LookupConst objects:
	/// sName is shown, val is the value written to the field at UpdateFieldIndex. This class
	/// itself offers Yes (true) and No (false), for a Boolean field.
	/// </summary>
	public class ComboLook : ComboBox
	{
		protected int nUpdateField = -1;

		public ComboLook() : this(true)
		{
		}
		protected ComboLook(bool bYesNo)
		{
			this.DropDownStyle = ComboBoxStyle.DropDownList;
			this.FormattingEnabled = true;
			this.Format += new ListControlConvertEventHandler(this.onFormat);
			if(bYesNo)
			{
				this.Items.Add(MakeItem("Yes", true));
				this.Items.Add(MakeItem("No", false));
			}
		}
		/// <summary>
		/// Position, in the grid's field list, of the field that the picked value goes to.
		/// </summary>
		public int UpdateFieldIndex
		{
			get { return nUpdateField; }
		}
		public void SetUpdateFieldIndex(int i)
		{
			nUpdateField = i;
		}
		protected static LookupConst MakeItem(string name, object v)
		{
			LookupConst c = new LookupConst();
			c.sName = name;
			c.val = v;
			return c;
		}
		private void onFormat(object sender, ListControlConvertEventArgs e)
		{
			LookupConst c = e.ListItem as LookupConst;
			if(c != null)
				e.Value = c.sName;
		}
	}

	/// <summary>
	/// Offers the fixed options of a DataEditorLookup, added by the editor.
	/// </summary>
	public class ComboLookupConsts : ComboLook
	{
		public ComboLookupConsts() : base(false)
		{
		}
	}

	/// <summary>
	/// Offers the rows of a lookup query (DataEditorLookupDB).
	/// </summary>
	public class ComboLookupData : ComboLook
	{
		public ComboLookupData() : base(false)
		{
		}
		/// <summary>
		/// Replaces the items with the rows of query: with one column its value is both shown and
		/// written; with more, the first column is the value and the second the text shown. A
		/// connection opened here is closed again. False when the query fails.
		/// </summary>
		public bool LoadData(string query, OleDbConnection cnn)
		{
			bool bOpened = false;
			OleDbDataReader dr = null;
			try
			{
				if(cnn.State == ConnectionState.Closed)
				{
					cnn.Open();
					bOpened = true;
				}
				OleDbCommand cmd = cnn.CreateCommand();
				cmd.CommandText = query;
				dr = cmd.ExecuteReader();
				this.Items.Clear();
				while(dr.Read())
				{
					object v = dr.GetValue(0);
					object txt = (dr.FieldCount > 1) ? dr.GetValue(1) : v;
					this.Items.Add(MakeItem(Convert.ToString(txt), v));
				}
				return true;
			}
			catch(Exception ex)
			{
				clsAppGlobals.NotifyException(this, ex);
				return false;
			}
			finally
			{
				if(dr != null)
					dr.Close();
				if(bOpened)
					cnn.Close();
			}
		}
	}
}
