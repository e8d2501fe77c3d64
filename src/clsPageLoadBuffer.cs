/*
 * Keeps pages keyed by integer page ID in an array of clsPageBuffer entries. The array is null
 * while empty and grows or shrinks by exactly one slot per add or remove. GetPage's linear search,
 * stopping at the first match, is what SetPage uses to refuse a second entry for an ID.
 * ReplacePage and RemovePage act on that same first match.
 */
namespace CyvoLix
{
   using System;

   public class clsPageLoadBuffer
   {
      /// <summary>
      /// Null means no entries; RemovePage sets it back to null rather than leaving a zero-length
      /// array, so every method checks for null before indexing.
      /// </summary>
      private clsPageBuffer[] buffer = null;

      public clsPageLoadBuffer()
      {
      }

      public EPForm GetPage(int pageID)
      {
         EPForm page = null;
         if(buffer != null)
         {
            for(int i=0; i < buffer.Length; i++)
            {
               if(buffer[i].PageID == pageID)
               {
                  page = buffer[i].Page;
                  break;
               }
            }
         }
         return page;
      }

      public bool SetPage(EPForm page, int pageID)
      {
         bool bAdded = ((object)GetPage(pageID) == null);
         if(bAdded)
         {
            int nLen = 0;
            if(buffer == null) 
            {
               buffer = new clsPageBuffer[1];
            }
            else
            {
               nLen = buffer.Length;
               // Each add reallocates into an array one longer; e.g. with 3 entries nLen is 3, and
               // the new page lands at index 3.
               clsPageBuffer[] bufferNew = new clsPageBuffer[(nLen + 1)];
               for(int i=0; i < nLen; i++)
               {
                  bufferNew[i] = buffer[i];
               }
               buffer = bufferNew;
            }
            buffer[nLen] = new clsPageBuffer(pageID, page);
         }

         return bAdded;
      }

      public bool ReplacePage(EPForm page, int pageID)
      {
         bool bReplaced = false;
         if(buffer == null) 
         {
            // An empty buffer is reported through NotifyException before returning false, while an
            // ID that is simply not found returns false silently.
            clsAppGlobals.NotifyException(this, new Exception("Page buffer empty"));
            return bReplaced;
         }
         for(int i=0; i < buffer.Length; i++)
         {
            if(buffer[i].PageID == pageID)
            {
               buffer[i].Page = page;
               bReplaced = true;
               break;
            }
         }
         return bReplaced;
      }

      public bool RemovePage(int pageID)
      {
         bool bRemoved = false;
         if(buffer != null)
         {
            int nLen = buffer.Length;
            for(int i=0; i < nLen; i++)
            {
               if(buffer[i].PageID == pageID)
               {
                  if(nLen <= 1) 
                  {
                     buffer = null;
                  }
                  else
                  {
                     int j=0;
                     clsPageBuffer[] newBuffer = new clsPageBuffer[nLen - 1];
                     // j trails k by one after the skipped index i; e.g. removing index 1 of 4
                     // copies k=0,2,3 to j=0,1,2.
                     for(int k=0; k < nLen; k++)
                     {
                        if(k != i)
                        {
                           newBuffer[j] = buffer[k];
                           j++;
                        }
                     }
                     buffer = newBuffer;
                  }
                  bRemoved = true;
                  break;
               }
            }
         }
         return bRemoved;
      }

   }
}
