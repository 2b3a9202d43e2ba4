using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

namespace Common.Util
{
    public class Logger
    {

        #region Fields

        private StreamWriter _streamWriter;

        protected bool UseFirstLogFile = true;

        protected readonly object LockObj = new object();

        private readonly Dictionary<string, DateTime> _errorsRate = new Dictionary<string, DateTime>();

        #endregion

        #region Constructor

        public Logger()
        {
            try
            {
                _streamWriter = CreateStreamWriter();
            }
            catch
            {
                Debug.Assert(false);
            }
        }

        #endregion

        #region Public Functions

        public virtual string GetFilePath()
        {
            lock (LockObj)
            {
#if ANDROID
                var path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
#else
                string path = System.Environment.CurrentDirectory;
#endif
                return Path.Combine(path, UseFirstLogFile ? "errors.txt" : "errors2.txt");
            }
        }

        public string GetLogErrorStrings()
        {
            try
            {
                lock (LockObj)
                {
                    // The logger's own writer keeps the file open for writing, so it is shared.
                    using (var streamReader = new StreamReader(new FileStream(GetFilePath(), FileMode.Open, FileAccess.Read, FileShare.ReadWrite), Encoding.Default))
                    {
                        return streamReader.ReadToEnd();
                    }
                }
            }
            catch
            {
                Debug.Assert(false);
            }
            return string.Empty;
        }

        public void LogError(Exception ex, string typeId, string info, bool criticalError = true)
        {
            try
            {
                lock (LockObj)
                {
                    if (!SkipError(typeId))
                    {
                        ChekFileSize();
                        _streamWriter.WriteLine("{0:dd/MMM H:mm:ss} {1} - {2} ({3})", DateTime.UtcNow, info, ex.Message, typeId);
                    }
                }
            }
            catch
            {
                Debug.Assert(false);
            }
        }

        #endregion

        protected virtual string AboutMessage()
        {
            return string.Empty;
        }

        #region Private Functions

        #region Nonstatic

        private void Clear()
        {
            lock (LockObj)
            {
                _streamWriter.Dispose();
                _errorsRate.Clear();
            }
        }

        private StreamWriter CreateStreamWriter()
        {
            var sw = new StreamWriter(GetFilePath(), false) { AutoFlush = true };
            string aboutMsg = AboutMessage();
            sw.WriteLine(aboutMsg);
            return sw;
        }

        private bool SkipError(string typeId)
        {
            string errorId = typeId + Thread.CurrentThread.ManagedThreadId;
            if (_errorsRate.ContainsKey(errorId))
            {
                return !UpdateLoggingErrorTimeStamp(errorId);
            }
            _errorsRate.Add(errorId, DateTime.UtcNow);
            return false;
        }

        private bool UpdateLoggingErrorTimeStamp(string errorId)
        {
            bool update = (DateTime.UtcNow - _errorsRate[errorId]).TotalSeconds > 1;
            if (update)
            {
                _errorsRate[errorId] = DateTime.UtcNow;
            }
            return update;
        }

        private void ChekFileSize()
        {
            if (_streamWriter.BaseStream.Length < 100000)
                return;

            Clear();
            UseFirstLogFile = !UseFirstLogFile;
            _streamWriter = CreateStreamWriter();
        }

        #endregion

        #endregion

    }
}
