/*
 * Holds text laid out inside a rectangle at one of nine ContentAlignment positions, and renders it
 * either onto a Graphics or into a GraphicsPath. The rectangle is set in a dlgDrawings editor over
 * two mouse clicks: the first fixes a corner, mouse moves preview it, and the second fixes the
 * size and opens a dlgEditText dialog. Draw and AddToPath share one layout rule. A non-zero
 * inherited pos places the text at that offset with horizontal alignment only; otherwise the text
 * is measured and shifted down for bottom or middle alignment. The rectangle and alignment are
 * saved through ISerializable under the keys rcX, rcY, rcW, rcH and Ali.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Resources;

namespace CyvoLix
{
	/// <summary>
	/// Summary description for clsDrawTextRect.
	/// </summary>
	[Serializable()]
	public class clsDrawTextRect : CyvoLix.clsDrawText, System.Runtime.Serialization.ISerializable, INoHelp
	{
        /// <summary>
        /// Box the text is laid out in; its X and Y move with ConvertOrigin and ConvertToScreen,
        /// and its Width and Height come from the second click of the drawing sequence.
        /// </summary>
        public System.Drawing.Rectangle rcBounds;
        /// <summary>
        /// Picks the horizontal StringAlignment and, unless pos is non-zero, the vertical offset of
        /// the text inside rcBounds.
        /// </summary>
        public System.Drawing.ContentAlignment align;
		/// <summary>
		/// Holds the last nStep value seen in dlgDrawingsMouseDown; it is not copied by Copy nor
		/// serialized.
		/// </summary>
		protected int step;

        public clsDrawTextRect()
        {
        }

        /// <summary>
        /// Deserialization constructor; the key names must match those written in GetObjectData, or
        /// GetInt32 throws for the missing entry.
        /// </summary>
        protected clsDrawTextRect(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            rcBounds = new Rectangle(info.GetInt32("rcX"), info.GetInt32("rcY"), info.GetInt32("rcW"), info.GetInt32("rcH"));
            // The alignment was written as its integer value, so it is cast back here.
            align = (ContentAlignment)info.GetInt32("Ali");
        }

        public override void Copy(clsDrawing obj)
        {
            base.Copy(obj);
            // The rectangle and alignment are taken only when the source is also a
            // clsDrawTextRect; for any other clsDrawing, only the base fields are copied.
            clsDrawTextRect d = obj as clsDrawTextRect;
            if (d != null)
            {
                rcBounds = d.rcBounds;
                align = d.align;
            }
        }

        public override Image DefIcon
        {
            get
            {
                // A new ResourceManager is built on every get, reading the icon from the resources
                // of dlgNewDrawing.
                System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(dlgNewDrawing));
                return (System.Drawing.Image)(resources.GetObject("pic5.Image"));
            }
        }
		public override void Draw(System.Drawing.Graphics g)
		{
            // Null or empty text draws nothing and leaves g untouched.
            if (text == null) return;

            if (text.Length == 0) return;
            try{
                // Far is the default, so an align value outside the nine cases below draws
                // right-aligned.
                StringFormat sf = new StringFormat(StringFormat.GenericDefault);
                sf.Alignment=StringAlignment.Far;
                // The layout box starts at the origin so the measured bottom below is a height
                // measured from the top of the box, not a screen coordinate.
                Rectangle rectTemp = new Rectangle(0,0,rcBounds.Width,rcBounds.Height);
                // relative positioned text
                if(pos.X!=0||pos.Y!=0) {
                    // In the relative case the text is placed at the rectangle's corner plus pos,
                    // so pos is an offset inside or beyond rcBounds.
                    rectTemp.X =rcBounds.X+pos.X;
                    rectTemp.Y =rcBounds.Y+pos.Y;
                    switch(align) {
                        case ContentAlignment.BottomRight :
                            sf.Alignment=StringAlignment.Far;
                            break;
                        case ContentAlignment.BottomLeft :
                            sf.Alignment=StringAlignment.Near;
                            break;
                        case ContentAlignment.BottomCenter  :
                            sf.Alignment=StringAlignment.Center;
                            break;
                        case ContentAlignment.MiddleRight  :
                            sf.Alignment=StringAlignment.Far;
                            break;
                        case ContentAlignment.MiddleLeft :
                            sf.Alignment=StringAlignment.Near;
                            break;
                        case ContentAlignment.MiddleCenter  :
                            sf.Alignment=StringAlignment.Center;
                            break;
                        case ContentAlignment.TopRight :
                            sf.Alignment=StringAlignment.Far;
                            break;
                        case ContentAlignment.TopLeft :
                            sf.Alignment=StringAlignment.Near;
                            break;
                        case ContentAlignment.TopCenter  :
                            sf.Alignment=StringAlignment.Center;
                            break;
                    }
                    // Skips measurement, vertical placement and the clamp; in this mode only the
                    // horizontal alignment comes from align.
                    goto zFinished;
                }
                //for the first time ^ == LeftBottom, but it can be changed
                    sf.FormatFlags |=StringFormatFlags.NoClip;
                    // measure text, find bottom bound
                    CharacterRange[] charRanges= {new CharacterRange(0, text.Length)};
                    Region[] regions=new Region[charRanges.Length];
                    sf.SetMeasurableCharacterRanges(charRanges);
                    regions=g.MeasureCharacterRanges(
                        text,
                        font,
                        rectTemp,
                        sf);		
                    // The single character range covers the whole string, so regions[0] bounds all
                    // of the text as wrapped to rcBounds.Width.
                    RectangleF measureRect=regions[0].GetBounds(g);
                    float fBottom=measureRect.Bottom;
                    for(int j=1; j < regions.Length;++j) {
                        measureRect=regions[j].GetBounds(g);
                        if(fBottom<measureRect.Bottom) 
                            fBottom=measureRect.Bottom;
                    }

                // X is set only after measuring, so the origin-based box above is used for the
                // measurement.
                rectTemp.X = rcBounds.X;
                switch(align) {
                    case ContentAlignment.BottomRight :
                        sf.Alignment=StringAlignment.Far;
                        // Bottom alignment starts the text so its last line ends at the box's
                        // bottom: Height 100 and fBottom 30 give Y = 70.
                        rectTemp.Y = (int)(rcBounds.Height-fBottom-0);
                        break;
                    case ContentAlignment.BottomLeft :
                        sf.Alignment=StringAlignment.Near;
                        rectTemp.Y = (int)(rcBounds.Height-fBottom-0);
                        break;
                    case ContentAlignment.BottomCenter  :
                        sf.Alignment=StringAlignment.Center;
                        rectTemp.Y = (int)(rcBounds.Height-fBottom-0);
                        break;
                    case ContentAlignment.MiddleRight  :
                        sf.Alignment=StringAlignment.Far;
                        // Middle alignment splits the spare height evenly: Height 100 and fBottom
                        // 30 give Y = 35.
                        rectTemp.Y = (int)((rcBounds.Height-fBottom)/2-0);
                        break;
                    case ContentAlignment.MiddleLeft :
                        sf.Alignment=StringAlignment.Near;
                        rectTemp.Y = (int)((rcBounds.Height-fBottom)/2-0);
                        break;
                    case ContentAlignment.MiddleCenter  :
                        sf.Alignment=StringAlignment.Center;
                        rectTemp.Y = (int)((rcBounds.Height-fBottom)/2-0);
                        break;
                    // Top alignment leaves Y at 0, so the text starts at the top of the box.
                    case ContentAlignment.TopRight :
                        sf.Alignment=StringAlignment.Far;
                        break;
                    case ContentAlignment.TopLeft :
                        sf.Alignment=StringAlignment.Near;
                        break;
                    case ContentAlignment.TopCenter  :
                        sf.Alignment=StringAlignment.Center;
                        break;
                }
                // Text taller than the box gives a negative offset, such as Height 20 and fBottom
                // 35 giving -15 for bottom alignment; it is clamped so the text starts at the
                // box's top instead of above it.
                if(rectTemp.Y<0)rectTemp.Y=0;
                // The offset is relative to the box until here; adding rcBounds.Y turns it into a
                // drawing coordinate.
                rectTemp.Y += rcBounds.Y;
        zFinished:
                g.DrawString( // Draw string to screen.
                    text,			// string
                    this.font,					// font
                    new SolidBrush(this.color),	// Brush
                    rectTemp,
                    sf				// string format
                    );
            }catch(Exception ex)
            {
                // Any GDI+ failure while measuring or drawing is passed to the application's
                // exception handler instead of escaping the paint call.
                clsAppGlobals.NotifyException(this,ex);
            }
		}
        /// <summary>
        /// Builds the same layout as Draw, but into a path, and without the null or empty text
        /// check that Draw makes.
        /// </summary>
        public override void AddToPath(System.Drawing.Drawing2D.GraphicsPath path)
        {
            StringFormat sf = new StringFormat(StringFormat.GenericDefault);
            sf.Alignment=StringAlignment.Far;
            Rectangle rectTemp = new Rectangle(0,0,rcBounds.Width,rcBounds.Height);
            // relative positioned text
            if(pos.X!=0||pos.Y!=0) {
                // Unlike Draw, rcBounds.X and Y are not added here, so in the relative case the
                // path is placed at pos alone.
                rectTemp.X =pos.X;
                rectTemp.Y =pos.Y;
                switch(align) {
                    case ContentAlignment.BottomRight :
                        sf.Alignment=StringAlignment.Far;
                        break;
                    case ContentAlignment.BottomLeft :
                        sf.Alignment=StringAlignment.Near;
                        break;
                    case ContentAlignment.BottomCenter  :
                        sf.Alignment=StringAlignment.Center;
                        break;
                    case ContentAlignment.MiddleRight  :
                        sf.Alignment=StringAlignment.Far;
                        break;
                    case ContentAlignment.MiddleLeft :
                        sf.Alignment=StringAlignment.Near;
                        break;
                    case ContentAlignment.MiddleCenter  :
                        sf.Alignment=StringAlignment.Center;
                        break;
                    case ContentAlignment.TopRight :
                        sf.Alignment=StringAlignment.Far;
                        break;
                    case ContentAlignment.TopLeft :
                        sf.Alignment=StringAlignment.Near;
                        break;
                    case ContentAlignment.TopCenter  :
                        sf.Alignment=StringAlignment.Center;
                        break;
                }
                goto zFinished;
            }
            //for the first time ^ == LeftBottom, but it can be changed
            sf.FormatFlags |=StringFormatFlags.NoClip;
            // No Graphics is passed in, so a throwaway 1x1 bitmap supplies one just for measuring;
            // MeasureString wraps the text to rcBounds.Width.
            float fBottom =0;
            // measure text, find bottom bound
            using(Bitmap bmpMeasure = new Bitmap(1,1))
            using(Graphics gMeasure = Graphics.FromImage(bmpMeasure)) {
                fBottom = gMeasure.MeasureString(text, font, rcBounds.Width, sf).Height;
            }
            switch(align) {
                case ContentAlignment.BottomRight :
                    sf.Alignment=StringAlignment.Far;
                    rectTemp.Y = (int)(rcBounds.Height-fBottom-0);
                    break;
                case ContentAlignment.BottomLeft :
                    sf.Alignment=StringAlignment.Near;
                    rectTemp.Y = (int)(rcBounds.Height-fBottom-0);
                    break;
                case ContentAlignment.BottomCenter  :
                    sf.Alignment=StringAlignment.Center;
                    rectTemp.Y = (int)(rcBounds.Height-fBottom-0);
                    break;
                case ContentAlignment.MiddleRight  :
                    sf.Alignment=StringAlignment.Far;
                    rectTemp.Y = (int)((rcBounds.Height-fBottom)/2-0);
                    break;
                case ContentAlignment.MiddleLeft :
                    sf.Alignment=StringAlignment.Near;
                    rectTemp.Y = (int)((rcBounds.Height-fBottom)/2-0);
                    break;
                case ContentAlignment.MiddleCenter  :
                    sf.Alignment=StringAlignment.Center;
                    rectTemp.Y = (int)((rcBounds.Height-fBottom)/2-0);
                    break;
                case ContentAlignment.TopRight :
                    sf.Alignment=StringAlignment.Far;
                    break;
                case ContentAlignment.TopLeft :
                    sf.Alignment=StringAlignment.Near;
                    break;
                case ContentAlignment.TopCenter  :
                    sf.Alignment=StringAlignment.Center;
                    break;
            }
            // Same clamp as in Draw, but rcBounds.Y is not added afterwards and rectTemp.X stays
            // 0, so the path lies relative to the box's top-left corner.
            if(rectTemp.Y<0)rectTemp.Y=0;
        zFinished:
            path.AddString(
                text,
                font.FontFamily,
                (int)font.Style,
                font.Size,
                rectTemp,sf);

        }
		/// <summary>
		/// Moves the rectangle by -pt after the base class shifts its own coordinates;
		/// ConvertToScreen adds pt back, so the two calls undo each other.
		/// </summary>
		public override void ConvertOrigin(Point pt)
		{
			base.ConvertOrigin(pt);
			this.rcBounds.X-= pt.X;
			this.rcBounds.Y-= pt.Y;
		}

		public override void ConvertToScreen(Point pt)
		{
			base.ConvertToScreen(pt);
			this.rcBounds.X+= pt.X;
			this.rcBounds.Y+= pt.Y;
		}
		#region Methods virtual from the baseclass
        /// <summary>
        /// Step 0 anchors the rectangle's corner at the click. Step 1 completes it and opens the
        /// text dialog, whose result is returned. Any other step does nothing and returns
        /// DialogResult.None.
        /// </summary>
        public override DialogResult dlgDrawingsMouseDown(
            object sender, 
            MouseEventArgs e,
            ref int nStep,
            dlgDrawings owner)
		{
            DialogResult dlgResult=DialogResult.None;
            switch(nStep)
            {
                case 0:
                    rcBounds.X=e.X;
                    rcBounds.Y=e.Y;
                    nStep++;
                    break;
                case 1:
                    // finish drawing
                    if(e.X>rcBounds.X)rcBounds.Width=e.X-rcBounds.X;
                    else {
                        rcBounds.Width=rcBounds.X-e.X;
                        rcBounds.X=e.X;
                    }
                    if(e.Y>rcBounds.Y)rcBounds.Height=e.Y-rcBounds.Y;
                    else {
                        rcBounds.Height=rcBounds.Y-e.Y;
                        rcBounds.Y=e.Y;
                    }
                    nStep ++;
                    // The editor is repainted with the finished rectangle before the modal text
                    // dialog opens.
                    owner.Invalidate();
                    dlgEditText dlg=new dlgEditText();
                    dlg.LoadData(this,owner);
                    dlg.Text = "Text properties";
                    dlgResult=clsAppGlobals.ShowModule(dlg,owner);
                    break;
             }
            // The updated step count is mirrored into the field as well as returned through ref.
            step = nStep;
            return dlgResult;
		}
        /// <summary>
        /// Gives a live preview while placing the rectangle and returns true when this object
        /// handled the move. Steps 2 and 3 pass the range check but match no case, so they return
        /// false.
        /// </summary>
        public override bool dlgDrawingsMouseMove(
            object sender, 
            MouseEventArgs e,
            ref int nStep,
            dlgDrawings owner)
        {
            bool bInternal=false;
            if(nStep<0 || nStep >= 4)goto zFinish;
            switch(nStep)
            {
                case 0:
                    // preview start pos
                    rcBounds.X=e.X;
                    rcBounds.Y=e.Y;
                    bInternal=true;
                    break;
                case 1:
                    // preview size pos
                    if(e.X>rcBounds.X)rcBounds.Width=e.X-rcBounds.X;
                    else {
                        rcBounds.Width=rcBounds.X-e.X;
                        rcBounds.X=e.X;
                    }
                    if(e.Y>rcBounds.Y)rcBounds.Height=e.Y-rcBounds.Y;
                    else {
                        rcBounds.Height=rcBounds.Y-e.Y;
                        rcBounds.Y=e.Y;
                    }
                    bInternal = true;
                    break;
                
            }
            zFinish:
            return bInternal;
       
        }
        /// <summary>
        /// Writes the rectangle as four separate integers plus the alignment as an integer, after
        /// the base fields; the deserialization constructor reads the same keys.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
            base.GetObjectData(info,context);
            info.AddValue("rcX",rcBounds.X);
            info.AddValue("rcY",rcBounds.Y);
            info.AddValue("rcW",rcBounds.Width);
            info.AddValue("rcH",rcBounds.Height);
            info.AddValue("Ali",(int)align);
        }
		
		#endregion

        /// <summary>
        /// Clone relies on Copy, so the copy carries the base fields, rcBounds and align, but not
        /// step.
        /// </summary>
        public override clsDrawing Clone()
        {
            clsDrawing pThis = this;
            clsDrawTextRect work= new clsDrawTextRect();
            work.Copy(pThis);
            return work;
        }
        public override string ToString()
        {
            string asBase = base.ToString();
            return asBase;
        }
        #region Implementation of INoHelp
        public bool  GenerateHelp {
            get {    return false;}
        }
        #endregion
	}
}
