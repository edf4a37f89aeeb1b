/*
 * Keeps up to 99 bookmarks in fixed slots: a BitArray marks which slots are used, and two parallel
 * arrays hold each slot's position and name. SetBookmark fills a slot and ClearBookmark empties
 * it. NextFree, LastIndex and Count scan the flags for the first empty slot, the highest used slot
 * and the number used. Indexes must lie from 0 to 98, or the BitArray or arrays throw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PlayerControl
{
    #region bookmark data
    public class BookmarkData
    {
        /// <summary>
        /// Capacity of all three arrays; NextFree returns -1 once every slot is taken.
        /// </summary>
        private const int DEFAULT_BOOKMARKS = 99;
        private BitArray myBA;
        private long[] myBmPositions;
        private string[] myBmNames;

        public BookmarkData()
        {
            myBA = new BitArray(DEFAULT_BOOKMARKS, false);
            myBmPositions = new long[DEFAULT_BOOKMARKS];
            myBmNames = new string[DEFAULT_BOOKMARKS];
            for (int i = 0; i < DEFAULT_BOOKMARKS; i++)
            {
                myBmPositions[i] = 0;
                myBmNames[i] = null;
            }
        }
        /// <summary>
        /// Also resets the slot's data, so a cleared slot reads back as position 0 and a null name.
        /// </summary>
        public void ClearBookmark(int index)
        {
            myBA.Set(index, false);
            myBmPositions[index] = 0;
            myBmNames[index] = null;
        }
        public bool GetBookmark(int index)
        {
            return myBA.Get(index);
        }
        /// <summary>
        /// An unused slot returns 0, the same as a bookmark set at position 0, so check GetBookmark
        /// first.
        /// </summary>
        public long GetBookmarkData(int index)
        {
            return myBmPositions[index];
        }
        public String GetBookmarkName(int index)
        {
            return myBmNames[index];
        }
        /// <summary>
        /// Overwrites an occupied slot without checking; use NextFree to avoid replacing one.
        /// </summary>
        public void SetBookmark(int index, long position, String name)
        {
            myBA.Set(index, true);
            myBmPositions[index] = position;
            myBmNames[index] = name;
        }
        public int NextFree()
        {
            int i;
            IEnumerator myEnumerator = myBA.GetEnumerator();
            for (i = 0; (myEnumerator.MoveNext()) && (i < DEFAULT_BOOKMARKS); i++)
            {
                if (!(Boolean)myEnumerator.Current)
                {
                    return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// Scans every slot and keeps the last one set; with slots 2 and 7 set it returns 7, and it
        /// returns -1 when none is set.
        /// </summary>
        public int LastIndex()
        {
            int i;
            int index;
            IEnumerator myEnumerator = myBA.GetEnumerator();
            i = 0;
            index = -1;
            while (myEnumerator.MoveNext())
            {
                if ((Boolean)myEnumerator.Current)
                {
                    index = i;
                }
                i++;
            }
            return index;
        }
        public int Count()
        {
            int i;
            IEnumerator myEnumerator = myBA.GetEnumerator();
            i = 0;
            while ((myEnumerator.MoveNext()) && (i < DEFAULT_BOOKMARKS))
            {
                if ((Boolean)myEnumerator.Current) i++;
            }
            return i;
        }
    }
    #endregion bookmark data
}
