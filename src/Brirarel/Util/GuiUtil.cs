/*
 * Shows logged errors in a dialog and saves a snapshot of a video view as a JPEG in a named folder
 * under the public Pictures directory. MakeScreenShot turns H264 views away with an informational
 * toast. For other views it builds the drawing cache, makes sure the folder exists, names the file
 * after the fullscreen camera and the current time, writes the bitmap, has the media scanner index
 * it and confirms with a toast. Exceptions inside MakeScreenShot are logged, not rethrown.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Views;
using Android.Widget;
using Common.Helpers;
using Java.IO;
using Brirarel.UIControls.Containers;
using System;
using System.IO;
using Localization;
using Manager;
using File = Java.IO.File;
using Uri = Android.Net.Uri;

namespace Brirarel.Util
{
	public static class  GuiUtil
	{
		/// <summary>
		/// The dialog text is the error strings read from the shared application log at call time,
		/// and the dialog is cancelable, so back or a tap outside closes it.
		/// </summary>
		public static void ShowErrorLog(Context context)
		{
			AlertDialog.Builder builder = new AlertDialog.Builder(context);
			builder.SetTitle("Log Errors");
			builder.SetIcon(Android.Resource.Drawable.IcDialogAlert);
			builder.SetCancelable(true);

			builder.SetMessage(ApplicationManager.Log.GetLogErrorStrings());

			AlertDialog alert = builder.Create();
			alert.Show();
		}

		public static void MakeScreenShot(Context context, VideoViewBase view)
		{
			try
			{
				// H264 views are not captured from the drawing cache, so the user only gets the
				// toast.
				if (view.GetVideoFormat()==VideoStreamFormat.H264)
				{
					CreateCanselToast(context);
					return;
				}
				// DrawingCache holds a bitmap only after the cache is enabled and built, and it is
				// switched off again once the file is written.
				view.DrawingCacheEnabled = true;
				view.BuildDrawingCache();

				var bitmap = view.DrawingCache;
				var folder = GetFolder(MyLocalization.Strings.AppicationName);
				var file = CreateFileInDirectory(folder);
				WriteBitmapToFile(context, file, bitmap);
				view.DrawingCacheEnabled = false;
				CreateSaveToGalletyToast(context);
			}
			catch (Exception ex)
			{
				ApplicationManager.Log.LogError(ex, "86f5b83f-7e28-4b72-8316-fec7bb0b2163",
					"MakeScreenShot", true);
			}
		}

		private static File CreateFileInDirectory(File directory)
		{
			string filename = CreateFileName();
			return new File(directory, filename);
		}

		private static File GetFolder(string name)
		{
			var file = new File(Android.OS.Environment.GetExternalStoragePublicDirectory(
								Android.OS.Environment.DirectoryPictures), name);

			if (!file.Exists()) file.Mkdirs();

			return file;
		}

		/// <summary>
		/// The name is the fullscreen camera's name, or "ScreenShot" when no camera info is found,
		/// then a space, a dd-MM-yyyy HH-mm-ss timestamp and ".jpg". Two shots taken in the same
		/// second get the same name.
		/// </summary>
		private static string CreateFileName()
		{
			var id = ApplicationManager.GetCameraFullscreenId();
			var info = ApplicationManager.GetCameraInfo(id);
			string name = info != null ? info.Name : "ScreenShot";

			return string.Format("{0}{1}.jpg", name, DateTime.Now.ToString(" dd-MM-yyyy HH-mm-ss"));
		}

		private static void WriteBitmapToFile(Context context, File file, Bitmap image)
		{
			// FileMode.Create replaces any existing file of that name, and the inner using
			// disposes the bitmap once it is written.
			using (var fileOutputStraem = new FileStream(file.AbsolutePath, FileMode.Create,
							FileAccess.Write, FileShare.Read))
			{
				using (image)
				{
					image.Compress(Bitmap.CompressFormat.Jpeg, 100, fileOutputStraem);
					// The whole picture is written out before the scanner is told of the file.
					fileOutputStraem.Flush();

					// The scan broadcast lets gallery apps see the new picture.
					var mediaScanIntent = new Intent(Intent.ActionMediaScannerScanFile);
					var contentUri = Uri.FromFile(file);
					mediaScanIntent.SetData(contentUri);
					context.SendBroadcast(mediaScanIntent);
				}
			}
		}

		/// <summary>
		/// The toast sits 50 px below centre, with an icon inserted at index 0 ahead of the text.
		/// The cast relies on the default toast view being a LinearLayout.
		/// </summary>
		private static void CreateCanselToast(Context context)
		{
			var toast = Toast.MakeText(context,
						"К сожалению данная функция отсутствует." + System.Environment.NewLine +
						"Для cоздания скриншота используйте" + System.Environment.NewLine +
						"аппаратное сочетание клавиш...", ToastLength.Long);
			toast.SetGravity(GravityFlags.Center, 0, 50);

			var toastLayout = (LinearLayout)toast.View;
			ImageView imageView = new ImageView(context);
			imageView.SetImageResource(Resource.Drawable.ic_menu_screanshot);
			toastLayout.AddView(imageView, 0);

			toast.Show();
		}

		private static void CreateSaveToGalletyToast(Context context)
		{
			var toast = Toast.MakeText(context, MyLocalization.Strings.SaveToGallery, ToastLength.Short);
			toast.SetGravity(GravityFlags.Center, 0, 50);

			var toastLayout = (LinearLayout)toast.View;
			ImageView imageView = new ImageView(context);
			imageView.SetImageResource(Resource.Drawable.ic_media_play);
			toastLayout.AddView(imageView, 0);

			toast.Show();
		}
	}
}
