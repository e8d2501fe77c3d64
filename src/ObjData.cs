/*
 * Provides a placeholder performer that satisfies the performer, event and property interfaces but
 * holds no data of its own, plus static helpers for walking performer hierarchies. Most members
 * return fixed values: type name "NULL", category "System", instance name "Object1", ID 0, no
 * methods and no events. Their setters ignore what they are given. The only per-instance state is
 * the parent reference set through ParentPerformer. Serialization writes and reads nothing, so a
 * restored instance looks like a new one. PropObjData creates one of these whenever its stored
 * value is null or not a performer.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Drawing;

namespace CyvoLix
{
    [Serializable]
    public class ObjData : ISerializable, ICloneable, IPerformer, Iepid, IProperties, IChildPerformer
    {
        /// <summary>
        /// Icon that every instance shares through ImageIcon; the static constructor loads it once.
        /// </summary>
        private static Image defImg;
        static ObjData()
        {
            defImg = null;
            // The image is read from the resources of FRMRES under the key picCfg.Image, and the
            // cast requires that resource to be a Bitmap.
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FRMRES));
            defImg = ((System.Drawing.Bitmap)(resources.GetObject("picCfg.Image")));

        }
        protected IPerformer parent = null;
        #region ISerializable Members

        /// <summary>
        /// Adds no entries, and the deserializing constructor below reads none, so after a round
        /// trip the parent reference is not set.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
         }
         protected ObjData(SerializationInfo info, StreamingContext context)
         {

        }

        #endregion

        public ObjData()
        {
  
        }

        #region ICloneable Members

        /// <summary>
        /// Returns a fresh instance without copying the parent reference, so the clone starts
        /// detached.
        /// </summary>
        public object Clone()
        {
            ObjData rs = new ObjData();

            return rs;
        }

        #endregion


        #region IPerformer Members

        public short Version
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Always reports 0 and discards assignments, like the other fixed identity members of this
        /// class.
        /// </summary>
        public int ParentID
        {

            get { return 0; }
            set
            {

            }
        }

        public void OnLanguageChange()
        {
        }

        public void setDefault()
        {
        }

        public void OnDeserialize()
        {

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
            get { return null; }
            set
            {
            }
        }

        public int getMethodCount()
        {
            return 0;
        }

        public clsMethod getMethod(int index)
        {
            return null;
        }

        public DialogResult SetActionParameters(clsMethod Method, clsAction objAct)
        {
            return System.Windows.Forms.DialogResult.None;
        }

        public void OnSetMethodParameter(clsMethod Method)
        {

        }

        /// <summary>
        /// Backs Count and is never assigned in this class, so Count reports 0 even though index 0
        /// describes a Name property below.
        /// </summary>
        private short PropertyCount = 0;

        public void DO(clsAction objAction, object sender, EPSTDEventArgs e)
        {

        }

        #endregion


        #region Iepid Members

        public int getEventCount()
        {
            return 0;
        }


        public IEvent getEventByIndex(int Index)
        {
            return null;
        }

        public IEvent getEventByID(int eventID)
        {
            return null;
        }

        public string getEventNameByID(int eventID)
        {
            return null;
        }

        public string getEventDescByID(int eventID)
        {
            return null;
        }

        #endregion


        public string DistributionFiles()
        {
            return null;
        }

        public string StaticTypeName
        {
            get
            {
                return "NULL";
            }
            set
            {

            }
        }

        public string StaticCategory
        {
            get
            {

                return "System";
            }
        }

        public string StaticParentCategory
        {
            get
            {
                return null;
            }

        }

        public string StaticDescription
        {
            get
            {

                return "A NULL performer";
            }
            set
            {

            }
        }

        public Image ImageIcon
        {
            get
            {
                return defImg;
            }
            set
            {

            }
        }

        #region IProperties Members

        public string InstanceName
        {
            get
            {
                return "Object1";
            }
            set
            {

            }
        }

        public int ID
        {
            get
            {

                return 0;
            }
            set
            {

            }

        }

        /// <summary>
        /// The one settable member: the value is stored and returned as given, and FindParentType
        /// uses it to walk up the chain.
        /// </summary>
        public IPerformer ParentPerformer
        {
            get
            {
                return parent;
            }
            set
            {
                parent = value;
            }
        }

        public int Count
        {
            get
            {
                return PropertyCount;
            }
        }

        /// <summary>
        /// Index 0 is the Name property; any other index gives an empty string rather than null.
        /// </summary>
        public string GetPropertyName(int index)
        {
            if (index == 0)
                return "Name";
            return "";
        }

        public string GetPropertyDesc(int index)
        {
            if (index == 0)
                return "Object name";
            return "";
        }


        /// <summary>
        /// Builds a new descriptor on each call for index 0, with sample value Object1; other
        /// indexes give null, so callers must check the result.
        /// </summary>
        public clsPropertyDesc this[int index]
        {
            get
            {
                if (index == 0)
                    return new clsPropertyDesc(0, false, "Object1");
                return null;
            }
        }

        public clsPropertyDesc GetDescObject(int index)
        {

            if (index == 0)
                return new clsPropertyDesc(0, false, "Object1");
            return null;
        }

        public void OnPropertyChange(int index, object rawData, ref bool bReload)
        {


        }
        public bool Changed
        {
            get
            {

                return false;
            }
            set
            {

            }
        }

        public void setProperty(int index, object key, object oValue)
        {

        }
        public object getProperty(int index, object key)
        {

            return null;
        }

        #endregion


        /// <summary>
        /// Walks up the parent chain. It returns true when tp is the current performer's type or
        /// derives from it; otherwise it moves to that performer's own ParentPerformer, as long as
        /// the performer implements IChildPerformer. It stops with false at a null parent or at a
        /// performer that is not a child performer. Example: for tp = ObjData and a chain of some
        /// container whose parent is an ObjData, the first step fails, the recursion reaches the
        /// ObjData and returns true.
        /// </summary>
        public static bool FindParentType(IPerformer parentPerformer, Type tp)
        {
            if (parentPerformer == null)
                return false;
            Type tp1 = parentPerformer.GetType();

            if (tp.Equals(tp1))
                return true;
            if (tp.IsSubclassOf(tp1))
                return true;

            IChildPerformer child = parentPerformer as IChildPerformer;

            if (child == null)
                return false;
            return FindParentType(child.ParentPerformer, tp);
        }
        /// <summary>
        /// Joins the property name and the instance name with a dot, so property 0 of an ObjData
        /// gives Name.Object1; parentPerformer must not be null.
        /// </summary>
        public static String FormNewName(IPerformer parentPerformer, int propID)
        {
            String name = parentPerformer.GetPropertyName(propID);
            name = name + "." + parentPerformer.InstanceName;
            return name;
        }

        /// <summary>
        /// Searches depth-first by ID through the items of pp and, recursively, through any item
        /// that is itself a container; the first match in item order wins.
        /// </summary>
        public static IPerformer GetChildPerformer(IPerformerParent pp, int id)
        {
            int cnt = pp.ItemCount;
            for (int i = 0; i < cnt; i++)
            {
                // NotCreate is passed, so the search only visits items that already exist; null
                // entries are skipped.
                IPerformer p = pp.Items(i, enumChildCreation.NotCreate);
                if (p != null)
                {
                    //search self
                    if (p.ID == id)
                        return p;
                    // search child container
                    IPerformerParent ppChild = p as IPerformerParent;
                    if (ppChild != null)
                    {
                       // When the nested search finds nothing it returns null and the loop moves
                       // on to the next sibling.
                       p= GetChildPerformer(ppChild, id);
                       if (p != null)
                           return p;
                    }
                }    
            }
            return null;
        }

    }
}
