/*
 * Owner-drawn list box that shows an IProperties object as a two-column grid of names and values,
 * and edits the selected value in place. setPerformer adds one placeholder row per property;
 * OnDrawItem paints every row from objPerformer by index and, on the selected row, places and
 * shows a child text box, cell button or drop-down list. Edits are committed by EditDone (text),
 * CellButtonClick (dialog or list) and lstEdit_SelectedIndexChanged (list pick). Each commit calls
 * the performer's OnPropertyChange, rebuilds or repaints the rows, and then notifies subscribers
 * and UI designers. The column divider is dragged through a top-level cover window, and the
 * IWndSplit callbacks move it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
    /// <summary>
    /// Editor kind that OnDrawItem picks for the selected row: NORMAL shows no editor, EDIT shows
    /// the text box, and DIALOG shows the cell button.
    /// </summary>
    public enum enumEditType
    {
        NORMAL,
        EDIT,
        LIST,
        DIALOG
    };

    /// <summary>
    /// Raised by EditDone before a changed name is committed; sNewName in the args carries the
    /// typed text, and setting bCancel rejects the change.
    /// </summary>
    public delegate void fnBeforeNamechange(object sender, NameEventArgs args,Form frm);

    /// <summary>
    /// Each row is an empty string item, so the text shown for a row never comes from Items; it is
    /// read from objPerformer at the row's index each time the row is drawn.
    /// </summary>
    public class clsPropertyWnd : ListBox, IWndSplit
    {
        /// <summary>
        /// Only when this event has a subscriber does EditDone check for the name flag, so name
        /// checks and the AfterNameChange notifications on text edits depend on it.
        /// </summary>
        public event fnBeforeNamechange OnBeforeNameChange = null;
        /// <summary>
        /// Raised with the performer as sender and null args after a property flagged as the name
        /// has been committed.
        /// </summary>
        public event EventHandler       AfterNameChange = null;
        /// <summary>
        /// Raised by CellButtonClick when the performer asks for a reload after a dialog edit; with
        /// no subscriber, setPerformer is called instead.
        /// </summary>
        public event EventHandler       OnReloadPerformer = null;

        /// <summary>
        /// Raised after each committed text or dialog edit whose performer is also an IPerformer,
        /// with the property index.
        /// </summary>
        public event NotifyFrameworkControlChange OnPropertyChanged = null;
        
        public ListBox    lstDebug = null;
        /// <summary>
        /// Object whose properties are listed; row i shows objPerformer[i], and it is null when
        /// nothing is shown.
        /// </summary>
        public IProperties   objPerformer = null;
        protected Font          m_font, m_font2;
        /// <summary>
        /// Minimum width of the cell button in pixels; the constructor sets it to the font height.
        /// </summary>
        protected int           nIconSize = 12;
        /// <summary>
        /// Top row seen at the last paint; -1 so that the first paint records it.
        /// </summary>
        protected int           nTopIndex = -1;
        /// <summary>
        /// m_nNameWidth is the x position of the column divider. The m_cell fields keep the
        /// geometry of the last selected cell that has a selection list, and CellButtonClick uses
        /// them to place the drop-down list.
        /// </summary>
        protected int           m_nNameWidth = 100, m_cellLeft = 30, m_cellTop = 0, m_cellWidth = 30, m_cellHeight = 10;
        protected Pen           m_penLine, m_penBlack;
        protected SolidBrush    m_brushLine, m_brushBlack, m_brushWhite, m_brushBKSelected;
        /// <summary>
        /// True while the column divider is being dragged; while it is set, OnDrawItem opens no
        /// editors.
        /// </summary>
        protected bool          bSizing = false;
        /// <summary>
        /// Set while CellButtonClick fills the drop-down list, so that the selection changes made
        /// by that filling are not taken as user picks.
        /// </summary>
        protected bool          bLoading = false;
        protected FRMTCover     columnMover = null;
        private EPPropEdit      txtEdit = new EPPropEdit();
        private EPPropButton    btEdit = new EPPropButton();
        private EPPropList      lstEdit = new EPPropList();
        /// <summary>
        /// Kept from the last paint of the selected focused row.
        /// </summary>
        protected enumEditType  editType = enumEditType.NORMAL;
        /// <summary>
        /// Performer whose value was loaded into the text box when it was shown; EditDone compares
        /// it with objPerformer to skip text left over from an earlier object.
        /// </summary>
        protected IProperties pEditing = null;
        /// <summary>
        /// When true, OnDrawItem paints nothing.
        /// </summary>
        public bool             NoReDraw = false;
        /// <summary>
        /// Arrow image shared by all instances and shown on the cell button of properties that have
        /// a selection list.
        /// </summary>
        static protected Bitmap       m_bmpDropDown = null;

        /// <summary>
        /// Loads the arrow image from the FRMRES resources once per program run.
        /// </summary>
        static clsPropertyWnd()
        {
            System.Resources.ResourceManager res = new System.Resources.ResourceManager(typeof(FRMRES));
            m_bmpDropDown = (Bitmap) res.GetObject("picDropDown.Image");
        }

        /// <summary>
        /// Sets up fonts, brushes and the three hidden editors, which are all children of this list
        /// box.
        /// </summary>
        public clsPropertyWnd()
        {
            DrawMode = DrawMode.OwnerDrawFixed;
            this.IntegralHeight = false;
            m_font = new Font("Times New Roman",8);
            m_font2 = new Font("Times New Roman",8);
            // Rows are the font height plus 6 pixels tall, leaving room for the cell borders and
            // the editors.
            ItemHeight = (int) m_font.GetHeight() + 6;
            nIconSize = (int) m_font.GetHeight();
            m_brushLine = new SolidBrush(Color.LightGray);
            m_brushBlack = new SolidBrush(Color.Black);
            m_brushWhite = new SolidBrush(Color.White);
            m_brushBKSelected = new SolidBrush(Color.DarkBlue);

            m_penLine = new Pen(m_brushLine,1.0F);
            m_penBlack = new Pen(m_brushBlack,1.0F);

            // Each editor keeps its row in m_nIndex; -1 means it is tied to no row, and the
            // handlers check the index against Items.Count before using it.
            txtEdit.listOwner = this;
            txtEdit.Show();
            txtEdit.Parent = this;
            txtEdit.Hide();
            txtEdit.Font = m_font;
            txtEdit.BorderStyle = BorderStyle.None;
            txtEdit.m_nIndex = -1;
            txtEdit.KeyPress +=new KeyPressEventHandler(EditKeyPress);
            txtEdit.Leave +=new EventHandler(EditDone);
            txtEdit.LostFocus += new EventHandler(txtEdit_LostFocus);

            btEdit.listOwner    = this;
            btEdit.BackColor    = Color.LightGray;
            btEdit.Click        += new EventHandler(CellButtonClick);
            btEdit.Show();
            btEdit.Parent       = this;
            btEdit.Hide();
            btEdit.Font         = m_font;
            btEdit.m_nIndex     = -1;

            lstEdit.listOwner = this;
            lstEdit.SelectedIndexChanged += new EventHandler(lstEdit_SelectedIndexChanged);
            lstEdit.Leave += new EventHandler(lstEdit_Leave);
            lstEdit.Show();
            lstEdit.Parent      = this;
            lstEdit.Hide();
            lstEdit.Height      = 80;
            lstEdit.BorderStyle = BorderStyle.FixedSingle;
            lstEdit.Font        = m_font2;
            lstEdit.m_nIndex    = -1;

            // The cover is made a top-level window so it can lie over the whole list while the
            // divider is dragged.
            columnMover = new FRMTCover(this);
            columnMover.TopLevel = true;
            columnMover.CreateControl();
        }

        /// <summary>
        /// Keeps the drop-down list and the cell button on the right edge after a resize.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            lstEdit.Left = this.Width - lstEdit.Width;
            btEdit.Left = this.Width - btEdit.Width;
        }

        /// <summary>
        /// A click takes the focus, so the clicked row gets its editor, also while another of the
        /// program's windows holds it (under Mono with no window manager a click does not move it).
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Hides only the text box, leaving the button and the list as they are.
        /// </summary>
        public void HideEdit()
        {
            txtEdit.Hide();
        }

        /// <summary>
        /// Hides all three editors and repaints, so the next paint decides again which editor the
        /// selected row gets.
        /// </summary>
        public void ForceRefresh()
        {
            lstEdit.Hide();
            btEdit.Hide();
            txtEdit.Hide();
            this.Invalidate();
        }

        private void lstEdit_Leave(object sender,EventArgs e)
        {
            lstEdit.Hide();
        }

        /// <summary>
        /// Commits a pick from the drop-down list: the chosen entry's Value is written to the
        /// property, the performer is told, and designers are notified.
        /// </summary>
        private void lstEdit_SelectedIndexChanged(object sender,EventArgs e)
        {
            // Filling the list in CellButtonClick also raises this event, and must not commit a
            // value.
            if(bLoading)
                return;
            try
            {
                clsPropertyDesc p = objPerformer[lstEdit.m_nIndex];
                if(p!=null)
                {
                    stPropertySelection[] query = p.GetSelectionList();
                    if(query!=null)
                    {
                        // The index chosen in the list is the index into the selection array,
                        // because CellButtonClick adds the entries in array order.
                        p.objProperty.setProperty(query[lstEdit.SelectedIndex].Value);

                        bool bReload = false;
                        objPerformer.OnPropertyChange(p.Index,query[lstEdit.SelectedIndex].Value,ref bReload);
                        // When the performer asks for a reload, rows are rebuilt, since the number
                        // of properties may have changed; otherwise a repaint is enough.
                        if(bReload)
                        {
                            setPerformer(objPerformer);
                        }
                        else
                        {
                            this.Invalidate();
                        }

                        Control ctlObj = objPerformer as Control;
                        if(ctlObj!=null)
                        {
                            IEPUIDesigner UID = ctlObj as IEPUIDesigner;
                            if(UID!=null)
                            {
                                // A performer that is itself a designer is told with a null
                                // performer; the designer for the performer's form is then told
                                // with the performer.
                                UID.OnPropertyChanged(null,p.Index,p.objProperty.getCoreValue());
                            }
                            EPForm frm = clsAppGlobals.Findform(ctlObj);
                            if(frm!=null)
                            {
                                IPerformer pObjPerformer = objPerformer as IPerformer;
                                if(pObjPerformer!=null
                                    && clsAppGlobals.OnGetUIdesigner!=null)
                                {
                                    UID = clsAppGlobals.OnGetUIdesigner(pObjPerformer,frm);
                                    if(UID!=null)
                                    {
                                        UID.OnPropertyChanged(pObjPerformer,p.Index,p.objProperty.getCoreValue());
                                    }
                                }
                            }
                        }
                    }
                }
                // Only reached without an exception; if an error is reported, the list stays open.
                lstEdit.Hide();
            }
            catch(Exception ex)
            {
                clsAppGlobals.NotifyException(this,ex);
            }
        }

        /// <summary>
        /// Replaces the shown object and rebuilds the rows; also used after any edit that asks for
        /// a reload.
        /// </summary>
        public void setPerformer(IProperties performer)
        {
            try
            {
                objPerformer = performer;
                Items.Clear();
                if(performer!=null)
                {
                    int cnt = objPerformer.Count;
                    for(int i=0;i<cnt;i++)
                    {
                        // Placeholder only: OnDrawItem fetches name and value by index, so the row
                        // count is what matters.
                        Items.Add("");
                    }
                }
                txtEdit.Hide();
                btEdit.Hide();
                this.Invalidate();
            }
            catch(Exception ex)
            {
                clsAppGlobals.NotifyException(this,ex);
            }
        }
            
        /// <summary>
        /// Clears the rows and drops the object, without reporting errors as setPerformer does.
        /// </summary>
        public void removePerformer()
        {
            Items.Clear();
            objPerformer = null;
        }

        /// <summary>
        /// While the text box is shown, typing on the list itself starts a new value: the typed
        /// character replaces the box text, and focus moves to the box with the cursor at the end.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // A Shift press on its own must not clear the box.
            if(txtEdit.Visible && e.KeyCode!=Keys.ShiftKey)
            {
                if(e.KeyValue==187)
                {
                    // KeyData includes modifiers, so only an unmodified press matches Oemplus and
                    // gives '='; with Shift or another modifier the same key gives '+'. The minus
                    // branch below works the same way with '-' and '_'.
                    if(e.KeyData==Keys.Oemplus)
                        txtEdit.Text = "=";
                    else
                        txtEdit.Text = "+";
                    txtEdit.Focus();
                    txtEdit.SelectionStart = txtEdit.Text.Length;
                    return;
                }
                if(e.KeyValue==189)
                {
                    if(e.KeyData==Keys.OemMinus)
                        txtEdit.Text = "-";
                    else
                        txtEdit.Text = "_";
                    txtEdit.Focus();
                    txtEdit.SelectionStart = txtEdit.Text.Length;
                    return;
                }
                // Letter and digit keys are taken as their key code, so letters always arrive as
                // upper case.
                if((e.KeyValue>='0' && e.KeyValue<='9') || (e.KeyValue>='A' && e.KeyValue<='Z'))
                {
                    txtEdit.Text = ((char)e.KeyValue).ToString();
                    txtEdit.Focus();
                    txtEdit.SelectionStart = txtEdit.Text.Length;
                }
            }
        }

        /// <summary>
        /// Paints one row as a name cell and a value cell. For the selected row it also chooses the
        /// editor type and places the text box, button or list over the value cell.
        /// </summary>
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if(NoReDraw)
                return;
            IProperties obj=null;
            try
            {
                if(e==null)
                    return;
                if(e.Index<0)
                    return;
                if(objPerformer==null)
                    return;
                obj = objPerformer;
                if(obj==null)
                    return;
                clsPropertyDesc p = obj[e.Index];
                if(p==null)
                    return;
                // Password properties show "***" in the grid, while the text box gets the real
                // display string behind a '*' mask.
                bool bIsPassword = p is clsPropPasswordDesc;
                string sString;
                if(bIsPassword)
                    sString = "***";
                else
                    sString = p.ToDispString();
                
                // Stored so that CellButtonClick can open the drop-down list just below the cell.
                m_cellHeight = e.Bounds.Height;

                stPropertySelection[]   propSel = p.GetSelectionList();
                
                // The editor type is only chosen for the selected row while the list has focus.
                // Sizing or a read-only property gives NORMAL, a selection list or a selection
                // dialog gives DIALOG, and anything else gives EDIT.
                if((e.State & DrawItemState.Selected)!=0 && (e.State & DrawItemState.Focus)!=0)
                {
                    if(bSizing)
                    {
                        editType = enumEditType.NORMAL;
                    }
                    else if(p.getReadOnly())
                    {
                        editType = enumEditType.NORMAL;
                    }
                    else if(propSel!=null)
                    {
                        editType = enumEditType.DIALOG;
                    }
                    else if(p.useSelectionDialog())
                    {
                        editType = enumEditType.DIALOG;
                    }
                    else
                    {
                        editType = enumEditType.EDIT;
                    }

                    // With only one row, the editors are kept even for NORMAL, so a single
                    // property stays editable.
                    if(!p.allowInPlaceEditing() || (editType==enumEditType.NORMAL && Items.Count>1))
                    {
                        txtEdit.Hide();
                        txtEdit.m_nIndex = -1;
                    }

                    if(propSel==null || (editType==enumEditType.NORMAL && Items.Count>1))
                    {
                        lstEdit.Hide();
                        lstEdit.m_nIndex = -1;
                    }

                    switch(editType)
                    {
                        case enumEditType.DIALOG:
                            break;

                        case enumEditType.LIST:
                            btEdit.Hide();
                            btEdit.m_nIndex = -1;
                            break;

                        case enumEditType.EDIT:
                            btEdit.Hide();
                            btEdit.m_nIndex = -1;
                            lstEdit.Hide();
                            lstEdit.m_nIndex = -1;
                            break;

                        case enumEditType.NORMAL:
                            if(Items.Count>1)
                            {
                                btEdit.Hide();
                                btEdit.m_nIndex = -1;
                                lstEdit.Hide();
                                lstEdit.m_nIndex = -1;
                                txtEdit.Hide();
                                txtEdit.m_nIndex = -1;
                            }
                            break;
                        default:
                            break;
                    }
                }
                // After a scroll the text box would sit over the wrong row, so it is hidden until
                // the selected row is drawn again.
                if(TopIndex!=nTopIndex)
                {
                    txtEdit.Hide();
                    nTopIndex = this.TopIndex;
                }

                // The name rectangle is m_nNameWidth minus 2 wide, so this floor keeps it from
                // going negative after a drag past the left edge.
                if(m_nNameWidth<2)
                {
                    m_nNameWidth = 2;
                }

                // Example with m_nNameWidth 100 and a row 300 wide at y 0: the border is
                // (0,0,100,h) and the filled name area is (1,1,98,h-2).
                Rectangle rcName = new Rectangle(e.Bounds.X,e.Bounds.Y,m_nNameWidth,e.Bounds.Height);
                Rectangle rcNameT = new Rectangle(e.Bounds.X+1,e.Bounds.Y+1,m_nNameWidth-2,e.Bounds.Height-2);
                if((e.State & DrawItemState.Selected)!=0)
                {
                    e.Graphics.FillRectangle(m_brushBKSelected,rcNameT);
                    e.Graphics.DrawString(objPerformer.GetPropertyName(e.Index),m_font,m_brushWhite,rcNameT);
                }
                else
                {
                    e.Graphics.FillRectangle(m_brushWhite,rcNameT);
                    e.Graphics.DrawString(objPerformer.GetPropertyName(e.Index),m_font,m_brushBlack,rcNameT);
                }
                e.Graphics.DrawRectangle(m_penLine,rcName);
                // Continuing the example, the value area starts at x 101 and is 300-100-2 = 198
                // wide, with its border at x 100, 200 wide. An icon 16 wide moves it to x 117, 182
                // wide.
                rcNameT.X = m_nNameWidth+1;
                rcNameT.Width = e.Bounds.Width-m_nNameWidth-2;
                if(rcNameT.Width>0)
                {
                    rcName.X = rcNameT.X-1;
                    rcName.Width = rcNameT.Width+2;
                    e.Graphics.DrawRectangle(m_penLine,rcName);
                    int ic = p.drawCellIcon(e.Graphics,rcNameT);
                    if(ic>0)
                    {
                        rcNameT.X+=ic;
                        rcNameT.Width-=ic;
                        rcName.X+=ic;
                        rcName.Width-=ic;
                    }
                    if(rcNameT.Width>0)
                    {
                        // The button's top follows the selected row on each paint, even when the
                        // button is not shown.
                        if((e.State & DrawItemState.Selected)!=0)
                        {
                            btEdit.Top = rcNameT.Top;
                        }

                        // The button is shown on a selected, non-NORMAL, focused dialog row where
                        // it is not already shown, or always when there is only one row. When it
                        // already sits on this row, the else branch draws the value at full width
                        // below it.
                        if((e.State & DrawItemState.Selected)!=0 && editType!=enumEditType.NORMAL
                            && (((e.State & DrawItemState.Focus)!=0 && (editType==enumEditType.DIALOG || editType==enumEditType.LIST)
                                && (btEdit.m_nIndex!=e.Index || btEdit.Visible==false)) || Items.Count==1))
                        {
                            Bitmap bitmap = null;
                            int nIconWidth = 0;
                            if(propSel==null)
                            {
                                bitmap = p.getCellButtonImage();
                            }
                            else
                            {
                                bitmap = m_bmpDropDown;
                            }

                            if(bitmap!=null)
                                nIconWidth = bitmap.Width;
                            else
                                nIconWidth = nIconSize;

                            // The button is at least nIconSize wide. Example: with nIconSize 12
                            // and no image, a value area 182 wide puts the button at x 117+182-12
                            // = 287 and leaves 182-14 = 168 for the text.
                            if(nIconWidth<nIconSize)
                                nIconWidth = nIconSize;
                            // If the area is too narrow for the button, the button takes the left
                            // edge and the text gets no room.
                            if(rcNameT.Width>nIconWidth)
                            {
                                btEdit.Left = rcNameT.Left+rcNameT.Width-nIconWidth;
                                rcNameT.Width -= (nIconWidth+2);
                            }
                            else
                            {
                                btEdit.Left = rcNameT.Left;
                                rcNameT.Width = 0;
                            }

                            if(rcNameT.Width<0)
                            {
                                rcNameT.Width = 0;
                            }
                            btEdit.Width = nIconWidth;
                            btEdit.Height = rcNameT.Height;
                            btEdit.m_nIndex = e.Index;

                            if(bitmap!=null)
                                btEdit.Image = bitmap;
                            else
                                btEdit.Image = null;
                            e.Graphics.DrawString(sString,m_font,m_brushBlack,rcNameT);
                            btEdit.Show();
                        }
                        else
                        {
                            e.Graphics.DrawString(sString,m_font,m_brushBlack,rcNameT);
                        }
                        e.Graphics.DrawRectangle(m_penLine,rcName);

                        // The text box opens on the selected, focused, editable row when no drag
                        // is running, or always when there is only one row.
                        if(((e.State & DrawItemState.Focus)!=0
                            && bSizing==false
                            && editType!=enumEditType.NORMAL
                            && (e.State & DrawItemState.Selected)!=0) || Items.Count==1)
                        {
                            if(p.allowInPlaceEditing())
                            {
                                // Text and position are only set when the box moves to this row or
                                // was hidden, so repaints while the user types do not overwrite
                                // the typed text.
                                if(txtEdit.m_nIndex!=e.Index || txtEdit.Visible==false)
                                {
                                    txtEdit.Left = rcNameT.Left+2;
                                    txtEdit.Top = rcNameT.Top;
                                    txtEdit.Width = rcNameT.Width;
                                    txtEdit.Height = rcNameT.Height;
                                    txtEdit.Text = p.ToDispString();
                                    txtEdit.m_nIndex = e.Index;
                                    if(bIsPassword)
                                    {
                                        txtEdit.PasswordChar = '*';
                                    }
                                    else
                                    {
                                        txtEdit.PasswordChar = '\0';
                                    }
                                    txtEdit.Show();
                                    // Records which object the text belongs to, for the check in
                                    // EditDone.
                                    pEditing = objPerformer;
                                }
                            }
                            // For list properties, the cell geometry is saved and the list is tied
                            // to this row, ready for CellButtonClick.
                            if(propSel!=null)
                            {
                                m_cellTop = rcNameT.Top;
                                m_cellWidth = rcNameT.Width;
                                m_cellLeft = rcNameT.Left+2;
                                lstEdit.m_nIndex = e.Index;
                                // With a single list row, the text box gives way to a 30 pixel
                                // button at the right edge, tied to row 0.
                                if(Items.Count==1)
                                {
                                    txtEdit.Hide();
                                    btEdit.Show();
                                    btEdit.m_nIndex = 0;
                                    btEdit.Height = ItemHeight;
                                    btEdit.Width = 30;
                                    btEdit.Left = this.Width - btEdit.Width;
                                }
                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                // The message names the failing property and, when it is known, the performer
                // type. Errors while building the message are dropped, so the original exception
                // is still reported.
                string s = "";
                try
                {
                    s = "Error showing property "+objPerformer.GetPropertyName(e.Index);
                    if(objPerformer is IPerformer)
                    {
                        s += " performer:"+((IPerformer)objPerformer).StaticTypeName;
                    }
                }
                catch
                {
                }

                clsAppGlobals.NotifyException(
                    this,
                    new Exception(s,ex));
            }
        }

        /// <summary>
        /// With no button held, the cursor turns into a splitter within one pixel of the divider;
        /// for a divider at 100, that is x 99 to 101. Pressing the left button while that cursor
        /// shows starts a drag.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if(e.Button == MouseButtons.Left)
            {
                // The editors are hidden, and a cover as large as the list is shown over it. White
                // is made transparent so the list shows through, and the cover takes mouse
                // capture.
                if(this.Cursor == Cursors.VSplit)
                {
                    bSizing = true;
                    txtEdit.Hide();
                    txtEdit.m_nIndex = -1;
                    lstEdit.Hide();
                    lstEdit.m_nIndex = -1;
                    Point pt = new Point(0,0);
                    Point loc = PointToScreen(pt);
                    columnMover.Left = loc.X;
                    columnMover.Top = loc.Y;
                    columnMover.Width = Width;
                    columnMover.Height = Height;
                    columnMover.BackColor = Color.White;
                    columnMover.TransparencyKey = Color.White;
                    columnMover.Show();
                    columnMover.TopMost = true;
                    columnMover.Capture = true;
                }
            }
            else
            {
                if(e.X>=m_nNameWidth-1 && e.X<=m_nNameWidth+1)
                {
                    this.Cursor = Cursors.VSplit;
                }
                else
                    this.Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Maps a pointer position on the cover to this list's client coordinates and moves the
        /// divider there; the value may be negative, and OnDrawItem clamps it.
        /// </summary>
        void IWndSplit.SplitMouseMove(object sender,MouseEventArgs e)
        {            
            Point pt = new Point(e.X,e.Y);
            Point loc = columnMover.PointToScreen(pt);
            pt = this.PointToClient(loc);
            
            m_nNameWidth = pt.X;
            this.Invalidate();
        }
        
        /// <summary>
        /// Ends the drag and unbinds the text box and the list from their rows, so the next paint
        /// places them for the new column width.
        /// </summary>
        void IWndSplit.SplitFinish()
        {
            bSizing = false;
            txtEdit.m_nIndex = -1;
            lstEdit.m_nIndex = -1;
            this.Invalidate();
        }

        /// <summary>
        /// Handles the cell button: properties with a selection dialog are edited through the
        /// dialog, and the others open the drop-down list. The button stays disabled while this
        /// runs, and each exit path enables it again.
        /// </summary>
        public void CellButtonClick(object sender, EventArgs e)
        {
            btEdit.Enabled = false;
            if(btEdit.m_nIndex>=0 && btEdit.m_nIndex<Items.Count)
            {
                clsPropertyDesc p = objPerformer[btEdit.m_nIndex];
                if(p.useSelectionDialog())
                {
                    try
                    {
                        object a = p.objProperty.getValue();
                        // Bit 0 of nAttributes marks the name property. It is read before the
                        // dialog, because a reload may rebuild the rows.
                        bool bIsName = (objPerformer[btEdit.m_nIndex].nAttributes & 1) != 0;
                        // The dialog receives the current value by reference, and a true result
                        // means the new value in a should be committed.
                        if(p.showSelectionDialog(FindForm(),ref a))
                        {
                            bool bRedraw = false;
                            objPerformer.OnPropertyChange(btEdit.m_nIndex,a,ref bRedraw);

                            if(OnPropertyChanged!=null)
                            {
                                IPerformer pObj = objPerformer as IPerformer;
                                if(pObj!=null)
                                {
                                    OnPropertyChanged(
                                        pObj,
                                        btEdit.m_nIndex,
                                        0,
                                        false);
                                }
                            }

                            // A subscriber may have cleared the performer by calling
                            // removePerformer, so nothing more can be done.
                            if(objPerformer==null)
                            {
                                btEdit.Enabled = true;
                                return;
                            }

                            // A reload goes to OnReloadPerformer when someone subscribes;
                            // otherwise the rows are rebuilt here. Without a reload, only the text
                            // box and the paint are brought up to date.
                            if(bRedraw)
                            {
                                if(OnReloadPerformer!=null)
                                {
                                    OnReloadPerformer(objPerformer,null);
                                }
                                else
                                {
                                    setPerformer(objPerformer);
                                }
                            }
                            else
                            {
                                if(objPerformer[btEdit.m_nIndex]==null)
                                {
                                    btEdit.Enabled = true;
                                    return;
                                }
                                txtEdit.Text = objPerformer[btEdit.m_nIndex].ToDispString();
                                this.Refresh();
                            }

                            if(bIsName)
                            {
                                if(AfterNameChange!=null)
                                    AfterNameChange(objPerformer,null);
                                if(clsAppGlobals.onPerformerNameChange!=null)
                                    clsAppGlobals.onPerformerNameChange(objPerformer);
                            }

                            // Designers receive the raw dialog result a, not the property's core
                            // value as in the text and list paths.
                            Control ctlObj = objPerformer as Control;
                            if(ctlObj!=null)
                            {
                                IEPUIDesigner UID = ctlObj as IEPUIDesigner;
                                if(UID!=null)
                                {
                                    UID.OnPropertyChanged(null,btEdit.m_nIndex,a);
                                }
                                EPForm frm = clsAppGlobals.Findform(ctlObj);
                                if(frm!=null)
                                {
                                    if(clsAppGlobals.OnGetUIdesigner!=null)
                                    {
                                        IPerformer pObjPerformer = objPerformer as IPerformer;
                                        if(pObjPerformer!=null)
                                        {
                                            UID = clsAppGlobals.OnGetUIdesigner(pObjPerformer,frm);
                                            if(UID!=null)
                                            {
                                                UID.OnPropertyChanged(pObjPerformer,btEdit.m_nIndex,a);
                                            }
                                        }
                                    }
                                }
                            }
                        } 
                    }
                    catch(Exception ex)
                    {
                        btEdit.Enabled = true;
                        clsAppGlobals.NotifyException(this,ex);
                    }
                }
                else
                {
                    // List path: while bLoading is set, the list is filled in selection-array
                    // order and preselected at p.SelectIndex() without committing anything.
                    bLoading = true;
                    stPropertySelection[] query = p.GetSelectionList();
                    if(query!=null)
                    {
                        lstEdit.Items.Clear();
                        lstEdit.Text = "";
                        for(int i=0;i<query.Length;i++)
                        {
                            lstEdit.Items.Add(query[i]);
                        }
                        lstEdit.SelectedIndex = p.SelectIndex();
                        
                        // The list opens below the cell unless its bottom would pass the primary
                        // screen's height; then it opens above. Example: cell top 40, height 19,
                        // list 80: the test point is y 139, and the list top is 59, or -40 when
                        // flipped.
                        Point pt = new Point(m_cellLeft,m_cellHeight+m_cellTop+lstEdit.Height);
                        pt = this.PointToScreen(pt);
                        if(pt.X<0)
                            pt.X = m_cellLeft - pt.X;
                        else
                            pt.X = m_cellLeft;
                        if(pt.Y>Screen.PrimaryScreen.Bounds.Height)
                            pt.Y = m_cellTop - lstEdit.Height;
                        else
                            pt.Y = m_cellHeight + m_cellTop;
                        lstEdit.Width = m_cellWidth;
                        // With a parent, the list is moved into the parent, so it can extend
                        // beyond this list box, and its position is converted from this control's
                        // coordinates to the parent's.
                        if(this.Parent==null)
                        {
                            lstEdit.Left = pt.X;
                            lstEdit.Top = pt.Y;
                        }
                        else
                        {
                            lstEdit.Parent = this.Parent;
                            pt = this.PointToScreen(pt);
                            pt = this.Parent.PointToClient(pt);
                            lstEdit.Left = pt.X;
                            lstEdit.Top = pt.Y;
                        }
                        lstEdit.Show();
                        lstEdit.BringToFront();
                    }
                    bLoading = false;
                }

                // sometimes the the form loses its focus - no clue why
                // so this little timer is here to fix it when we get a chance to
                try
                {
                    tm = new System.Threading.Timer(new System.Threading.TimerCallback(bringFormToFront),this,100,-1);
                }
                catch{}
            }
            btEdit.Enabled = true;
        }

        /// <summary>
        /// Enter commits the text and repaints. Escape (27) puts back the property's current
        /// display string without committing.
        /// </summary>
        private void EditKeyPress(object sender, KeyPressEventArgs e)
        {
            if(txtEdit.m_nIndex>=0 && txtEdit.m_nIndex<Items.Count)
            {
                if(e.KeyChar=='\r')
                {
                    EditDone(sender,null);
                    this.Refresh();
                }
                else if(e.KeyChar==27)
                {
                    clsProperty objProp = objPerformer[txtEdit.m_nIndex].objProperty;
                    txtEdit.Text = objProp.ToDispString();
                }
            }
        }

        /// <summary>
        /// Guards against re-entry, since EditDone runs from Leave, LostFocus and Enter, and the
        /// work it does can raise those focus events again.
        /// </summary>
        protected bool bProcessingChange = false;
        /// <summary>
        /// Commits the text box value to the property at txtEdit.m_nIndex, vetting name changes
        /// first, and then notifies as the other commit paths do.
        /// </summary>
        private void EditDone(object sender, EventArgs e)
        {
            if(bProcessingChange)
                return;
            bProcessingChange = true;
            try
            {
                // The text was loaded for another object than the one shown now, so it is dropped,
                // and the current object becomes the reference.
                if(pEditing!=objPerformer)
                {
                    pEditing = objPerformer;
                    return;
                }
                if(txtEdit.m_nIndex>=0 && txtEdit.m_nIndex<Items.Count)
                {                
                    bool bOkChange = true;
                    bool bIsName = false;
                    string s = txtEdit.Text;
                    // A name may not be empty; the old name is restored. An unchanged name is
                    // committed without asking. Example: "Button1" to "Button2" has the same
                    // length but differs at index 6, so OnBeforeNameChange is raised.
                    if(OnBeforeNameChange!=null)
                    {
                        bIsName = (objPerformer[txtEdit.m_nIndex].nAttributes & 1) != 0;
                        if(bIsName)
                        {
                            string sOld = (string)objPerformer[txtEdit.m_nIndex].objProperty.getValue();
                            if(s.Length==0)
                            {
                                txtEdit.Text = sOld;
                                return;
                            }

                            bOkChange = sOld.Length==s.Length;
                            if(bOkChange)
                            {
                                for(int i=0;i<sOld.Length;i++)
                                {
                                    if(sOld[i]!=s[i])
                                    {
                                        bOkChange = false;
                                        break;
                                    }
                                }
                            }
                            // Subscribers can reject the new name by setting bCancel.
                            if(!bOkChange)
                            {
                                NameEventArgs args = new NameEventArgs();
                                args.sNewName = s;
                                OnBeforeNameChange(objPerformer, args,FindForm());
                                bOkChange = !args.bCancel;
                            }
                        }
                    }
                    
                    // FromString parses the text into the property, and the performer then
                    // receives the raw string with a flag asking for a reload.
                    if(bOkChange)
                    {
                        clsProperty prop = objPerformer[txtEdit.m_nIndex].objProperty;
                        prop.FromString(s);

                        bool bRedraw = false;
                        objPerformer.OnPropertyChange(txtEdit.m_nIndex,s,ref bRedraw);

                        if(OnPropertyChanged!=null)
                        {
                            IPerformer pObjPerformer = objPerformer as IPerformer;
                            if(pObjPerformer!=null)
                            {
                                OnPropertyChanged(
                                    pObjPerformer,
                                    txtEdit.m_nIndex,
                                    0,
                                    false);
                            }
                        }

                        if(bIsName)
                        {
                            if(AfterNameChange!=null)
                                AfterNameChange(objPerformer,null);
                            if(clsAppGlobals.onPerformerNameChange!=null)
                                clsAppGlobals.onPerformerNameChange(objPerformer);
                        }

                        // A reload only rebuilds the rows here; OnReloadPerformer is not raised on
                        // this path.
                        if(bRedraw)
                        {
                            setPerformer(objPerformer);
                        }
                        Control ctlObj = objPerformer as Control;
                        if(ctlObj!=null)
                        {
                            IEPUIDesigner UID = ctlObj as IEPUIDesigner;
                            if(UID!=null)
                            {
                                UID.OnPropertyChanged(null,txtEdit.m_nIndex,prop.getCoreValue());
                            }
                            EPForm frm = null;
                            frm = clsAppGlobals.Findform(ctlObj);
                            if(frm!=null)
                            {
                                IPerformer pObjPerformer = objPerformer as IPerformer;
                                if(pObjPerformer!=null && clsAppGlobals.OnGetUIdesigner!=null)
                                {
                                    UID = clsAppGlobals.OnGetUIdesigner(pObjPerformer,frm);
                                    if(UID!=null)
                                    {
                                        UID.OnPropertyChanged(pObjPerformer,txtEdit.m_nIndex,prop.getCoreValue());
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                clsAppGlobals.NotifyException(this,ex);
            }
            finally
            {
                bProcessingChange = false;
            }
            // sometimes the the form loses its focus - no clue why
            // so this little timer is here to fix it when we get a chance to
            try
            {
                tm = new System.Threading.Timer(new System.Threading.TimerCallback(bringFormToFront),this,100,-1);
            }
            catch{}
        }
        /// <summary>
        /// Holds the last one-shot timer started after an edit; the reference also keeps the timer
        /// from being collected before it fires.
        /// </summary>
        protected System.Threading.Timer tm = null;

        /// <summary>
        /// The timer fires once on a thread-pool thread about 100 ms after an edit, and the work
        /// is handed to the UI thread; if no form is found the timer is kept.
        /// </summary>
        private void bringFormToFront(object state)
        {
            // Form methods must run on the UI thread, so the callback re-queues itself there.
            // BeginInvoke throws InvalidOperationException when the window handle does not exist,
            // and the call is then dropped.
            if(InvokeRequired)
            {
                try
                {
                    BeginInvoke(new System.Threading.TimerCallback(bringFormToFront), new object[]{state});
                }
                catch(InvalidOperationException){}
                return;
            }
            // Once a form is found, it is raised, the timer is released and the text box is
            // hidden.
            Form frm = FindForm();
            if(frm!=null)
            {
                frm.BringToFront();
                tm.Dispose();
                txtEdit.Hide();
            }
        }

        /// <summary>
        /// Leaving the text box commits its value and then hides it.
        /// </summary>
        private void txtEdit_LostFocus(object sender,EventArgs e)
        {
            EditDone(sender,e);
            txtEdit.Hide();
        }

        /// <summary>
        /// Text box editor: m_nIndex is the row it edits, and the constructor of clsPropertyWnd
        /// sets it to -1 for none.
        /// </summary>
        class EPPropEdit : TextBox
        {
            public clsPropertyWnd   listOwner = null;
            public int              m_nIndex = 0;
        }

        /// <summary>
        /// Cell button: m_nIndex is the row whose button it is, -1 for none.
        /// </summary>
        class EPPropButton : Button
        {
            public clsPropertyWnd   listOwner = null;
            public int              m_nIndex = 0;
        }

        /// <summary>
        /// Drop-down list editor; turning off IntegralHeight lets it keep the exact height it is
        /// given.
        /// </summary>
        class EPPropList : ListBox
        {
            public clsPropertyWnd   listOwner = null;
            public int              m_nIndex = 0;
            public EPPropList()
            {
                this.IntegralHeight = false;
            }
        }
    }
}
