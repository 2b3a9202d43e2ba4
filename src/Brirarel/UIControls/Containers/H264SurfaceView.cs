using System;
using Android.Content;
using Android.Graphics;
using Android.Views;

namespace Brirarel.UIControls.Containers
{
	/// <summary>
	/// The surface an H.264 decoder draws on; reports when its surface comes and goes.
	/// </summary>
	public sealed class H264SurfaceView : SurfaceView, ISurfaceHolderCallback
	{
		public Action<Surface> SurfaceCreatedEvent;
		public Action SurfaceDestroyedEvent;

		public H264SurfaceView(Context context) : base(context)
		{
			Holder.AddCallback(this);
		}

		/// <summary>
		/// Stops the surface reports.
		/// </summary>
		public void Clear()
		{
			Holder.RemoveCallback(this);
		}

		public void SurfaceCreated(ISurfaceHolder holder)
		{
			var handler = SurfaceCreatedEvent;
			if (handler != null)
				handler(holder.Surface);
		}

		public void SurfaceChanged(ISurfaceHolder holder, Format format, int width, int height)
		{
		}

		public void SurfaceDestroyed(ISurfaceHolder holder)
		{
			var handler = SurfaceDestroyedEvent;
			if (handler != null)
				handler();
		}
	}
}
