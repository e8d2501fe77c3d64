/*
 * Stores and reads settings in a subkey of HKEY_LOCAL_MACHINE. The instance methods work under a
 * fixed base path plus the key name given to the constructor; the static methods work on the base
 * path itself. Each call opens the key, performs one read or write and closes it again, so no
 * handle is held between calls. Typed getters pass the raw value through clsProperty converters,
 * and DateTime values are written as a comma-separated string that GetRegValueDateTime parses
 * back.
 */
using System;
using Microsoft.Win32;

namespace CyvoLix
{
    public class EPAppReg
    {
        private const string KEY_Lorvaza = @"Software\Ixnorel\Lorvaza";
        protected string sKey = "Key1";

        /// <summary>
        /// The constructor always replaces the initial value; null is stored as an empty name,
        /// which makes RegKey the base path itself.
        /// </summary>
        public EPAppReg(string key)
        {
            if (key == null)
            {
                sKey = "";
            }
            else
            {
                sKey = key;
            }
        }
        protected string RegKey
        {
            get
            {
                if (sKey.Length > 0)
                {
                    return KEY_Lorvaza + @"\" + sKey;
                }
                else
                {
                    return KEY_Lorvaza;
                }
            }
        }
        /// <summary>
        /// Splits RegKey at its last backslash, opens the parent for writing and deletes the last
        /// segment with its whole subtree. Example: base\Key1 opens base and deletes Key1. A
        /// missing parent ends the method quietly, but errors from DeleteSubKeyTree are not caught
        /// here.
        /// </summary>
        public void DeleteKey()
        {
            string sRegKeys = this.RegKey;
            int nn = sRegKeys.Length;
            string sDel = sRegKeys;
            for (int n = nn - 1; n > 0; n--)
            {
                if (sRegKeys[n] == '\\')
                {
                    sDel = sRegKeys.Substring(n + 1);
                    sRegKeys = sRegKeys.Substring(0, n);
                    RegistryKey rk = Registry.LocalMachine.OpenSubKey(sRegKeys, true);
                    if (rk == null)
                        break;
                    rk.DeleteSubKeyTree(sDel);
                    break;
                }
            }
        }
        /// <summary>
        /// Returns true only if the key opens for reading; any exception counts as a missing key.
        /// </summary>
        public bool HasKey()
        {
            bool bRet = false;
            string sRegKeys = this.RegKey;
            RegistryKey rk = null;
            try
            {
                rk = Registry.LocalMachine.OpenSubKey(@sRegKeys, false);
                if (rk != null)
                {
                    bRet = true;
                }
            }
            catch
            {
                rk = null;
            }
            finally
            {
                if (rk != null)
                {
                    rk.Close();
                }
            }
            return bRet;
        }
        /// <summary>
        /// Returns null when the key or value is missing or when reading throws; the typed getters
        /// below pass this result to clsProperty.
        /// </summary>
        public object GetRegValue(string name)
        {
            object ret = null;
            string sRegKeys = this.RegKey;
            RegistryKey rk = null;
            try
            {
                rk = Registry.LocalMachine.OpenSubKey(@sRegKeys, false);
                if (rk != null)
                {
                    ret = rk.GetValue(name);
                }
            }
            catch
            {
                rk = null;
            }
            finally
            {
                if (rk != null)
                {
                    rk.Close();
                }
            }
            return ret;
        }
        public string GetRegValueString(string name)
        {
            return clsProperty.ToString(this.GetRegValue(name));
        }
        public int GetRegValueInt(string name)
        {
            return clsProperty.ToInt(this.GetRegValue(name));
        }
        public Int16 GetRegValueShort(string name)
        {
            return clsProperty.ToInt16(this.GetRegValue(name));
        }
        public Int64 GetRegValueLong(string name)
        {
            return clsProperty.ToLong(this.GetRegValue(name));
        }
        public double GetRegValueDouble(string name)
        {
            return clsProperty.ToDouble(this.GetRegValue(name));
        }
        public bool GetRegValueBool(string name)
        {
            return clsProperty.ToBool(this.GetRegValue(name));
        }
        public byte[] GetRegValueBytes(string name)
        {
            return clsProperty.ToBytes(this.GetRegValue(name));
        }
        /// <summary>
        /// Reads the seven fields in the order SetRegValue writes them: year, month, day, hour,
        /// minute, second, millisecond. A field that fails to parse keeps its default. A
        /// combination that DateTime rejects, such as day 31 in a 30-day month, returns the default
        /// date instead.
        /// </summary>
        public DateTime GetRegValueDateTime(string name)
        {
            string s = this.GetRegValueString(name);
            string sp = Utils.PopComma(ref s);
            int year = 1960, month = 1, day = 1, hour = 0, minute = 0, second = 0, micro = 0;
            try
            {
                year = Convert.ToInt32(sp);
            }
            catch { }
            sp = Utils.PopComma(ref s);
            try
            {
                month = Convert.ToInt32(sp);
            }
            catch { }
            sp = Utils.PopComma(ref s);
            try
            {
                day = Convert.ToInt32(sp);
            }
            catch { }
            sp = Utils.PopComma(ref s);
            try
            {
                hour = Convert.ToInt32(sp);
            }
            catch { }
            sp = Utils.PopComma(ref s);
            try
            {
                minute = Convert.ToInt32(sp);
            }
            catch { }
            sp = Utils.PopComma(ref s);
            try
            {
                second = Convert.ToInt32(sp);
            }
            catch { }
            sp = Utils.PopComma(ref s);
            try
            {
                micro = Convert.ToInt32(sp);
            }
            catch { }
            try
            {
                return new DateTime(year, month, day, hour, minute, second, micro);
            }
            catch
            {
                return new DateTime(1960, 1, 1, 0, 0, 0, 0);
            }
        }
        /// <summary>
        /// Creates the key if it cannot be opened for writing. A DateTime is stored as the
        /// comma-separated text that GetRegValueDateTime reads back; other values go to
        /// RegistryKey.SetValue, which picks the value kind from the object's type.
        /// </summary>
        public void SetRegValue(string name, object val)
        {
            string sRegKeys = this.RegKey;
            RegistryKey rk;
            RegistryKey rk0;
            try
            {
                rk = Registry.LocalMachine.OpenSubKey(@sRegKeys, true);
            }
            catch
            {
                rk = null;
            }
            if (rk == null)
            {
                rk = Registry.LocalMachine.CreateSubKey(@sRegKeys);
            }
            if (val is DateTime)
            {
                DateTime d = clsProperty.ToDateTime(val);
                rk0 = rk;
                rk0.SetValue(name, d.Year.ToString() + "," +
                            d.Month.ToString() + "," +
                            d.Day.ToString() + "," +
                            d.Hour.ToString() + "," +
                            d.Minute.ToString() + "," +
                            d.Second.ToString() + "," +
                            d.Millisecond.ToString());
            }
            else
            {
                rk.SetValue(name, val);
            }
            rk.Close();
        }

        public static string GetBaseRegValueString(string name)
        {
            string ret = "";
            RegistryKey rk = null;
            try
            {
                rk = Registry.LocalMachine.OpenSubKey(KEY_Lorvaza, false);
                if (rk != null)
                {
                    // A missing value makes GetValue return null, so ToString throws and the catch
                    // leaves the empty string as the result.
                    ret = rk.GetValue(name).ToString();
                }
            }
            catch
            {
                rk = null;
            }
            finally
            {
                if (rk != null)
                {
                    rk.Close();
                }
            }
            return ret;
        }
        /// <summary>
        /// Uses the same open-or-create pattern as SetRegValue, but on the base path and without
        /// DateTime handling.
        /// </summary>
        public static void SetBaseRegValue(string name, object val)
        {
            RegistryKey rk;
            try
            {
                rk = Registry.LocalMachine.OpenSubKey(KEY_Lorvaza, true);
            }
            catch
            {
                rk = null;
            }
            if (rk == null)
            {
                rk = Registry.LocalMachine.CreateSubKey(KEY_Lorvaza);
            }
            rk.SetValue(name, val);
            rk.Close();
        }

    }

}
