/*
 * Edits a boolean expression tree through a read-only rich text box that shows its RTF rendering.
 * A mouse down maps the caret offset to a cell of the tree, selects that cell's text and, on a
 * right click, shows a context menu fitted to the cell and to the part of it that was hit. Each
 * menu handler edits the tree through curValue, the cell chosen by the last mouse down, then
 * re-renders the RTF and sets Changed, which raises OnExpChanged. Adding and replacing properties
 * goes through the clsAppGlobals.RequestProperty callback, and comparison values go through
 * dlgSelValue.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Microsoft.Win32;


namespace CyvoLix
{
	/// <summary>
	/// Summary description for LogicExpCtrl.
	/// </summary>
	public class LogicExpCtrl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Its character offsets are what GetCell and GetElement map back to tree cells, so the
		/// text must always be the latest GetString output.
		/// </summary>
		private System.Windows.Forms.RichTextBox rtfText;

		/// <summary>
		/// Menu for structural edits; txtLogic_MouseDown shows or hides its items before each
		/// right-click display.
		/// </summary>
		private System.Windows.Forms.ContextMenu menuLogicCell;
		private System.Windows.Forms.MenuItem mnuAnd;
		private System.Windows.Forms.MenuItem mnuOR;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem mnuDel;
		private System.Windows.Forms.MenuItem mnuNOT;
		private System.Windows.Forms.MenuItem mnuAdd;
		private System.Windows.Forms.MenuItem mnuAddCompare;
		/// <summary>
		/// Shown in place of menuLogicCell when the click lands on the operator part of a LogicExp
		/// cell.
		/// </summary>
		public System.Windows.Forms.ContextMenu menuCompare;
		private System.Windows.Forms.MenuItem menuEQ;
		private System.Windows.Forms.MenuItem menuGT;
		private System.Windows.Forms.MenuItem menuGE;
		private System.Windows.Forms.MenuItem menuLT;
		private System.Windows.Forms.MenuItem menuLE;
		private System.Windows.Forms.MenuItem menuContains;
		private System.Windows.Forms.MenuItem menuIncludes;
		private System.Windows.Forms.MenuItem menuBeginWith;
		private System.Windows.Forms.MenuItem menuBeginOf;
		private System.Windows.Forms.MenuItem menuEndWith;
		private System.Windows.Forms.MenuItem menuEndOf;
		private System.Windows.Forms.MenuItem menuValue;
		private System.Windows.Forms.MenuItem menuProp;

		private System.Windows.Forms.MenuItem menuNotEqual;

		private System.Windows.Forms.MenuItem menuEQi;
		private System.Windows.Forms.MenuItem menuNEQi;
		private System.Windows.Forms.MenuItem menuContainsI;
		private System.Windows.Forms.MenuItem menuIncludedI;
		private System.Windows.Forms.MenuItem menuBeginWithI;
		private System.Windows.Forms.MenuItem menuBeginOfI;
		private System.Windows.Forms.MenuItem menuEndWithI;
		private System.Windows.Forms.MenuItem menuEndOfI;

		/// <summary>
		/// Raised with null event args, and only when Changed is set to true.
		/// </summary>
		public event EventHandler OnExpChanged;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Root of the expression; the constructor and the LogicExp setter keep it a BoolExp.
		/// </summary>
		protected BoolValue boolValue=null;
		/// <summary>
		/// Set by each mouse down and read by the menu handlers; most handlers reset it to null
		/// after an edit, so the next menu action needs a new click.
		/// </summary>
		protected BoolValue curValue=null;

		protected bool changed=false;

		public object Attributes=null;

		public LogicExpCtrl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Starts as an empty BoolExp so a mouse down has a root to query before LogicExp is
			// ever assigned.
			boolValue=new BoolExp();
		}

		/// <summary>
		/// changed property, if value changed, fire event
		/// </summary>
		public bool Changed
		{
			get
			{
				return changed;
			}
			set
			{
				changed=value;
				// Setting true raises the event every time, even if already true; setting false is
				// silent, like ResetChanged.
				if(value&&OnExpChanged!=null)
				  OnExpChanged(this,null);
			}
		}

		/// <summary>
		/// reset changed status
		/// </summary>
		public void ResetChanged()
		{
			// Clears the flag without raising OnExpChanged.
			changed=false;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.rtfText = new System.Windows.Forms.RichTextBox();
			this.menuLogicCell = new System.Windows.Forms.ContextMenu();
			this.mnuAnd = new System.Windows.Forms.MenuItem();
			this.mnuOR = new System.Windows.Forms.MenuItem();
			this.mnuAdd = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.mnuNOT = new System.Windows.Forms.MenuItem();
			this.mnuAddCompare = new System.Windows.Forms.MenuItem();
			this.menuValue = new System.Windows.Forms.MenuItem();
			this.menuProp = new System.Windows.Forms.MenuItem();
			this.mnuDel = new System.Windows.Forms.MenuItem();
			this.menuCompare = new System.Windows.Forms.ContextMenu();
			this.menuEQ = new System.Windows.Forms.MenuItem();
			this.menuNotEqual = new System.Windows.Forms.MenuItem();
			this.menuGT = new System.Windows.Forms.MenuItem();
			this.menuGE = new System.Windows.Forms.MenuItem();
			this.menuLT = new System.Windows.Forms.MenuItem();
			this.menuLE = new System.Windows.Forms.MenuItem();
			this.menuContains = new System.Windows.Forms.MenuItem();
			this.menuIncludes = new System.Windows.Forms.MenuItem();
			this.menuBeginWith = new System.Windows.Forms.MenuItem();
			this.menuBeginOf = new System.Windows.Forms.MenuItem();
			this.menuEndWith = new System.Windows.Forms.MenuItem();
			this.menuEndOf = new System.Windows.Forms.MenuItem();
			this.menuEQi = new System.Windows.Forms.MenuItem();
			this.menuNEQi = new System.Windows.Forms.MenuItem();
			this.menuContainsI = new System.Windows.Forms.MenuItem();
			this.menuIncludedI = new System.Windows.Forms.MenuItem();
			this.menuBeginWithI = new System.Windows.Forms.MenuItem();
			this.menuBeginOfI = new System.Windows.Forms.MenuItem();
			this.menuEndWithI = new System.Windows.Forms.MenuItem();
			this.menuEndOfI = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// rtfText
			// 
			this.rtfText.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.rtfText.HideSelection = false;
			this.rtfText.Location = new System.Drawing.Point(0, 0);
			this.rtfText.Name = "rtfText";
			this.rtfText.ReadOnly = true;
			this.rtfText.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
			this.rtfText.Size = new System.Drawing.Size(296, 136);
			this.rtfText.TabIndex = 0;
			this.rtfText.Text = "";
			this.rtfText.MouseDown += new System.Windows.Forms.MouseEventHandler(this.txtLogic_MouseDown);
			// 
			// menuLogicCell
			// 
			this.menuLogicCell.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						  this.mnuAnd,
																						  this.mnuOR,
																						  this.mnuAdd,
																						  this.menuItem3,
																						  this.mnuNOT,
																						  this.mnuAddCompare,
																						  this.menuValue,
																						  this.menuProp,
																						  this.mnuDel});
			// 
			// mnuAnd
			// 
			this.mnuAnd.Index = 0;
			this.mnuAnd.Text = "Add an \"AND\"";
			this.mnuAnd.Click += new System.EventHandler(this.mnuAnd_Click);
			// 
			// mnuOR
			// 
			this.mnuOR.Index = 1;
			this.mnuOR.Text = "Add an \"OR\"";
			this.mnuOR.Click += new System.EventHandler(this.mnuOR_Click);
			// 
			// mnuAdd
			// 
			this.mnuAdd.Index = 2;
			this.mnuAdd.Text = "Add";
			this.mnuAdd.Click += new System.EventHandler(this.mnuAnd_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 3;
			this.menuItem3.Text = "-";
			// 
			// mnuNOT
			// 
			this.mnuNOT.Index = 4;
			this.mnuNOT.Text = "NOT";
			this.mnuNOT.Click += new System.EventHandler(this.mnuNOT_Click);
			// 
			// mnuAddCompare
			// 
			this.mnuAddCompare.Index = 5;
			this.mnuAddCompare.Text = "Add Compare";
			this.mnuAddCompare.Visible = false;
			this.mnuAddCompare.Click += new System.EventHandler(this.mnuAddCompare_Click);
			// 
			// menuValue
			// 
			this.menuValue.Index = 6;
			this.menuValue.Text = "Select Value";
			this.menuValue.Click += new System.EventHandler(this.menuValue_Click);
			// 
			// menuProp
			// 
			this.menuProp.Index = 7;
			this.menuProp.Text = "Select Property";
			this.menuProp.Click += new System.EventHandler(this.menuProp_Click);
			// 
			// mnuDel
			// 
			this.mnuDel.DefaultItem = true;
			this.mnuDel.Index = 8;
			this.mnuDel.Text = "Delete";
			this.mnuDel.Click += new System.EventHandler(this.mnuDel_Click);
			// 
			// menuCompare
			// 
			this.menuCompare.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.menuEQ,
																						this.menuNotEqual,
																						this.menuGT,
																						this.menuGE,
																						this.menuLT,
																						this.menuLE,
																						this.menuContains,
																						this.menuIncludes,
																						this.menuBeginWith,
																						this.menuBeginOf,
																						this.menuEndWith,
																						this.menuEndOf,
																						this.menuEQi,
																						this.menuNEQi,
																						this.menuContainsI,
																						this.menuIncludedI,
																						this.menuBeginWithI,
																						this.menuBeginOfI,
																						this.menuEndWithI,
																						this.menuEndOfI});
			// 
			// menuEQ
			// 
			this.menuEQ.Index = 0;
			this.menuEQ.Text = "=";
			this.menuEQ.Click += new System.EventHandler(this.menuEQ_Click);
			// 
			// menuNotEqual
			// 
			this.menuNotEqual.Index = 1;
			this.menuNotEqual.Text = "NotEqual";
			this.menuNotEqual.Click += new System.EventHandler(this.menuNotEqual_Click);
			// 
			// menuGT
			// 
			this.menuGT.DefaultItem = true;
			this.menuGT.Index = 2;
			this.menuGT.Text = ">";
			this.menuGT.Click += new System.EventHandler(this.menuGT_Click);
			// 
			// menuGE
			// 
			this.menuGE.Index = 3;
			this.menuGE.Text = ">=";
			this.menuGE.Click += new System.EventHandler(this.menuGE_Click);
			// 
			// menuLT
			// 
			this.menuLT.Index = 4;
			this.menuLT.Text = "<";
			this.menuLT.Click += new System.EventHandler(this.menuLT_Click);
			// 
			// menuLE
			// 
			this.menuLE.Index = 5;
			this.menuLE.Text = "<=";
			this.menuLE.Click += new System.EventHandler(this.menuLE_Click);
			// 
			// menuContains
			// 
			this.menuContains.Index = 6;
			this.menuContains.Text = "Contains";
			this.menuContains.Click += new System.EventHandler(this.menuContains_Click);
			// 
			// menuIncludes
			// 
			this.menuIncludes.Index = 7;
			this.menuIncludes.Text = "Included";
			this.menuIncludes.Click += new System.EventHandler(this.menuIncludes_Click);
			// 
			// menuBeginWith
			// 
			this.menuBeginWith.Index = 8;
			this.menuBeginWith.Text = "BeginWith";
			this.menuBeginWith.Click += new System.EventHandler(this.menuBeginWith_Click);
			// 
			// menuBeginOf
			// 
			this.menuBeginOf.Index = 9;
			this.menuBeginOf.Text = "BeginOf";
			this.menuBeginOf.Click += new System.EventHandler(this.menuBeginOf_Click);
			// 
			// menuEndWith
			// 
			this.menuEndWith.Index = 10;
			this.menuEndWith.Text = "EndWith";
			this.menuEndWith.Click += new System.EventHandler(this.menuEndWith_Click);
			// 
			// menuEndOf
			// 
			this.menuEndOf.Index = 11;
			this.menuEndOf.Text = "EndOf";
			this.menuEndOf.Click += new System.EventHandler(this.menuEndOf_Click);
			// 
			// menuEQi
			// 
			this.menuEQi.Index = 12;
			this.menuEQi.Text = "Equal (no case)";
			this.menuEQi.Click += new System.EventHandler(this.menuEQi_Click);
			// 
			// menuNEQi
			// 
			this.menuNEQi.Index = 13;
			this.menuNEQi.Text = "NotEqual (no case)";
			this.menuNEQi.Click += new System.EventHandler(this.menuNEQi_Click);
			// 
			// menuContainsI
			// 
			this.menuContainsI.Index = 14;
			this.menuContainsI.Text = "Contains (no case)";
			this.menuContainsI.Click += new System.EventHandler(this.menuContainsI_Click);
			// 
			// menuIncludedI
			// 
			this.menuIncludedI.Index = 15;
			this.menuIncludedI.Text = "Included (no case)";
			this.menuIncludedI.Click += new System.EventHandler(this.menuIncludedI_Click);
			// 
			// menuBeginWithI
			// 
			this.menuBeginWithI.Index = 16;
			this.menuBeginWithI.Text = "BeginWith (no case)";
			this.menuBeginWithI.Click += new System.EventHandler(this.menuBeginWithI_Click);
			// 
			// menuBeginOfI
			// 
			this.menuBeginOfI.Index = 17;
			this.menuBeginOfI.Text = "BeginOf (no case)";
			this.menuBeginOfI.Click += new System.EventHandler(this.menuBeginOfI_Click);
			// 
			// menuEndWithI
			// 
			this.menuEndWithI.Index = 18;
			this.menuEndWithI.Text = "EndWidth (no case)";
			this.menuEndWithI.Click += new System.EventHandler(this.menuEndWithI_Click);
			// 
			// menuEndOfI
			// 
			this.menuEndOfI.Index = 19;
			this.menuEndOfI.Text = "EndOf (no case)";
			this.menuEndOfI.Click += new System.EventHandler(this.menuEndOfI_Click);
			// 
			// LogicExpCtrl
			// 
			this.Controls.Add(this.rtfText);
			this.Name = "LogicExpCtrl";
			this.Size = new System.Drawing.Size(296, 136);
			this.Resize += new System.EventHandler(this.LogicExpCtrl_Resize);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// return the current logic expression
		/// </summary>
		public BoolValue LogicExp
		{
			get
			{
				return boolValue;
			}
			set
			{
				// A null becomes a new empty BoolExp, and any other non-BoolExp is wrapped as the
				// single child of a new BoolExp, so the root is always a BoolExp afterwards.
				boolValue=value;
				if(null==boolValue)
					boolValue=new BoolExp();
				else
				{
					BoolExp be=boolValue as BoolExp;
					if(null==be)
					{
						be=new BoolExp();
						be.Add(boolValue);
						boolValue=be;
					}
				}

				rtfText.Rtf=boolValue.GetString();

				this.rtfText.Size=this.ClientSize;
				// A freshly loaded expression counts as unchanged, and setting false raises no
				// event.
				Changed=false;
			}
		}

		/// <summary>
		/// MouseDown
		/// </summary>
		private void txtLogic_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// The caret offset stands for the click position when looking up the cell.
			int cursorPos=rtfText.SelectionStart;
			int left=0;
			int right=0;
			int state=0;
			LogicExp le=null;

			// A null result or the root itself means the click hit no sub-cell; the else branch
			// handles that.
			curValue=boolValue.GetCell(cursorPos);

			if(null!=curValue && curValue!=boolValue)
			{
				le=curValue as LogicExp;
				if(null!=le)
				{
					// GetElement narrows the hit to one part of the comparison; left and right are
					// inclusive, so left=4, right=7 selects 4 characters. state records the part
					// and picks the menu below.
					if(le.GetElement(cursorPos,ref left,ref right,ref state))
					{
						rtfText.SelectionStart=left;
						rtfText.SelectionLength=right-left+1;
					}
					else
					{
						// When no part is found, the whole cell span is selected.
						rtfText.SelectionStart=curValue.StartPos;
						rtfText.SelectionLength=curValue.DataSize;
					}
				}
				else
				{
					rtfText.SelectionStart=curValue.StartPos;
					rtfText.SelectionLength=curValue.DataSize;
				}
			}
			else
			{
				// With exactly one child the edits target that child rather than the root; either
				// way all text is selected.
				if(boolValue.Count==1)
					curValue=boolValue.GetSubItems()[0] as BoolValue;
				else
					curValue=boolValue;
				rtfText.SelectAll();
			}

			if(e.Button==MouseButtons.Right)
			{
				// show menu
				ContextMenu cm=this.menuLogicCell;
				// Can happen when the root's single child is not a BoolValue, since the as cast
				// yields null; the root is used instead.
				if(null==curValue)
				{
					rtfText.SelectAll();
					curValue=boolValue;
				}
				if(curValue!=null)
				{
					// On an empty root only Add is offered, and it shares mnuAnd_Click with the
					// AND item.
					if(boolValue.IsEmpty)
					{
						this.mnuAnd.Visible=false;
						this.mnuOR.Visible=false;
						this.mnuDel.Visible=false;
						this.mnuAdd.Visible=true;
						this.mnuAddCompare.Visible=false;
						this.menuProp.Visible=false;
						this.menuValue.Visible=false;
					}
					else
					{
						this.mnuAnd.Visible=true;
						this.mnuOR.Visible=true;
						this.mnuDel.Visible=true;
						this.mnuAdd.Visible=false;
						// Exact runtime-type check: only a cell whose type is BoolValue itself
						// passes, and subclasses do not, so only plain cells offer Add Compare.
						if(curValue.GetType().Equals(typeof(BoolValue)))
						{
							this.mnuAddCompare.Visible=true;
							this.menuProp.Visible=true;
							this.menuValue.Visible=false;
						}
						else
						{
							this.mnuAddCompare.Visible=false;
							if(le!=null)
							{
								// state 1 offers Select Property, state 3 offers Select Value, and
								// state 2 swaps to the comparison menu.
								if(state==1)
								{
									this.menuProp.Visible=true;
									this.menuValue.Visible=false;
								}
								else if(state==2)
								{
									cm=this.menuCompare;
								}
								else if(state==3)
								{
									this.menuProp.Visible=false;
									this.menuValue.Visible=true;
								}
							}
							else
							{
								this.menuProp.Visible=false;
								this.menuValue.Visible=false;
							}
						}
					}
					// The position is taken relative to rtfText, where the mouse event came from.
					cm.Show(this.rtfText,new Point(e.X,e.Y));
				}
			}
		}

		/// <summary>
		/// Add an "and" operator
		/// </summary>
		private void mnuAnd_Click(object sender, System.EventArgs e)
		{
			if(null!=curValue)
			{
				//new property should be added after current value
				if(clsAppGlobals.RequestProperty!=null)
				{
					object obj=null;
					clsPropPerformerProp pp=new clsPropPerformerProp();
					// Continues only when the callback returns true; obj then holds the chosen
					// property, which becomes a new cell linked by AND.
					if(clsAppGlobals.RequestProperty(this.FindForm(),null,ref pp,ref obj))
					{
						BoolExp be;
						BoolValue bv=new BoolValue();
						bv.SetValue(obj);
						bv.LinkByOR=false;
						// Makes sure there is a BoolExp to add to; a new one becomes the root.
						if(!(boolValue is BoolExp))
						{
							be=new BoolExp();
							this.boolValue=be;
						}
						else
							be=boolValue as BoolExp;
					
						// An empty target cell or an empty root gets the new cell appended;
						// otherwise it is inserted after curValue.
						if(this.curValue.IsEmpty)
						{
							be.Add(bv);
						}
						else
						{
							if(be.IsEmpty)
								be.Add(bv);
							else	
								boolValue.Add(curValue,bv);
						}
						this.rtfText.Rtf=boolValue.GetString();
						// Cleared because the re-rendered text no longer matches the offsets of
						// the last selection.
						curValue=null;
						Changed=true;
					}
				}
			}
		}

		/// <summary>
		/// Add an "or" operator
		/// </summary>
		private void mnuOR_Click(object sender, System.EventArgs e)
		{
			if(null!=curValue)
			{
				//new property should be added after current value
				if(clsAppGlobals.RequestProperty!=null)
				{
					object obj=null;
					clsPropPerformerProp pp=new clsPropPerformerProp();
					if(clsAppGlobals.RequestProperty(this.FindForm(),null,ref pp,ref obj))
					{
						BoolValue bv=new BoolValue();
						bv.SetValue(obj);
						bv.LinkByOR=true;
						// Inserted after curValue and linked by OR; there is no empty-root branch,
						// because the OR item is hidden when the root is empty.
						boolValue.Add(curValue,bv);
						this.rtfText.Rtf=boolValue.GetString();
						curValue=null;
						Changed=true;
					}
				}
			}
		}

		/// <summary>
		/// delete current cell
		/// </summary>
		private void mnuDel_Click(object sender, System.EventArgs e)
		{
			if(null!=curValue)
			{
				curValue.Delete();
				// Compact runs after Delete so the root is tidied before it is rendered.
				boolValue.Compact();
				this.rtfText.Rtf=boolValue.GetString();
				curValue=null;
				Changed=true;
			}
		}

		/// <summary>
		/// resize event
		/// </summary>
		private void LogicExpCtrl_Resize(object sender, System.EventArgs e)
		{
			// Keeps the text box filling the whole control.
			this.rtfText.Size=this.ClientSize;
		}

		/// <summary>
		/// reverse NOT status
		/// </summary>
		private void mnuNOT_Click(object sender, System.EventArgs e)
		{
			if(curValue!=null)
			{
				// Toggles the flag and re-renders, then selects the cell again from the StartPos
				// and DataSize read after GetString; curValue is kept so NOT can be toggled again
				// without a click.
				curValue.NOT=!curValue.NOT;
				rtfText.Rtf=boolValue.GetString();
				this.rtfText.SelectionStart=curValue.StartPos;
				this.rtfText.SelectionLength=curValue.DataSize;
				Changed=true;
			}
		}

		/// <summary>
		/// Add compare operations
		/// </summary>
		private void mnuAddCompare_Click(object sender, System.EventArgs e)
		{
			if(curValue!=null)
			{
				if(curValue.GetType().Equals(typeof(BoolValue)))
				{
					// we need to convert BoolValue to LogicExp
					LogicExp e1=new LogicExp();
					// A plain cell becomes a comparison by copying it into a new LogicExp and
					// swapping that into the tree in its place.
					curValue.Copy(e1);
					boolValue.ReplaceExp(curValue,e1);
					rtfText.Rtf=boolValue.GetString();
					curValue=null;
					Changed=true;
				}
			}
		}

		/// <summary>
		/// Set 
		/// </summary>
		/// <param name="logic"></param>
		private void setCompare(enumLogicType2 logic)
		{
			// Shared by all twenty comparison menu handlers below; a cell that is not a LogicExp
			// is left unchanged.
			if(curValue!=null)
			{
				LogicExp le=curValue as LogicExp;
				if(null!=le)
				{
					le.SetLogic(logic);
					rtfText.Rtf=boolValue.GetString();
					curValue=null;
					Changed=true;
				}
			}
		}

		/// <summary>
		/// select "=="
		/// </summary>
		private void menuEQ_Click(object sender, System.EventArgs e)
		{
			// Each handler below passes one enumLogicType2 value to setCompare.
			setCompare(enumLogicType2.Equal);
		}

		/// <summary>
		/// select "not equal".
		/// </summary>
		private void menuNotEqual_Click(object sender, System.EventArgs e)
		{
			setCompare(enumLogicType2.NotEqual);
		}

		/// <summary>
		/// select ">"
		/// </summary>
		private void menuGT_Click(object sender, System.EventArgs e)
		{
			setCompare(enumLogicType2.Larger);
		}

		/// <summary>
		/// select ">="
		/// </summary>
		private void menuGE_Click(object sender, System.EventArgs e)
		{
			setCompare(enumLogicType2.LargerEqual);
		}

		/// <summary>
		/// select "<"
		/// </summary>
		private void menuLT_Click(object sender, System.EventArgs e)
		{
			setCompare(enumLogicType2.Smaller);
		}

		/// <summary>
		/// select "<="
		/// </summary>
		private void menuLE_Click(object sender, System.EventArgs e)
		{
			setCompare(enumLogicType2.SmallerEqual);
		}

		/// <summary>
		/// "Contains"
		/// </summary>
		private void menuContains_Click(object sender, System.EventArgs e)
		{
			setCompare(enumLogicType2.Contains);
		}

		/// <summary>
		/// Compare.Include
		/// </summary>
		private void menuIncludes_Click(object sender, System.EventArgs e)
		{
			setCompare(enumLogicType2.Included);
		}

		/// <summary>
		/// LogicExp.BeginWith
		/// </summary>
		private void menuBeginWith_Click(object sender, System.EventArgs e)
		{
			setCompare(enumLogicType2.BeginWith);
		}

		/// <summary>
		/// select "BeginOf"
		/// </summary>
		private void menuBeginOf_Click(object sender, System.EventArgs e)
		{
			setCompare(enumLogicType2.BeginOf);
		}

		/// <summary> 
		/// select "EndWith"
		/// </summary>
		private void menuEndWith_Click(object sender, System.EventArgs e)
		{
			setCompare(enumLogicType2.EndWith);
		}

		/// <summary>
		/// select "EndOf"
		/// </summary>
		private void menuEndOf_Click(object sender, System.EventArgs e)
		{
			setCompare(enumLogicType2.EndOf);
		}

		/// <summary>
		/// select "Property"
		/// </summary>
		private void menuProp_Click(object sender, System.EventArgs e)
		{
			if(null!=curValue)
			{
				if(clsAppGlobals.RequestProperty!=null)
				{
					object obj=null;
					clsPropPerformerProp pp=new clsPropPerformerProp();
					if(clsAppGlobals.RequestProperty(this.FindForm(),null,ref pp,ref obj))
					{
						// Replaces the current cell's value with the property picked through the
						// callback.
						curValue.SetValue(obj);
						rtfText.Rtf=boolValue.GetString();
						curValue=null;
						Changed=true;
					}
				}
			}
		}

		/// <summary>
		/// select "Value"
		/// </summary>
		private void menuValue_Click(object sender, System.EventArgs e)
		{
			if(curValue != null)
			{
				LogicExp le=curValue as LogicExp;
				if(null!=le)
				{
					// The dialog needs the cell's property; a null property means no dialog is
					// shown.
					clsPropertyDesc pd = curValue.GetProperty();
					if(null!=pd)
					{
						clsPropertyDesc Pd2 = pd.Clone2();
						dlgSelValue dlg = new dlgSelValue();
						// The dialog gets the result of Clone2 together with the current
						// CompareValue, and objRet is written back only when OK is pressed.
						dlg.LoadData(Pd2,le.CompareValue);
						if(dlg.ShowDialog(this) == DialogResult.OK)
						{
							le.CompareValue = dlg.objRet;
							this.rtfText.Rtf=boolValue.GetString();
							curValue=null;
							Changed=true;
						}
					}
				}
			}
		}

		/// <summary>
		/// select "BeginOf, no case"
		/// </summary>
		private void menuBeginOfI_Click(object sender, System.EventArgs e)
		{
			// The no-case handlers use the same setCompare path as the case-sensitive ones, each
			// with its own _NoCase operator.
			setCompare(enumLogicType2.BeginOf_NoCase);
		}

		/// <summary>
		/// select "==， no case"
		/// </summary>
		private void menuEQi_Click(object sender, System.EventArgs e)
		{
			setCompare(enumLogicType2.Equal_NoCase);
		}

		/// <summary>
		/// select "<>", no case.
		/// </summary>
		private void menuNEQi_Click(object sender, System.EventArgs e)
		{
			setCompare(enumLogicType2.NotEqual_NoCase);
		}

		/// <summary>
		/// select "Contains, no case".
		/// </summary>
		private void menuContainsI_Click(object sender, System.EventArgs e)
		{
			setCompare(enumLogicType2.Contains_NoCase);
		}

		/// <summary>
		/// select "include, no case" 
		/// </summary>
		private void menuIncludedI_Click(object sender, System.EventArgs e)
		{
			setCompare(enumLogicType2.Included_NoCase);
		}

		/// <summary>
		/// select "BeginWith, no case"
		/// </summary>
		private void menuBeginWithI_Click(object sender, System.EventArgs e)
		{
			setCompare(enumLogicType2.BeginWith_NoCase);
		}

		/// <summary>
		/// select "EndWith, no case"
		/// </summary>
		private void menuEndWithI_Click(object sender, System.EventArgs e)
		{
			setCompare(enumLogicType2.EndWith_NoCase);
		}

		/// <summary>
		/// select endof, no case
		/// </summary>
		private void menuEndOfI_Click(object sender, System.EventArgs e)
		{
			// Last of the twenty comparison handlers; like the others it leaves curValue null
			// after a successful change.
			setCompare(enumLogicType2.EndOf_NoCase);
		}
	}
}
