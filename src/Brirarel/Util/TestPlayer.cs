/*
 * Alternately shows two raw frames read from files in external storage. The constructor reads both
 * fully, so a missing file throws there. Start launches a background thread that loops forever: it
 * decodes the current frame with the view's width and height, posts it to the UI thread, sleeps 40
 * ms and switches frames. On the UI thread, BitmapHelper.RecycleBitmap runs on the view before the
 * new bitmap is set, and the lambda then disposes its bitmap reference.
 */
using System;
using System.IO;
using System.Threading;
using Android.Graphics;
using Android.Widget;
using Android.OS;
using Common.Util;
using Brirarel.UIControls.Additional;
using Manager;

namespace Brirarel.Util
{
	public class TestPlayer
	{
		private readonly ImageView _display;
		private readonly RunOnUiThread _runOnUiThread;
		private readonly ByteDataChunk _firstFrame;
		private readonly ByteDataChunk _secondFrame;
		/// <summary>
		/// Only the drawing thread reads and flips it.
		/// </summary>
		private volatile bool _processFirstFrame = true;

		public TestPlayer (RunOnUiThread runOnUiThread, ImageView display)
		{
			_display = display;
			_runOnUiThread = runOnUiThread;

			_firstFrame = GetRawFrameData ("FirstFrame.txt");
			_secondFrame = GetRawFrameData ("SecondFrame.txt");
		}

		public void Start()
		{
			var th = new Thread(Drawing){Name = "DrawingThread", IsBackground = true};
			th.Start();
		}

		private ByteDataChunk GetRawFrameData(string fileName)
		{
			var path = System.IO.Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, fileName);
			var bytes = File.ReadAllBytes(path);
			return new ByteDataChunk(bytes);
		}

		private void Drawing()
		{
			while (true) {
				ByteDataChunk byteDataChunk;
				if (_processFirstFrame)
					byteDataChunk = _firstFrame;
				else
					byteDataChunk = _secondFrame;

				var bmp = BitmapHelper.DecodeBitmapFromArray (byteDataChunk, _display.Width, _display.Height);
				_runOnUiThread(() => {
					using (bmp)
						DrawBitmap(bmp);
				});
				Thread.Sleep(40);
				_processFirstFrame = !_processFirstFrame;
			}
		}

		private void DrawBitmap (Bitmap bmp)
		{
			try {
				BitmapHelper.RecycleBitmap (_display);
				_display.SetImageBitmap (bmp);
			} catch (Exception ex) {
				ApplicationManager.Log.LogError (ex, "35dda913-7e5c-4d57-be38-7fde467fcba4", "ChangeVideoViewState_FullScreen", true);
			}
		}	
	}
}
