/*
 * A joystick manipulator that hands its base JoystickViewParams computed from the display size and
 * supplies a plain TrackPoint and a single image as the background through its creation overrides.
 */
using System;
using System.Drawing;
using Android.Content;
using Android.Views;
using Android.Widget;
using Brirarel.UIControls;

namespace Brirarel.UIControls.Manipulators
{
	public class Joystick : Manipulator
	{
		#region Constructors

		public Joystick(Context c, Size displaySize, bool stepParams, bool supportDiagonal) :
			base(c, new JoystickViewParams(displaySize), stepParams, supportDiagonal)
		{
		}

		#endregion

		#region Public Methods

		public override void UpdateSize(Size displaySize)
		{
			// A resize builds new params from the new size and passes them to UpdateViewParams.
			UpdateViewParams(new JoystickViewParams(displaySize));
		}

		#endregion 

		#region Creation Support Methods

		protected override TrackPoint CreateTrackPoint(Context c, ManipulatorViewParams viewParams)
		{
			return new TrackPoint(c, viewParams);
		}

		protected override View CreateBackgroundView(Context c, ManipulatorViewParams viewParams)
		{
			var image = new ImageView(c)
			{
				LayoutParameters = viewParams.BackgroundLayoutParams as RelativeLayout.LayoutParams
			};
			image.SetImageResource(viewParams.BackgroundViewImgId);

			return image;
		}

		#endregion 
	}
}
