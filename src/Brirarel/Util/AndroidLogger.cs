/*
 * Logs to external storage. GetFilePath returns one of two error files in its root, chosen by
 * UseFirstLogFile under the base lock. AboutMessage builds a header from a localized version
 * string, the OS version, and the brand and model. TryFileUri makes the application log file
 * readable by all and returns a file URI for it.
 */
using Android.Net;
using Common.Util;
using System.IO;

namespace Brirarel.Util
{
    public class AndroidLogger : Logger
    {
        public override string GetFilePath()
        {
            string androidLogPath;
            lock (LockObj)
            {
                androidLogPath = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;
                var logName = UseFirstLogFile ? "errors.txt" : "errors2.txt";
                return Path.Combine(androidLogPath, logName);
            }
        }

        protected override string AboutMessage()
        {
            var version = AndroidApplicationManager.AndroidOsHelper.CurrentVersion.Version.GetVersionString();
            var deviceName = string.Format("{0} {1}", Android.OS.Build.Brand, Android.OS.Build.Model);
            return string.Format("Brirarel: {0} OS: {1} Model: {2}",
                                 Localization.MyLocalization.Strings.Version, version, deviceName);
        }

        public bool TryFileUri(out Uri uri)
        {
            uri = null;
            try
            {
                var file = new Java.IO.File(Manager.ApplicationManager.Log.GetFilePath());
                file.SetReadable(true, false);
                uri = Uri.FromFile(file);
            }
            catch
            {
                // Any exception leaves uri null and the method returns false; Debug.Assert only
                // acts in debug builds.
                System.Diagnostics.Debug.Assert(false);
            }
            return uri != null;
        }
    }
}
