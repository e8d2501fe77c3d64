using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyvoLix
{
	/// <summary>
	/// The application performer (page 0, performer 0: LibItemData.objApp). Its methods move
	/// between the pages the page ring has shown: Back to the page shown before the current one,
	/// Next to the page shown after it.
	/// </summary>
	internal class clsApplication : IPerformer, Iepid, IProperties
	{
		public const int IDM_Back = 0;
		public const int IDM_Next = 1;
		private static clsMethod[] objMethods = null;
		private clsPropertyDesc[] propDescs = new clsPropertyDesc[1];
		private clsPageRing ring = null;

		static clsApplication()
		{
			objMethods = new clsMethod[2];
			objMethods[IDM_Back] = new clsMethod("Back", "Show the page shown before the current page.", IDM_Back, 0);
			objMethods[IDM_Next] = new clsMethod("Next", "Show the page shown after the current page, after going back.", IDM_Next, 0);
		}
		public clsApplication(clsPageRing pageRing)
		{
			ring = pageRing;
			propDescs[0] = new clsPropertyDesc(0, false, "Application");
			propDescs[0].nAttributes = 1;
			propDescs[0].bReadOnly = true;
		}

		/// <summary>
		/// Shows the page the ring links before (or after) the current one and hides the current
		/// page; nothing happens when there is none.
		/// </summary>
		public void GoTo(bool bBack)
		{
			EPForm cur = ring.GetCurPage();
			if(cur == null)
				return;
			EPForm page = bBack ? cur.prevPage : cur.nextPage;
			if(page == null || page.IsDisposed)
				return;
			ring.SetCurPage(page, false);
			clsAppGlobals.ShowNonModule(page);
			page.BringToFront();
			cur.Hide();
		}

		#region IPerformer
		public void DO(clsAction objAction, object sender, EPSTDEventArgs e)
		{
			if(objAction.nMethodID == IDM_Back || objAction.nMethodID == IDM_Next)
				GoTo(objAction.nMethodID == IDM_Back);
		}
		public short Version { get { return 1; } }
		public int ParentID { get { return 0; } set { } }
		public void OnLanguageChange() { }
		public void setDefault() { }
		public void OnDeserialize() { }
		public void setRunData(string dataName, object data) { }
		public object getRunData(string dataName) { return null; }
		public void OnModeChange(bool bRun) { }
		public void OnClosing() { }
		public void OnRebindData() { }
		public IEPUIDesigner GroupOwner { get { return null; } set { } }
		public int getMethodCount() { return objMethods.Length; }
		public clsMethod getMethod(int index)
		{
			if(index >= 0 && index < objMethods.Length)
				return objMethods[index];
			return null;
		}
		public DialogResult SetActionParameters(clsMethod Method, clsAction objAct) { return DialogResult.OK; }
		public void OnSetMethodParameter(clsMethod Method) { }
		public int getEventCount() { return 0; }
		public IEvent getEventByIndex(int Index) { return null; }
		public IEvent getEventByID(int eventID) { return null; }
		public string getEventNameByID(int eventID) { return ""; }
		public string getEventDescByID(int eventID) { return ""; }
		public string DistributionFiles() { return ""; }
		#endregion

		#region Iepid
		public string StaticTypeName { get { return "Application"; } set { } }
		public string StaticCategory { get { return clsAppGlobals.objUIText.GetText(ep.objCtrlTypes, (ushort)8); } }
		public string StaticParentCategory { get { return null; } }
		public string StaticDescription { get { return "The application: moves between the pages shown."; } set { } }
		public Image ImageIcon { get { return null; } set { } }
		public string InstanceName { get { return "Application"; } set { } }
		public int ID { get { return 0; } set { } }
		#endregion

		#region IProperties
		public int Count { get { return propDescs.Length; } }
		public string GetPropertyName(int index) { return index == 0 ? "Name" : ""; }
		public string GetPropertyDesc(int index) { return index == 0 ? "Application name" : ""; }
		public clsPropertyDesc this[int index] { get { return GetDescObject(index); } }
		public clsPropertyDesc GetDescObject(int index)
		{
			if(index >= 0 && index < propDescs.Length)
				return propDescs[index];
			return null;
		}
		public void OnPropertyChange(int index, object rawData, ref bool bReload) { }
		public bool Changed { get { return false; } set { } }
		public void setProperty(int index, object key, object oValue) { }
		public object getProperty(int index, object key)
		{
			clsPropertyDesc d = GetDescObject(index);
			return d == null ? null : d.objProperty.getCoreValue();
		}
		#endregion
	}
}
