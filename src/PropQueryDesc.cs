/*
 * Describes the query property and edits it through the QueryParser builder. Before the builder
 * opens, the editor makes sure the query has a connection string and asks the user for one if it
 * is empty. The builder opens only once a connection string is present. Unlike the other
 * descriptors here, this one also allows in-place editing.
 */
using System;
using System.Windows.Forms;
namespace CyvoLix
{
    public class PropQueryDesc : clsPropertyDesc, ICloneable
    {
        protected override void clsInit()
        {
            objProperty = new PropQuery();
        }

        public PropQueryDesc()
        {

        }


        public PropQueryDesc(int idx, bool common, object sample)
            : base(idx, common, sample)
        {
        }


        public static bool IsValidValue(object v)
        {
            if (v != null)
            {
                if (v is EPQuery)
                {
                    return true;
                }
            }
            return false;
        }

        #region ICloneable Members

        object System.ICloneable.Clone()
        {
            return Clone2();
        }

        #endregion
        
        //---------------------------------
        //UI
        //---------------------------------
        public override bool showSelectionDialog(Form frmOwner,
            ref object retValue)
        {
            // The value is expected to be an EPQuery; for anything else the cast gives null.
            EPQuery query = objProperty.getCoreValue() as EPQuery;

            if (query.ConnectionString.Length <= 0)
            {
                // The connection UI may fill in the connection string; the check below is repeated
                // because the string can still be empty afterwards.
                query.SetConnectionUI(frmOwner);
            }
            if (query.ConnectionString.Length > 0)
            {
                QueryParser parser = new QueryParser();
                if (parser.BuildQuery(query, frmOwner))
                {
                    query = parser.query;

                 
                    // On success the builder's query replaces the stored value and is also
                    // returned.
                    objProperty.setTypeAndValue(query);
                    retValue = query;
                    return true;
                }

            }
            else
            {
                // Without a connection the message is shown only outside run mode; in run mode the
                // method just returns false.
                if (!clsAppGlobals.RunMode)
                {
                    clsAppGlobals.MsgBox(null, "Database connection not defined properly. Please choose Project|Databases menu to open the database connection and check its settings.", "Query builder",
                      MessageBoxButtons.OK, MessageBoxIcon.Information);

                }
            }
            return false;
        }

        public override bool allowInPlaceEditing()
        {
            return true;
        }
        public override bool useSelectionDialog()
        {
            return true;
        }

    }

}
