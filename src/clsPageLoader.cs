/*
 * Holds a serializable snapshot of a page form: its ID, rotation settings, transparency-key flag
 * and 58 property descriptors. SetPage captures the snapshot from a live EPForm. LoadPage builds a
 * new EPForm from it, registers it in the global page load buffer under its ID and copies the
 * descriptor properties into it. The serialization constructor rebuilds the snapshot from defaults
 * plus stored fields, and GetObjectData writes the same fields under the same key names, so each
 * key string must match between the two. Failures are reported through
 * clsAppGlobals.NotifyException rather than thrown.
 */
namespace CyvoLix
{
   using System;
   using System.Data;
   using System.Drawing;
   using System.Runtime.Serialization;

   [Serializable]
   public class clsPageLoader : System.Runtime.Serialization.ISerializable
   {
      /// <summary>
      /// Set when the serialization constructor hits an exception; LoadPage copies it into the
      /// page's Changed flag, so a partly restored page is marked as changed.
      /// </summary>
      protected bool bLoadedError = false;
      /// <summary>
      /// Indexed by descriptor position; the count 58 is hard-coded here in SetPage, in LoadPage
      /// and in the serialization constructor, and all three must agree.
      /// </summary>
      public clsPropertyDesc [] propDescs = null;
      
      public int nID = 0;
      public float rotateAngle = 0.0f;
      public bool bRotate = false;
      public bool bSetTransKey = false;

      public clsPageLoader()
      {
      }

      public void SetPage(EPForm page)
      {
         nID = ((Iepid)page).ID;
         rotateAngle = page.rotateAngle;
         bRotate = page.bRotate;
         bSetTransKey = page.bSetTransKey;

         int nPropsCount = 58;
         propDescs = new clsPropertyDesc[nPropsCount];
         for(int i=0; i < nPropsCount; i++)
         {
            propDescs[i] = ((IProperties)page).GetDescObject(i);
         }
      }

      public EPForm LoadPage(int id)
      {
         EPForm page = new EPForm();
         if(clsAppGlobals.InScreenSaver)
         {
            page.nRuntimeAttrs = 1;
         }
         // An id of 0 keeps the stored nID; e.g. a loader deserialized with ID 7 and called as
         // LoadPage(0) yields a page with ID 7, while LoadPage(9) rewrites nID to 9.
         if(id != 0) nID = id;
         ((Iepid)page).ID = nID;
         // Registration happens before the properties are copied; if the ID is already buffered
         // the clash is only reported, and the page is still filled in and returned without being
         // registered.
         if(!clsAppGlobals.pageLoadBuffer.SetPage(page, nID))
         {
            clsAppGlobals.NotifyException(this, new Exception("page already found in the load buffer"));
         }
         page.rotateAngle = rotateAngle;
         page.bRotate = bRotate;
         page.bSetTransKey = bSetTransKey;
         // Only each descriptor's objProperty is moved into the page's own descriptors, index by
         // index, so the loader's indices must line up with the page's.
         for(int i=0; i < 58; i++)
         {
            ((IProperties)page).GetDescObject(i).objProperty = propDescs[i].objProperty;
         }
         clsProperty.AssignOwner(page);
         ((IProperties)page).Changed = bLoadedError;
         // Read from descriptor 10 after the copy loop, so the page's security field reflects the
         // loaded Security value.
         page.security = (enumSecurityTypes)((IProperties)page).GetDescObject(10).objProperty.getValue();
         return page;
      }

