// Stand-in of Android.Views.Surface, SurfaceView, ISurfaceHolder and ISurfaceHolderCallback (part
// of the Android stand-in, see README.md). A SurfaceView's surface exists while the view is laid
// out with a non-zero size: SurfaceCreated (then SurfaceChanged) when it first gets one,
// SurfaceChanged on a resize, SurfaceDestroyed when it loses it or leaves the window. A Surface
// shows no pixels: it counts the frames a decoder renders on it.
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;

namespace Android.Views
{
	public partial class Surface : Java.Lang.Object
	{
		int _frames;

		public bool IsValid { get; internal set; } = true;
		public void Release() { IsValid = false; }

		internal int VideoWidth { get; private set; }
		internal int VideoHeight { get; private set; }
		internal int RenderedFrames { get { return _frames; } }
		internal void SetVideoSize(int width, int height) { VideoWidth = width; VideoHeight = height; }
		internal void FrameRendered() { System.Threading.Interlocked.Increment(ref _frames); }
	}

	public partial interface ISurfaceHolderCallback
	{
		void SurfaceCreated(ISurfaceHolder holder);
		void SurfaceChanged(ISurfaceHolder holder, Format format, int width, int height);
		void SurfaceDestroyed(ISurfaceHolder holder);
	}

	public partial interface ISurfaceHolder
	{
		Surface Surface { get; }
		void AddCallback(ISurfaceHolderCallback callback);
		void RemoveCallback(ISurfaceHolderCallback callback);
	}

	public partial class SurfaceView : View
	{
		readonly SurfaceHolder _holder;

		public SurfaceView(Context context) : base(context)
		{
			_holder = new SurfaceHolder(this);
		}

		public ISurfaceHolder Holder { get { return _holder; } }

		/// <summary>Ends the surface (the view left its window; View.Detached calls it).</summary>
		internal void SurfaceGone() { _holder.Destroy(); }

		protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
		{
			base.OnSizeChanged(w, h, oldw, oldh);
			if (w > 0 && h > 0)
				_holder.Show(w, h);
			else
				_holder.Destroy();
		}

		sealed class SurfaceHolder : Java.Lang.Object, ISurfaceHolder
		{
			readonly SurfaceView _view;
			readonly List<ISurfaceHolderCallback> _callbacks = new List<ISurfaceHolderCallback>();
			Surface _surface;

			public SurfaceHolder(SurfaceView view) { _view = view; }

			public Surface Surface { get { return _surface; } }
			public bool IsCreating { get; private set; }

			public void AddCallback(ISurfaceHolderCallback callback)
			{
				if (!_callbacks.Contains(callback)) _callbacks.Add(callback);
			}

			public void RemoveCallback(ISurfaceHolderCallback callback) { _callbacks.Remove(callback); }

			public void Show(int w, int h)
			{
				if (_surface == null)
				{
					_surface = new Surface();
					IsCreating = true;
					foreach (var c in _callbacks.ToList()) c.SurfaceCreated(this);
					IsCreating = false;
				}
				foreach (var c in _callbacks.ToList()) c.SurfaceChanged(this, Format.Rgb565, w, h);
			}

			public void Destroy()
			{
				if (_surface == null) return;
				foreach (var c in _callbacks.ToList()) c.SurfaceDestroyed(this);
				_surface.Release();
				_surface = null;
			}
		}
	}
}
