/*
 * Serializable settings of one camera channel. Stream format and rotation are stored separately
 * for the main and alternative streams, and the lookup methods select them by StreamType.
 */
using System;
using Common.Helpers;

namespace Manager
{
	[Serializable]
	public class Camera
	{
		public Guid Id;
		public Guid AttachedToServer;
		public string Name;
		public bool IsDisabled;
		public bool IsSoundOn;
		public bool IsPtzOn;
		public bool IsArchivingEnabled;
		public bool AllowedRealtime;
		public bool AllowedArchive;
		public VideoStreamFormat MainStreamFormat;
		public VideoStreamFormat AlternativeStreamFormat;
		public RotationMode MainStreamRotationMode;
		public RotationMode AlternativeStreamRotationMode;

		/// <summary>
		/// Only the id is set here, so the flags start false and the format and rotation fields
		/// hold their enum defaults.
		/// </summary>
		public Camera(Guid id)
		{
			Id = id;
		}

		public bool NeedRotateStream(StreamType streamType)
		{
			// Gives the same answer as checking GetRotationMode against None: any other stream
			// type yields false.
			if (streamType == StreamType.Main && MainStreamRotationMode != RotationMode.None) return true;
			else if (streamType == StreamType.Alternative && AlternativeStreamRotationMode != RotationMode.None) return true;

			return false;
		}

		public RotationMode GetRotationMode(StreamType streamType)
		{
			switch (streamType)
			{
				case StreamType.Main:
					return MainStreamRotationMode;
				case StreamType.Alternative:
					return AlternativeStreamRotationMode;
				default: return RotationMode.None;
			}
		}

		public VideoStreamFormat GetVideoStreamFormat(StreamType streamType)
		{
			switch (streamType)
			{
				case StreamType.Main:
					return MainStreamFormat;
				case StreamType.Alternative:
					return AlternativeStreamFormat;
				// Unknown stream types fall back to MJPEG.
				default: return VideoStreamFormat.MJPEG;
			}
		}
	}
}
