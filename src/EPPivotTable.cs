/*
 * Shows the records of a data query as a cross-tab grid and writes edits back to one database
 * table. reloadData builds a DataTable whose leading columns are the data query's ordinary fields.
 * One value column follows for each record of the column query, and then an optional sum column.
 * The table is filled from the data query, ordered by the pivot's sort fields. The DataTable event
 * handlers flag edited cells per row and per value column in ChangeIndicators, and saveData turns
 * each flag into a DELETE, UPDATE or INSERT built by the command builders, whose parameter order
 * it must mirror. New or duplicate rows are finished later on the UI thread through a one-shot
 * timer. bLoaded is cleared while the code itself reloads or fixes up rows, so the handlers ignore
 * those changes, and the rest of the class exposes the grid to the host designer as a performer
 * with properties, methods, events, serialization and drag-and-drop.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;
using System.Runtime.Serialization;

namespace CyvoLix
{
	/// <summary>
	/// Summary description for EPPivotTable.
	/// </summary>
	[Serializable]
	public class EPPivotTable : DataGrid, IPerformer, Iepid, IProperties, ISerializable, IUIResource, IDesignKeyControl, IJet, IControlAttributes
	{
		/// <summary>
		/// Save and New buttons drawn in the caption bar. They are shown only when the grid is
		/// editable and its caption is visible, and OnResize keeps them at the right edge.
		/// </summary>
		protected Button btSave = null;
		protected Button btNew = null;
		/// <summary>
		/// The DataTable bound to the grid. Columns 0 to valueStart-1 hold the data query's
		/// ordinary fields and the next nValueColCount columns hold one pivoted value each. A final
		/// pivotSum column exists only when bUseSum is set. With valueStart 2 and three value
		/// columns, the value cells are ordinals 2, 3 and 4 and the sum is ordinal 5.
		/// </summary>
		protected DataTable pivotTable = null;
		/// <summary>
		/// One entry per table row, matched by row index, each holding nValueColCount+1 flags. Flag
		/// j marks value column j as edited, and the last flag marks a change in any other column.
		/// It stays null while the grid is read-only, and saveData never looks past its length.
		/// </summary>
		protected CellChangeIndicator[] ChangeIndicators = null;
		/// <summary>
		/// One entry per record of the column query, in read order. Each carries the header caption
		/// and the link field values that decide which data records fall into that column.
		/// </summary>
		protected ValueColumn[] valueColumns = null;
		/// <summary>
		/// Value column widths restored from serialized data. reloadData applies an entry only when
		/// it lies between 4 and 299 pixels.
		/// </summary>
		protected int[] valueColumnSizes = null;
		/// <summary>
		/// Number of value columns built by the last reload; flag index nValueColCount in each
		/// indicator is therefore the whole-row flag.
		/// </summary>
		protected int nValueColCount = 0;
		/// <summary>
		/// Count of leading non-value columns, which is also the ordinal of the first value column;
		/// value column j sits at ordinal j+valueStart.
		/// </summary>
		protected int valueStart = 0;
		/// <summary>
		/// Row of the grid's current cell, set by OnCurrentCellChanged and by RowChanged for a new
		/// row. SetValue and SetFieldValue write into this row, and -1 means there is none.
		/// </summary>
		protected int nCurRow = -1;
		/// <summary>
		/// Set when the ReadOnly property is true, when the pivot definition is not updateable, or
		/// when the first sort field has no table name. Every edit and save path returns early
		/// while it holds.
		/// </summary>
		protected bool bReadOnly = true;
		protected bool bUseSum = false;
		protected int nSumSize = 30;
		/// <summary>
		/// Gates all DataTable handlers and addNewRow. It is false until setDefault or
		/// OnDeserialize runs. reloadData, DoAddRow and DoClearRow clear it around their own table
		/// changes, so rows they add or remove are not taken as user edits, and they restore the
		/// earlier value afterwards.
		/// </summary>
		protected bool bLoaded = false;

		// Property variables
		private const short VERSION = 1;

		// added
		protected DataRow rowToDelete = null;
		/// <summary>
		/// One-shot timer that defers DoAddRow or DoClearRow. A new request disposes the pending
		/// one, so only the latest request runs.
		/// </summary>
		protected System.Threading.Timer tmTailCall = null;
		/// <summary>
		/// Upper-cased table that edits are written to, taken from the first sort field. A field's
		/// column is writable only when its own table name matches this one.
		/// </summary>
		protected string TableName = "";
		/// <summary>
		/// Quote characters placed around table and field names in generated SQL; each load and
		/// each command builder refreshes them from the data query's connection. With [ and ] a
		/// name becomes [NAME].
		/// </summary>
		private string Sep1 = "[";
		private string Sep2 = "]";

		/// <summary>
		/// Timer callback. It runs on a thread-pool thread, so it only queues DoClearRow onto the
		/// control's UI thread with BeginInvoke and touches no grid state itself.
		/// </summary>
		private static void clearRows(Object state)
		{
			EPPivotTable myThis = (EPPivotTable)state;
			MethodInvoker mi = new MethodInvoker( myThis.DoClearRow );
			myThis.BeginInvoke(mi);
		}
		/// <summary>
		/// Same as clearRows, but queues DoAddRow.
		/// </summary>
		private static void addRow(Object state)
		{
			EPPivotTable myThis = (EPPivotTable)state;
			MethodInvoker mi = new MethodInvoker( myThis.DoAddRow );
			myThis.BeginInvoke(mi);
		}

		/// <summary>
		/// Clicks just below the current cell twice, then on the cell itself twice. Pumping
		/// messages after each click lets the DataGrid finish editing and commit the cell value
		/// before the caller reads the table. The mouse capture is taken and let go first: Mono
		/// sends clicks to the control holding it, such as the button whose click runs this.
		/// </summary>
		protected void acceptByMouse()
		{
			this.Capture = true;
			this.Capture = false;
			Rectangle rec = base.GetCurrentCellBounds();
			Point pp;
			// dd lies 3 pixels inside the current cell's top-left corner, and pp lies the same
			// distance inside the cell one row-height below. For a cell at (40, 20) of height 16,
			// dd is (43, 23) and pp is (43, 39); both are turned into screen coordinates before
			// the clicks.
			Point dd = new Point(rec.X+3, rec.Y+3);
			dd = this.PointToScreen(dd);
			pp = new Point(rec.X+3, rec.Y+3+rec.Height);
			pp = this.PointToScreen(pp);

			dibapi.DLLClickMouse(pp.X, pp.Y);
			Application.DoEvents();
			Application.DoEvents();

			dibapi.DLLClickMouse(pp.X, pp.Y);
			Application.DoEvents();
			Application.DoEvents();
			dibapi.DLLClickMouse(dd.X, dd.Y);
			Application.DoEvents();
			Application.DoEvents();

			dibapi.DLLClickMouse(dd.X, dd.Y);
			Application.DoEvents();
			Application.DoEvents();
		}

		/// <summary>
		/// The caption's Save and New buttons take no focus when pressed, so an edit open in the
		/// grid stays for acceptByMouse to commit: under Mono a child taking the focus enters the
		/// grid again, and its Enter restarts the edit from the table, dropping what was typed.
		/// </summary>
		private class CaptionButton : Button
		{
			public CaptionButton()
			{
				SetStyle(ControlStyles.Selectable, false);
			}
		}

		/// <summary>
		/// Runs on the UI thread after startAddRow. It saves all flagged edits and then rebuilds
		/// the table from the database, so a row whose value field cannot be edited shows what the
		/// database now holds. Errors go to NotifyException, and bLoaded is restored either way.
		/// </summary>
		public void DoAddRow()
		{
			// Dispose the timer that scheduled this call; startAddRow and startClearRows create a
			// fresh one each time.
			if(tmTailCall != null)
			{
				tmTailCall.Dispose();
				tmTailCall = null;
			}
			bool bLoad = bLoaded;
			bLoaded = false;
			try
			{
				saveData();
				reloadData();
			}
			catch(Exception ex)
			{
				clsAppGlobals.NotifyException(this, ex);
			}
			bLoaded = bLoad;
		}
		/// <summary>
		/// Runs on the UI thread after startClearRows. It drops rowToDelete, which RowChanged sets
		/// when a new row repeats the sort-field values of an existing row, and then removes every
		/// row beyond the tracked ones.
		/// </summary>
		public void DoClearRow()
		{
			if(tmTailCall != null)
			{
				tmTailCall.Dispose();
				tmTailCall = null;
			}
			bool bLoad = bLoaded;
			bLoaded = false;
			try
			{
				if(rowToDelete != null)
				{
					if(pivotTable != null)
						pivotTable.Rows.Remove(rowToDelete);
					rowToDelete = null;
				}
				//if no other new rows are left, make sure a new row can be added
				if(pivotTable != null)
				{
					// Rows whose index is at or past ChangeIndicators.Length have no indicator and
					// are removed. The scan runs from the end so earlier indexes stay valid. With
					// 5 indicators and 7 rows, i runs from 7 down to 5: index 7 is out of range
					// and skipped, then rows 6 and 5 go. With no indicators every row is removed.
					int nStart = 0;
					if(ChangeIndicators != null)
						nStart = ChangeIndicators.Length;
					int nOld = pivotTable.Rows.Count;
					for(int i=nOld; i>=nStart; i--)
					{
						if(pivotTable.Rows.Count > i)
							pivotTable.Rows.RemoveAt(i);
					}
				}
			}
			catch(Exception ex)
			{
				clsAppGlobals.NotifyException(this, ex);
			}
			bLoaded = bLoad;
		}
		private void startClearRows()
		{
			// we will start a clock to delete temp row and reload the data
			// These code will allow the current code executing to be finished before
			// deleting a row from the data source. Otherwise, we will have problem.
			// For example, when the use clicks a datagrid column while this datagrid
			// is in edit mode, if we delete the current row from the data source,
			// the datagrid will have trouble to handle this click action.
			if(tmTailCall != null)
			{
				tmTailCall.Dispose();
			}
			// A period of -1 makes the timer fire once, 10 ms later, after the current grid event
			// has returned. Disposing the previous timer first drops any request that has not yet
			// run.
			tmTailCall = new System.Threading.Timer(EPPivotTable.clearRows, this, 10, -1);
		}

		private void startAddRow()
		{
			// we will start a clock to add new row and reload the data
			// These code will allow the current code executing to be finished before
			// deleting a row from the data source. Otherwise, we will have problem.
			// For example, when the use clicks a datagrid column while this datagrid
			// is in edit mode, if we delete the current row from the data source,
			// the datagrid will have trouble to handle this click action.
			if(tmTailCall != null)
			{
				tmTailCall.Dispose();
			}
			// One-shot timer as in startClearRows; the callback ends in DoAddRow.
			tmTailCall = new System.Threading.Timer(EPPivotTable.addRow, this, 10, -1);
		}

		/// <summary>
		/// Rebuilds the whole grid from three properties. The column query decides the value
		/// columns, the data query fills the rows, and the pivot definition names the sort, link,
		/// title and value fields. All state is cleared first, so when a piece is missing
		/// pivotTable and the indicators stay null and the buttons stay hidden. Any exception is
		/// passed to NotifyException.
		/// </summary>
		private void reloadData()
		{
			// bLoaded is cleared for the whole load so RowChanged ignores the rows added below. It
			// is restored at the end, also after an exception.
			bool bLoad = bLoaded;
			try
			{
				bLoaded = false;
				this.DataBindings.Clear();
				pivotTable = null;
				ChangeIndicators = null;
				valueColumns = null;
				valueStart = 0;
				nCurRow = -1;
				bReadOnly = true;
				bUseSum = false;
				btSave.Visible = false;
				btNew.Visible = false;

				// Wrong or missing property values come back as null through the as casts.
				EPQuery qCol = propDescs[(int)ID_ColumnQuery].objProperty.getCoreValue() as EPQuery;
				EPQuery qData = propDescs[(int)ID_DataQuery].objProperty.getCoreValue() as EPQuery;
				PivotDefine pivotDesc = propDescs[(int)ID_LinkFields].objProperty.getCoreValue() as PivotDefine;
				Sep1 = qData.GetConnection().NameSep1;
				Sep2 = qData.GetConnection().NameSep2;
				// Nothing is built unless all three objects exist and the pivot definition reports
				// DataOK.
				if(qCol != null && qData != null && pivotDesc != null && pivotDesc.DataOK)
				{
					if(qCol.Fields != null && qData.Fields != null)
					{
						// Check if read only based on property
						bReadOnly = clsProperty.ToBool(propDescs[(int)ID_ReadOnly].objProperty.getCoreValue());
						if(!bReadOnly)
							bReadOnly = !pivotDesc.Updateable;

						// Only the first sort field's table names the target table. An empty name
						// gives the DataTable the name pivot and forces read-only, since there is
						// no table to write to.
						TableName = pivotDesc.sortFields[0].FromTableName;
						if(TableName.Length == 0)
						{
							TableName = "pivot";
							bReadOnly = true;
						}
						else
							TableName = TableName.ToUpper();

						// DataGrid applies a table style only when its MappingName equals the
						// bound DataTable's TableName, so both use TableName.
						DataGridTableStyle ts = new DataGridTableStyle();
						ts.MappingName = TableName;

						//create the datatable first
						string cvalue = pivotDesc.valueField.Name.ToUpper();
						
						pivotTable = new DataTable(TableName);
						// Handlers are attached before any row is added. While bLoaded is false
						// they return at once, so only later edits count.
						pivotTable.ColumnChanged += new DataColumnChangeEventHandler(this.pivotTable_ColumnChanged);
						pivotTable.RowDeleting += new DataRowChangeEventHandler(this.pivotTable_RowDeleting);
						pivotTable.RowChanged += new DataRowChangeEventHandler(this.pivotTable_RowChanged);
						// Every data-query field except the value field and the link fields
						// becomes a leading column, in query order; valueStart counts them.
						for(int i=0; i<qData.Fields.Count; i++)
						{
							if(qData.Fields[i].Name.ToUpper()!= cvalue && pivotDesc.linkFields[qData.Fields[i].Name]==null)
							{
								pivotTable.Columns.Add(qData.Fields[i].Name, EPField.ToSystemType(qData.Fields[i].OleDbType));

								DataGridTextBoxColumn cs = new DataGridTextBoxColumn();
								cs.MappingName = qData.Fields[i].Name;
								string sForeColor = qData.Fields[i].FieldCaption;
								if(sForeColor.Length == 0)
									sForeColor = qData.Fields[i].Name;
								cs.HeaderText = sForeColor;

								if(bReadOnly)
									cs.ReadOnly = true;
								else
								{
									// Can't edit autonumber or null timestamp
									if( qData.Fields[i].ReadOnly || qData.Fields[i].OleDbType == System.Data.OleDb.OleDbType.DBTimeStamp)
										cs.ReadOnly = true;
										// Need table name match to update
									else if( TableName != qData.Fields[i].FromTableName.ToUpper() )
									{
										cs.ReadOnly = true;
										// The field itself is also marked read-only. The update
										// and insert builders and saveData then skip it, unless it
										// is a sort field of TableName.
										qData.Fields[i].ReadOnly = true;
									}
									else
										cs.ReadOnly = false;
								}

								// Hidden fields still get a column of width 0, so their values are
								// read and written like the others.
								if(qData.Fields[i].Visible)
									cs.Width = qData.Fields[i].ColumnWidth;
								else
									cs.Width = 0;

								ts.GridColumnStyles.Add(cs);
								valueStart++;
							}
						}
						// Value columns are built only when at least one leading column exists;
						// otherwise the grid is not rebound.
						if(valueStart > 0)
						{
							// need to create columns based on the values columns
							dbWrapper myDB = new dbWrapper();
							// Each record of the column query becomes one value column. Its title
							// field gives the header, and its link field values are kept for
							// matching data records and for the WHERE clauses in saveData.
							myDB.CreateCommand(qCol);
							myDB.AssignParameters();
							myDB.OpenCommandConnection();
							myDB.OpenReader();
							nValueColCount = 0;
							while( myDB.Read() )
							{
								// The array grows by one slot per record, copying the earlier
								// entries; three records give arrays of length 1, 2 and 3 in turn.
								ValueColumn[] tmp = new ValueColumn[nValueColCount+1];
								for(int i=0; i<nValueColCount; i++)
									tmp[i] = valueColumns[i];
								valueColumns = tmp;

								valueColumns[nValueColCount] = new ValueColumn();
								// A clone of the pivot's link fields, so each column holds its own
								// values instead of writing into the shared definition.
								valueColumns[nValueColCount].linkFields = (FieldList)pivotDesc.linkFields.Clone();
                                valueColumns[nValueColCount].sCaption = clsProperty.ToString(myDB.GetValue(pivotDesc.titleField));
								for(int i=0; i<valueColumns[nValueColCount].linkFields.Count; i++)
								{
									valueColumns[nValueColCount].linkFields[i].Value = myDB.GetValue(valueColumns[nValueColCount].linkFields[i].Name);
								}
								nValueColCount++;
							}
							myDB.Close();
							myDB = null;

							// With no column-query records, no value columns, sum column or data
							// rows are made, and the grid is not rebound.
							if(nValueColCount > 0)
							{
								for(int i=0; i<nValueColCount; i++)
								{
									// Value columns are named after the value field plus the
									// column index, so a value field named Qty gives Qty0, Qty1
									// and so on. The names stay unique however many columns the
									// column query returns, while the header shows the caption.
									string sName = pivotDesc.valueField.Name + i.ToString();
									pivotTable.Columns.Add(sName, EPField.ToSystemType(pivotDesc.valueField.OleDbType));

									DataGridTextBoxColumn cs = new DataGridTextBoxColumn();
									cs.MappingName = sName;
									cs.HeaderText = valueColumns[i].sCaption;

									// Value cells are editable only when the value field comes
									// from TableName.
									if(bReadOnly)
										cs.ReadOnly = bReadOnly;
									else
									{
										// Need table name match to update
										if(pivotDesc.valueField.FromTableName.ToUpper() == TableName)
											cs.ReadOnly = false;
										else
											cs.ReadOnly = true;
									}

									cs.Width = pivotDesc.valueField.ColumnWidth;
									// A saved width replaces the field's default only for a column
									// index that existed when it was saved, and only within the 4
									// to 299 pixel range.
									if(valueColumnSizes != null && i<valueColumnSizes.Length)
									{
										if(valueColumnSizes[i] > 3 && valueColumnSizes[i] < 300)
											cs.Width = valueColumnSizes[i];
									}

									ts.GridColumnStyles.Add(cs);
								}
								// add Sum column
								if(clsProperty.ToBool(propDescs[(int)ID_ShowSum].objProperty.getCoreValue()) && EPField.IsNumber(pivotDesc.valueField.OleDbType))
								{
									bUseSum = true;
									pivotTable.Columns.Add("pivotSum", typeof(double));
									DataGridTextBoxColumn cs = new DataGridTextBoxColumn();
									cs.MappingName = "pivotSum";
									cs.HeaderText = "Sum";
									cs.ReadOnly = true;
									cs.Width = nSumSize;
									ts.GridColumnStyles.Add(cs);
								}

								//create command for the data query
								qData.OrderBy = Sep1 + pivotDesc.sortFields[0].FromTableName + Sep2 + "." + Sep1 + pivotDesc.sortFields[0].Name + Sep2;
								for(int i=1; i<pivotDesc.sortFields.Count; i++)
									qData.OrderBy += "," + Sep1 + pivotDesc.sortFields[i].FromTableName + Sep2 + "." + Sep1 + pivotDesc.sortFields[i].Name + Sep2;

								System.Data.OleDb.OleDbCommand cmdOLE = null;
								System.Data.SqlClient.SqlCommand cmdSQL = null;
								System.Data.Odbc.OdbcCommand cmdODBC = null;
								int nServerType = qData.ServerType;
								// Only one of the three command variables is set, according to the
								// query's server type; the later switches use the same type.
								switch(nServerType)
								{
									case dbLib.OLEDB:
										cmdOLE = (System.Data.OleDb.OleDbCommand)qData.MakeOleDbCommand(clsAppGlobals.nLangCode, null);
										break;
									case dbLib.SQLNET:
										cmdSQL = (System.Data.SqlClient.SqlCommand)qData.MakeOleDbCommand(clsAppGlobals.nLangCode, null);
										break;
									case dbLib.ODBCLIB:
										cmdODBC = (System.Data.Odbc.OdbcCommand)qData.MakeOleDbCommand(clsAppGlobals.nLangCode, null);
										break;
								}

								// Query parameter values are copied to the command by position, so
								// the command's parameters must follow the query's order.
								if(qData.Parameters != null)
								{
									for(int p=0; p<qData.Parameters.Count; p++)
									{
										switch(nServerType)
										{
											case dbLib.OLEDB:
												cmdOLE.Parameters[p].Value = qData.Parameters[p].Value;
												break;
											case dbLib.SQLNET:
												cmdSQL.Parameters[p].Value = qData.Parameters[p].Value;
												break;
											case dbLib.ODBCLIB:
												cmdODBC.Parameters[p].Value = qData.Parameters[p].Value;
												break;
										}
									}
								}

								// head and cur build a linked list of indicators while the row
								// count is still unknown. lsTest holds the sort-field values of
								// the row being filled, and dSum collects that row's total.
								CellChangeIndicatorList head = null;
								CellChangeIndicatorList cur = null;
								int nCount = 0;
								bool bLink;
								double dSum = 0;
								FieldList lsTest = null;
								DataRow row = null;
								System.Data.IDataReader reader = null;
								switch(nServerType)
								{
									case dbLib.OLEDB:
										if(cmdOLE.Connection.State == ConnectionState.Closed)
											cmdOLE.Connection.Open();
										reader = cmdOLE.ExecuteReader();
										break;
									case dbLib.SQLNET:
										if(cmdSQL.Connection.State == ConnectionState.Closed)
											cmdSQL.Connection.Open();
										reader = cmdSQL.ExecuteReader();
										break;
									case dbLib.ODBCLIB:
										if(cmdODBC.Connection.State == ConnectionState.Closed)
											cmdODBC.Connection.Open();
										reader = cmdODBC.ExecuteReader();
										break;
								}

								// Each record adds one value to the current row, or first opens a
								// new row when its sort-field values differ from those of the
								// previous record.
								while( reader != null && reader.Read() )
								{
									// The first record always opens a row. Later records open one
									// as soon as any sort field differs under FieldValueMatch.
									if(lsTest == null)
										bLink = true;
									else
									{
										bLink = false;
										for(int i=0; i<pivotDesc.sortFields.Count; i++)
										{
											object objValue = reader[pivotDesc.sortFields[i].Name];
											if(!UtilAccess.FieldValueMatch(pivotDesc.sortFields[i].OleDbType, lsTest[i].Value, objValue))
											{
												bLink = true;
												break;
											}
										}
									}
									if(bLink)
									{
										// add new row
										lsTest = (FieldList)pivotDesc.sortFields.Clone();
										// The new row's sort-field values are kept in a clone, so
										// later records are compared against them.
										for(int i=0; i<pivotDesc.sortFields.Count; i++)
										{
											object objValue = reader[pivotDesc.sortFields[i].Name];
											lsTest[i].Value = objValue;
										}
										// make sum for last row
										if(bUseSum)
										{
											// The finished row gets its total before a new row
											// starts, and dSum then resets.
											if(row != null)
												row["pivotSum"] = dSum;
											dSum = 0;
										}

										// Only the leading columns are copied, from the row's
										// first record. Later records of the same row fill only
										// value cells.
										row = pivotTable.NewRow();
										for(int i=0; i<valueStart; i++)
											row[i] = reader[pivotTable.Columns[i].ColumnName];
										pivotTable.Rows.Add(row);
										// Editable grids get one indicator per loaded row, with
										// all flags false.
										if(!bReadOnly)
										{
											if(head == null)
											{
												head = new CellChangeIndicatorList();
												cur = head;
											}
											else
											{
												cur.next = new CellChangeIndicatorList();
												cur = cur.next;
											}
											cur.current = new CellChangeIndicator(nValueColCount+1);
										}
										nCount ++;
									}
									// Find the first value column whose link fields all equal the
									// record's values. nTest stays -1 when no column matches, and
									// the record's value is then not shown. For a column with link
									// value 3, a record with link value 3 lands in that column.
									int nTest = -1;
									for(int i=0; i<nValueColCount; i++)
									{
										nTest = i;
										for(int j=0; j<valueColumns[i].linkFields.Count; j++)
										{
											object objValue = reader[valueColumns[i].linkFields[j].Name];
											if(!UtilAccess.FieldValueMatch(valueColumns[i].linkFields[j].OleDbType, valueColumns[i].linkFields[j].Value, objValue))
											{
												nTest = -1;
												break;
											}
										}
										if(nTest >= 0)
											break;
									}

									if(nTest >= 0)
									{
										// Stores the value at ordinal nTest+valueStart; a later
										// record matching the same column in the same row
										// overwrites it. Null and DBNull values add nothing to the
										// sum.
										row[nTest+valueStart] = reader[pivotDesc.valueField.Name];
										if(bUseSum)
										{
											if(row[nTest+valueStart] != null && row[nTest+valueStart] != DBNull.Value)
												dSum+=Convert.ToDouble(row[nTest+valueStart]);
										}
									}
								}
								// The last row's total is written after the loop, since no further
								// row start does it.
								if(row != null && bUseSum)
									row["pivotSum"] = dSum;

								if(reader != null)
									reader.Close();
								switch(nServerType)
								{
									case dbLib.OLEDB:
										cmdOLE.Connection.Close();
										break;
									case dbLib.SQLNET:
										cmdSQL.Connection.Close();
										break;
									case dbLib.ODBCLIB:
										cmdODBC.Connection.Close();
										break;
								}
								// The linked list becomes the ChangeIndicators array in row order.
								// Read-only grids and empty results leave it null.
								if(nCount>0 && !bReadOnly)
								{
									ChangeIndicators = new CellChangeIndicator[nCount];
									cur = head;
									int n = 0;
									while(cur!= null)
									{
										ChangeIndicators[n] = cur.current;
										cur = cur.next;
										n++;
									}
								}

								// The style is replaced before the table is bound, so the column
								// layout applies when the data appears.
								this.ReadOnly = bReadOnly;
								base.TableStyles.Clear();
								base.TableStyles.Add(ts);
								base.DataSource = pivotTable;

								btSave.Visible = !bReadOnly && this.CaptionVisible;
								btNew.Visible = !bReadOnly && this.CaptionVisible;

								// Raised only after a full build, once the new table is bound.
								eLoadData.epHandler(this, new EventArgs());
							}
						}
					}
				}
			}
			catch(Exception ex)
			{
				clsAppGlobals.NotifyException(this, ex);
			}
			bLoaded = bLoad;
		}

		/// <summary>
		/// Records the current row for SetValue and SetFieldValue. It raises SelectValue only when
		/// the selected column is a value column, and swallows any exception.
		/// </summary>
		protected override void OnCurrentCellChanged(EventArgs e)
		{
			try
			{
				base.OnCurrentCellChanged(e);
				nCurRow = base.CurrentCell.RowNumber;
				int nCol = base.CurrentCell.ColumnNumber-valueStart;
				if(nCol >=0 && nCol < nValueColCount)
					eSelectValue.epHandler(this, new EventArgs());
			}
			catch
			{
			}
		}

		/// <summary>
		/// Deletes from TableName every record that shares the sort-field values of rw, whatever
		/// its link fields, so all pivoted values of that grid row go at once.
		/// </summary>
		protected void deleteRow(DataRow rw)
		{
			try
			{
				PivotDefine pivotDesc = propDescs[(int)ID_LinkFields].objProperty.getCoreValue() as PivotDefine;
				int i;
				int nTest = -1;
				if(pivotTable != null && ChangeIndicators != null)
				{
					// Locate the first table row with the same sort-field values as rw; its index
					// is used to shift the indicators. rw is still in the table while it is being
					// deleted, so a match is found whenever indicators exist.
					for(int j=0; j<pivotTable.Rows.Count; j++)
					{
						nTest = j;
						for(i=0; i<pivotDesc.sortFields.Count; i++)
						{
							if(!UtilAccess.FieldValueMatch(pivotDesc.sortFields[i].OleDbType, rw[pivotDesc.sortFields[i].Name], pivotTable.Rows[j][pivotDesc.sortFields[i].Name]))
							{
								nTest = -1;
								break;
							}
						}
						if(nTest >= 0)
							break;
					}
				}

				EPQuery qData = propDescs[(int)ID_DataQuery].objProperty.getCoreValue() as EPQuery;
				switch(qData.ServerType)
				{
					case dbLib.OLEDB:
						System.Data.OleDb.OleDbCommand cmdLinkDel = (System.Data.OleDb.OleDbCommand)makeDeleteCommand(true);
						// makeDeleteCommand(true) has only sort-field parameters, filled here in
						// sort-field order.
						for(i=0; i<pivotDesc.sortFields.Count; i++)
							cmdLinkDel.Parameters[i].Value = rw[pivotDesc.sortFields[i].Name];
						cmdLinkDel.ExecuteNonQuery();
						break;
					case dbLib.SQLNET:
						System.Data.SqlClient.SqlCommand cmdLinkDel1 = (System.Data.SqlClient.SqlCommand)makeDeleteCommand(true);
						for(i=0; i<pivotDesc.sortFields.Count; i++)
							cmdLinkDel1.Parameters[i].Value = rw[pivotDesc.sortFields[i].Name];
						cmdLinkDel1.ExecuteNonQuery();
						break;
					case dbLib.ODBCLIB:
						System.Data.Odbc.OdbcCommand cmdLinkDel2 = (System.Data.Odbc.OdbcCommand)makeDeleteCommand(true);
						for(i=0; i<pivotDesc.sortFields.Count; i++)
							cmdLinkDel2.Parameters[i].Value = rw[pivotDesc.sortFields[i].Name];
						cmdLinkDel2.ExecuteNonQuery();
						break;
				}

				// Indicators after the deleted row move up one slot so each stays with its row.
				// The last slot keeps its old entry, and the array length does not change.
				if(nTest >= 0)
				{
					for(i=nTest; i<ChangeIndicators.Length-1; i++)
						ChangeIndicators[i] = ChangeIndicators[i+1];
				}
			}
			catch(Exception ex)
			{
				clsAppGlobals.NotifyException(this, ex);
			}
		}
		/// <summary>
		/// Only user deletions reach deleteRow; deletions made during a load or clean-up are
		/// ignored through bLoaded.
		/// </summary>
		protected void pivotTable_RowDeleting(object sender, DataRowChangeEventArgs e)
		{
			if(!bLoaded)
				return;

			deleteRow(e.Row);
		}

		protected void pivotTable_RowChanging(object sender, DataRowChangeEventArgs e)
		{
			if(!bLoaded)
				return;

			if(e.Action == DataRowAction.Add)
			{
				PivotDefine pivotDesc = propDescs[(int)ID_LinkFields].objProperty.getCoreValue() as PivotDefine;
				if(pivotDesc != null)
				{
					if(pivotDesc.DataOK)
					{
					}
				}
			}
		}

		/// <summary>
		/// Handles a row added after loading, either by the grid's new-row line or by addNewRow. It
		/// may fill leading columns from a lookup dialog and raises AddNewRow. It then starts
		/// tracking the row, or, when another row already has the same sort-field values, schedules
		/// the new row's removal.
		/// </summary>
		protected void pivotTable_RowChanged(object sender, DataRowChangeEventArgs e)
		{
			if(!bLoaded)
				return;

			if(e.Action == DataRowAction.Add)
			{
				PivotDefine pivotDesc = propDescs[(int)ID_LinkFields].objProperty.getCoreValue() as PivotDefine;
				if(pivotDesc != null && pivotDesc.DataOK)
				{
					// get value for each value column
					EPQuery qLook;
					try
					{
						// When the NewRowSelect query has fields, the user picks one of its
						// records. Its values are copied into the new row's leading columns whose
						// names match, compared case-insensitively.
						qLook = propDescs[(int)ID_RowLookup].objProperty.getCoreValue() as EPQuery;
						if(qLook != null && qLook.Fields != null && qLook.Fields.Count > 0)
						{
							dlgLookup dlgLook = new dlgLookup();
							dlgLook.LoadData(qLook);
							if(clsAppGlobals.ShowModule(dlgLook, this) == DialogResult.OK)
							{
								int nMatch = -1;
								for(int i=0; i<valueStart; i++)
								{
									string sField = pivotTable.Columns[i].ColumnName.ToUpper();
									nMatch = -1;
									for(int j=0; j<dlgLook.ds.Tables[0].Columns.Count; j++)
									{
										if(sField == 
											dlgLook.ds.Tables[0].Columns[j].ColumnName.ToUpper())
										{
											nMatch = j;
											break;
										}
									}
									if(nMatch >= 0)
									{
										object obj = DBNull.Value;
										try
										{
											// A missing or unreadable return value leaves obj as
											// DBNull, and DBNull values are not copied.
											obj = dlgLook.rwRet[nMatch];
										}
										catch{}
										if(obj != DBNull.Value)
											e.Row[i] = obj;
									}
								}
							}
						}
					}
					catch(Exception ex)
					{
						clsAppGlobals.NotifyException(this, ex);
					}
					// nCurRow points at the new row before AddNewRow fires, so handlers can call
					// SetField or SetValue on it.
					nCurRow = pivotTable.Rows.IndexOf(e.Row);
					this.eAddNewRow.epHandler(this, new EventArgs());
					// bNoRow stays true only if no row in the table has the same sort-field
					// values. The new row is itself in the table by now, so it is skipped.
					bool bNoRow = true;
					for(int i=0; i<pivotTable.Rows.Count; i++)
					{
						if(pivotTable.Rows[i] == e.Row)
							continue;
						bNoRow = false;
						for(int j=0; j<pivotDesc.sortFields.Count; j++)
						{
							if(!UtilAccess.FieldValueMatch(pivotDesc.sortFields[j].OleDbType, e.Row[pivotDesc.sortFields[j].Name], pivotTable.Rows[i][pivotDesc.sortFields[j].Name]))
							{
								bNoRow = true;
								break;
							}
						}
						if(!bNoRow)
							break;
					}
					if(bNoRow)
					{
						// reset change indicators for this new row
						// this is necessary when the use adds a new row,
						// then delete the new row without updating,
						// she modifies the new row and adds it without updating
						// ,then the program should ask user for update.
						if(ChangeIndicators == null)
							ChangeIndicators = new CellChangeIndicator[1];
						else
						{
							// The indicator array grows by one, keeping the existing entries in
							// their slots. The new entry goes last, matching the new row appended
							// at the end of the table.
							CellChangeIndicator[] cs = new CellChangeIndicator[ChangeIndicators.Length+1];
							for(int i=0; i<ChangeIndicators.Length; i++)
								cs[i] = ChangeIndicators[i];
							ChangeIndicators = cs;
						}
						ChangeIndicators[ChangeIndicators.Length-1] = new CellChangeIndicator(nValueColCount+1);
						// With a read-only value field only the whole-row flag is set, so saveData
						// inserts the row's leading columns. Otherwise each value cell already
						// filled counts as an edit.
						if(pivotDesc.valueField.ReadOnly)
							ChangeIndicators[ChangeIndicators.Length-1].Changed[this.nValueColCount] = true;
						else
						{
							for(int i=0; i<nValueColCount; i++)
							{
								if(e.Row[valueStart+i] != null && e.Row[valueStart+i] != DBNull.Value)
									ChangeIndicators[ChangeIndicators.Length-1].Changed[i] = true;
							}
						}

						// With a read-only value field the row is saved and the table reloaded
						// right away, through the timer so the current grid event completes first.
						if(pivotDesc.valueField.ReadOnly)
							startAddRow();
					}
					else
					{
						// A duplicate of an existing row is removed later, also through the timer,
						// so the grid is not in the middle of handling the row when it disappears.
						rowToDelete = e.Row;
						startClearRows();
					}
				}
			}
		}

		/// <summary>
		/// Marks edits in ChangeIndicators for the grid's current row and keeps its sum up to date.
		/// A change in a value column sets that column's flag and recomputes pivotSum; a change
		/// elsewhere sets the whole-row flag. Any exception is swallowed.
		/// </summary>
		protected void pivotTable_ColumnChanged(object sender, DataColumnChangeEventArgs e)
		{
			if(!bLoaded)
				return;

			try
			{
				// The grid's current row index is used as the table row index. That holds only
				// while the grid shows rows in table order, and Init turns sorting off.
				if(this.CurrentRowIndex >= 0 && this.CurrentRowIndex < pivotTable.Rows.Count)
				{
					// Column ordinal minus valueStart gives the value column index. With
					// valueStart 2, ordinal 4 gives index 2, and ordinal 1 gives -1, a leading
					// column.
					int nIndex = e.Column.Ordinal - valueStart;
					if(nIndex >=0 && nIndex < nValueColCount)
					{
						ChangeIndicators[this.CurrentRowIndex].Changed[nIndex] = true;
						if(bUseSum)
						{
							// The sum is rebuilt from all value cells of the row, skipping nulls;
							// cells of 5, empty and 2.5 give 7.5. Writing pivotSum raises this
							// handler again, this time for the sum column.
							double dSum = 0;
							for(int i=0; i<nValueColCount; i++)
							{
								if(pivotTable.Rows[this.CurrentRowIndex][i+valueStart] != null && pivotTable.Rows[this.CurrentRowIndex][i+valueStart] != DBNull.Value)
									dSum += Convert.ToDouble(pivotTable.Rows[this.CurrentRowIndex][i+valueStart]);
							}
							pivotTable.Rows[this.CurrentRowIndex]["pivotSum"] = dSum;
						}
					}
					else
					{
						if(bUseSum)
						{
							// The sum column is the last column, and skipping it here stops the
							// handler's own pivotSum write from setting the whole-row flag.
							if(e.Column.Ordinal < pivotTable.Columns.Count-1)
								ChangeIndicators[this.CurrentRowIndex].Changed[this.nValueColCount] = true;
						}
						else
							ChangeIndicators[this.CurrentRowIndex].Changed[this.nValueColCount] = true;
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Adds a blank row, and RowChanged then does the lookup, tracking and clean-up work. Does
		/// nothing while the grid is read-only or not loaded.
		/// </summary>
		private void addNewRow()
		{
			if(this.bReadOnly)
				return;

			if(!bLoaded)
				return;

			// just add a row, later it will trigger RowChanged event, then we do all special things
			PivotDefine pivotDesc = propDescs[(int)ID_LinkFields].objProperty.getCoreValue() as PivotDefine;
			if(pivotDesc != null && pivotTable != null && pivotDesc.DataOK)
			{	
				DataRow row = pivotTable.NewRow();
				pivotTable.Rows.Add(row);
			}
		}

		/// <summary>
		/// Builds and opens a command that returns 1 when TableName already has a record with the
		/// given sort-field values and, unless the value field is read-only, the given link field
		/// values. saveData fills the parameters in this same order: sort fields first, then link
		/// fields.
		/// </summary>
		private object makeCheckCommand()
		{
			System.Data.OleDb.OleDbCommand cmdOLE = null;
			System.Data.SqlClient.SqlCommand cmdSQL = null;
			System.Data.Odbc.OdbcCommand cmdODBC = null;
			EPQuery q = propDescs[(int)ID_DataQuery].objProperty.getCoreValue() as EPQuery;
			Sep1 = q.GetConnection().NameSep1;
			Sep2 = q.GetConnection().NameSep2;
			PivotDefine pivotDesc = propDescs[(int)ID_LinkFields].objProperty.getCoreValue() as PivotDefine;

			// create select text
			string sCommand = "SELECT 1 FROM " + Sep1 + TableName + Sep2 + " WHERE " + Sep1 + pivotDesc.sortFields[0].Name + Sep2 + "=?";
			for(int i=1; i<pivotDesc.sortFields.Count; i++)
				sCommand += " AND " + Sep1 + pivotDesc.sortFields[i].Name + Sep2 + "=?";
			if(!pivotDesc.valueField.ReadOnly)
			{
				for(int i=0; i<pivotDesc.linkFields.Count; i++)
					sCommand += " AND " + Sep1 + pivotDesc.linkFields[i].Name + Sep2 + "=?";
			}

			switch(q.ServerType)
			{
				case dbLib.OLEDB:
					cmdOLE = new System.Data.OleDb.OleDbCommand();
					cmdOLE.Connection = (System.Data.OleDb.OleDbConnection)q.GetConnectionObj();
					cmdOLE.CommandText = sCommand;
					break;
				case dbLib.SQLNET:
					cmdSQL = new System.Data.SqlClient.SqlCommand();
					cmdSQL.Connection = (System.Data.SqlClient.SqlConnection)q.GetConnectionObj();
					cmdSQL.CommandText = sCommand;
					break;
				case dbLib.ODBCLIB:
					cmdODBC = new System.Data.Odbc.OdbcCommand();
					cmdODBC.Connection = (System.Data.Odbc.OdbcConnection)q.GetConnectionObj();
					cmdODBC.CommandText = sCommand;
					break;
			}

			// add parameters to pivot table
			for(int i=0; i<pivotDesc.sortFields.Count; i++)
			{
				switch(q.ServerType)
				{
					case dbLib.OLEDB:
						cmdOLE.Parameters.Add("@"+pivotDesc.sortFields[i].Name, pivotDesc.sortFields[i].OleDbType, pivotDesc.sortFields[i].DataSize);
						break;
					case dbLib.SQLNET:
						cmdSQL.Parameters.Add("@"+pivotDesc.sortFields[i].Name, pivotDesc.sortFields[i].GetSqlDbType(), pivotDesc.sortFields[i].DataSize);
						break;
					case dbLib.ODBCLIB:
						cmdODBC.Parameters.Add("@"+pivotDesc.sortFields[i].Name, pivotDesc.sortFields[i].GetOdbcDbType(), pivotDesc.sortFields[i].DataSize);
						break;
				}
			}
			if(!pivotDesc.valueField.ReadOnly)
			{
				for(int i=0; i<pivotDesc.linkFields.Count; i++)
				{
					switch(q.ServerType)
					{
						case dbLib.OLEDB:
							cmdOLE.Parameters.Add("@"+pivotDesc.linkFields[i].Name, pivotDesc.linkFields[i].OleDbType, pivotDesc.linkFields[i].DataSize);
							break;
						case dbLib.SQLNET:
							cmdSQL.Parameters.Add("@"+pivotDesc.linkFields[i].Name, pivotDesc.linkFields[i].GetSqlDbType(), pivotDesc.linkFields[i].DataSize);
							break;
						case dbLib.ODBCLIB:
							cmdODBC.Parameters.Add("@"+pivotDesc.linkFields[i].Name, pivotDesc.linkFields[i].GetOdbcDbType(), pivotDesc.linkFields[i].DataSize);
							break;
					}
				}
			}

			// The connection is opened if it is closed, so the caller can execute at once;
			// saveData closes it when done.
			switch(q.ServerType)
			{
				case dbLib.OLEDB:
					if(cmdOLE.Connection.State == ConnectionState.Closed)
						cmdOLE.Connection.Open();
					return cmdOLE;
				case dbLib.SQLNET:
					if(cmdSQL.Connection.State == ConnectionState.Closed)
						cmdSQL.Connection.Open();
					return cmdSQL;
				case dbLib.ODBCLIB:
					if(cmdODBC.Connection.State == ConnectionState.Closed)
						cmdODBC.Connection.Open();
					return cmdODBC;
			}
			return null;
		}
		/// <summary>
		/// Make a delete command to delete all values for a row specified by
		/// All row-specified property values
		/// </summary>
		/// <returns></returns>
		private object makeDeleteCommand(bool wholeRow)
		{
			System.Data.OleDb.OleDbCommand cmdOLE = null;
			System.Data.SqlClient.SqlCommand cmdSQL = null;
			System.Data.Odbc.OdbcCommand cmdODBC = null;
			EPQuery qData = propDescs[(int)ID_DataQuery].objProperty.getCoreValue() as EPQuery;
			Sep1 = qData.GetConnection().NameSep1;
			Sep2 = qData.GetConnection().NameSep2;
			PivotDefine pivotDesc = propDescs[(int)ID_LinkFields].objProperty.getCoreValue() as PivotDefine;

			// create delete text
			string sCommand = "DELETE FROM " + Sep1 + TableName + Sep2 + " WHERE " + Sep1 + pivotDesc.sortFields[0].Name + Sep2 + "=?";
			for(int i=1; i<pivotDesc.sortFields.Count; i++)
				sCommand += " AND "+ Sep1 + pivotDesc.sortFields[i].Name + Sep2 + "=?";
			if(!wholeRow && !pivotDesc.valueField.ReadOnly)
			{
				for(int i=0; i<pivotDesc.linkFields.Count; i++)
					sCommand += " AND " + Sep1 + pivotDesc.linkFields[i].Name + Sep2 + "=?";
			}

			switch(qData.ServerType)
			{
				case dbLib.OLEDB:
					cmdOLE = new System.Data.OleDb.OleDbCommand();
					cmdOLE.Connection = (System.Data.OleDb.OleDbConnection)qData.GetConnectionObj();
					cmdOLE.CommandText = sCommand;
					break;
				case dbLib.SQLNET:
					cmdSQL = new System.Data.SqlClient.SqlCommand();
					cmdSQL.Connection = (System.Data.SqlClient.SqlConnection)qData.GetConnectionObj();
					cmdSQL.CommandText = sCommand;
					break;
				case dbLib.ODBCLIB:
					cmdODBC = new System.Data.Odbc.OdbcCommand();
					cmdODBC.Connection = (System.Data.Odbc.OdbcConnection)qData.GetConnectionObj();
					cmdODBC.CommandText = sCommand;
					break;
			}

			// add parameters to pivot table
			for(int i=0; i<pivotDesc.sortFields.Count; i++)
			{
				switch(qData.ServerType)
				{
					case dbLib.OLEDB:
						cmdOLE.Parameters.Add("@"+pivotDesc.sortFields[i].Name, pivotDesc.sortFields[i].OleDbType, pivotDesc.sortFields[i].DataSize);
						break;
					case dbLib.SQLNET:
						cmdSQL.Parameters.Add("@"+pivotDesc.sortFields[i].Name, pivotDesc.sortFields[i].GetSqlDbType(), pivotDesc.sortFields[i].DataSize);
						break;
					case dbLib.ODBCLIB:
						cmdODBC.Parameters.Add("@"+pivotDesc.sortFields[i].Name, pivotDesc.sortFields[i].GetOdbcDbType(), pivotDesc.sortFields[i].DataSize);
						break;
				}
			}
			if(!wholeRow && !pivotDesc.valueField.ReadOnly)
			{
				for(int i=0; i<pivotDesc.linkFields.Count; i++)
				{
					switch(qData.ServerType)
					{
						case dbLib.OLEDB:
							cmdOLE.Parameters.Add("@"+pivotDesc.linkFields[i].Name, pivotDesc.linkFields[i].OleDbType, pivotDesc.linkFields[i].DataSize);
							break;
						case dbLib.SQLNET:
							cmdSQL.Parameters.Add("@"+pivotDesc.linkFields[i].Name, pivotDesc.linkFields[i].GetSqlDbType(), pivotDesc.linkFields[i].DataSize);
							break;
						case dbLib.ODBCLIB:
							cmdODBC.Parameters.Add("@"+pivotDesc.linkFields[i].Name, pivotDesc.linkFields[i].GetOdbcDbType(), pivotDesc.linkFields[i].DataSize);
							break;
					}
				}
			}

			switch(qData.ServerType)
			{
				case dbLib.OLEDB:
					if(cmdOLE.Connection.State == ConnectionState.Closed)
						cmdOLE.Connection.Open();
					return cmdOLE;
				case dbLib.SQLNET:
					if(cmdSQL.Connection.State == ConnectionState.Closed)
						cmdSQL.Connection.Open();
					return cmdSQL;
				case dbLib.ODBCLIB:
					if(cmdODBC.Connection.State == ConnectionState.Closed)
						cmdODBC.Connection.Open();
					return cmdODBC;
			}
			return null;
		}
		/// <summary>
		/// Make a update command to update all values for a row specified by
		/// All row-specified property values
		/// </summary>
		/// <returns></returns>
		private object makeUpdateCommand()
		{
			System.Data.OleDb.OleDbCommand cmdOLE = null;
			System.Data.SqlClient.SqlCommand cmdSQL = null;
			System.Data.Odbc.OdbcCommand cmdODBC = null;
			//table name and value column not set
			bool bFirst = true;
			PivotDefine pivotDesc = propDescs[(int)ID_LinkFields].objProperty.getCoreValue() as PivotDefine;
			EPQuery qData = propDescs[(int)ID_DataQuery].objProperty.getCoreValue() as EPQuery;
			Sep1 = qData.GetConnection().NameSep1;
			Sep2 = qData.GetConnection().NameSep2;

			string sCommand = "UPDATE " + Sep1 + TableName + Sep2 + " SET ";

			switch(qData.ServerType)
			{
				case dbLib.OLEDB:
					cmdOLE = new System.Data.OleDb.OleDbCommand();
					cmdOLE.Connection = (System.Data.OleDb.OleDbConnection)qData.GetConnectionObj();
					break;
				case dbLib.SQLNET:
					cmdSQL = new System.Data.SqlClient.SqlCommand();
					cmdSQL.Connection = (System.Data.SqlClient.SqlConnection)qData.GetConnectionObj();
					break;
				case dbLib.ODBCLIB:
					cmdODBC = new System.Data.Odbc.OdbcCommand();
					cmdODBC.Connection = (System.Data.Odbc.OdbcConnection)qData.GetConnectionObj();
					break;
			}

			// The SET list starts with the value field when it is writable, so the cell value is
			// always parameter 0 in saveData.
			if(!pivotDesc.valueField.ReadOnly)
			{
				//Make sure the update field is writeable
				sCommand += Sep1 + pivotDesc.valueField.Name + Sep2 + "=?";
				bFirst = false;
				switch(qData.ServerType)
				{
					case dbLib.OLEDB:
						cmdOLE.Parameters.Add("@"+pivotDesc.valueField.Name, pivotDesc.valueField.OleDbType, pivotDesc.valueField.DataSize);
						break;
					case dbLib.SQLNET:
						cmdSQL.Parameters.Add("@"+pivotDesc.valueField.Name, pivotDesc.valueField.GetSqlDbType(), pivotDesc.valueField.DataSize);
						break;
					case dbLib.ODBCLIB:
						cmdODBC.Parameters.Add("@"+pivotDesc.valueField.Name, pivotDesc.valueField.GetOdbcDbType(), pivotDesc.valueField.DataSize);
						break;
				}
			}
			bool bAvail;
			EPField field1, field2;
			// A leading column is updated when its field is writable, or when it is read-only but
			// is a sort field from TableName. saveData applies the same rule in the same column
			// order, so the parameter positions line up.
			for(int i=0; i<valueStart; i++)
			{
				field1 = qData.Fields[pivotTable.Columns[i].ColumnName];
				if(field1 != null)
				{
					bAvail = field1.ReadOnly;
					if(bAvail)
					{
						field2 = pivotDesc.sortFields[field1.Name];
						if(field2 != null && field2.FromTableName.ToUpper() == TableName)
							bAvail = false;
					}
					if(!bAvail)
					{
						if(bFirst)
						{
							sCommand += Sep1 + field1.Name + Sep2 + "=?";
							bFirst = false;
						}
						else
							sCommand += "," + Sep1 + field1.Name + Sep2 + "=?";
						switch(qData.ServerType)
						{
							case dbLib.OLEDB:
								// For OLE DB and ODBC, timestamp fields are sent as 8-byte dates,
								// and saveData fills them with the current time instead of the
								// cell value.
								if(field1.OleDbType == System.Data.OleDb.OleDbType.DBTimeStamp)
									cmdOLE.Parameters.Add("@"+field1.Name, System.Data.OleDb.OleDbType.Date, 8);
								else
									cmdOLE.Parameters.Add("@"+field1.Name, field1.OleDbType, field1.DataSize);
								break;
							case dbLib.SQLNET:
								cmdSQL.Parameters.Add("@"+field1.Name, field1.GetSqlDbType(), field1.DataSize);
								break;
							case dbLib.ODBCLIB:
								if(field1.GetOdbcDbType()==System.Data.Odbc.OdbcType.Timestamp)
									cmdODBC.Parameters.Add("@"+field1.Name, System.Data.Odbc.OdbcType.DateTime, 8);
								else
									cmdODBC.Parameters.Add("@"+field1.Name, field1.GetOdbcDbType(), field1.DataSize);
								break;
						}
					}
				}
			}

			// The WHERE clause matches all sort fields and, with a writable value field, the link
			// fields too, so the update targets one pivoted cell's record. Example: UPDATE [T] SET
			// [V]=?,[X]=? WHERE [A]=? AND [L]=?.
			sCommand += " WHERE " + Sep1 + pivotDesc.sortFields[0].Name + Sep2 + "=?";
			switch(qData.ServerType)
			{
				case dbLib.OLEDB:
					cmdOLE.Parameters.Add("@"+pivotDesc.sortFields[0].Name, pivotDesc.sortFields[0].OleDbType, pivotDesc.sortFields[0].DataSize);
					break;
				case dbLib.SQLNET:
					cmdSQL.Parameters.Add("@"+pivotDesc.sortFields[0].Name, pivotDesc.sortFields[0].GetSqlDbType(), pivotDesc.sortFields[0].DataSize);
					break;
				case dbLib.ODBCLIB:
					cmdODBC.Parameters.Add("@"+pivotDesc.sortFields[0].Name, pivotDesc.sortFields[0].GetOdbcDbType(), pivotDesc.sortFields[0].DataSize);
					break;
			}
			for(int i=1; i<pivotDesc.sortFields.Count; i++)
			{
				sCommand += " AND " + Sep1 + pivotDesc.sortFields[i].Name + Sep2 + "=?";
				switch(qData.ServerType)
				{
					case dbLib.OLEDB:
						cmdOLE.Parameters.Add("@"+pivotDesc.sortFields[i].Name, pivotDesc.sortFields[i].OleDbType, pivotDesc.sortFields[i].DataSize);
						break;
					case dbLib.SQLNET:
						cmdSQL.Parameters.Add("@"+pivotDesc.sortFields[i].Name, pivotDesc.sortFields[i].GetSqlDbType(), pivotDesc.sortFields[i].DataSize);
						break;
					case dbLib.ODBCLIB:
						cmdODBC.Parameters.Add("@"+pivotDesc.sortFields[i].Name, pivotDesc.sortFields[i].GetOdbcDbType(), pivotDesc.sortFields[i].DataSize);
						break;
				}
			}
			if(!pivotDesc.valueField.ReadOnly)
			{
				for(int i=0; i<pivotDesc.linkFields.Count; i++)
				{
					sCommand += " AND " + Sep1 + pivotDesc.linkFields[i].Name + Sep2 + "=?";
					switch(qData.ServerType)
					{
						case dbLib.OLEDB:
							cmdOLE.Parameters.Add("@"+pivotDesc.linkFields[i].Name, pivotDesc.linkFields[i].OleDbType, pivotDesc.linkFields[i].DataSize);
							break;
						case dbLib.SQLNET:
							cmdSQL.Parameters.Add("@"+pivotDesc.linkFields[i].Name, pivotDesc.linkFields[i].GetSqlDbType(), pivotDesc.linkFields[i].DataSize);
							break;
						case dbLib.ODBCLIB:
							cmdODBC.Parameters.Add("@"+pivotDesc.linkFields[i].Name, pivotDesc.linkFields[i].GetOdbcDbType(), pivotDesc.linkFields[i].DataSize);
							break;
					}
				}
			}

			switch(qData.ServerType)
			{
				case dbLib.OLEDB:
					cmdOLE.CommandText = sCommand;
					if(cmdOLE.Connection.State == ConnectionState.Closed)
						cmdOLE.Connection.Open();
					return cmdOLE;
				case dbLib.SQLNET:
					cmdSQL.CommandText = sCommand;
					if(cmdSQL.Connection.State == ConnectionState.Closed)
						cmdSQL.Connection.Open();
					return cmdSQL;
				case dbLib.ODBCLIB:
					cmdODBC.CommandText = sCommand;
					if(cmdODBC.Connection.State == ConnectionState.Closed)
						cmdODBC.Connection.Open();
					return cmdODBC;
			}
			return null;
		}

		/// <summary>
		/// Builds and opens an INSERT into TableName. It lists the value field if writable, then
		/// the writable leading columns by the rule of makeUpdateCommand, then the link fields if
		/// the value field is writable. saveData fills parameter 0 onward in that same order.
		/// </summary>
		private object makeInsertCommand()
		{
			System.Data.OleDb.OleDbCommand cmdOLE = null;
			System.Data.SqlClient.SqlCommand cmdSQL = null;
			System.Data.Odbc.OdbcCommand cmdODBC = null;
			EPQuery qData = propDescs[(int)ID_DataQuery].objProperty.getCoreValue() as EPQuery;
			Sep1 = qData.GetConnection().NameSep1;
			Sep2 = qData.GetConnection().NameSep2;
			int nServerType = qData.ServerType;
			PivotDefine pivotDesc = propDescs[(int)ID_LinkFields].objProperty.getCoreValue() as PivotDefine;

			string sCommand = "INSERT INTO " + Sep1 + TableName + Sep2 + " (";

			switch(nServerType)
			{
				case dbLib.OLEDB:
					cmdOLE = new System.Data.OleDb.OleDbCommand();
					cmdOLE.Connection = (System.Data.OleDb.OleDbConnection)qData.GetConnectionObj();
					break;
				case dbLib.SQLNET:
					cmdSQL = new System.Data.SqlClient.SqlCommand();
					cmdSQL.Connection = (System.Data.SqlClient.SqlConnection)qData.GetConnectionObj();
					break;
				case dbLib.ODBCLIB:
					cmdODBC = new System.Data.Odbc.OdbcCommand();
					cmdODBC.Connection = (System.Data.Odbc.OdbcConnection)qData.GetConnectionObj();
					break;
			}

			// nCount counts the listed columns. It decides whether a comma is needed and how many
			// ? marks follow VALUES.
			int nCount = 0;
			string sValues = "?";
			if(!pivotDesc.valueField.ReadOnly)
			{
				sCommand += Sep1 + pivotDesc.valueField.Name + Sep2;
				switch(nServerType)
				{
					case dbLib.OLEDB:
						cmdOLE.Parameters.Add("@"+pivotDesc.valueField.Name, pivotDesc.valueField.OleDbType, pivotDesc.valueField.DataSize);
						break;
					case dbLib.SQLNET:
						cmdSQL.Parameters.Add("@"+pivotDesc.valueField.Name, pivotDesc.valueField.GetSqlDbType(), pivotDesc.valueField.DataSize);
						break;
					case dbLib.ODBCLIB:
						cmdODBC.Parameters.Add("@"+pivotDesc.valueField.Name, pivotDesc.valueField.GetOdbcDbType(), pivotDesc.valueField.DataSize);
						break;
				}
				nCount++;
			}
			bool bNext;
			EPField field1, field2;

			for(int i=0; i<valueStart; i++)
			{
				field1 = qData.Fields[pivotTable.Columns[i].ColumnName];
				bNext = field1.ReadOnly;
				if(bNext)
				{
					field2 = pivotDesc.sortFields[field1.Name];
					if(field2 != null && field2.FromTableName.ToUpper() == TableName)
						bNext = false;
				}
				if(!bNext)
				{
					if(nCount == 0)
						sCommand += Sep1 + field1.Name + Sep2;
					else
						sCommand += "," + Sep1 + field1.Name + Sep2;
					switch(nServerType)
					{
						case dbLib.OLEDB:
							if(field1.OleDbType == System.Data.OleDb.OleDbType.DBTimeStamp)
								cmdOLE.Parameters.Add("@"+field1.Name, System.Data.OleDb.OleDbType.Date, 8);
							else
								cmdOLE.Parameters.Add("@"+field1.Name, field1.OleDbType, field1.DataSize);
							break;
						case dbLib.SQLNET:
							cmdSQL.Parameters.Add("@"+field1.Name, field1.GetSqlDbType(), field1.DataSize);
							break;
						case dbLib.ODBCLIB:
							if(field1.GetOdbcDbType()==System.Data.Odbc.OdbcType.Timestamp)
								cmdODBC.Parameters.Add("@"+field1.Name, System.Data.Odbc.OdbcType.DateTime, 8);
							else
								cmdODBC.Parameters.Add("@"+field1.Name, field1.GetOdbcDbType(), field1.DataSize);
							break;
					}
					nCount++;
				}
			}
			if(!pivotDesc.valueField.ReadOnly)
			{
				for(int i=0; i<pivotDesc.linkFields.Count; i++)
				{
					sCommand += "," + Sep1 + pivotDesc.linkFields[i].Name + Sep2;
					switch(nServerType)
					{
						case dbLib.OLEDB:
							cmdOLE.Parameters.Add("@"+pivotDesc.linkFields[i].Name, pivotDesc.linkFields[i].OleDbType, pivotDesc.linkFields[i].DataSize);
							break;
						case dbLib.SQLNET:
							cmdSQL.Parameters.Add("@"+pivotDesc.linkFields[i].Name, pivotDesc.linkFields[i].GetSqlDbType(), pivotDesc.linkFields[i].DataSize);
							break;
						case dbLib.ODBCLIB:
							cmdODBC.Parameters.Add("@"+pivotDesc.linkFields[i].Name, pivotDesc.linkFields[i].GetOdbcDbType(), pivotDesc.linkFields[i].DataSize);
							break;
					}
				}
				nCount += pivotDesc.linkFields.Count;
			}
			// One ? per listed column: with nCount 4 the list is ?,?,?,?.
			for(int i=1; i<nCount; i++)
				sValues += ",?";

			sCommand += ") VALUES (" + sValues + ")";

			switch(nServerType)
			{
				case dbLib.OLEDB:
					cmdOLE.CommandText = sCommand;
					if(cmdOLE.Connection.State == ConnectionState.Closed)
						cmdOLE.Connection.Open();
					return cmdOLE;
				case dbLib.SQLNET:
					cmdSQL.CommandText = sCommand;
					if(cmdSQL.Connection.State == ConnectionState.Closed)
						cmdSQL.Connection.Open();
					return cmdSQL;
				case dbLib.ODBCLIB:
					cmdODBC.CommandText = sCommand;
					if(cmdODBC.Connection.State == ConnectionState.Closed)
						cmdODBC.Connection.Open();
					return cmdODBC;
			}
			return null;
		}

		/// <summary>
		/// Writes the flagged edits of an editable grid to TableName. With a read-only value field,
		/// each flagged row is inserted unless its sort-field values already exist. Otherwise each
		/// flagged value cell is deleted when blank, updated when its record exists, and inserted
		/// when not. An exception stops the loop and goes to NotifyException, leaving the later
		/// flags set.
		/// </summary>
		private void saveData()
		{
			if(this.bReadOnly)
				return;
			try
			{
				//first, accept all changes
				this.acceptByMouse();
				// One more message pump after the clicks, so the committed cell value and its
				// ColumnChanged flag are in place before the flags are read.
				Application.DoEvents();

				//stage 1: delete data row
				//stage 2: update current datarow
				//stage 3: insert new datarow
				bool bCell;
				PivotDefine pivotDesc = propDescs[(int)ID_LinkFields].objProperty.getCoreValue() as PivotDefine;
				if(pivotTable != null && pivotDesc != null && ChangeIndicators != null)
				{
					System.Data.OleDb.OleDbCommand cmdOLECheck = null;
					System.Data.OleDb.OleDbCommand cmdOLEUpdate = null;
					System.Data.OleDb.OleDbCommand cmdOLEInsert = null;
					System.Data.OleDb.OleDbCommand cmdOLEDelete = null;
					System.Data.OleDb.OleDbDataReader drOLECheck = null;
					System.Data.SqlClient.SqlCommand cmdSQLCheck = null;
					System.Data.SqlClient.SqlCommand cmdSQLUpdate = null;
					System.Data.SqlClient.SqlCommand cmdSQLInsert = null;
					System.Data.SqlClient.SqlCommand cmdSQLDelete = null;
					System.Data.SqlClient.SqlDataReader drSQLCheck = null;
					System.Data.Odbc.OdbcCommand cmdODBCCheck = null;
					System.Data.Odbc.OdbcCommand cmdODBCUpdate = null;
					System.Data.Odbc.OdbcCommand cmdODBCInsert = null;
					System.Data.Odbc.OdbcCommand cmdODBCDelete = null;
					System.Data.Odbc.OdbcDataReader drODBCCheck = null;
					bool bExisting;
					bool bNoRow = false;
					EPField field1, field2;

					EPQuery qData = propDescs[(int)ID_DataQuery].objProperty.getCoreValue() as EPQuery;
					int nServerType = qData.ServerType;
					// Rows past the end of ChangeIndicators have no indicator and are not saved.
					for(int i=0; i<pivotTable.Rows.Count; i++)
					{
						if(i >= ChangeIndicators.Length)
							break;
						// Read-only value field: only the whole-row flag is looked at, and it is
						// cleared before the database is touched.
						if(pivotDesc.valueField.ReadOnly)
						{
							if(ChangeIndicators[i].Changed[nValueColCount])
							{
								ChangeIndicators[i].Changed[nValueColCount] = false;
								switch(nServerType)
								{
									case dbLib.OLEDB:
										// Builds the check and insert commands used for this row.
										if(cmdOLEUpdate == null)
										{
											cmdOLECheck = (System.Data.OleDb.OleDbCommand)makeCheckCommand();
											cmdOLEInsert = (System.Data.OleDb.OleDbCommand)makeInsertCommand();
										}
										for(int j=0; j<pivotDesc.sortFields.Count; j++)
											cmdOLECheck.Parameters[j].Value = pivotTable.Rows[i][pivotDesc.sortFields[j].Name];
										drOLECheck = cmdOLECheck.ExecuteReader();
										// bNoRow is true when the check query returned a record,
										// that is, when the row already exists in TableName.
										bNoRow = drOLECheck.Read();
										drOLECheck.Close();
										break;
									case dbLib.SQLNET:
										if(cmdSQLUpdate == null)
										{
											cmdSQLCheck = (System.Data.SqlClient.SqlCommand)makeCheckCommand();
											cmdSQLInsert = (System.Data.SqlClient.SqlCommand)makeInsertCommand();
										}
										for(int j=0; j<pivotDesc.sortFields.Count; j++)
											cmdSQLCheck.Parameters[j].Value = pivotTable.Rows[i][pivotDesc.sortFields[j].Name];
										drSQLCheck = cmdSQLCheck.ExecuteReader();
										bNoRow = drSQLCheck.Read();
										drSQLCheck.Close();
										break;
									case dbLib.ODBCLIB:
										if(cmdODBCUpdate == null)
										{
											cmdODBCCheck = (System.Data.Odbc.OdbcCommand)makeCheckCommand();
											cmdODBCInsert = (System.Data.Odbc.OdbcCommand)makeInsertCommand();
										}
										for(int j=0; j<pivotDesc.sortFields.Count; j++)
											cmdODBCCheck.Parameters[j].Value = pivotTable.Rows[i][pivotDesc.sortFields[j].Name];
										drODBCCheck = cmdODBCCheck.ExecuteReader();
										bNoRow = drODBCCheck.Read();
										drODBCCheck.Close();
										break;
								}
								// Only insert new rows
								if(bNoRow)
									continue;
								// Insert parameters start at 0 here, because with a read-only
								// value field the INSERT lists no value field. Leading columns
								// follow the same writability rule as makeInsertCommand, and
								// timestamp fields get DateTime.Now.
								int nCount = 0;
								for(int j=0; j<valueStart; j++)
								{
									field1 = qData.Fields[pivotTable.Columns[j].ColumnName];
									bCell = field1.ReadOnly;
									if(bCell)
									{
										field2 = pivotDesc.sortFields[field1.Name];
										if(field2 != null && field2.FromTableName.ToUpper() == TableName)
											bCell = false;
									}
									if(!bCell)
									{
										switch(nServerType)
										{
											case dbLib.OLEDB:
												if(field1.OleDbType == System.Data.OleDb.OleDbType.DBTimeStamp)
													cmdOLEInsert.Parameters[nCount].Value = DateTime.Now;
												else
													cmdOLEInsert.Parameters[nCount].Value = pivotTable.Rows[i][field1.Name];
												break;
											case dbLib.SQLNET:
												cmdSQLInsert.Parameters[nCount].Value = pivotTable.Rows[i][field1.Name];
												break;
											case dbLib.ODBCLIB:
												if(field1.GetOdbcDbType()==System.Data.Odbc.OdbcType.Timestamp)
													cmdODBCInsert.Parameters[nCount].Value = DateTime.Now;
												else
													cmdODBCInsert.Parameters[nCount].Value = pivotTable.Rows[i][field1.Name];
												break;
										}
										nCount++;
									}
								}
								switch(nServerType)
								{
									case dbLib.OLEDB:
										cmdOLEInsert.ExecuteNonQuery();
										break;
									case dbLib.SQLNET:
										cmdSQLInsert.ExecuteNonQuery();
										break;
									case dbLib.ODBCLIB:
										cmdODBCInsert.ExecuteNonQuery();
										break;
								}
							}
							continue;
						}
						// Editable value field: each flagged value column of the row is saved on
						// its own, and that column's link field values pick the record.
						for(int j=0; j<nValueColCount; j++)
						{
							if(ChangeIndicators[i].Changed[j])
							{
								switch(nServerType)
								{
									case dbLib.OLEDB:
										// The four commands are built at the first flagged cell
										// and reused for the rest of the save.
										if(cmdOLEUpdate == null)
										{
											cmdOLECheck = (System.Data.OleDb.OleDbCommand)makeCheckCommand();
											cmdOLEUpdate = (System.Data.OleDb.OleDbCommand)makeUpdateCommand();
											cmdOLEInsert = (System.Data.OleDb.OleDbCommand)makeInsertCommand();
											cmdOLEDelete = (System.Data.OleDb.OleDbCommand)makeDeleteCommand(false);
										}
										break;
									case dbLib.SQLNET:
										if(cmdSQLUpdate == null)
										{
											cmdSQLCheck = (System.Data.SqlClient.SqlCommand)makeCheckCommand();
											cmdSQLUpdate = (System.Data.SqlClient.SqlCommand)makeUpdateCommand();
											cmdSQLInsert = (System.Data.SqlClient.SqlCommand)makeInsertCommand();
											cmdSQLDelete = (System.Data.SqlClient.SqlCommand)makeDeleteCommand(false);
										}
										break;
									case dbLib.ODBCLIB:
										if(cmdODBCUpdate == null)
										{
											cmdODBCCheck = (System.Data.Odbc.OdbcCommand)makeCheckCommand();
											cmdODBCUpdate = (System.Data.Odbc.OdbcCommand)makeUpdateCommand();
											cmdODBCInsert = (System.Data.Odbc.OdbcCommand)makeInsertCommand();
											cmdODBCDelete = (System.Data.Odbc.OdbcCommand)makeDeleteCommand(false);
										}
										break;
								}
								// A null, DBNull or text that is empty after trimming counts as
								// blank, and bExisting true means the cell was cleared.
								if(pivotTable.Rows[i][j+valueStart] == null || pivotTable.Rows[i][j+valueStart] == DBNull.Value)
									bExisting = true;
								else
								{
									string sValue = pivotTable.Rows[i][j+valueStart].ToString();
									sValue = sValue.Trim();
									if(sValue.Length == 0)
										bExisting = true;
									else
										bExisting = false;
								}

								// A blank cell deletes the cell's record. Sort-field values go
								// first, then this column's link values, matching
								// makeDeleteCommand(false).
								if(bExisting)
								{
									switch(nServerType)
									{
										case dbLib.OLEDB:
											for(int k=0; k<pivotDesc.sortFields.Count; k++)
												cmdOLEDelete.Parameters[k].Value = pivotTable.Rows[i][pivotDesc.sortFields[k].Name];
											// Link parameters follow the sort-field ones at offset
											// sortFields.Count; with 2 sort fields, link field 0
											// is parameter 2.
											for(int k=0; k<pivotDesc.linkFields.Count; k++)
												cmdOLEDelete.Parameters[k+pivotDesc.sortFields.Count].Value = valueColumns[j].linkFields[k].Value;
											cmdOLEDelete.ExecuteNonQuery();
											break;
										case dbLib.SQLNET:
											for(int k=0; k<pivotDesc.sortFields.Count; k++)
												cmdSQLDelete.Parameters[k].Value = pivotTable.Rows[i][pivotDesc.sortFields[k].Name];
											for(int k=0; k<pivotDesc.linkFields.Count; k++)
												cmdSQLDelete.Parameters[k+pivotDesc.sortFields.Count].Value = valueColumns[j].linkFields[k].Value;
											cmdSQLDelete.ExecuteNonQuery();
											break;
										case dbLib.ODBCLIB:
											for(int k=0; k<pivotDesc.sortFields.Count; k++)
												cmdODBCDelete.Parameters[k].Value = pivotTable.Rows[i][pivotDesc.sortFields[k].Name];
											for(int k=0; k<pivotDesc.linkFields.Count; k++)
												cmdODBCDelete.Parameters[k+pivotDesc.sortFields.Count].Value = valueColumns[j].linkFields[k].Value;
											cmdODBCDelete.ExecuteNonQuery();
											break;
									}
									ChangeIndicators[i].Changed[j] = false;
									continue;
								}
								// Check with the same sort-then-link order as makeCheckCommand.
								switch(nServerType)
								{
									case dbLib.OLEDB:
										for(int k=0; k<pivotDesc.sortFields.Count; k++)
											cmdOLECheck.Parameters[k].Value = pivotTable.Rows[i][pivotDesc.sortFields[k].Name];
										for(int k=0; k<pivotDesc.linkFields.Count; k++)
											cmdOLECheck.Parameters[k+pivotDesc.sortFields.Count].Value = valueColumns[j].linkFields[k].Value;
										drOLECheck = cmdOLECheck.ExecuteReader();
										bNoRow = drOLECheck.Read();
										drOLECheck.Close();
										break;
									case dbLib.SQLNET:
										for(int k=0; k<pivotDesc.sortFields.Count; k++)
											cmdSQLCheck.Parameters[k].Value = pivotTable.Rows[i][pivotDesc.sortFields[k].Name];
										for(int k=0; k<pivotDesc.linkFields.Count; k++)
											cmdSQLCheck.Parameters[k+pivotDesc.sortFields.Count].Value = valueColumns[j].linkFields[k].Value;
										drSQLCheck = cmdSQLCheck.ExecuteReader();
										bNoRow = drSQLCheck.Read();
										drSQLCheck.Close();
										break;
									case dbLib.ODBCLIB:
										for(int k=0; k<pivotDesc.sortFields.Count; k++)
											cmdODBCCheck.Parameters[k].Value = pivotTable.Rows[i][pivotDesc.sortFields[k].Name];
										for(int k=0; k<pivotDesc.linkFields.Count; k++)
											cmdODBCCheck.Parameters[k+pivotDesc.sortFields.Count].Value = valueColumns[j].linkFields[k].Value;
										drODBCCheck = cmdODBCCheck.ExecuteReader();
										bNoRow = drODBCCheck.Read();
										drODBCCheck.Close();
										break;
								}

								// Existing record: the UPDATE is filled in its build order, with
								// the value at 0, then the writable leading columns, then the sort
								// fields, then the link fields. With a writable value, 2 writable
								// leading columns, 1 sort field and 1 link field, these are
								// parameters 0, 1 to 2, 3 and 4.
								if(bNoRow)
								{
									// an existing row
									// In this update, we use pivotTable.Rows[i][j+valueStart] for this valueColumn
									int nCount = 0;
									if(!pivotDesc.valueField.ReadOnly)
									{
										switch(nServerType)
										{
											case dbLib.OLEDB:
												cmdOLEUpdate.Parameters[0].Value = pivotTable.Rows[i][j+valueStart];
												break;
											case dbLib.SQLNET:
												cmdSQLUpdate.Parameters[0].Value = pivotTable.Rows[i][j+valueStart];
												break;
											case dbLib.ODBCLIB:
												cmdODBCUpdate.Parameters[0].Value = pivotTable.Rows[i][j+valueStart];
												break;
										}
										nCount++;
									}
									int nTest;
									for(nTest=0; nTest<valueStart; nTest++)
									{
										field1 = qData.Fields[pivotTable.Columns[nTest].ColumnName];
										if(field1 != null)
										{
											bCell = field1.ReadOnly;
											if(bCell)
											{
												field2 = pivotDesc.sortFields[field1.Name];
												if(field2 != null && field2.FromTableName.ToUpper() == TableName)
													bCell = false;
											}
											if(!bCell)
											{
												switch(nServerType)
												{
													case dbLib.OLEDB:
														if(field1.OleDbType == System.Data.OleDb.OleDbType.DBTimeStamp)
															cmdOLEUpdate.Parameters[nCount].Value = DateTime.Now;
														else
															cmdOLEUpdate.Parameters[nCount].Value = pivotTable.Rows[i][field1.Name];
														break;
													case dbLib.SQLNET:
														cmdSQLUpdate.Parameters[nCount].Value = pivotTable.Rows[i][field1.Name];
														break;
													case dbLib.ODBCLIB:
														if(field1.GetOdbcDbType()==System.Data.Odbc.OdbcType.Timestamp)
															cmdODBCUpdate.Parameters[nCount].Value = DateTime.Now;
														else
															cmdODBCUpdate.Parameters[nCount].Value = pivotTable.Rows[i][field1.Name];
														break;
												}
												nCount++;
											}
										}
									}
									for(nTest=0; nTest<pivotDesc.sortFields.Count; nCount++,nTest++)
									{
										switch(nServerType)
										{
											case dbLib.OLEDB:
												cmdOLEUpdate.Parameters[nCount].Value = pivotTable.Rows[i][pivotDesc.sortFields[nTest].Name];
												break;
											case dbLib.SQLNET:
												cmdSQLUpdate.Parameters[nCount].Value = pivotTable.Rows[i][pivotDesc.sortFields[nTest].Name];
												break;
											case dbLib.ODBCLIB:
												cmdODBCUpdate.Parameters[nCount].Value = pivotTable.Rows[i][pivotDesc.sortFields[nTest].Name];
												break;
										}
									}
									if(!pivotDesc.valueField.ReadOnly)
									{
										for(nTest=0; nTest<pivotDesc.linkFields.Count; nCount++,nTest++)
										{
											switch(nServerType)
											{
												case dbLib.OLEDB:
													cmdOLEUpdate.Parameters[nCount].Value = valueColumns[j].linkFields[nTest].Value;
													break;
												case dbLib.SQLNET:
													cmdSQLUpdate.Parameters[nCount].Value = valueColumns[j].linkFields[nTest].Value;
													break;
												case dbLib.ODBCLIB:
													cmdODBCUpdate.Parameters[nCount].Value = valueColumns[j].linkFields[nTest].Value;
													break;
											}
										}
									}
									switch(nServerType)
									{
										case dbLib.OLEDB:
											cmdOLEUpdate.ExecuteNonQuery();
											break;
										case dbLib.SQLNET:
											cmdSQLUpdate.ExecuteNonQuery();
											break;
										case dbLib.ODBCLIB:
											cmdODBCUpdate.ExecuteNonQuery();
											break;
									}
								}
								else
								{
									// No record yet: insert with the cell value as parameter 0 and
									// the writable leading columns from 1 on. This branch runs
									// only with a writable value field, so the INSERT does list
									// the value field first.
									switch(nServerType)
									{
										case dbLib.OLEDB:
											cmdOLEInsert.Parameters[0].Value = pivotTable.Rows[i][j+valueStart];
											break;
										case dbLib.SQLNET:
											cmdSQLInsert.Parameters[0].Value = pivotTable.Rows[i][j+valueStart];
											break;
										case dbLib.ODBCLIB:
											cmdODBCInsert.Parameters[0].Value = pivotTable.Rows[i][j+valueStart];
											break;
									}
									bool bAvail;
									EPField field;
									int nIns = 1;
									for(int k=0; k<valueStart; k++)
									{
										field = qData.Fields[pivotTable.Columns[k].ColumnName];
										bAvail = field.ReadOnly;
										if(bAvail)
										{
											field2 = pivotDesc.sortFields[field.Name];
											if(field2 != null && field2.FromTableName.ToUpper() == TableName)
												bAvail = false;
										}
										if(!bAvail)
										{
											switch(nServerType)
											{
												case dbLib.OLEDB:
													if(field.OleDbType == System.Data.OleDb.OleDbType.DBTimeStamp)
														cmdOLEInsert.Parameters[nIns].Value = DateTime.Now;
													else
														cmdOLEInsert.Parameters[nIns].Value = pivotTable.Rows[i][field.Name];
													break;
												case dbLib.SQLNET:
													cmdSQLInsert.Parameters[nIns].Value = pivotTable.Rows[i][field.Name];
													break;
												case dbLib.ODBCLIB:
													if(field.GetOdbcDbType()==System.Data.Odbc.OdbcType.Timestamp)
														cmdODBCInsert.Parameters[nIns].Value = DateTime.Now;
													else
														cmdODBCInsert.Parameters[nIns].Value = pivotTable.Rows[i][field.Name];
													break;
											}
											nIns++;
										}
									}
									// Link values are set by parameter name, @ plus the link field
									// name, rather than by position.
									for(int k=0; k<pivotDesc.linkFields.Count; k++)
									{
										switch(nServerType)
										{
											case dbLib.OLEDB:
												cmdOLEInsert.Parameters["@"+pivotDesc.linkFields[k].Name].Value = valueColumns[j].linkFields[k].Value;
												break;
											case dbLib.SQLNET:
												cmdSQLInsert.Parameters["@"+pivotDesc.linkFields[k].Name].Value = valueColumns[j].linkFields[k].Value;
												break;
											case dbLib.ODBCLIB:
												cmdODBCInsert.Parameters["@"+pivotDesc.linkFields[k].Name].Value = valueColumns[j].linkFields[k].Value;
												break;
										}
									}
									switch(nServerType)
									{
										case dbLib.OLEDB:
											cmdOLEInsert.ExecuteNonQuery();
											break;
										case dbLib.SQLNET:
											cmdSQLInsert.ExecuteNonQuery();
											break;
										case dbLib.ODBCLIB:
											cmdODBCInsert.ExecuteNonQuery();
											break;
									}
								}
								// The flag is cleared only after its statement has run.
								ChangeIndicators[i].Changed[j] = false;
							}
						}
					}

					// Connections are closed once at the end. The check command is built on every
					// path that builds any command, so it guards each group.
					if(cmdOLECheck != null)
					{
						if(cmdOLEUpdate != null && cmdOLEUpdate.Connection != null && cmdOLEUpdate.Connection.State != ConnectionState.Closed)
							cmdOLEUpdate.Connection.Close();
						if(cmdOLECheck.Connection != null && cmdOLECheck.Connection.State != ConnectionState.Closed)
							cmdOLECheck.Connection.Close();
						if(cmdOLEInsert.Connection != null && cmdOLEInsert.Connection.State != ConnectionState.Closed)
							cmdOLEInsert.Connection.Close();
						if(cmdOLEDelete != null && cmdOLEDelete.Connection != null && cmdOLEDelete.Connection.State != ConnectionState.Closed)
							cmdOLEDelete.Connection.Close();

					}
					if(cmdSQLCheck != null)
					{
						if(cmdSQLUpdate != null && cmdSQLUpdate.Connection != null && cmdSQLUpdate.Connection.State != ConnectionState.Closed)
							cmdSQLUpdate.Connection.Close();
						if(cmdSQLCheck.Connection != null && cmdSQLCheck.Connection.State != ConnectionState.Closed)
							cmdSQLCheck.Connection.Close();
						if(cmdSQLInsert.Connection != null && cmdSQLInsert.Connection.State != ConnectionState.Closed)
							cmdSQLInsert.Connection.Close();
						if(cmdSQLDelete != null && cmdSQLDelete.Connection != null && cmdSQLDelete.Connection.State != ConnectionState.Closed)
							cmdSQLDelete.Connection.Close();

					}
					if(cmdODBCCheck != null)
					{
						if(cmdODBCUpdate != null && cmdODBCUpdate.Connection != null && cmdODBCUpdate.Connection.State != ConnectionState.Closed)
							cmdODBCUpdate.Connection.Close();
						if(cmdODBCCheck.Connection != null && cmdODBCCheck.Connection.State != ConnectionState.Closed)
							cmdODBCCheck.Connection.Close();
						if(cmdODBCInsert.Connection != null && cmdODBCInsert.Connection.State != ConnectionState.Closed)
							cmdODBCInsert.Connection.Close();
						if(cmdODBCDelete != null && cmdODBCDelete.Connection != null && cmdODBCDelete.Connection.State != ConnectionState.Closed)
							cmdODBCDelete.Connection.Close();

					}
				}
			}
			catch(Exception ex)
			{
				clsAppGlobals.NotifyException(this, ex);
			}
		}

		private void onSaveButtonClick(object sender, System.EventArgs e)
		{
			saveData();
		}

		private void onNewButtonClick(object sender, System.EventArgs e)
		{
			addNewRow();
		}

		/// <summary>
		/// Keeps New directly left of Save at the control's right edge.
		/// </summary>
		protected override void OnResize(System.EventArgs e)
		{
			base.OnResize(e);

			btSave.Left = this.Width - btSave.Width;
			btNew.Left = btSave.Left - btNew.Width;
		}

		/// <summary>
		/// Writes v into value column idx of the current row and flags that cell for saveData; idx
		/// 0 is the first value column. Ignored while the grid is read-only or has no current row.
		/// </summary>
		private void SetValue(int idx, object v)
		{
			if(this.bReadOnly)
				return;
			if(pivotTable != null && nCurRow >= 0)
			{
				if(idx < nValueColCount)
				{
					pivotTable.Rows[nCurRow][idx+valueStart] = v;
					ChangeIndicators[nCurRow].Changed[idx] = true;
				}
			}
		}
		/// <summary>
		/// Sets a cell of the current row by column name, compared case-insensitively; an unknown
		/// name changes nothing. Any column can be set, including hidden leading ones, and the
		/// table raises ColumnChanged as for any edit.
		/// </summary>
		private void SetFieldValue(string fieldName, object v)
		{
			if(pivotTable != null)
			{
				if(nCurRow >= 0 && nCurRow < pivotTable.Rows.Count)
				{
					string fld = fieldName.ToUpper();
					for(int i=0; i<pivotTable.Columns.Count; i++)
					{
						if(pivotTable.Columns[i].ColumnName.ToUpper() == fld)
						{
							pivotTable.Rows[nCurRow][i] = v;
							break;
						}
					}
				}
			}
		}

		#region interface functions for editor

		/// <summary>
		/// Editor callback for the SetParameter method. It lists the data query's parameters,
		/// preselects the current one when retValue is a field, and returns the pick through
		/// retValue. Returns false when there are no parameters or the dialog is cancelled. The
		/// next three methods do the same for lookup parameters, column parameters and data query
		/// fields.
		/// </summary>
		public bool showSelParamDialog(System.Windows.Forms.Form frmOwner, ref object retValue)
		{
			EPQuery q = propDescs[(int)ID_DataQuery].objProperty.getCoreValue() as EPQuery;
			if(q != null && q.Parameters != null)
			{
				if(q.Parameters.Count > 0)
				{
					dlgSelParam dlg = new dlgSelParam();
					dlg.LoadData(q.Parameters);
					EPField f = retValue as EPField;
					if(f != null)
						dlg.SetSelection(f);
					if(clsAppGlobals.ShowModule(dlg, frmOwner) == DialogResult.OK)
					{
						retValue = dlg.objRet;
						return true;
					}
				}
			}
			return false;
		}

		public bool showSelLKPParamDialog(System.Windows.Forms.Form frmOwner, ref object retValue)
		{
			EPQuery q = propDescs[(int)ID_RowLookup].objProperty.getCoreValue() as EPQuery;
			if(q != null && q.Parameters != null)
			{
				if(q.Parameters.Count > 0)
				{
					dlgSelParam dlg = new dlgSelParam();
					dlg.LoadData(q.Parameters);
					EPField f = retValue as EPField;
					if(f != null)
						dlg.SetSelection(f);
					if(clsAppGlobals.ShowModule(dlg, frmOwner) == DialogResult.OK)
					{
						retValue = dlg.objRet;
						return true;
					}
				}
			}
			return false;
		}
		public bool showSelColParamDialog(System.Windows.Forms.Form frmOwner, ref object retValue)
		{
			EPQuery q = propDescs[(int)ID_ColumnQuery].objProperty.getCoreValue() as EPQuery;
			if(q != null && q.Parameters != null)
			{
				if(q.Parameters.Count > 0)
				{
					dlgSelParam dlg = new dlgSelParam();
					dlg.LoadData(q.Parameters);
					EPField f = retValue as EPField;
					if(f != null)
						dlg.SetSelection(f);
					if(clsAppGlobals.ShowModule(dlg, frmOwner) == DialogResult.OK)
					{
						retValue = dlg.objRet;
						return true;
					}
				}
			}
			return false;
		}
		public bool showSelFieldDialog(System.Windows.Forms.Form frmOwner, ref object retValue)
		{
			EPQuery q = propDescs[(int)ID_DataQuery].objProperty.getCoreValue() as EPQuery;
			if(q != null && q.Fields != null)
			{
				if(q.Fields.Count > 0)
				{
					dlgSelParam dlg = new dlgSelParam();
					dlg.LoadData(q.Fields);
					EPField f = retValue as EPField;
					if(f != null)
						dlg.SetSelection(f);
					if(clsAppGlobals.ShowModule(dlg, frmOwner) == DialogResult.OK)
					{
						retValue = dlg.objRet;
						return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Edits the data query's field list. On OK the new list replaces the query's fields and is
		/// stored in the DataFields property.
		/// </summary>
		public bool showFieldsDialog(System.Windows.Forms.Form frmOwner, ref object retValue)
		{
			dlgPropFields dlg = new dlgPropFields();
			EPQuery qData = propDescs[(int)ID_DataQuery].objProperty.getCoreValue() as EPQuery;
			dlg.LoadData(qData);
			if(clsAppGlobals.ShowModule(dlg, frmOwner) == DialogResult.OK)
			{
				qData.Fields = dlg.fields;
				propDescs[(int)ID_DataFields].objProperty.setProperty(dlg.fields);
				return true;
			}
			return false;
		}
		/// <summary>
		/// Same for the data query's parameters, stored in the DataParams property.
		/// </summary>
		public bool showParamsFieldsDialog(System.Windows.Forms.Form frmOwner, ref object retValue)
		{
			EPQuery qData = propDescs[(int)ID_DataQuery].objProperty.getCoreValue() as EPQuery;
			dlgPropParams dlg = new dlgPropParams();
			dlg.LoadData(qData.Parameters);
			if(clsAppGlobals.ShowModule(dlg, frmOwner) == DialogResult.OK)
			{
                qData.Parameters = dlg.fields;
				propDescs[(int)ID_DataParams].objProperty.setTypeAndValue(dlg.fields);
				return true;
			}
			return false;
		}

		#endregion
		#region properties
		/// <summary>
		/// Fields of the data query, or null when it is not set; ColumnFields does the same for the
		/// column query.
		/// </summary>
		public FieldList DataFields
		{
			get
			{
				EPQuery qData = propDescs[(int)ID_DataQuery].objProperty.getCoreValue() as EPQuery;
				if(qData != null)
					return qData.Fields;
				return null;
			}
		}
		public FieldList ColumnFields
		{
			get
			{
				EPQuery qCol = propDescs[(int)ID_ColumnQuery].objProperty.getCoreValue() as EPQuery;
				if(qCol != null)
					return qCol.Fields;
				return null;
			}
		}
		#endregion

		// Properties
		private int nParentID = 0;

		private Image instImg = null;
		private int nID = 0;
		private IEPUIDesigner grpOwner = null;

		/// <summary>
		/// Event slots by index: 0 to 4 for mouse and key events, 5 to 14 for the class events at
		/// ID minus 95.
		/// </summary>
		private IEvent[] EPevents = new IEvent[(int)eventCount];

		// Events
		// Pre-defined events, the first 5 events with ID of 0 ~ 4.
		private clsEPMouseEvent		eMouseDown = new clsEPMouseEvent(0);
		private clsEPMouseEvent		eMouseMove = new clsEPMouseEvent(1);
		private clsEPMouseEvent		eMouseUp = new clsEPMouseEvent(2);
		private clsEPKeyEvent		eKeyDown = new clsEPKeyEvent(3);
		private clsEPKeyEvent		eKeyUp = new clsEPKeyEvent(4);

		// Class defined events.
		// Important: These events are declared here with the first declared event having the ID of 100
		// and the second 101, and so on.
		private clsEPEvent		eMouseEnter = new clsEPEvent(IDE_MouseIn);
		private clsEPEvent		eMouseLeave = new clsEPEvent(IDE_MouseOut);
		private clsEPEvent		eLoadData = new clsEPEvent(IDE_LoadData);
		private clsEPEvent		eAddNewRow = new clsEPEvent(IDE_AddNewRow);
		private clsEPEvent		eSelectValue = new clsEPEvent(IDE_SelectValue);
		private clsEPEvent		eDragEnter = new clsEPEvent(IDE_DragEnter);
		private clsEPEvent		eDragOver = new clsEPEvent(IDE_DragOver);
		private clsEPEvent		eDragLeave = new clsEPEvent(IDE_DragLeave);
		private clsEPEvent		eDragDrop = new clsEPEvent(IDE_DragDrop);
		private clsEPEvent		eDropMe = new clsEPEvent(IDE_DropMe);

		/// <summary>
		/// Design-time change flag; OnPropertyChange and Changed set it only outside run mode.
		/// </summary>
		bool bDirty = false;

		/// <summary>
		/// One descriptor per property; the ID constants below are the indexes.
		/// </summary>
		private clsPropertyDesc[] propDescs = new clsPropertyDesc[PropertyCount];
		// Methods
		private const short IDM_SetProp = 0;
		private const short IDM_Move = 1;
		private const short IDM_AssignActs = 2;
		private const short IDM_SetDataParm = 3;
		private const short IDM_SetField = 4;
		private const short IDM_SetColParm = 5;
		private const short IDM_SetValue = 6;
		private const short IDM_SetLKPParm = 7;
		private const short IDM_AddNewRow = 8;
		private const short IDM_Requery = 9;
		private const short IDM_Update = 10;
		private const short IDM_BringUp = 11;

		/// <summary>
		/// Class event IDs; EventIDtoIndex maps each to its slot at ID minus 95.
		/// </summary>
		private const int IDE_MouseIn = 100;
		private const int IDE_MouseOut = 101;
		private const int IDE_LoadData = 102;
		private const int IDE_AddNewRow = 103;
		private const int IDE_SelectValue = 104;
		private const int IDE_DragEnter = 105;
		private const int IDE_DragOver = 106;
		private const int IDE_DragLeave = 107;
		private const int IDE_DragDrop = 108;
		private const int IDE_DropMe = 109;

		/// <summary>
		/// Twelve methods, matching the IDM constants 0 to 11.
		/// </summary>
		private const int MethodCount = 12;

		/// <summary>
		/// Static and shared by all instances. getMethod rebinds the field-picker parameters to the
		/// calling instance each time a method is fetched.
		/// </summary>
		private static clsMethod[] objMethods= new clsMethod[MethodCount];

		private static string[] PROPNames = new string[PropertyCount];
		private static string[] PROPDescs = new string[PropertyCount];

		private Point screenOffset = new Point();
		/// <summary>
		/// Area around the mouse-down point that must be left before OnMouseMove starts a drag.
		/// Empty means no drag is pending, and OnMouseUp resets it.
		/// </summary>
		private Rectangle dragBoxFromMouseDown = Rectangle.Empty;

		/// <summary>
		/// Cursors loaded from the DragCursor and NoDropCursor files for one drag.
		/// UsecustomerCursor turns false when loading fails, so OnGiveFeedback keeps the default
		/// cursors.
		/// </summary>
		private System.Windows.Forms.Cursor MyNoDropCursor=null;
		private System.Windows.Forms.Cursor MyNormalCursor=null;
		private bool UsecustomerCursor=true;

		// Property IDs
		private const short ID_Name = 0;
		private const short ID_Left = 1;
		private const short ID_Top = 2;
		private const short ID_Width = 3;
		private const short ID_Height = 4;
		private const short ID_Visible = 5;
		private const short ID_Enabled = 6;
		private const short ID_TabOrder = 7;
		private const short ID_Cursor = 8;
		private const short ID_ReadOnly = 9;
		private const short ID_ColumnQuery = 10;
		private const short ID_DataQuery = 11;
		private const short ID_DataParams = 12;
		private const short ID_DataFields = 13;
		private const short ID_LinkFields = 14;
		private const short ID_RowLookup = 15;
		private const short ID_ShowSum = 16;
		private const short ID_CurValue = 17;
		private const short ID_Caption = 18;
		private const short ID_ShowCapt = 19;
		private const short ID_RowCount = 20;
		private const short ID_AllowDrop = 21;
		private const short ID_DropTypes = 22;
		private const short ID_DropData = 23;
		private const short ID_AllowDrag = 24;
		private const short ID_DragCursor = 25;
		private const short ID_NoDropCurs = 26;
		private const short ID_ZOrder = 27;
		private const short ID_Dock = 28;
		private const short PropertyCount = 29;
		private const ushort CatID = 40;

		private static string TYPENAME = "PivotTable";
		private static string sDesc = "Display database records in pivot(cross-tab) table format. ";

		private static Image DefImg = null;

		/// <summary>
		/// Fifteen events: the five mouse and key events plus the ten class events with IDs 100 to
		/// 109.
		/// </summary>
		private static short eventCount = 15;
		private static string[] EventNames = new string[eventCount];
		private static string[] EventDescs = new string[eventCount];

		private static clsUIMessages objUIType=null;
		private static clsUIMessages objUIProperty=null;
		private static clsUIMessages objUIPropertyDesc=null;
		private static clsUIMessages objUIEvent=null;
		private static clsUIMessages objUIEventDesc=null;
		private static clsUIMessages objUIMethod=null;
		private static clsUIMessages objUIMethodDesc=null;

		/// <summary>
		/// True between an accepted DragEnter and the matching DragLeave or drop, so DragLeave is
		/// raised only for drags this control accepted.
		/// </summary>
		private bool bDragEnter = false;

		//added for zorder
		private int zorder = 0;

		/// <summary>
		/// Builds the caption buttons, descriptors and event wiring; no data is loaded here.
		/// </summary>
		public EPPivotTable()
		{
			Init();
		}	

		/// <summary>
		/// Loads the default icon and fills the static name tables. InitUIRes runs last because it
		/// copies the property, event and method names set up by the two calls before it.
		/// </summary>
		static EPPivotTable()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FRMRES));
			DefImg = (Bitmap)resources.GetObject("picPivotTable.Image"); 

			initPropertyNames();
			initMethodEventNames();
			InitUIRes();
		}

		/// <summary>
		/// Creates the two caption buttons with images from the FRMRES resources, turns sorting
		/// off, and sets up the property descriptors and events. The deserialization constructor
		/// calls this as well, before any properties are loaded.
		/// </summary>
		private void Init()
		{
			btSave = new CaptionButton();
			btSave.Parent = this;
			btSave.Width = 20;
			btSave.Height = 20;
			btSave.Top = 0;
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FRMRES));
			btSave.Image = (Bitmap)resources.GetObject("picSave.Image"); 
			btSave.Left = this.Width - btSave.Width;
			btSave.BackColor = Color.FromArgb(255, 236, 233, 216);
			btSave.Click += new EventHandler(this.onSaveButtonClick);

			btNew = new CaptionButton();
			btNew.Parent = this;
			btNew.Width = 20;
			btNew.Height = 20;
			btNew.Top = 0;
			btNew.Image = (Bitmap)resources.GetObject("picNew.Image"); 
			btNew.Left = btSave.Left - btNew.Width;
			btNew.BackColor = Color.FromArgb(255, 236, 233, 216);
			btNew.Click += new EventHandler(this.onNewButtonClick);

			// can't allow sorting in a pivot table
			this.AllowSorting = false;
			// Descriptors are created before events; initPropertyTypes ends by passing this
			// instance to clsProperty.AssignOwner.
			initPropertyTypes();
			initEvents();
		}

		/// <summary>
		/// Fills the static event names and descriptions and the method table. Class event IDs 100
		/// to 109 go to index ID-95, right after the five standard events. Methods go to their IDM
		/// index, so MethodCount must equal the highest IDM value plus one.
		/// </summary>
		private static void initMethodEventNames()
		{
			EventNames[0] = "MouseDown";
			EventDescs[0] = "Mouse key pressed";

			EventNames[1] = "MouseMove";
			EventDescs[1] = "Mouse moving";

			EventNames[2] = "MouseUp";
			EventDescs[2] = "Mouse key released";

			EventNames[3] = "KeyDown";
			EventDescs[3] = "Key pressed";

			EventNames[4] = "KeyUp";
			EventDescs[4] = "Key released";

			EventNames[IDE_MouseIn-95] = "MouseEnter";
			EventDescs[IDE_MouseIn-95] = "Mouse enters the object";

			EventNames[IDE_MouseOut-95] = "MouseLeave";
			EventDescs[IDE_MouseOut-95] = "Mouse leaves the object";

			EventNames[IDE_LoadData-95] = "LoadData";
			EventDescs[IDE_LoadData-95] = "Occurs when all data are loaded";

			EventNames[IDE_AddNewRow-95] = "AddNewRow";
			EventDescs[IDE_AddNewRow-95] = "Occurs when a new row is added. Use this event to call SetField method to given hidden fields values";

			EventNames[IDE_SelectValue-95] = "SelectValue";
			EventDescs[IDE_SelectValue-95] = "Occurs when the user selects a new cell.";

			EventNames[IDE_DragEnter-95] = "DragEnter";
			EventDescs[IDE_DragEnter-95] = "Occurs when an object is dragged into the performer's bounds.";
			EventNames[IDE_DragOver-95] = "DragOver";
			EventDescs[IDE_DragOver-95] = "Occurs when an object is dragged over the performer's bounds.";
			EventNames[IDE_DragLeave-95] = "DragLeave";
			EventDescs[IDE_DragLeave-95] = "Occurs when an object is dragged out of the performer's bounds.";
			EventNames[IDE_DragDrop-95] = "DragDrop";
			EventDescs[IDE_DragDrop-95] = "Occurs when a drag-and-drop operation is completed and data is dropped to the performer.";
			EventNames[IDE_DropMe-95] = "DropMe";
			EventDescs[IDE_DropMe-95] = "Occurs when a drag-and-drop operation is completed and this performer is dropped to somewhere.";

			// Methods
			// Method 0.
			objMethods[(int)IDM_SetProp] = new clsMethodSetProp("Set property", "Change the property of this object", (short)IDM_SetProp, (short)2);
			objMethods[(int)IDM_SetProp].setParamDesc(0, "Property", "The property to change");
			// The property parameter may name only properties of this control, is multi-valued,
			// and is chosen through its picker rather than edited in place.
			clsPropPerformerPropDesc paramTypeSP = new clsPropPerformerPropDesc();
			paramTypeSP.bRestrictToOwner = true;
			paramTypeSP.nAttributes = (int)clsPropertyDesc.Attributes.MULTIVALUED;
			paramTypeSP.bAllowInPlaceEdit = false;
			objMethods[(int)IDM_SetProp].setParameterType(0, paramTypeSP);

			objMethods[(int)IDM_SetProp].setParamDesc(1, "Value", "The value to set the property to");
			objMethods[(int)IDM_SetProp].setParameterType(1, new clsPropertyDesc());

			// Method 1
			objMethods[(int)IDM_Move] = new clsMethod("Move", "Move it to a new position.",  IDM_Move, 1);
			objMethods[(int)IDM_Move].setParamDesc(0, "Point", "The new location.");
			objMethods[(int)IDM_Move].setParameterType(0, new clsPropPointDesc(0, false, new Point(0, 0)));

			// Method 2.
			objMethods[(int)IDM_AssignActs] = new clsMethod("AssignActions", "Assign actions to an event.", IDM_AssignActs, 2);
			objMethods[(int)IDM_AssignActs].setParamDesc(0, "Event", "The event to assign the actions to.");
			// The event parameter defaults to the LoadData event of a performer with control and
			// page IDs of 0, and is marked not writable.
			clsEventID ev1 = new clsEventID();
			clsPerformer p1 = new clsPerformer();
			p1.ControlID = 0;
			p1.PageID = 0;
			ev1.EventID = IDE_LoadData;
			ev1.EventOwner = p1;
			clsPropEventDesc prtest1 = new clsPropEventDesc(0, false, ev1);
			prtest1.bWritableEvent = false;

			objMethods[(int)IDM_AssignActs].setParameterType(0, prtest1);
			objMethods[(int)IDM_AssignActs].setParamDesc(1, "Actions", "The action(s) to be assigned to the event.");
			objMethods[(int)IDM_AssignActs].setParameterType(1, new clsPropActionsDesc(1, false, null));

			// Method 3.
			objMethods[(int)IDM_SetDataParm] = new clsMethod("SetParameter", "Set value for the data query parameter.", IDM_SetDataParm, 2);
			objMethods[(int)IDM_SetDataParm].setParamDesc(0, "Parameter", "The parameter to set");
			PropFieldDesc fldDesc = new PropFieldDesc();
			objMethods[(int)IDM_SetDataParm].setParameterType(0, fldDesc);
			objMethods[(int)IDM_SetDataParm].setParamDesc(1, "Value", "The value to be set to the parameter");
			objMethods[(int)IDM_SetDataParm].setParameterType(1, new clsPropertyDesc());
			// Method 5
			objMethods[(int)IDM_SetColParm] = new clsMethod("SetColumnParameter", "Set value for the column query parameter.", IDM_SetColParm, 2);
			objMethods[(int)IDM_SetColParm].setParamDesc(0, "Parameter", "The parameter to set");
			fldDesc = new PropFieldDesc();
			objMethods[(int)IDM_SetColParm].setParameterType(0, fldDesc);
			objMethods[(int)IDM_SetColParm].setParamDesc(1, "Value", "The value to be set to the parameter");
			objMethods[(int)IDM_SetColParm].setParameterType(1, new clsPropertyDesc());
			// Method 7
			objMethods[(int)IDM_SetLKPParm] = new clsMethod("SetLookupParameter", "Set value for the row lookup query parameter.", IDM_SetLKPParm, 2);
			objMethods[(int)IDM_SetLKPParm].setParamDesc(0, "Parameter", "The parameter to set");
			fldDesc = new PropFieldDesc();
			objMethods[(int)IDM_SetLKPParm].setParameterType(0, fldDesc);
			objMethods[(int)IDM_SetLKPParm].setParamDesc(1, "Value", "The value to be set to the parameter");
			objMethods[(int)IDM_SetLKPParm].setParameterType(1, new clsPropertyDesc());
			// Method 4.
			objMethods[(int)IDM_SetField] = new clsMethod("SetField", "Set value for specified field in the new row.", IDM_SetField, 2);
			objMethods[(int)IDM_SetField].setParamDesc(0, "Field", "The field to set its value");
			fldDesc = new PropFieldDesc();
			objMethods[(int)IDM_SetField].setParameterType(0, fldDesc);
			objMethods[(int)IDM_SetField].setParamDesc(1, "Value", "The value to be set to the field");
			objMethods[(int)IDM_SetField].setParameterType(1, new clsPropertyDesc());
			// Method 6
			objMethods[(int)IDM_SetValue] = new clsMethod("SetValue", "Set value for the specified value column.", IDM_SetValue, 2);
            objMethods[(int)IDM_SetValue].setParamDesc(0, "ColumnNumber", "The value column number representing the value column to set its value. 0 is the first value column.");
			objMethods[(int)IDM_SetValue].setParameterType(0, new clsPropertyDesc());
			objMethods[(int)IDM_SetValue].setParamDesc(1, "Value", "The value to be set to the value column");
			objMethods[(int)IDM_SetValue].setParameterType(1, new clsPropertyDesc());
			// Method 8
			objMethods[(int)IDM_AddNewRow] = new clsMethod("AddNewRow", "Add a new row.",  IDM_AddNewRow, 0);
			// Method 9
			objMethods[(int)IDM_Requery] = new clsMethod("Requery", "Requery the database and reload the data.", IDM_Requery, 0);
			// Method 10
			objMethods[(int)IDM_Update] = new clsMethod("Update", "Save changes to database.", IDM_Update, 0);
			// Method 11
			objMethods[(int)IDM_BringUp] = new clsMethod("BringToFront", "Bring this control to the front of all other controls.",  IDM_BringUp, 0);
		}

		/// <summary>
		/// Maps an event ID to its slot. IDs 0 to 4 map to themselves, and others map to ID-95 when
		/// that falls in 0 to 14. IDE_LoadData 102 gives 7; ID 50 gives -45 and therefore -1.
		/// </summary>
		public static int EventIDtoIndex(int ID)
		{
			int n = -1;
			switch(ID)
			{
				case 0:
					n = 0;
					break;
				case 1:
					n = 1;
					break;
				case 2:
					n = 2;
					break;
				case 3:
					n = 3;
					break;
				case 4:
					n = 4;
					break;
				default:
					n = ID - 95;
					if(n < 0 || n >= eventCount)
						n = -1;
					break;
			}
			return n;
		}

		/// <summary>
		/// Fills the event slots at the indexes EventIDtoIndex returns and wires the control's own
		/// mouse, key, enter and leave events to them. The other class events are raised by code in
		/// this class.
		/// </summary>
		private void initEvents()
		{
			EPevents[0] = eMouseDown;
			EPevents[1] = eMouseMove;
			EPevents[2] = eMouseUp;
			EPevents[3] = eKeyDown;
			EPevents[4] = eKeyUp;
			EPevents[IDE_MouseIn-95] = eMouseEnter;
			EPevents[IDE_MouseOut-95] = eMouseLeave;
			EPevents[IDE_LoadData-95] = eLoadData;
			EPevents[IDE_AddNewRow-95] = eAddNewRow;
			EPevents[IDE_SelectValue-95] = eSelectValue;

			EPevents[IDE_DragEnter - 95] = eDragEnter;
			EPevents[IDE_DragOver - 95] = eDragOver;
			EPevents[IDE_DragLeave - 95] = eDragLeave;
			EPevents[IDE_DragDrop - 95] = eDragDrop;
			EPevents[IDE_DropMe - 95] = eDropMe;


			this.MouseDown += new System.Windows.Forms.MouseEventHandler(eMouseDown.epMouseHandler);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(eMouseMove.epMouseHandler);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(eMouseUp.epMouseHandler);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(eKeyDown.epKeyHandler);
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(eKeyUp.epKeyHandler);
			this.MouseEnter += new System.EventHandler(eMouseEnter.epHandler);
			this.MouseLeave += new System.EventHandler(eMouseLeave.epHandler);
		}

		/// <summary>
		/// index is a slot index as returned by EventIDtoIndex, not an event ID.
		/// </summary>
		public void SetEventObject(int index, IEvent ev)
		{
			EPevents[index] = ev;
		}

		public short Version
		{
			get{	return	VERSION;}
		}

		public int ParentID
		{
			get{ return nParentID;}
			set{nParentID = value;}
		}
		public void OnLanguageChange()
		{
		}

		/// <summary>
		/// Called for a newly placed control: stores its instance name as the Name property and
		/// marks it loaded, so later property changes may reload.
		/// </summary>
		public void setDefault()
		{
			string sName = ((Iepid)this).InstanceName;

			propDescs[(int)ID_Name].objProperty.setProperty(sName);
			bLoaded = true;
		}
		/// <summary>
		/// Replays every property except Name through OnPropertyChange while bLoaded is still
		/// false. Only the Pivot property reloads without checking bLoaded, so the data is loaded
		/// once here. Errors are swallowed, and the handlers are then enabled.
		/// </summary>
		public void OnDeserialize()
		{
			try
			{
				bool b = false;
				for(int i=1; i<PropertyCount; i++)
					((IProperties)this).OnPropertyChange(i, null, ref b);
			}
			catch{}
			bLoaded = true;
		}

		public void setRunData(string dataName, object data)
		{
		}
		public object getRunData(string dataName)
		{
			return null;
		}
		public void OnModeChange(bool bRun)
		{
		}
		public void OnClosing()
		{
		}
		public void OnRebindData()
		{
		}
		public IEPUIDesigner GroupOwner
		{
			set{	grpOwner = value;}
			get{	return grpOwner;}
		}
		public int getMethodCount()
		{
			return MethodCount;
		}
		/// <summary>
		/// Returns the shared method description. For the four methods that pick a field or
		/// parameter, it first attaches a field descriptor whose dialog reads this instance's
		/// queries. It then sets the localized name and description.
		/// </summary>
		public clsMethod getMethod(int Index)
		{
			if(Index >= 0 && Index < objMethods.Length)
			{
				if(Index == (int)IDM_SetDataParm)
				{
					PropFieldDesc fld = new PropFieldDesc();
					fld.SetOwner(this);
					fld.ShowFieldsDialog = new fnShowSelectionDialog(this.showSelParamDialog);
					objMethods[Index].setParameterType(0, fld);
				}
				else if(Index == (int)IDM_SetField)
				{
					PropFieldDesc fld = new PropFieldDesc();
					fld.SetOwner(this);
					fld.ShowFieldsDialog = new fnShowSelectionDialog(this.showSelFieldDialog);
					objMethods[Index].setParameterType(0, fld);
				}
				else if(Index == (int)IDM_SetColParm)
				{
					PropFieldDesc fld = new PropFieldDesc();
					fld.SetOwner(this);
					fld.ShowFieldsDialog = new fnShowSelectionDialog(this.showSelColParamDialog);
					objMethods[Index].setParameterType(0, fld);
				}
				else if(Index == (int)IDM_SetLKPParm)
				{
					PropFieldDesc fld = new PropFieldDesc();
					fld.SetOwner(this);
					fld.ShowFieldsDialog = new fnShowSelectionDialog(this.showSelLKPParamDialog);
					objMethods[Index].setParameterType(0, fld);
				}
				objMethods[Index].SetDescription(clsAppGlobals.objUIText.GetText(objUIMethod, (ushort)Index), clsAppGlobals.objUIText.GetText(objUIMethodDesc, (ushort)Index));
				return objMethods[Index];
			}
			return null;
		}
		public DialogResult SetActionParameters(clsMethod Method, clsAction objAct)
		{
			return DialogResult.Cancel;
		}
		public void OnSetMethodParameter(clsMethod Method)
		{
		}

		/// <summary>
		/// Runs a host action by method ID. Errors from any method go to NotifyException, except
		/// that Move swallows its own.
		/// </summary>
		public void DO(clsAction objAction, object sender, EPSTDEventArgs e)
		{
			try
			{
				switch(objAction.nMethodID)
				{
					case (short)IDM_SetProp: // SetProperty
						// The first parameter names the property and an optional key, and the
						// second gives the value for that key. setProperty stores it and calls
						// OnPropertyChange when it was stored.
						clsPropPerformerProp objProp = objAction.methodParams[0] as clsPropPerformerProp;
						clsPerformerProp param1 = objAction.methodParams[0].getValue() as clsPerformerProp;
						if(param1 != null && objProp != null)
						{
							((IProperties)this).setProperty(param1.PropertyID, 
								param1.AdditionalID, 
								objAction.methodParams[1].getCoreValue(param1.AdditionalID));
						}
						break;
					case (short)IDM_Move:		// Move
						try
						{
							Point p = (Point)objAction.methodParams[0].getCoreValue();
							this.Location = p;
							this.Refresh();
						}
						catch{}
						break;
					case (short)IDM_AssignActs:// AssignActions
						clsEventID ev11 = objAction.methodParams[0].getCoreValue() as clsEventID;
						if(ev11 != null)
						{
							clsPerformerActions param2 = objAction.methodParams[1].getCoreValue() as clsPerformerActions;
							if(param2 != null)
							{
								IEvent ev = ((IPerformer)this).getEventByID(ev11.EventID);
								if(ev != null)
								{
									if(clsAppGlobals.OnLoadEventHandler != null)
									{
										clsTask task = clsAppGlobals.OnLoadEventHandler(!param2.bIsTask, param2.ActionID);
										ev.getBaseEvent().setTask(task);
									}
								}
							}
						}
						break;
					// Sets a data query parameter by name, using the field type's default when the
					// value is null. SetColumnParameter and SetLookupParameter below do the same
					// for the other two queries, and none of them requeries.
					case (short)IDM_SetDataParm:		
						EPField fld = objAction.methodParams[0].getValue() as EPField;
						if(fld != null)
						{
							object oVal = objAction.methodParams[1].getCoreValue();
							EPQuery q = propDescs[ID_DataQuery].objProperty.getCoreValue() as EPQuery;
							if(q != null && q.Parameters != null)
							{
								EPField fld1 = q.Parameters[fld.Name];
								if(fld1 != null)
								{
									if(oVal != null)
										fld1.Value = oVal;
									else
										fld1.Value = EPField.DefaultFieldValue(fld1.OleDbType);
								}
							}
						}
						break;
					case (short)IDM_SetColParm:
						fld = objAction.methodParams[0].getValue() as EPField;
						if(fld != null)
						{
							object oVal = objAction.methodParams[1].getCoreValue();
							EPQuery q = propDescs[ID_ColumnQuery].objProperty.getCoreValue() as EPQuery;
							if(q != null && q.Parameters != null)
							{
								EPField fld1 = q.Parameters[fld.Name];
								if(fld1 != null)
								{
									if(oVal != null)
										fld1.Value = oVal;
									else
										fld1.Value = EPField.DefaultFieldValue(fld1.OleDbType);
								}
							}
						}
						break;
					case (short)IDM_SetLKPParm:
						fld = objAction.methodParams[0].getValue() as EPField;
						if(fld != null)
						{
							object oVal = objAction.methodParams[1].getCoreValue();
							EPQuery q = propDescs[ID_RowLookup].objProperty.getCoreValue() as EPQuery;
							if(q != null && q.Parameters != null)
							{
								EPField fld1 = q.Parameters[fld.Name];
								if(fld1 != null)
								{
									if(oVal != null)
										fld1.Value = oVal;
									else
										fld1.Value = EPField.DefaultFieldValue(fld1.OleDbType);
								}
							}
						}
						break;
					// Null values are ignored, and only the current row is set.
					case (short)IDM_SetField:		
						fld = objAction.methodParams[0].getCoreValue() as EPField;
						if(fld != null)
						{
							object oVal = objAction.methodParams[1].getCoreValue();
							if(oVal != null)
								this.SetFieldValue(fld.Name, oVal);
						}
						break;
					case (short)IDM_SetValue:		
						// The column number comes first, converted with clsProperty.ToInt; null
						// values are ignored.
						int nVal = clsProperty.ToInt(objAction.methodParams[0].getCoreValue());
						object cVal = objAction.methodParams[1].getCoreValue();
						if(cVal != null)
							this.SetValue(nVal, cVal);
						break;
					case (short)IDM_AddNewRow:
						this.addNewRow();
						break;
					case (short)IDM_Requery:
						reloadData();
						break;
					case (short)IDM_Update:
						saveData();
						break;
					case (short)IDM_BringUp:
						this.BringToFront();
						break;
						
				}
			}
			catch(Exception ex)
			{
				clsAppGlobals.NotifyException(this, ex);
			}
		}

		/// <returns>number of events</returns>
		public int getEventCount()
		{
			return eventCount;
		}

		/// <summary>
		/// Returns an interface pointer for the specified event
		/// </summary>
		/// <param name="Index"></param>
		/// <returns>interface pointer</returns>
		public IEvent getEventByIndex(int Index)
		{
			if(Index >= 0 && Index < EPevents.Length)
				return EPevents[Index];
			return null;
		}

		/// <summary>
		/// Returns an interface pointer for the specified event
		/// </summary>
		/// <param name="eventID"></param>
		/// <returns>interface pointer</returns>
		public IEvent getEventByID(int eventID)
		{
			int n = EventIDtoIndex(eventID);
			if(n >= 0 && n < EPevents.Length)
				return EPevents[n];
			return null;
		}

		public string getEventNameByID(int eventID)
		{
			int n = EventIDtoIndex(eventID);
			if(n >= 0 && n < EventNames.Length)
				return clsAppGlobals.objUIText.GetText(objUIEvent, (ushort)n);
			return null;
		}

		public string getEventDescByID(int eventID)
		{
			int n = EventIDtoIndex(eventID);
			if(n >= 0 && n < EventDescs.Length)
				return clsAppGlobals.objUIText.GetText(objUIEventDesc, (ushort)n);
			return null;
		}

		/// <summary>
		/// The setter stores TYPENAME, but the getter returns the localized text in slot 0 of the
		/// type messages.
		/// </summary>
		public string StaticTypeName
		{
			set{	TYPENAME = value;}
			get{	return clsAppGlobals.objUIText.GetText(objUIType, (ushort)0);}
		}
		public string StaticCategory
		{
			get{	return clsAppGlobals.objUIText.GetText(ep.objCtrlTypes, 5);}
		}
		public string StaticParentCategory
		{
			get{	return "";}
		}
		public string StaticDescription
		{
			get{	return clsAppGlobals.objUIText.GetText(objUIType, (ushort)1);}
			set{	sDesc = value;}
		}
		public Image ImageIcon
		{
			set{	instImg = value;}
			get{	if(instImg == null)
						return DefImg;
					return instImg;}
		}
		/// <summary>
		/// Setting the name also marks the control changed; a null stored value reads as an empty
		/// string.
		/// </summary>
		public string InstanceName
		{
			set{	
						propDescs[(int)ID_Name].objProperty.setProperty(value);
						((IProperties)this).Changed = true;
					}
			get{	
							object o = propDescs[(int)ID_Name].objProperty.getCoreValue();
							if(o == null)
								return "";
							return o.ToString();
						}
		}

		public int ID
		{
			set{	nID = value;}
			get{	return 	nID;}
		}

		/// <summary>
		/// Default English names and descriptions, indexed by property ID; InitUIRes copies them as
		/// the defaults for localization.
		/// </summary>
		private static void initPropertyNames()
		{
			PROPNames[ID_Name] = "Name";	PROPDescs[ID_Name] = "The name";
			PROPNames[ID_Left] = "Left";	PROPDescs[ID_Left] = "Left side position";
			PROPNames[ID_Top] = "Top";		PROPDescs[ID_Top] = "Top side position";
			PROPNames[ID_Width] = "Width";	PROPDescs[ID_Width] = "Width";
			// 'Height'
			PROPNames[ID_Height] = "Height";PROPDescs[ID_Height] = "Height";
			//'Visible'
			PROPNames[ID_Visible] = "Visible";PROPDescs[ID_Visible] = "Determines whether it is visible or hidden";
			// 'Enabled'
			PROPNames[ID_Enabled] = "Enabled"; PROPDescs[ID_Enabled] = "Indicates whether it is enabled.";
			// 'TabOrder'
			PROPNames[ID_TabOrder] = "TabOrder"; PROPDescs[ID_TabOrder] = "Determines the order it gets focus when the user press TAB key.";
			// 'Cursor'
			PROPNames[ID_Cursor] = "Cursor"; PROPDescs[ID_Cursor] = "The cursor that appears when the mouse passes over the object";

			PROPNames[ID_ReadOnly] = "ReadOnly"; PROPDescs[ID_ReadOnly] = "Determines if the data is changeable or not.";

			PROPNames[ID_ColumnQuery] = "ColumnQuery"; PROPDescs[ID_ColumnQuery] = "The query defining the columns.";
			PROPNames[ID_DataQuery] = "DataQuery"; PROPDescs[ID_DataQuery] = "The query providing data values.";

			PROPNames[ID_DataParams] = "DataParams"; PROPDescs[ID_DataParams] = "The parameters for the data query.";
			PROPNames[ID_DataFields] = "DataFields"; PROPDescs[ID_DataFields] = "The data fields defined by the data query.";

			PROPNames[ID_LinkFields] = "Pivot"; PROPDescs[ID_LinkFields] = "Defines pivot table.";

			PROPNames[ID_RowLookup] = "NewRowSelect"; PROPDescs[ID_RowLookup] = "The query for looking up data field values when adding a new row. A dialogue box will come up showing this query results for the user to pick a row. The picked row will be copied to the newly created data row. Field names are used to match this query and the new data row.";

			PROPNames[ID_ShowSum] = "ShowSum"; PROPDescs[ID_ShowSum] = "Indicate if a sum column is added.";
			PROPNames[ID_CurValue] = "CurValue"; PROPDescs[ID_CurValue] = "The current data value of the cell the user selected.";
			PROPNames[ID_Caption] = "Caption"; PROPDescs[ID_Caption] = "Caption show on top.";
			PROPNames[ID_ShowCapt] = "ShowCaption"; PROPDescs[ID_ShowCapt] = "True: show caption; False: hide caption.";
			PROPNames[ID_RowCount] = "RowCount"; PROPDescs[ID_RowCount] = "The total number of data rows.";

			PROPNames[ID_AllowDrop] = "AllowDrop"; PROPDescs[ID_AllowDrop] = "Determines if the performer will receive drag-drop notifications and generate related events";
			PROPNames[ID_DropTypes] = "DropTypes"; PROPDescs[ID_DropTypes] = "It includes the data types this performer will accept when the data is dropped to it. A Drop event will be fired when an accepted data is dropped.";
			PROPNames[ID_DropData] = "DropData"; PROPDescs[ID_DropData] = "This is the data dragged over or dropped to this performer. You may only use this property in drag/drop events.";

			PROPNames[ID_AllowDrag] = "AllowDrag"; PROPDescs[ID_AllowDrag] = "Determines if the performer can be dragged. If it is true, hold down left mouse button and move the mouse will start dragging this performer.";
			PROPNames[ID_DragCursor] = "DragCursor"; PROPDescs[ID_DragCursor] = "This is the cursor you want to use when this performer is dragged over an object and that object will accept the drop of this performer.";
			PROPNames[ID_NoDropCurs] = "NoDropCursor"; PROPDescs[ID_NoDropCurs] = "This is the cursor you want to use when this performer is dragged over an object and that object will accept the drop of this performer.";

			PROPNames[ID_ZOrder] = "Z-Order"; PROPDescs[ID_ZOrder] = "Z-position of this control. The control with larger z-order number is on the front of other controls with smaller z-order numbers.";
			PROPNames[ID_Dock] = "Dock"; PROPDescs[ID_Dock] = "Specifies the position and manner in which a control is docked.";
		}


		/// <summary>
		/// Creates one descriptor per property ID with its default value. DataParams and DataFields
		/// open this control's dialogs, and CurValue, RowCount and DropData are marked read-only.
		/// </summary>
		private void initPropertyTypes()
		{
			// 'Name'
			propDescs[ID_Name] = new clsPropertyDesc(ID_Name, false, "");
			propDescs[ID_Name].bRuntimeReadOnly = true;
			propDescs[ID_Name].nAttributes = (int)clsPropertyDesc.Attributes.UNIQUE;

			// 'Left'
			propDescs[ID_Left] = new clsPropertyDesc(ID_Left, true, 0);

			// 'Top'
			propDescs[ID_Top] = new clsPropertyDesc(ID_Top, true, 0);

			// 'Width'
			propDescs[ID_Width] = new clsPropertyDesc(ID_Width, true, 100);

			// 'Height'
			propDescs[ID_Height] = new clsPropertyDesc(ID_Height, true, 30);
			// 'Visible'
			propDescs[ID_Visible] = new clsPropBoolDesc(ID_Visible, true, true);
			// 'Enabled'
			propDescs[ID_Enabled] = new clsPropBoolDesc(ID_Enabled, true, true);
			// 'TabOrder'
			propDescs[ID_TabOrder] = new clsPropertyDesc(ID_TabOrder, true, 0);
			// 'Cursor'
			propDescs[ID_Cursor] = new clsPropCursorDesc(ID_Cursor, true, new EPCursor());

			// 'ReadOnly'
			propDescs[ID_ReadOnly] = new clsPropBoolDesc(ID_ReadOnly, false, false);

			// 'ColumnQuery'
			propDescs[ID_ColumnQuery] = new PropQueryDesc(ID_ColumnQuery, false, null);
			// 'DataQuery'
			propDescs[ID_DataQuery] = new PropQueryDesc(ID_DataQuery, false, null);

			// 'DataParams'
			PropFieldsDesc fds = new PropFieldsDesc(ID_DataParams, false, null);
			fds.bRuntimeReadOnly = true;
			fds.ShowFieldsDialog = new fnShowSelectionDialog(this.showParamsFieldsDialog);
			propDescs[ID_DataParams] = fds;
			// 'DataFields'
			fds = new PropFieldsDesc(ID_DataFields, false, null);
			fds.bRuntimeReadOnly = true;
			fds.ShowFieldsDialog = new fnShowSelectionDialog(this.showFieldsDialog);
			propDescs[ID_DataFields] = fds;
			// 'LinkFields'
			propDescs[ID_LinkFields] = new PropPivotDefDesc(ID_LinkFields, false, null);

			// 'RowLookup'
			propDescs[ID_RowLookup] = new PropQueryDesc(ID_RowLookup, false, null);

			// 'ShowSum'
			propDescs[ID_ShowSum] = new clsPropBoolDesc(ID_ShowSum, false, false);

			// 'CurValue'
			propDescs[ID_CurValue] = new clsPropertyDesc(ID_CurValue, false, "");
			((clsPropertyDesc)propDescs[ID_CurValue]).bReadOnly = true;

			// 'Caption'
			propDescs[ID_Caption] = new clsPropertyDesc(ID_Caption, false, "");

			// 'ShowCaption'
			propDescs[ID_ShowCapt] = new clsPropBoolDesc(ID_ShowCapt, false, true);

			// 'RowCount'
			propDescs[ID_RowCount] = new clsPropertyDesc(ID_RowCount, false, 0);
			((clsPropertyDesc)propDescs[ID_RowCount]).bReadOnly = true;
			((clsPropertyDesc)propDescs[ID_RowCount]).bRuntimeReadOnly = true;

			// 'AllowDrop'
			propDescs[ID_AllowDrop] = new clsPropBoolDesc(ID_AllowDrop, false, false);

			// 'DropTypes'
			propDescs[ID_DropTypes] = new PropDropTypesDesc(ID_DropTypes, false, null);

			// 'DropData'
			propDescs[ID_DropData] = new PropDropDataDesc(ID_DropData, false, null);
			((clsPropertyDesc)propDescs[ID_DropData]).bRuntimeReadOnly = true;
			((clsPropertyDesc)propDescs[ID_DropData]).bReadOnly = true;

			// 'AllowDrag'
			propDescs[ID_AllowDrag] = new clsPropBoolDesc(ID_AllowDrag, false, false);

			// 'DragCursor'
			propDescs[ID_DragCursor] = new clsPropFileDesc(ID_DragCursor, false, "");
			((clsPropFileDesc)propDescs[ID_DragCursor]).sTitle = "Select drag cursor";
			((clsPropFileDesc)propDescs[ID_DragCursor]).sFilter = "Cursor|*.cur";

			// 'NoDropCursor'
			propDescs[ID_NoDropCurs] = new clsPropFileDesc(ID_NoDropCurs, false, "");
			((clsPropFileDesc)propDescs[ID_NoDropCurs]).sTitle = "Select no-drop cursor";
			((clsPropFileDesc)propDescs[ID_NoDropCurs]).sFilter = "Cursor|*.cur";

			// 'Z-Order'
			propDescs[ID_ZOrder] = new clsPropertyDesc(ID_ZOrder, false, 0);

			// 'Dock'
			propDescs[ID_Dock] = new PropDockStyleDesc(ID_Dock, false, DockStyle.None);

			clsProperty.AssignOwner(this);

		}

		public int Count
		{
			get{	return PropertyCount;}
		}
		public string GetPropertyName(int index)
		{
			if(index >=0 && index < PROPNames.Length)
				return clsAppGlobals.objUIText.GetText(objUIProperty, (ushort)index);
			return "";
		}
		public string GetPropertyDesc(int index)
		{
			if(index >=0 && index < PROPDescs.Length)
				return clsAppGlobals.objUIText.GetText(objUIPropertyDesc, (ushort)index);
			return "";
		}

		/// <summary>
		/// Returns the descriptor for index after refreshing live values. Position, size and
		/// Enabled come from the control, DataFields and DataParams from the data query, CurValue
		/// from the current cell and RowCount from the table. Out-of-range indexes return null.
		/// </summary>
		public clsPropertyDesc this[int index]
		{
			get
			{
				clsPropertyDesc objProp = null;
				if(index >= 0 && index < propDescs.Length)
					objProp = propDescs[index];
				switch(index)
				{
					case ID_Left:
						propDescs[ID_Left].objProperty.setProperty(this.Location.X);
						objProp = propDescs[ID_Left];
						break;
					case ID_Top:
						propDescs[ID_Top].objProperty.setProperty(this.Location.Y);
						objProp = propDescs[ID_Top];
						break;
					case ID_Width:
						propDescs[ID_Width].objProperty.setProperty(this.Size.Width);
						objProp = propDescs[ID_Width];
						break;
					case ID_Height:
						propDescs[ID_Height].objProperty.setProperty(this.Size.Height);
						objProp = propDescs[ID_Height];
						break;
					case ID_Enabled:
						propDescs[ID_Enabled].objProperty.setProperty(this.Enabled);
						objProp = propDescs[ID_Enabled];
						break;
					case ID_DataFields:
						EPQuery q = propDescs[ID_DataQuery].objProperty.getCoreValue() as EPQuery;
						if(q != null)
							objProp.objProperty.setProperty(q.Fields);
						break;
					case ID_DataParams:
						EPQuery q1 = propDescs[ID_DataQuery].objProperty.getCoreValue() as EPQuery;
						if(q1 != null)
							objProp.objProperty.setProperty(q1.Parameters);
						break;
					// CurValue is refreshed only when the current cell lies inside the table;
					// otherwise the last stored value is returned.
					case ID_CurValue:
						if(pivotTable != null)
						{
							if(base.CurrentCell.ColumnNumber >= 0 && base.CurrentCell.ColumnNumber < pivotTable.Columns.Count)
							{
								if(base.CurrentCell.RowNumber >= 0 && base.CurrentCell.RowNumber < pivotTable.Rows.Count)
									objProp.objProperty.setProperty(pivotTable.Rows[base.CurrentCell.RowNumber][base.CurrentCell.ColumnNumber]);
							}
						}
						break;
					case ID_RowCount:
						if(pivotTable != null)
							objProp.objProperty.setProperty(pivotTable.Rows.Count);
						else
							objProp.objProperty.setProperty(0);
						break;
					default:
						if(index >= 0 && index < propDescs.Length)
							objProp = propDescs[index];
						break;
				}

				return objProp;
			}
		}
		public clsPropertyDesc GetDescObject(int index)
		{
			if(propDescs != null)
			{
				if(index >=0 && index < propDescs.Length)
					return propDescs[index];
			}
			return null;
		}

		/// <summary>
		/// Applies a stored property value to the control. Position, size, tab order, caption, dock
		/// and z-order apply in any mode; Enabled, Visible and Cursor apply only in run mode.
		/// ReadOnly, DataFields, DataParams and ShowSum reload the grid once it is loaded. Errors
		/// are swallowed, and a change handled outside run mode marks the control dirty.
		/// </summary>
		public void OnPropertyChange(int index, object rawData, ref bool bReload)
		{
			if(index >=0 && index < PropertyCount)
			{
				try
				{
					object oVal = propDescs[index].objProperty.getCoreValue();
					EPForm f;
					switch(index)
					{
						case ID_Left:
							if(oVal != null)
								base.Left = clsProperty.ToInt(oVal);
							break;
						case ID_Top:
							if(oVal != null)
								base.Top = clsProperty.ToInt(oVal);
							break;
						case ID_Width:
							if(oVal != null)
								base.Width = clsProperty.ToInt(oVal);
							break;
						case ID_Height:
							if(oVal != null)
								base.Height = clsProperty.ToInt(oVal);
							break;
						case ID_Enabled:
							if(clsAppGlobals.RunMode)
							{
								if(oVal != null)
									base.Enabled = clsProperty.ToBool(oVal);
							}
							break;
						case ID_Cursor:
							if(oVal != null)
							{
                                if (clsAppGlobals.RunMode)
                                    this.Cursor = clsPropCursor.ToEPCursor(oVal).cur;
							}
							break;
						case ID_Visible:
							if(clsAppGlobals.RunMode)
							{
								if(oVal != null)
									base.Visible = clsProperty.ToBool(oVal);
							}
							break;
						case ID_TabOrder:
							if(oVal != null)
								base.TabIndex = clsProperty.ToInt(oVal);
							break;
						case ID_ReadOnly:
							if(bLoaded)
								reloadData();
							break;
						case ID_DataFields:
							if(bLoaded)
								reloadData();
							break;
						case ID_DataParams:
							if(bLoaded)
								reloadData();
							break;
						// The pivot definition reloads without the bLoaded check, which gives
						// OnDeserialize its single load.
						case ID_LinkFields:
							reloadData();
							break;
						case ID_Caption:
							if(oVal != null)
								base.CaptionText = oVal.ToString();
							break;
						// The buttons follow the caption: they are shown only when it is visible
						// and the grid is editable.
						case ID_ShowCapt:
							base.CaptionVisible = clsProperty.ToBool(oVal);
							btSave.Visible = !bReadOnly && base.CaptionVisible;
							btNew.Visible = !bReadOnly && base.CaptionVisible;
							break;
						case ID_ShowSum:
							if(bLoaded)
								reloadData();
							break;
						// In the designer drops are always allowed; at run time the property
						// decides.
						case ID_AllowDrop:
							if(clsAppGlobals.RunMode)
							{
								this.AllowDrop = clsProperty.ToBool(propDescs[(int)ID_AllowDrop].objProperty.getValue());
							}
							else
								this.AllowDrop = true;

							break;
						case ID_DropTypes:
							((PropDropDataDesc)(propDescs[(int)ID_DropData])).dataTypes = PropDropTypes.ToDropTypes(propDescs[index].objProperty.getCoreValue());
							break;
						// Before loading only the stored number changes. Once loaded, the owning
						// EPForm reorders its controls, unless it is disposed.
						case ID_ZOrder:
							this.ZOrder = clsProperty.ToInt(propDescs[ID_ZOrder].objProperty.getCoreValue());
							if(bLoaded)
							{
								f = this.FindForm() as EPForm;
								if(f != null)
								{
									if(!f.IsDisposed)
										f.SetZOrders();
								}
							}
							break;
						case ID_Dock:
							this.Dock = (DockStyle)PropDockStyle.ToDockStyle(oVal);
							break;
					}

					if(!clsAppGlobals.RunMode)
						bDirty = true;
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Can be set only outside run mode; reads always return the flag.
		/// </summary>
		public bool Changed
		{
			set{	if(!clsAppGlobals.RunMode) bDirty = value;}
			get{	return bDirty;}
		}

		/// <summary>
		/// Multi-valued properties store oValue under key. OnPropertyChange runs only when the
		/// descriptor reports that the value was stored.
		/// </summary>
		public void setProperty(int index, object key, object oValue)
		{
			if(index >= 0 && index < propDescs.Length)
			{
				bool bSet;
				if(propDescs[index].objProperty.IsMultipleValued())
					bSet = propDescs[index].objProperty.setProperty(key, oValue);
				else
					bSet = propDescs[index].objProperty.setProperty(oValue);
				if(bSet)
				{
					bool b = false;
					((IProperties)this).OnPropertyChange(index, oValue, ref b);
				}
			}
		}
		/// <summary>
		/// Reads through the indexer so live values such as RowCount and CurValue are refreshed
		/// first; multi-valued properties return the value for key.
		/// </summary>
		public object getProperty(int index, object key)
		{
			clsPropertyDesc prop = ((IProperties)this)[index];
			if(prop != null)
			{
				if(prop.objProperty.IsMultipleValued())
					return prop.objProperty.getCoreValue(key);
				return prop.objProperty.getCoreValue();
			}
			return null;
		}


		///////////////////////////////////////////////
		//
		//			Persist
		//
		///////////////////////////////////////////////
		#region Persist
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// get column sizes
			EPQuery qCol = propDescs[ID_ColumnQuery].objProperty.getCoreValue() as EPQuery;
			// Before saving, the current column widths are copied back. Leading widths go into the
			// data query's fields, value widths into valueColumnSizes, and the sum width into
			// nSumSize. TableStyles[0] is the style reloadData installed, with its columns in
			// table order.
			EPQuery qData = propDescs[ID_DataQuery].objProperty.getCoreValue() as EPQuery;
			PivotDefine pivotDesc = propDescs[ID_LinkFields].objProperty.getCoreValue() as PivotDefine;
			if(qCol != null && qData != null && pivotDesc != null && pivotTable != null)
			{
				DataGridTableStyle ts = base.TableStyles[0];
				for(int i=0; i<valueStart; i++)
				{
					EPField field = qData.Fields[pivotTable.Columns[i].ColumnName];
					if(field != null)
						field.ColumnWidth = ts.GridColumnStyles[i].Width;
				}
				if(nValueColCount > 0)
				{
					valueColumnSizes = new int[nValueColCount];
					for(int i=0; i<nValueColCount; i++)
						valueColumnSizes[i] = ts.GridColumnStyles[i+valueStart].Width;
				}
				// The sum column's style follows the last value column, at index
				// valueStart+nValueColCount.
				if(bUseSum)
					nSumSize = ts.GridColumnStyles[nValueColCount+valueStart].Width;
			}

			clsPerformerSerializer ser = new clsPerformerSerializer(this);
			ser.Save(info, context);
			// Extra entries follow the common properties: nSumSize, the count vcSizes, and one
			// colSize entry per value column, such as colSize0 and colSize1.
			info.AddValue("nSumSize", nSumSize);
			int nCountColSize = 0;
			if(valueColumnSizes != null)
				nCountColSize = valueColumnSizes.Length;
			info.AddValue("vcSizes", nCountColSize);
			for(int i=0; i<nCountColSize; i++)
				info.AddValue("colSize"+i.ToString(), valueColumnSizes[i]);
		}

		// The special constructor is used to deserialize values.
		protected EPPivotTable(SerializationInfo info, StreamingContext context) 
		{
			// Init must run first so the descriptors exist for the serializer to load into.
			Init();
			clsPerformerSerializer ser = new clsPerformerSerializer(this);
			ser.Load(info, context);
			// If the extra entries are absent, GetInt32 throws, the exception is swallowed, and
			// the defaults stay.
			try
			{
				nSumSize = info.GetInt32("nSumSize");
				int nCountColSize = info.GetInt32("vcSizes");
				if(nCountColSize > 0)
				{
					valueColumnSizes = new int[nCountColSize];
					for(int i=0; i<nCountColSize; i++)
						valueColumnSizes[i] = info.GetInt32("colSize"+i.ToString());
				}
			}
			catch{}
		}
		#endregion

		///////////////////////////////////////////////
		//
		//			UI Resource
		//
		///////////////////////////////////////////////
		private static void InitUIRes()
		{
			// Classname, no specifier on collection or package
			objUIType = new clsUIMessages(2, CatID, TYPENAME, 0, TYPENAME);
			// Creates the localizable message sets for type, properties, events and methods, with
			// English defaults from the static tables. Each set gets its own base number in
			// clsUIMessages, and the getters in this class read the texts back by index.
			objUIType.SetDefault(0, TYPENAME);
			objUIType.SetDefault(1, sDesc);
			//Properties
			objUIProperty = new clsUIMessages((ushort)PropertyCount, CatID, TYPENAME, 100, "Properties");
			objUIPropertyDesc = new clsUIMessages((ushort)PropertyCount, CatID, TYPENAME, 300, "Property descriptions");
			for(ushort i=0; i<PropertyCount; i++)
			{
				objUIProperty.SetDefault(i, PROPNames[i]);
				objUIPropertyDesc.SetDefault(i, PROPDescs[i]);
			}
			// Events
			objUIEvent = new clsUIMessages((ushort)eventCount, CatID, TYPENAME, 600, "Events");
			objUIEventDesc = new clsUIMessages((ushort)eventCount, CatID, TYPENAME, 800, "Event descriptions");
			for(ushort i=0; i<eventCount; i++)
			{
				objUIEvent.SetDefault(i, EventNames[i]);
				objUIEventDesc.SetDefault(i, EventDescs[i]);
			}
			// Methods
			objUIMethod = new clsUIMessages((ushort)MethodCount, CatID, TYPENAME, 1000, "Method");
			objUIMethodDesc = new clsUIMessages((ushort)MethodCount, CatID, TYPENAME, 1200, "Method descriptions");
			for(ushort i=0; i<MethodCount; i++)
			{
				objUIMethod.SetDefault(i, objMethods[i].MethodName);
				objUIMethodDesc.SetDefault(i, objMethods[i].MethodDesc);
			}
		}
		/// <summary>
		/// Returns the seven message sets in a fixed order: type, properties, property
		/// descriptions, events, event descriptions, methods, method descriptions.
		/// </summary>
		public IUIText[] GetUITexts()
		{
			IUIText[] retMsg = new IUIText[7];
			retMsg[0] = objUIType;
			retMsg[1] = objUIProperty;
			retMsg[2] = objUIPropertyDesc;
			retMsg[3] = objUIEvent;
			retMsg[4] = objUIEventDesc;
			retMsg[5] = objUIMethod;
			retMsg[6] = objUIMethodDesc;
			return retMsg;
		}

        #region IControlAttributes Members

        /// <summary>
        /// Deletion is refused while the grid is editable and holds rows; read-only or empty grids
        /// allow it.
        /// </summary>
        public bool AllowDelete
        {
            get 
            {
                if (bReadOnly == false && pivotTable != null && pivotTable.Rows.Count > 0)
                    return false;
                else
                    return true;
            }
        }

        public bool AllowMenu
        {
            get { return true;}
        }

        /// <summary>
        /// Decides whether a move may start at a point in the control, comparing it with the first
        /// cell's bounds. When column headers are hidden, or the bounds cannot be read, it always
        /// allows the move.
        /// </summary>
        public bool AllowMove(int x, int y)
        {
            // Move the top bar away from edge
            if (this.ColumnHeadersVisible)
            {
                try
                {
                    Rectangle rec = this.GetCellBounds(0, 0);
                    if (this.CaptionVisible)
                    {
                        // Only on column header
                        if (y >= rec.Height && y <= rec.Y)
                            return false;

                        return true;
                    }
                    else if (y > rec.Y)
                        return true;
                    return false;
                }
                catch
                {
                    return true;
                }
            }
            else
                return true;
        }

        #endregion

        #region event handlers

        /// <summary>
        /// During a drag started here, shows the drag cursor while a move is accepted and the
        /// no-drop cursor otherwise. With UsecustomerCursor false the system cursors stay.
        /// </summary>
        protected override void OnGiveFeedback(GiveFeedbackEventArgs e)
		{

			if(UsecustomerCursor==true)
			{
				e.UseDefaultCursors=false;
				if((e.Effect & DragDropEffects.Move) == DragDropEffects.Move)
				{
					Cursor.Current=MyNormalCursor;
				}
				else
				{
					Cursor.Current=MyNoDropCursor;
				}

			}

		}

		/// <summary>
		/// At run time with AllowDrag set, moving with the left button outside dragBoxFromMouseDown
		/// starts dragging this control under the format name performer. DoDragDrop blocks until
		/// the drop ends, and any effect other than None raises DropMe.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e); // Let the DataGrid handle column resizing

			//lets develop the "drag and drop" operation
			//Gets the Left mouse button pressed, ignoring others
			if(clsAppGlobals.RunMode==true && clsProperty.ToBool(propDescs[(int)ID_AllowDrag].objProperty.getCoreValue())==true && (e.Button & MouseButtons.Left) ==MouseButtons.Left &&   this.dragBoxFromMouseDown != Rectangle.Empty && !dragBoxFromMouseDown.Contains(e.X, e.Y))
			{
				// custom cursors
				try
				{
					// Both cursors are loaded from the file paths in the properties; a failure
					// with either one turns custom cursors off for this drag.
					this.MyNormalCursor=new Cursor(clsProperty.ToString(propDescs[(int)ID_DragCursor].objProperty.getCoreValue()));
					this.MyNoDropCursor=new Cursor(clsProperty.ToString(propDescs[(int)ID_NoDropCurs].objProperty.getCoreValue()));
					UsecustomerCursor=true;
				}
				catch
				{
					UsecustomerCursor=false;
				}
				//---Compensates for the offset in the client portion of the screen (basically the task bar)
				screenOffset = SystemInformation.WorkingArea.Location;
				// Proceeds to the "drag and drop" operation, sending itself through.
				DataObject dragData = new DataObject();
				dragData.SetData("performer", this);
				DragDropEffects dde = DoDragDrop(dragData, DragDropEffects.Move|DragDropEffects.All);
				if(dde != DragDropEffects.None)
				{
					// generate drop me event
					eDropMe.epHandler(this, new EventArgs());
				}
				// The cursors are disposed after DoDragDrop returns, when no more feedback calls
				// come.
				if(MyNormalCursor!=null)
					MyNormalCursor.Dispose();
				if(MyNoDropCursor!=null)
					MyNoDropCursor.Dispose();
			}



		}
		/// <summary>
		/// Releasing the button cancels any pending drag start.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);

			dragBoxFromMouseDown = Rectangle.Empty;
		}
		/// <summary>
		/// Checks whether the dragged data matches one of the DropTypes set on the control and
		/// stores it in the DropData property for event handlers. With drop true it raises DragDrop
		/// for the first matching type. An empty DropTypes list accepts nothing.
		/// </summary>
		protected bool GotDragData(DragEventArgs e, bool drop)
		{
			// generate event: drag over
			// check drag data
			bool bRet = false;
			DropTypes dtypes = PropDropTypes.ToDropTypes(propDescs[(int)ID_DropTypes].objProperty.getCoreValue());
			if(dtypes.Count > 0)
			{
				string[] formats = e.Data.GetFormats();
				if(formats != null)
				{
					string sFormat;
					for(int i=0; i<formats.Length; i++)
					{
						sFormat = formats[i];
						// Files from the shell are accepted when any path is an existing file, for
						// the FILE or FILES types, or an existing folder, for the FOLDER or
						// FOLDERS types. Types are tested in DropTypes order, and the matched type
						// is recorded before DragDrop fires.
						if(sFormat == DataFormats.FileDrop)
						{	// drag from windows
							// test if it is a whole file, a file in folder, a folder or several folders, several files
							// check drop acceptable
							bool bfile = false, bfolder = false;
							object data = e.Data.GetData(formats[i]);
							DropData dropped = new DropData();
							dropped.dropType = new DropType();
							dropped.data = data;
							propDescs[(int)ID_DropData].objProperty.setProperty(dropped);
							if(data != null)
							{
								string[] filedrop = data as string[];
								if(filedrop != null)
								{
									if(filedrop.Length > 0)
									{
										for(int fi=0; fi<filedrop.Length; fi++)
										{
											if(!bfile)
											{
												if(System.IO.File.Exists(filedrop[fi]))
													bfile = true;
											}
											if(!bfolder)
											{
												if(System.IO.Directory.Exists(filedrop[fi]))
													bfolder = true;
											}
										}
									}
								}
							}
							for(int j=0; j<dtypes.Count; j++)
							{
								if(dtypes[j] == enumDroptype.FILE)
								{
									if(bfile)
									{
										if(drop)
										{
											dropped.dropType.droptype = enumDroptype.FILE;
											eDragDrop.epHandler(this, new EventArgs());
										}
										return true;
									}
								}
								if(dtypes[j] == enumDroptype.FOLDER)
								{
									if(bfolder)
									{
										if(drop)
										{
											dropped.dropType.droptype = enumDroptype.FOLDER;
											eDragDrop.epHandler(this, new EventArgs());
										}
										return true;
									}
								}
								if(dtypes[j] == enumDroptype.FILES)
								{
									if(bfile)
									{
										if(drop)
										{
											dropped.dropType.droptype = enumDroptype.FILES;
											eDragDrop.epHandler(this, new EventArgs());
										}
										return true;
									}
								}
								if(dtypes[j] == enumDroptype.FOLDERS)
								{
									if(bfolder)
									{
										if(drop)
										{
											dropped.dropType.droptype = enumDroptype.FOLDERS;
											eDragDrop.epHandler(this, new EventArgs());
										}
										return true;
									}
								}
							}
							return false; // do not need to check other formats since this is the only one will be useful
						}
						else if(sFormat == "performer")
						{
							// Another performer dragged by a control's OnMouseMove; it is accepted
							// when PERFORMER is among the drop types.
							IPerformer dropProformer = e.Data.GetData(sFormat) as IPerformer;
							DropData dropped = new DropData();
							dropped.dropType = new DropType();
							dropped.data = dropProformer;
							propDescs[(int)ID_DropData].objProperty.setProperty(dropped);
							if(dropProformer != null)
							{
								for(int j=0; j<dtypes.Count; j++)
								{
									if(dtypes[j] == enumDroptype.PERFORMER)
									{
										if(drop)
										{
											dropped.dropType.droptype = enumDroptype.PERFORMER;
											eDragDrop.epHandler(this, new EventArgs());
										}
										return true;
									}
								}
							}
						}
					}
				}
			}
			return bRet;
		}
		/// <summary>
		/// With AllowDrop set at run time, the data is checked and DragDrop is raised inside
		/// GotDragData. The base handler runs only when drops are not allowed here or outside run
		/// mode.
		/// </summary>
		protected override void OnDragDrop(DragEventArgs drgevent)
		{
			if(clsAppGlobals.RunMode)
			{
				if(clsProperty.ToBool(propDescs[(int)ID_AllowDrop].objProperty.getCoreValue()))
				{
					if(this.GotDragData(drgevent, true))
					{
						this.bDragEnter = false;
						return;
					}
				}
				else
					base.OnDragDrop (drgevent);
			}
			else
				base.OnDragDrop (drgevent);
		}
		/// <summary>
		/// An accepted drag gets the All effect and raises DragEnter, and bDragEnter records it for
		/// OnDragLeave.
		/// </summary>
		protected override void OnDragEnter(DragEventArgs drgevent)
		{
			if(clsAppGlobals.RunMode)
			{
				if(clsProperty.ToBool(propDescs[(int)ID_AllowDrop].objProperty.getCoreValue()))
				{
					if(this.GotDragData(drgevent, false))
					{
						this.bDragEnter = true;
						drgevent.Effect	 = DragDropEffects.All;
						// generate event: drag enter
						eDragEnter.epHandler(this, new EventArgs());
						return;
					}
				}
				else
					base.OnDragEnter (drgevent);
			}
			else
				base.OnDragEnter (drgevent);
		}
		/// <summary>
		/// DragLeave is raised only for a drag that OnDragEnter accepted.
		/// </summary>
		protected override void OnDragLeave(EventArgs e)
		{
			base.OnDragLeave (e);

			if(this.bDragEnter)
			{
				this.bDragEnter = false;
				// generate event: drag leave
				eDragLeave.epHandler(this, e);
			}
		}
		/// <summary>
		/// Repeats the test of OnDragEnter on every move and raises DragOver.
		/// </summary>
		protected override void OnDragOver(DragEventArgs drgevent)
		{
			if(clsAppGlobals.RunMode)
			{
				if(clsProperty.ToBool(propDescs[(int)ID_AllowDrop].objProperty.getCoreValue()))
				{
					if(this.GotDragData(drgevent, false))
					{
						drgevent.Effect	 = DragDropEffects.All;
						// generate event: drag over
						eDragOver.epHandler(this, new EventArgs());
						return;
					}
				}
				else
					base.OnDragOver (drgevent);
			}
			else
				base.OnDragOver (drgevent);
		}

		#endregion

        #region IJet Members

        /// <summary>
        /// Connections used by the column, data and lookup queries, in that order; a slot is null
        /// when its query or connection is missing.
        /// </summary>
        public dbDist[] dbs
        {
            get 
            {
                EPConnectionString obj;
                dbDist[] arr = new dbDist[3];
                EPQuery qCol = propDescs[ID_ColumnQuery].objProperty.getCoreValue() as EPQuery;
                arr[0] = null; arr[1] = null; arr[2] = null;
                if(qCol != null)
                {
                    obj = qCol.GetConnection();
                    if(obj != null)
                    {
                        arr[0] = new dbDist();
                        arr[0].Connect = obj;
                    }
                }
                qCol = propDescs[ID_DataQuery].objProperty.getCoreValue() as EPQuery;
                if(qCol != null)
                {
                    obj = qCol.GetConnection();
                    if(obj != null)
                    {
                        arr[1] = new dbDist();
                        arr[1].Connect = obj;
                    }
                }
                qCol = propDescs[ID_RowLookup].objProperty.getCoreValue() as EPQuery;
                if(qCol != null)
                {
                    obj = qCol.GetConnection();
                    if(obj != null)
                    {
                        arr[2] = new dbDist();
                        arr[2].Connect = obj;
                    }
                }
                return arr;
            }
        }

        public void CloseConnection()
        {
        }

        #endregion

        #region IPerformer Members

        /// <summary>
        /// Holds only the number; OnPropertyChange and the owning form apply it.
        /// </summary>
        public int ZOrder
		{
			get
			{
				return zorder;
			}
			set
			{
				zorder = value;
			}
		}
		#endregion

		#region IDistribution Members

		public string DistributionFiles()
		{
			return "";
		}


		#endregion
	}
}
