/*
 * Wraps an Android Bitmap with two reference counts, one for caches and one for displays, and
 * recycles the bitmap once both counts drop to zero or below. For example, SetIsCached(true) and
 * SetIsDisplayed(true), then SetIsDisplayed(false), leave the cache count at 1, so the bitmap is
 * kept. A following SetIsCached(false) brings both to 0 and recycles it. Counts change under a
 * lock on the instance. The check runs after the lock is released.
 */
using Android.Graphics;

namespace Brirarel.Util
{
    public class ManagingMemoryBitmap
    {
        private readonly Bitmap _bitmap;
        private int mCacheRefCount = 0;
        private int mDisplayRefCount = 0;

        public ManagingMemoryBitmap(Bitmap bmp)
        {
            this._bitmap = bmp;
        }

        public void SetIsDisplayed(bool isDisplayed)
        {
            lock (this)
            {
                if (isDisplayed)
                {
                    mDisplayRefCount++;
                }
                else
                {
                    mDisplayRefCount--;
                }
            }
            // Check to see if recycle() can be called.
            CheckState();
        }

        public void SetIsCached(bool isCached)
        {
            lock (this)
            {
                if (isCached)
                {
                    mCacheRefCount++;
                }
                else
                {
                    mCacheRefCount--;
                }
            }
            // Check to see if recycle() can be called.
            CheckState();
        }

        private void CheckState()
        {
            if (mCacheRefCount <= 0 && mDisplayRefCount <= 0)
            {
                // Guards against a second Recycle call when the counts stay at or below zero on
                // later updates.
                if (!_bitmap.IsRecycled)
                {
                    _bitmap.Recycle();
                }
            }
        }
    }
}
