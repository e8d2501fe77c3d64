/*
 * Describes a page's size as a named paper size or a custom width and height, and converts that
 * size into centimeters, inches, pixels or a printing PaperSize. Dimensions are kept in tenths of
 * a centimeter. PageWidth and PageHeight take them from a fixed table for named sizes and use the
 * nPageWidth and nPageHeight fields only when PageSize is Custom. The conversion methods all read
 * those two properties, so PageSize decides which source they see. Unit picks the output scale of
 * GetPageSize, SetPageSize and ToString, and the object can be serialized and cloned.
 */
using System;
using System.Runtime.Serialization;
using System.Drawing.Printing;

namespace CyvoLix
{
    [Serializable]
    public class PageAttrs : ISerializable, ICloneable
    {
        #region Definitions

        /// <summary>
        /// Every conversion divides tenths of a centimeter by 10 and then by this value to reach
        /// inches, or multiplies by it to go back.
        /// </summary>
        public const double intoc = 2.54; // 1 inch = 2.54 centimeter

        /// <summary>
        /// Chooses the scale for GetPageSize, SetPageSize and ToString; it does not change the
        /// stored dimensions or what CreatePageSize returns.
        /// </summary>
        public enumPA_unit Unit = enumPA_unit.Pixel;
        public enumPA_size PageSize = enumPA_size.A4;

        /// <summary>
        /// Backing values used only when PageSize is Custom; their defaults match the A4 table
        /// entries, so switching to Custom keeps the A4 size until new values are set.
        /// </summary>
        protected double nPageWidth = 210;
        protected double nPageHeight = 297;

        /// <summary>
        /// Within this class it is only stored, serialized and cloned.
        /// </summary>
        public bool KeepPrintSize = false;

        #endregion

        #region Method

        public PageAttrs()
        {
        }

        /// <summary>
        /// Builds a PaperSize in hundredths of an inch and truncates any fraction: for A4, 210 / 10
        /// = 21 cm times 100 / 2.54 gives 826.77, so the width is 826, and 29.7 cm gives a height
        /// of 1169. The PageSize enum name becomes the paper name, so a custom size is named
        /// Custom.
        /// </summary>
        public PaperSize CreatePageSize()
        {
            double dw = (100/intoc) * ((double)PageWidth / 10);
            double dh = (100/intoc) * ((double)PageHeight / 10);

            return new PaperSize(PageSize.ToString(), (int)dw, (int)dh);
        }

        /// <summary>
        /// Returns the size in the current Unit without rounding; dpiX and dpiY only matter for
        /// Pixel. For A4 at 96 dpi, 21 cm / 2.54 * 96 gives a width of about 793.70 pixels and a
        /// height of about 1122.52.
        /// </summary>
        public void GetPageSize(float dpiX, float dpiY, out double width, out double height)
        {
            // A Unit outside the three cases leaves both outputs at zero.
            width = 0;
            height = 0;

            switch (Unit)
            {
                case enumPA_unit.Centimeter:
                    width = (double)PageWidth / 10;
                    height = (double)PageHeight / 10;
                    break;
                case enumPA_unit.Inch:
                    width = (double)PageWidth / 10 / intoc;
                    height = (double)PageHeight / 10 / intoc;
                    break;
                case enumPA_unit.Pixel:
                    width = (double)PageWidth / 10 / intoc * dpiX;
                    height = (double)PageHeight / 10 / intoc * dpiY;
                    break;
            }
        }

        /// <summary>
        /// Inverse of GetPageSize, but it writes the fields only when PageSize is Custom and
        /// silently does nothing for named sizes. Results are truncated to whole tenths of a
        /// centimeter: 800 pixels at 96 dpi gives 800 / 96 * 2.54 * 10 = 211.67, which is stored as
        /// 211. In the Pixel case dpiX and dpiY must be non-zero.
        /// </summary>
        public void SetPageSize(float dpiX, float dpiY, double width, double height)
        {
            if (PageSize == enumPA_size.Custom)
            {
                switch (Unit )
                {
                    case enumPA_unit.Centimeter:
                        nPageWidth = (int)(width * 10);
                        nPageHeight = (int)(height * 10);
                        break;
                    case enumPA_unit.Inch:
                        nPageWidth = (int)(width * 10 * intoc);
                        nPageHeight = (int)(height * 10 * intoc);
                        break;
                    case enumPA_unit.Pixel:
                        nPageWidth = (int)(width / dpiX * intoc * 10);
                        nPageHeight = (int)(height / dpiY * intoc * 10);
                        break;
                }
            }
        }

