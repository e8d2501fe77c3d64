/*
 * Holds an EPQuery as a property value. Assignment accepts an EPQuery directly. When the current
 * query already has a connection, it also accepts SQL text, which is parsed into a new query on
 * that connection. Parse problems come out as an exception carrying the parser's message. Keyed
 * reads and writes ignore the key and act on the whole query.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Serialization;

namespace CyvoLix
{
    [Serializable]
    public class PropQuery : clsProperty, ISerializable, ICloneable
    {


        public static EPQuery ToEPQuery(object p)
        {
            if (p == null)
                return new EPQuery();

            if (p is EPQuery)
                return (EPQuery)p;


            return new EPQuery();
        }
        public PropQuery()
        {
            oValue = new EPQuery();
        }

        public PropQuery(object p)
        {

            oValue = ToEPQuery(p);
        }
        #region ICloneable Members

        object System.ICloneable.Clone()
        {
            return Clone2();
        }

        #endregion

        #region ISerializable Members


        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {


            EPQuery p = ToEPQuery(oValue);
            info.AddValue("c", p, typeof(EPQuery));

        }
        protected PropQuery(SerializationInfo info, StreamingContext context)
        {


            oValue = info.GetValue("c", typeof(EPQuery));

        }
        #endregion

        /// <summary>
        /// Text is parsed only when the current query's ConnectionID is above 0; in every other
        /// case strings and all other non-EPQuery values return false.
        /// </summary>
        public override bool setProperty(object oVal)
        {
            if (PropQueryDesc.IsValidValue(oVal))
            {
                oValue = ToEPQuery(oVal);
                return true;
            }
            if (oVal != null && oVal.GetType() == typeof(String))
            {
                EPQuery q = ToEPQuery(oValue);
                if (q.ConnectionID > 0)
                {
                    String r = "";
                    String s = oVal.ToString();
                    try
                    {
                        QueryParser parser = new QueryParser();
                        // The parser is loaded with the current query before parsing, and the
                        // result is given the current connection, so the new query keeps the same
                        // database.
                        parser.LoadData(q);
                       EPQuery q1= parser.ParseQuery(s, out r);
                       q1.SetConnection(q.GetConnection());
                       q = q1;
                    }
                    catch (System.Exception e)
                    {
                        // Any exception from parsing, or from using the parsed result, becomes a
                        // message that is reported below.
                        r = e.Message;
                    }
                    if (q == null)
                    {
                        if (r.Length == 0)
                            r = "The SQL statement cannot be used in this control.";
                    }

                    // A non-empty message, whether from the parser's out value or from an
                    // exception, is thrown again as a plain Exception, and the old query stays in
                    // place.
                    if (r.Length > 0)
                    {
                        throw new System.Exception(r);

                    }
                    else
                    {
                        oValue = q;
                        return true;
                    }
                }
            }
            return false;
        }

        public override bool IsMultipleValued()
        {
            return false;
        }

        public override bool setProperty(object key, object oVal)
        {
            return setProperty(oVal);
        }
        public override object getCoreValue(object key)
        {
            return getCoreValue();
        }
        public override object getCoreValue()
        {

            return oValue;
        }

        /// <summary>
        /// Only an empty string has an effect, resetting the value to a new query; any other text
        /// is ignored.
        /// </summary>
        public override void FromString(string s)
        {
            if (s.Length == 0)
            {
                this.oValue = new EPQuery();
            }

        }
        /// <summary>
        /// A query without a connection, with ConnectionID 0, is shown as empty text.
        /// </summary>
        public override string ToDispString()
        {
            EPQuery p = ToEPQuery(getCoreValue());

            if (p.ConnectionID == 0)
                return "";
            return p.ToString();
        }
    }

}