      protected clsPageLoader(SerializationInfo info, StreamingContext context) 
      {
         try
         {
            // EPForm.InitPropertypes fills every descriptor with defaults first. Any field not
            // read below keeps its default, including indices 34, 37 and 41 to 55, which no stream
            // key maps to.
            propDescs = new clsPropertyDesc[58];
            EPForm.InitPropertypes(propDescs);
            int value;
            bool bValue;
            short nVer = info.GetInt16("VER");
            nID = info.GetInt32("ID");
            // Text, bounds, colors and security are read only for version 1, the only version
            // GetObjectData writes; any other VER leaves those descriptors at their defaults.
            if(nVer == 1)
            {
               propDescs[7].objProperty = (clsPropMultiLangString) info.GetValue("Text", typeof(clsPropMultiLangString));
               propDescs[1].objProperty.setProperty( (object)info.GetInt32("Left"));
               propDescs[2].objProperty.setProperty( (object)info.GetInt32("Top"));
               propDescs[3].objProperty.setProperty( (object)info.GetInt32("Width"));
               propDescs[4].objProperty.setProperty( (object)info.GetInt32("Height"));
               propDescs[5].objProperty.setProperty( (object)info.GetBoolean("Visible"));

               propDescs[8].objProperty.setProperty( (object)Color.FromArgb(info.GetInt32("ColorBK")));
               propDescs[9].objProperty.setProperty( (object)Color.FromArgb(info.GetInt32("ColorFR")));
               value = (int)info.GetInt32("Security");
               // If the descriptor rejects the stored Security value, the page falls back to
               // NotProtected.
               try
               {
                  propDescs[10].objProperty.setProperty( (object)(enumSecurityTypes)value);
               }
               catch
               {
                  propDescs[10].objProperty.setProperty( (object)enumSecurityTypes.NotProtected);
               }
            }
            propDescs[11].objProperty.setProperty((object)info.GetDouble("Opacity"));
            propDescs[12].objProperty.setProperty((object)info.GetBoolean("Drop"));
            // Some descriptors are replaced outright by the deserialized property object, while
            // others keep their default object and only receive a value through setProperty.
            propDescs[13].objProperty = (clsPropScroll) info.GetValue("Scroll", typeof(clsPropScroll)); 
            propDescs[14].objProperty = (clsPropFile) info.GetValue("Img", typeof(clsPropFile)); 
            propDescs[15].objProperty.setProperty((object)info.GetBoolean("CtrlBox"));
            try
            {
               propDescs[16].objProperty.setProperty((object) (EPCursor) info.GetValue("Cursor", typeof(EPCursor)));
            }
            catch
            {
               propDescs[16].objProperty.setProperty((object) new EPCursor());
            }
            propDescs[6].objProperty.setProperty((object)info.GetBoolean("Enabled"));
            propDescs[17].objProperty.setProperty((object)((System.Windows.Forms.FormBorderStyle) info.GetValue("Border", typeof(System.Windows.Forms.FormBorderStyle))));
            propDescs[18].objProperty = (clsPropFile) info.GetValue("Icon", typeof(clsPropFile));
            propDescs[19].objProperty.setProperty((object)info.GetBoolean("MaxBox"));
            propDescs[20].objProperty.setProperty((object)((Size) info.GetValue("MaxSize", typeof(System.Drawing.Size))));
            propDescs[21].objProperty.setProperty((object)info.GetBoolean("MinBox"));
            propDescs[22].objProperty.setProperty((object)((Size) info.GetValue("MinSize", typeof(System.Drawing.Size))));
            propDescs[23].objProperty.setProperty((object)info.GetBoolean("InTask"));
            bValue = (bool)info.GetBoolean("Center");
            propDescs[24].objProperty.setProperty((object)bValue);
            propDescs[25].objProperty.setProperty((object)info.GetBoolean("TopMost"));
            propDescs[26].objProperty = (clsPropTransColorKey)info.GetValue("cKey", typeof(clsPropTransColorKey));
            propDescs[27].objProperty.setProperty((object)((System.Windows.Forms.FormWindowState) info.GetValue("winstt", typeof(System.Windows.Forms.FormWindowState))));
            propDescs[28].objProperty.setTypeAndValue((clsDrawingList) info.GetValue("drawings", typeof(clsDrawingList)));
            rotateAngle = info.GetSingle("rotateAngle");
            // The key is spelled useTotate on both sides and must stay identical to the writer's.
            bRotate = info.GetBoolean("useTotate");
            propDescs[29].objProperty = (clsPropRunData) info.GetValue("runData", typeof(clsPropRunData));
            value = (int) info.GetInt32("RTL");
            propDescs[30].objProperty.setProperty((object)value);
            // The menu descriptors are replaced only when the stored value is a non-null
            // clsPropPerformer; otherwise the default from InitPropertypes remains.
            clsPropPerformer md = info.GetValue("MMnu", typeof(clsPropPerformer)) as clsPropPerformer;
            if(md != null)
               propDescs[31].objProperty = md;
            md = info.GetValue("CMnu", typeof(clsPropPerformer)) as clsPropPerformer;
            if(md != null)
               propDescs[32].objProperty = md;
            propDescs[33].objProperty.setProperty((object)info.GetBoolean("KeyPrev"));
            // These fields sit in their own try with an empty catch, so streams lacking them still
            // load. The first missing key stops the rest, though: e.g. a stream without Drag keeps
            // scale and droptypes but leaves Drag through dock at defaults.
            try
            {
               propDescs[35].objProperty.setProperty((object)info.GetBoolean("scale"));
               propDescs[36].objProperty.setProperty((object)info.GetValue("droptypes", typeof(DropTypes)));
               propDescs[38].objProperty.setProperty((object)info.GetBoolean("Drag"));
               propDescs[39].objProperty = (clsPropFile)info.GetValue("DragCur", typeof(clsPropFile));
               propDescs[40].objProperty = (clsPropFile)info.GetValue("NoDropCur", typeof(clsPropFile));
               propDescs[0].objProperty.setProperty((object)info.GetString("PageName"));
               propDescs[56].objProperty = (PropPrintPageSize)info.GetValue("prnAttrs", typeof(PropPrintPageSize));
               propDescs[57].objProperty.setProperty((object)info.GetInt32("dock"));
            }
            catch
            {
            }
         }
         catch(Exception ex)
         {
            // Any other failure aborts the rest of the read, keeps whatever was set so far and
            // flags the loader through bLoadedError.
            clsAppGlobals.NotifyException(this, ex);
            this.bLoadedError = true;
         }
      }