        /// <summary>
        /// Converts to pixels whatever Unit is set and truncates to int, so A4 at 96 dpi gives 793.
        /// </summary>
        public int PageWidthPixel(float dpiX)
        {
            return (int)((double)PageWidth / 10 / intoc * dpiX);
        }

        public int PageHeightPixel(float dpiY)
        {
            return (int)((double)PageHeight / 10 / intoc * dpiY);
        }

        #endregion

        #region Properties

        public double PageWidth
        {
            get
            {
                // A named size missing from the table leaves the result at zero.
                double nRet = 0;

                // Named sizes come from this table in tenths of a centimeter, and nPageWidth is
                // ignored for them.
                if (PageSize != enumPA_size.Custom)
                {
                    switch (PageSize)
                    {
                        case enumPA_size.A04: nRet = 1682; break;
                        case enumPA_size.A02: nRet = 1189; break;
                        case enumPA_size.A0: nRet = 841; break;
                        case enumPA_size.A1: nRet = 594; break;
                        case enumPA_size.A2: nRet = 420; break;
                        case enumPA_size.A3: nRet = 297; break;
                        case enumPA_size.A4: nRet = 210; break;
                        case enumPA_size.A5: nRet = 148; break;
                        case enumPA_size.A6: nRet = 105; break;
                        case enumPA_size.A7: nRet = 74; break;
                        case enumPA_size.A8: nRet = 52; break;
                        case enumPA_size.A9: nRet = 37; break;
                        case enumPA_size.A10: nRet = 26; break;

                        case enumPA_size.B0: nRet = 1000; break;
                        case enumPA_size.B1: nRet = 707; break;
                        case enumPA_size.B2: nRet = 500; break;
                        case enumPA_size.B3: nRet = 353; break;
                        case enumPA_size.B4: nRet = 250; break;
                        case enumPA_size.B5: nRet = 176; break;
                        case enumPA_size.B6: nRet = 125; break;
                        case enumPA_size.B7: nRet = 88; break;
                        case enumPA_size.B8: nRet = 62; break;
                        case enumPA_size.B9: nRet = 44; break;
                        case enumPA_size.B10: nRet = 31; break;

                        case enumPA_size.C0: nRet = 917; break;
                        case enumPA_size.C1: nRet = 648; break;
                        case enumPA_size.C2: nRet = 458; break;
                        case enumPA_size.C3: nRet = 324; break;
                        case enumPA_size.C4: nRet = 229; break;
                        case enumPA_size.C5: nRet = 162; break;
                        case enumPA_size.C6: nRet = 114; break;
                        case enumPA_size.C7: nRet = 81; break;
                        case enumPA_size.C8: nRet = 57; break;
                        case enumPA_size.C9: nRet = 40; break;
                        case enumPA_size.C10: nRet = 28; break;
                    }
                }
                else
                {
                    nRet = nPageWidth;
                }
                return nRet;
            }
            // Assignments are dropped unless PageSize is already Custom, so set PageSize before
            // the width.
            set
            {
                if (PageSize == enumPA_size.Custom)
                {
                    nPageWidth = value;
                }
            }
        }
        public double PageHeight
        {
            get
            {
                double nRet = 0;

                if (PageSize != enumPA_size.Custom)
                {
                    switch (PageSize)
                    {
                        case enumPA_size.A04: nRet = 2378; break;
                        case enumPA_size.A02: nRet = 1682; break;
                        case enumPA_size.A0: nRet = 1189; break;
                        case enumPA_size.A1: nRet = 841; break;
                        case enumPA_size.A2: nRet = 594; break;
                        case enumPA_size.A3: nRet = 420; break;
                        case enumPA_size.A4: nRet = 297; break;
                        case enumPA_size.A5: nRet = 210; break;
                        case enumPA_size.A6: nRet = 148; break;
                        case enumPA_size.A7: nRet = 105; break;
                        case enumPA_size.A8: nRet = 74; break;
                        case enumPA_size.A9: nRet = 52; break;
                        case enumPA_size.A10: nRet = 37; break;

                        case enumPA_size.B0: nRet = 1414; break;
                        case enumPA_size.B1: nRet = 1000; break;
                        case enumPA_size.B2: nRet = 707; break;
                        case enumPA_size.B3: nRet = 500; break;
                        case enumPA_size.B4: nRet = 353; break;
                        case enumPA_size.B5: nRet = 250; break;
                        case enumPA_size.B6: nRet = 176; break;
                        case enumPA_size.B7: nRet = 125; break;
                        case enumPA_size.B8: nRet = 88; break;
                        case enumPA_size.B9: nRet = 62; break;
                        case enumPA_size.B10: nRet = 44; break;

                        case enumPA_size.C0: nRet = 1297; break;
                        case enumPA_size.C1: nRet = 917; break;
                        case enumPA_size.C2: nRet = 648; break;
                        case enumPA_size.C3: nRet = 458; break;
                        case enumPA_size.C4: nRet = 324; break;
                        case enumPA_size.C5: nRet = 229; break;
                        case enumPA_size.C6: nRet = 162; break;
                        case enumPA_size.C7: nRet = 114; break;
                        case enumPA_size.C8: nRet = 81; break;
                        case enumPA_size.C9: nRet = 57; break;
                        case enumPA_size.C10: nRet = 40; break;
                    }
                }
                else
                {
                    nRet = nPageHeight;
                }
                return nRet;
            }
            set
            {
                if (PageSize == enumPA_size.Custom)
                {
                    nPageHeight = value;
                }
            }
        }
        #endregion

