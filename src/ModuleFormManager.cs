/*
 * Keeps a stack of modal dialogs so each new dialog or message box is owned by the newest live
 * form on it. The first dialog of a chain, found when the stack holds no live form, has design
 * window states saved through OnGetWindowsStates and restored through OnRestoreWindowsStates once
 * it returns, after which forms in nonModules are shown again. A common dialog is held in
 * dlgCommon only while it is shown. Closing a stacked form closes the forms stacked after it, and
 * CloseAll closes the whole stack from the newest down. Any timer in tm is paused while a message
 * box is up.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;


namespace CyvoLix
{
    public class ModuleFormManager
    {
        /// <summary>
        /// Newest dialog at Last; created on demand by GetModuleWindow and set to null by CloseAll.
        /// </summary>
        LinkedList formStack = null;
        /// <summary>
        /// Window states saved by the outermost ShowModule call and restored when it returns.
        /// </summary>
        DesignWindowsStates winStt = null;
        /// <summary>
        /// Non-null only while a common dialog's ShowDialog runs; HasDialog counts it as an open
        /// dialog.
        /// </summary>
        CommonDialog dlgCommon = null;
        LinkedList nonModules = null;
        System.Threading.Timer tm = null;

        public ModuleFormManager()
        {
            winStt = new DesignWindowsStates();
        }

        /// <summary>
        /// Looks at the oldest entry first and removes entries that are not live, visible controls
        /// until one passes, so calling it also prunes the front of the stack. Example: a stack of
        /// disposed A then visible B drops A and returns true. An open common dialog also counts.
        /// </summary>
        public bool HasDialog()
        {
            if (formStack != null)
            {
                while (formStack.First != null)
                {
                    Control c;
                    bool bValid = false;

                    c = formStack.First.Value as Control;
                    if (c != null && !c.IsDisposed && c.Visible)
                    {
                        bValid = true;
                    }

                    if (bValid)
                        return true;

                    else
                        formStack.RemoveFirst();


                }
            }
            if (dlgCommon != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Scans the whole stack for a non-disposed EPForm whose ID equals nPageID; unlike the
        /// other overload it ignores visibility and removes nothing.
        /// </summary>
        public bool HasDialog(int nPageID)
        {
            if (formStack != null)
            {
                for (LinkedListItem itm = formStack.First; itm != null; itm = itm.Next)
                {
                    EPForm frm = itm.Value as EPForm;
                    if (frm != null && !frm.IsDisposed && ((Iepid)frm).ID == nPageID)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The owner is the newest live dialog or else the main form. Only when no live dialog
        /// exists are window states captured into a fresh DesignWindowsStates and restored
        /// afterwards. A running timer is paused and then restarted with a 5000 ms due time and
        /// period, whatever its schedule was before.
        /// </summary>
        public DialogResult MsgBox(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        { 
            bool bIsFirst;
            DesignWindowsStates wst = new DesignWindowsStates();
            IWin32Window owner = GetModuleWindow(out bIsFirst, null);
            if (bIsFirst && clsAppGlobals.OnGetWindowsStates != null)
            {
                clsAppGlobals.OnGetWindowsStates(wst);
            }
            bool bStopTimer = (tm != null);
            if (bStopTimer)
                tm.Change(Timeout.Infinite, Timeout.Infinite);

            DialogResult ret = MessageBox.Show(owner, text, caption, buttons, icon);

            if (bIsFirst && clsAppGlobals.OnRestoreWindowsStates != null)
            {
                clsAppGlobals.OnRestoreWindowsStates(wst);
            }
            if (bStopTimer)
                tm.Change(5000, 5000);

            return ret;
        }
        /// <summary>
        /// Here owner only feeds GetModuleWindow to decide bIsFirst; the box itself is shown
        /// without an owner window.
        /// </summary>
        public DialogResult MsgBox(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            bool bIsFirst;
            DesignWindowsStates wst = new DesignWindowsStates();
            GetModuleWindow(out bIsFirst, owner);
            if (bIsFirst && clsAppGlobals.OnGetWindowsStates != null)
            {
                clsAppGlobals.OnGetWindowsStates(wst);
            }
            bool bStopTimer = (tm != null);
            if (bStopTimer)
                tm.Change(Timeout.Infinite, Timeout.Infinite);

            DialogResult ret = MessageBox.Show(text, caption, buttons, icon);

            if (bIsFirst && clsAppGlobals.OnRestoreWindowsStates != null)
            {
                clsAppGlobals.OnRestoreWindowsStates(wst);
            }
            if (bStopTimer)
                tm.Change(5000, 5000);

            return ret;
        }
        /// <summary>
        /// The resolved owner is the newest live dialog if any, else owner, else the main form.
        /// </summary>
        public DialogResult MsgBox(IWin32Window owner, string text)
        {
            bool bIsFirst;
            DesignWindowsStates wst = new DesignWindowsStates();
            IWin32Window iOwner = GetModuleWindow(out bIsFirst, owner);
            if (bIsFirst && clsAppGlobals.OnGetWindowsStates != null)
            {
                clsAppGlobals.OnGetWindowsStates(wst);
            }
            bool bStopTimer = (tm != null);
            if (bStopTimer)
                tm.Change(Timeout.Infinite, Timeout.Infinite);

            DialogResult ret = MessageBox.Show(iOwner, text);

            if (bIsFirst && clsAppGlobals.OnRestoreWindowsStates != null)
            {
                clsAppGlobals.OnRestoreWindowsStates(wst);
            }
            if (bStopTimer)
                tm.Change(5000, 5000);

            return ret;
        }
        public DialogResult MsgBox(string text)
        {
            bool bIsFirst;
            DesignWindowsStates wst = new DesignWindowsStates();
            IWin32Window owner = GetModuleWindow(out bIsFirst, null);
            if (bIsFirst && clsAppGlobals.OnGetWindowsStates != null)
            {
                clsAppGlobals.OnGetWindowsStates(wst);
            }
            bool bStopTimer = (tm != null);
            if (bStopTimer)
                tm.Change(Timeout.Infinite, Timeout.Infinite);

            DialogResult ret = MessageBox.Show(owner, text);

            if (bIsFirst && clsAppGlobals.OnRestoreWindowsStates != null)
            {
                clsAppGlobals.OnRestoreWindowsStates(wst);
            }
            if (bStopTimer)
                tm.Change(5000, 5000);

            return ret;
        }
        /// <summary>
        /// state must be the LinkedList whose last Form is raised; anything else does nothing.
        /// </summary>
        void onTimerCall(object state)
        {
            LinkedList ls = state as LinkedList;
            if (ls != null && ls.Last != null)
            {
                Form f = ls.Last.Value as Form;
                if (f != null && !f.IsDisposed)
                {
                    f.BringToFront();
                }
            }
        }

        /// <summary>
        /// Walks the stack from newest to oldest and returns the first Form not yet disposed, which
        /// overrides defaultOwner; entries that are not forms, such as common dialogs, are skipped.
        /// bIsFirst stays true when no such form exists, including when the stack is created here.
        /// Example: A then disposed B returns A with bIsFirst false. A null result falls back to
        /// OnRequestMainForm.
        /// </summary>
        public IWin32Window GetModuleWindow(out bool bIsFirst, IWin32Window defaultOwner)
        {
            IWin32Window owner = defaultOwner;
            bIsFirst = true;
            if (formStack == null)
            {
                formStack = new LinkedList();
            }
            else
            {
                if (formStack.First != null)
                {
                    IWin32Window tmpOwner;
                    for (LinkedListItem lst = formStack.Last; lst != null; lst = lst.Previous)
                    {
                        tmpOwner = lst.Value as IWin32Window;
                        if (tmpOwner != null)
                        {
                            Form f = tmpOwner as Form;
                            if (f != null)
                            {
                                if (!f.IsDisposed)
                                {
                                    owner = tmpOwner;
                                    bIsFirst = false;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            if (owner == null)
            {
                if (clsAppGlobals.OnRequestMainForm != null)
                {
                    owner = clsAppGlobals.OnRequestMainForm(enumRequestFormTypes.byType);
                }
            }
            return owner;
        }

        /// <summary>
        /// Disposes any leftover common dialog, resolves the owner and, for the outermost call,
        /// saves window states. A Form is pushed on the stack, shown modally and then cut from the
        /// stack; a CommonDialog is tracked in dlgCommon instead. Any other component is not shown
        /// and gives Cancel. The outermost call then stops the timer, restores states and reshows
        /// nonModules.
        /// </summary>
        public DialogResult ShowModule(System.ComponentModel.Component frmDialog, IWin32Window ownerForm)
        {
            Form f;
            if (dlgCommon != null)
            {
                try
                {
                    dlgCommon.Dispose();
                }
                catch
                {
                }
                dlgCommon = null;
            }
            bool bIsFirst = true;
            DialogResult ret = DialogResult.Cancel;
            IWin32Window owner = GetModuleWindow(out bIsFirst, ownerForm);
            if (bIsFirst)
            {
                if (clsAppGlobals.OnGetWindowsStates != null)
                {
                    clsAppGlobals.OnGetWindowsStates(winStt);
                    if (owner == null)
                    {
                        if (clsAppGlobals.OnRequestMainForm != null)
                        {
                             owner = clsAppGlobals.OnRequestMainForm(enumRequestFormTypes.byType);
                        }
                    }
                }
            }

            f = frmDialog as Form;
            if (f != null)
            {
                // Closing this form, even from elsewhere, makes frmDialog_Closed close the dialogs
                // stacked after it.
                f.Closed += new EventHandler(frmDialog_Closed);
            
                // formStack exists here because GetModuleWindow creates it.
                formStack.Add(frmDialog);
                try
                {
                    // A disposed owner is dropped so ShowDialog runs without one.
                    if (owner != null)
                    {
                        Form oOwnerForm = owner as Form;
                        if (oOwnerForm != null && oOwnerForm.IsDisposed)
                            owner = null;
                    }

                    // The dialog has ended, also when it was hidden, which raises no Closed:
                    // it leaves the stack, and the forms it disabled are enabled again (Mono
                    // enables them only when it is closed).
                    List<Form> enabled = new List<Form>();
                    // The snapshot has to be taken before ShowDialog, which disables other forms;
                    // only forms that were enabled beforehand are re-enabled, so forms disabled
                    // for other reasons stay disabled.
                    foreach (Form o in Application.OpenForms)
                        if (o != f && o.Enabled)
                            enabled.Add(o);
                    ret = f.ShowDialog(owner);
                    // CloseAll may have set formStack to null while the dialog was open.
                    if (formStack != null)
                        formStack.CutOff(f);
                    foreach (Form o in enabled)
                        if (!o.IsDisposed)
                            o.Enabled = true;

                }
                catch (System.ArgumentException)
                {
                }
                catch (Exception ex)
                {
                    clsAppGlobals.NotifyException(this, ex);
                }
            }
            else
            {
                if (owner != null)
                {
                    Form oOwnerForm = owner as Form;
                    if (oOwnerForm != null && oOwnerForm.IsDisposed)
                        owner = null;
                }
                // Tracked while shown so HasDialog reports it and CloseAll can dispose it; cleared
                // once it returns.
                dlgCommon = frmDialog as CommonDialog;
                if (dlgCommon != null)
                {
                    ret = dlgCommon.ShowDialog(owner);
                    dlgCommon = null;

                }
            }

            // Nested calls skip this, so states are restored and non-modal forms reshown once,
            // when the outermost dialog returns.
            if (bIsFirst)
            {
                if (tm != null)
                {
                    tm.Change(Timeout.Infinite, Timeout.Infinite);
                    tm = null;
                }
                if (clsAppGlobals.OnRestoreWindowsStates != null)
                    clsAppGlobals.OnRestoreWindowsStates(winStt);

                if (nonModules != null)
                {
                    Form frm;
                    for (LinkedListItem itm = nonModules.First; itm != null; itm = itm.Next)
                    {
                        frm = itm.Value as Form;
                        if (frm != null && !frm.IsDisposed)
                        {
                            frm.Show();
                            frm.BringToFront();
                        }
                    }
                    nonModules = null;
                }
            }     
            return ret;
        }
        /// <summary>
        /// Shows f only when HasDialog finds no open dialog; returns true even if f was already
        /// disposed and so not shown, and false on refusal or an exception.
        /// </summary>
        public bool ShowNonModule(Form f)
        {
            bool bRet = false;
            try
            {
                if (HasDialog())
                {
                    bRet = false;
                }
                else
                {
                    if (!f.IsDisposed)
                        f.Show();
                    bRet = true;
                }
            }
            catch (Exception ex)
            {
                clsAppGlobals.NotifyException(this, ex);
            }
            return bRet;
        }

        /// <summary>
        /// Set while this class closes forms itself, so the Closed events those closes raise do not
        /// re-enter frmDialog_Closed.
        /// </summary>
        bool bClearing = false;
        /// <summary>
        /// Disposes the current common dialog, then closes every stacked form from newest to oldest
        /// and disposes stacked common dialogs before dropping the stack; the next GetModuleWindow
        /// starts a new one.
        /// </summary>
        public void CloseAll()
        {
            if (dlgCommon != null)
            {
                try
                {
                    dlgCommon.Dispose();
                }
                catch
                {
                }
                dlgCommon = null;
            }

            if (formStack != null)
            {
                bClearing = true;
                Form f;
                for (LinkedListItem itm = formStack.Last; itm != null; itm = itm.Previous)
                {
                    f = itm.Value as Form;
                    if (f != null)
                    {
                        if (!f.IsDisposed)
                            f.Close();
                    }
                    else
                    {
                        CommonDialog objCommon = itm.Value as CommonDialog;
                        if (objCommon != null)
                        {
                            objCommon.Dispose();
                        }
                    }

                }
                bClearing = false;
                formStack = null;
            }
        }
        /// <summary>
        /// Ignored while bClearing is set or the stack is gone. When CutOff returns an entry, walks
        /// back from the entry that was last before the cut, closing forms and disposing common
        /// dialogs; clearing it2.Previous ends that walk at it2.
        /// </summary>
        void frmDialog_Closed(object sender, EventArgs e)
        {
            if (formStack != null && !bClearing)
            {
                bClearing = true;
                Form f;
                LinkedListItem itm = formStack.Last;
                LinkedListItem it2 = formStack.CutOff(sender);
                if (it2 != null)
                {
                    it2.Previous = null;
                    for (; itm != null; itm = itm.Previous)
                    {
                        f = itm.Value as Form;
                        if (f != null)
                        {
                            if (!f.IsDisposed)
                                f.Close();
                        }
                        else
                        {
                            CommonDialog objCommon = itm.Value as CommonDialog;
                            if (objCommon != null)
                            {
                                objCommon.Dispose();
                            }
                        }

                    }
                }

                bClearing = false;
            }
        }
    }
}
