/*
 * Android bitmap helpers that decode byte chunks into bitmaps, scale a bitmap to an exact size and
 * recycle an ImageView's bitmap. A sized decode is done in two passes, first reading only the
 * image bounds and then decoding with a computed sample size.
 */
using System;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;
using Common.Util;
using Manager;

namespace Brirarel.Util
{
    public static class BitmapHelper
    {
        private static Paint _paint = new Paint();

        public static Bitmap DecodeBitmapFromArray(ByteDataChunk data, int width, int height)
        {
            // A downsampled decode is used only when both sizes are positive; otherwise the image
            // is decoded at full size.
            if (width > 0 && height > 0)
                return DecodeBitmapFromArrayEffectively(data, width, height);
            return DecodeBitmapFromArray(data);
        }

        public static Bitmap DecodeBitmapFromArray(ByteDataChunk data)
        {
            return BitmapFactory.DecodeByteArray(data.Buffer, data.BeginOffset, data.Length);
        }

        public static Bitmap ScaleBitmap(Bitmap originalImage, int wantedWidth, int wantedHeight)
        {
            try
            {
                Bitmap output = Bitmap.CreateBitmap(wantedWidth, wantedHeight, Bitmap.Config.Argb8888);
                var canvas = new Canvas(output);
                var m = new Matrix();
                // The X and Y factors are set separately, so the aspect ratio is not kept.
                m.SetScale(wantedWidth/(float) originalImage.Width, wantedHeight/(float) originalImage.Height);
                canvas.DrawBitmap(originalImage, m, _paint);
                return output;
            }
            catch (Exception e)
            {
                ApplicationManager.Log.LogError(e, "3e70ada9-0d6b-4a6f-a4e9-69980a09704a", "ScaleBitmap");
            }
            // On failure the method logs and returns the original bitmap unscaled, so the caller
            // may get the same instance back.
            return originalImage;
        }

        public static void RecycleBitmap(this ImageView imageView)
        {
            try
            {
                var view = imageView.Drawable as BitmapDrawable;
                // Recycles only when the view shows a BitmapDrawable that has a bitmap.
                if (IsValidBitmap(view))
                    view.Bitmap.Recycle();
            }
            catch (Exception e)
            {
                ApplicationManager.Log.LogError(e, "2af99fa9-a12f-4f9d-8127-66ad19065fc1", "RecycleBitmap");
            }
        }

        private static bool IsValidBitmap(BitmapDrawable bitmapDrawable)
        {
            if (bitmapDrawable != null)
                return bitmapDrawable.Bitmap != null;
            return false;
        }

        private static Bitmap DecodeBitmapFromArrayEffectively(ByteDataChunk data, int width, int height)
        {
            using (var options = new BitmapFactory.Options {InJustDecodeBounds = true})
            {
                // This first pass only fills OutWidth and OutHeight, because InJustDecodeBounds is
                // set.
                BitmapFactory.DecodeByteArray(data.Buffer, data.BeginOffset, data.Length, options);

                options.InSampleSize = CalculateInSampleSize(options, width, height);
                options.InJustDecodeBounds = false;

                return BitmapFactory.DecodeByteArray(data.Buffer, data.BeginOffset, data.Length, options);
            }
        }

        private static int CalculateInSampleSize(BitmapFactory.Options options, int reqWidth, int reqHeight)
        {
            float imageHeight = options.OutHeight;
            float imageWidth = options.OutWidth;
            double inSampleSize = 1;

            if (imageHeight > reqHeight || imageWidth > reqWidth)
            {
                // Divides the smaller image side by its requested side. For example, 1920x1080
                // requested at 640x360 gives 1080/360 = 3, and 800x600 requested at 1000x500 gives
                // 600/500 = 1.2, which is truncated to 1.
                inSampleSize = (imageWidth > imageHeight) ? imageHeight/reqHeight : imageWidth/reqWidth;
            }
            return (int) inSampleSize;
        }
    }
}
