/*
 * Combinable direction bits; Any sets all eight, Diagonal the four diagonal ones.
 */
using System;

namespace Common.PTZ
{
	[Flags]
	public enum PanTiltDirection
	{
		None = 0,
		Any = 255,
		Left = 1,
		Top = 2,
		Right = 4,
		Bottom = 8,
		LeftTop = 16,
		RightTop = 32,
		RightBottom = 64,
		LeftBottom = 128,
		Diagonal = LeftTop | RightTop | RightBottom | LeftBottom,
	}
}