      public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
      {
         try
         {
            // Always version 1, so the reader takes its version-1 branch for Text through
            // Security.
            info.AddValue("VER", (short)1);
            info.AddValue("ID", nID);
            info.AddValue("Text", (object)propDescs[7].objProperty, typeof(clsPropMultiLangString));
            info.AddValue("Left", clsProperty.ToInt(propDescs[1].objProperty.getCoreValue()));
            info.AddValue("Top", clsProperty.ToInt(propDescs[2].objProperty.getCoreValue()));
            info.AddValue("Width", clsProperty.ToInt(propDescs[3].objProperty.getCoreValue()));
            info.AddValue("Height", clsProperty.ToInt(propDescs[4].objProperty.getCoreValue()));
            info.AddValue("Visible", clsProperty.ToBool(propDescs[5].objProperty.getCoreValue()));
            info.AddValue("ColorBK", clsProperty.ToColor(propDescs[8].objProperty.getCoreValue()).ToArgb());
            info.AddValue("ColorFR", clsProperty.ToColor(propDescs[9].objProperty.getCoreValue()).ToArgb());
            enumSecurityTypes st = clsPropSecurity.ToSecurityType(propDescs[10].objProperty.getCoreValue());
            int value = (int)st;
            info.AddValue("Security", value);
            info.AddValue("Opacity", clsProperty.ToDouble(propDescs[11].objProperty.getCoreValue()));
            info.AddValue("Drop", clsProperty.ToBool(propDescs[12].objProperty.getCoreValue()));
            info.AddValue("Scroll", (object)propDescs[13].objProperty, typeof(clsPropScroll));
            info.AddValue("Img", (object)propDescs[14].objProperty, typeof(clsPropFile));
            info.AddValue("CtrlBox", clsProperty.ToBool(propDescs[15].objProperty.getCoreValue()));
            info.AddValue("Cursor", propDescs[16].objProperty.getCoreValue(), typeof(EPCursor));
            info.AddValue("Enabled", clsProperty.ToBool(propDescs[6].objProperty.getCoreValue()));
            info.AddValue("Border", propDescs[17].objProperty.getCoreValue(), typeof(System.Windows.Forms.FormBorderStyle));
            info.AddValue("Icon", (object)propDescs[18].objProperty, typeof(clsPropFile));
            info.AddValue("MaxBox", clsProperty.ToBool(propDescs[19].objProperty.getCoreValue()));
            Size size;
            // A MaxSize value that cannot be cast to Size is written as 30 by 30 instead of
            // aborting the whole write; MinSize below follows the same rule.
            try
            {
               size = (Size)propDescs[20].objProperty.getValue();
               info.AddValue("MaxSize", (object)size, typeof(System.Drawing.Size));
            }
            catch
            {
               info.AddValue("MaxSize", (object)new Size(30, 30), typeof(System.Drawing.Size));
            }
            info.AddValue("MinBox", clsProperty.ToBool(propDescs[21].objProperty.getCoreValue()));
            try
            {
               size = (Size)propDescs[22].objProperty.getValue();
               info.AddValue("MinSize", (object)size, typeof(System.Drawing.Size));
            }
            catch
            {
               info.AddValue("MinSize", (object)new Size(30, 30), typeof(System.Drawing.Size));
            }
            info.AddValue("InTask", clsProperty.ToBool(propDescs[23].objProperty.getCoreValue()));
            bool bValue = clsProperty.ToBool(propDescs[24].objProperty.getValue());
            info.AddValue("Center", bValue);
            info.AddValue("TopMost", clsProperty.ToBool(propDescs[25].objProperty.getCoreValue()));
            info.AddValue("cKey", (object)propDescs[26].objProperty, typeof(clsPropTransColorKey));
            try
            {
               info.AddValue("winstt", (object)propDescs[27].objProperty.getCoreValue(), typeof(System.Windows.Forms.FormWindowState));
            }
            catch
            {
               // FormWindowState value 0 is Normal.
               info.AddValue("winstt", (object)(System.Windows.Forms.FormWindowState)0, typeof(System.Windows.Forms.FormWindowState));
            }
            info.AddValue("drawings", propDescs[28].objProperty.getCoreValue(), typeof(clsDrawingList));
            info.AddValue("rotateAngle", rotateAngle);
            info.AddValue("useTotate", bRotate);
            info.AddValue("runData", (object)propDescs[29].objProperty, typeof(clsPropRunData));
            try
            {
               value = (int)propDescs[30].objProperty.getCoreValue();
            }
            catch
            {
               // RTL falls back to 0 when the descriptor's core value is not an int.
               value = 0;
            }
            info.AddValue("RTL", value);
            info.AddValue("MMnu", (object)propDescs[31].objProperty, typeof(clsPropPerformer));
            info.AddValue("CMnu", (object)propDescs[32].objProperty, typeof(clsPropPerformer));
            info.AddValue("KeyPrev", clsProperty.ToBool(propDescs[33].objProperty.getCoreValue()));
            info.AddValue("scale", clsProperty.ToBool(propDescs[35].objProperty.getCoreValue()));
            info.AddValue("droptypes", (object)PropDropTypes.ToDropTypes(propDescs[36].objProperty.getCoreValue()), typeof(DropTypes));
            info.AddValue("Drag", clsProperty.ToBool(propDescs[38].objProperty.getCoreValue()));
            info.AddValue("DragCur", (object)propDescs[39].objProperty, typeof(clsPropFile));
            info.AddValue("NoDropCur", (object)propDescs[40].objProperty, typeof(clsPropFile));
            info.AddValue("PageName", (object)clsProperty.ToString(propDescs[0].objProperty.getCoreValue()));
            info.AddValue("prnAttrs", (object)propDescs[56].objProperty, typeof(PropPrintPageSize));
            info.AddValue("dock", clsProperty.ToInt(propDescs[57].objProperty.getCoreValue()));
         }
         catch(Exception ex)
         {
            // An exception here is only reported, leaving the stream with just the keys added
            // before the failure.
            clsAppGlobals.NotifyException(this, ex);
         }
      }
   }
}