        #region ISerialization

        /// <summary>
        /// Stores the raw fields rather than the properties, so a named size is saved with whatever
        /// values its fields last held next to the size code.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("u", (int)Unit);
            info.AddValue("s", (int)PageSize);
            info.AddValue("w", nPageWidth);
            info.AddValue("h", nPageHeight);
            info.AddValue("k", KeepPrintSize);
        }
        /// <summary>
        /// Deserialization constructor that reads the keys written by GetObjectData.
        /// </summary>
        protected PageAttrs(SerializationInfo info, StreamingContext context)
        {
            this.Unit = (enumPA_unit)info.GetInt32("u");
            this.PageSize = (enumPA_size)info.GetInt32("s");
            // Width and height are read back with GetInt32, so they return as whole numbers.
            this.nPageWidth = (int)info.GetInt32("w");
            this.nPageHeight = (int)info.GetInt32("h");
            this.KeepPrintSize = (bool)info.GetBoolean("k");
        }
        
        #endregion

        #region ICloneable メンバ

        /// <summary>
        /// PageSize is copied before width and height because the property setters store values
        /// only when PageSize is Custom; in the other order a Custom clone would keep the A4
        /// defaults.
        /// </summary>
        public object Clone()
        {
            PageAttrs obj = new PageAttrs();

            obj.Unit = this.Unit;
            obj.PageSize = this.PageSize;
            obj.PageWidth = this.nPageWidth;
            obj.PageHeight = this.nPageHeight;
            obj.KeepPrintSize = this.KeepPrintSize;

            return obj;
        }

        #endregion

        /// <summary>
        /// Always converts at 96 dpi for the Pixel unit. The "#.##" format keeps at most two
        /// decimals and prints nothing for zero, so A4 in pixels reads "A4: 793.7,1122.52 (Pixel)".
        /// </summary>
        public override string ToString()
        {
            double ow, oh;
            float sdpix = 96, sdpiy = 96;
            GetPageSize(sdpix, sdpiy, out ow, out oh);
            return string.Format("{0}: {1},{2} ({3})", PageSize, ow.ToString("#.##"), oh.ToString("#.##"), Unit);
        }

    }

}
