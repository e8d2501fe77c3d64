/*
 * Represents a page attribute read by page number: while the stored int is 0, the attribute is
 * whether a given page is loaded. getCoreValue takes the page number as its key and asks the
 * global RequestFindPerformer callback whether that page's performer can be found. SelectIndex
 * lets the user pick a page through the RequestPerformer callback, and the indexer members name
 * the index Page. Item enumeration yields nothing.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Serialization;

namespace CyvoLix
{
    [Serializable]
    public class PropPageAttr : clsProperty, ISerializable, ICloneable,IPropertyIndexer
    {
        public PropPageAttr()
        {
            oValue = 0;
        }

        public PropPageAttr(object p)
        {
            oValue = clsProperty.ToInt(p);
        }



        /// <summary>
        /// Accepts anything Convert.ToInt32 can convert but stores the value as given; reads and
        /// serialization convert it again with ToInt.
        /// </summary>
        public override bool setProperty(object oVal)
        {

            if (PropPageAttrDesc.IsValidValue(oVal))
            {
                oValue = oVal;
                return true;
            }
            return false;
        }


        #region ISerializable Members


        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            int s = clsProperty.ToInt(oValue);
            info.AddValue("c", s);
        }
        protected PropPageAttr(SerializationInfo info, StreamingContext context)
        :base(info,context)
        {
           oValue= info.GetInt32("c");

        }

        #endregion
        #region ICloneable Members

        public object Clone()
        {
            return Clone2();
        }

        #endregion

        /// <summary>
        /// While the stored value is 0, the key is read as a page number. The result is true when
        /// RequestFindPerformer returns a performer for it, and false when it returns null or no
        /// callback is set. Any other stored value gives null. Example: key 3, with page 3 found,
        /// gives true.
        /// </summary>
        public override object getCoreValue(object key)
        {
            Int32 currPageID = clsProperty.ToInt(oValue);
            if (currPageID == 0)
            {
                if (clsAppGlobals.RequestFindPerformer != null)
                {
                   
                    Int32 pageNo = clsProperty.ToInt(key);
                     // The last three arguments are passed as 0, false and false; the callback
                     // decides what they mean.
                     IPerformer p=clsAppGlobals.RequestFindPerformer(pageNo,0,false,false);
                    return p != null;
                    
                 }
                return false;
             }
            return null;
        }

        public override bool GetFirstItem(ref object  itemKey, ref object itemValue)
        {
            return false;
        }

        public override bool GetNextItem(object currentKey, ref object nextKey, ref object nextValue)
        {
            return false;
        }


        /// <summary>
        /// Agrees with getCoreValue: 0 shows as the page loaded attribute, any other value shows
        /// nothing.
        /// </summary>
        public override string ToString()
        {
            Int32 currPageID = clsProperty.ToInt(oValue);
            if (currPageID == 0)
            {
                 return "Page Loaded";

            }
            return "";

        }

        public override string ToDispString()
        {
            return ToString();
        }

        public override bool IsMultipleValued()
        {
              return true;
        }


        #region IPropertyIndexer Members

        /// <summary>
        /// Prefills a performer selection with the page number taken from indexer and control 0,
        /// limits the choice to EPForm, and returns the chosen PageID. Null means that no callback
        /// is set or that the selection was not confirmed.
        /// </summary>
        public object SelectIndex(Form caller,object indexer)
        {
            if (clsAppGlobals.RequestPerformer != null)
            {
                
                clsPropPerformerDesc prop = new clsPropPerformerDesc();
                // The descriptor's default value is cast to clsPerformer and then changed, so this
                // step relies on that default being a non-null clsPerformer.
                clsPerformer performerData = prop.objProperty.getValue() as clsPerformer;

                object ResultPage = performerData;
                performerData.PageID = clsProperty.ToInt(indexer);
                performerData.ControlID = 0;
                if (clsAppGlobals.RequestPerformer(caller, prop, typeof(EPForm), ref ResultPage))
                {
                    performerData = ResultPage as clsPerformer;
                    return performerData.PageID;
                }
            }   
            return null;
        }

        public string IndexerName
        {
            get { return "Page"; }
        }

        public bool TypeInEdit
        {
            get { return false; }
        }

        public System.Collections.Hashtable ValueCollection
        {
            get { return null; }
        }

        public bool AsProperty
        {
            get { return true; }
        }

        public void OnLoad()
        {

        }


        public int IconType
        {
            get { return 10; }
        }

        public clsPropertyDesc CreateValueDescObject(object AdditionalID)
        {
            return new clsPropertyDesc();
        }
        #endregion
    }
}
