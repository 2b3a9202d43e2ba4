/*
 * Plain data describing what a camera can do: PtzCapabilities carries PTZ feature flags and two
 * direction masks, from which its properties derive whether any, continuous or diagonal movement
 * is possible, and CameraCapabilities pairs it with a Resolution, both null until assigned.
 */
namespace Common.PTZ
{
	public class PtzCapabilities
	{
		public bool HomePositionSupports;

		public bool MoveToSupports;

		public bool AreaZoomSupports;

		public bool ZoomSupports;
		public bool ContiniousZoomSupports;

		public bool AbsoluteZoomSupports;

		public bool MaxMinZoomSupports;

		public bool AutoFocusSupports;

		public bool ManualFocusSupports;
		public bool ContiniousFocusSupports;

		public bool AutoIrisSupports;

		public bool ManualIrisSupports;

		public bool InfraredLightSupports;

		public bool WipersControlSupports;

		public bool WasherControlSupports;

		 
		public bool SupportMoving
		{
			get  {
				return SupportedStepMoveDirections!=PanTiltDirection.None || SupportedContiniousMoveDirections != PanTiltDirection.None;
			}
		}


		public bool ContiniousMovingSupports {
			get {
				return SupportedContiniousMoveDirections!= PanTiltDirection.None;
			}
		}
				

		/// <summary>
		/// Diagonal moving needs every bit of the Diagonal mask set in either the step or the
		/// continuous directions, not just one of them.
		/// </summary>
		public bool SupportDiagonalMoving {
			get {
				return (SupportedStepMoveDirections & PanTiltDirection.Diagonal) == PanTiltDirection.Diagonal || (SupportedContiniousMoveDirections & PanTiltDirection.Diagonal) == PanTiltDirection.Diagonal;
			}

		}

		public PanTiltDirection SupportedStepMoveDirections = PanTiltDirection.None;
		/// <summary>
		/// Continuous directions start as Any, so a fresh instance reports SupportMoving and
		/// ContiniousMovingSupports as true until this field is set.
		/// </summary>
		public PanTiltDirection SupportedContiniousMoveDirections = PanTiltDirection.Any;
	}
	public class Resolution
	{
		public int Width;
		public int Height;
	}
	public class CameraCapabilities
	{
		 
		public PtzCapabilities PtzCapabilities;
		 
		public Resolution Resolution;


	}
}
