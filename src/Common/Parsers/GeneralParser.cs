/*
 * Base for parsers that read a stream into a growable byte buffer. UpdateBuffer appends each read
 * after dataSize, tailSize counts the bytes past currentPos not yet consumed, and fullCount sums
 * everything read; the base GetNextData returns null.
 */
using System;
using System.IO;
using Common.Util;

namespace Common.Parsers
{
    internal class GeneralParser
    {
        protected const int MaxBuffSize = 2097152;
        protected const int maxRead = 51200;
        protected Stream stream;
        protected byte[] buffer;
        protected int MinReceivedBytes;
        protected int dataSize;
        protected int tailSize;
        protected int currentPos;
        protected int buffSize = 131072;
        protected long fullCount = 0;
        public GeneralParser(Stream stream)
        {
            this.stream = stream;
            buffer = new byte[buffSize];
            currentPos = 0;
            dataSize = 0;
            tailSize = 0;
        }
        /// <summary>
        /// Returns the bytes actually read, which can be fewer than portion and is 0 at end of
        /// stream.
        /// </summary>
        public int UpdateBuffer(int portion)
        {
            CheckAndResize(portion);
            int byteCount = stream.Read(buffer, dataSize, portion);
            dataSize += byteCount;
            tailSize = dataSize - currentPos;
            fullCount += byteCount;
            return byteCount;
        }

        public void CheckAndResize(int portion)
        {

            // Grows by portion while free space is too small, e.g. size 131072 with 120000 used
            // and portion 51200 grows once to 182272; the limit is checked before each growth, so
            // the final size can pass MaxBuffSize by one step.
            for (; buffSize - dataSize < portion; Array.Resize(ref buffer, buffSize + portion), buffSize += portion)
            {
                // ограничение, чтобы не случилась инфинити лоп
                if (buffSize > MaxBuffSize)
                {
                    throw new IOException("Размер буффера " + buffSize.ToString() + " Б (очень мало реального трафика)");
                }

            }
        }

        public void CheckAndResize(ref byte[] buff, int _buffSize, int _dataSize, int portion)
        {

            // Works on the given array instead of the field; _buffSize and _dataSize are copies,
            // so only buff changes for the caller, who reads the new size from buff.Length.
            for (; _buffSize - _dataSize < portion; Array.Resize(ref buff, _buffSize + portion), _buffSize += portion)
            {
                // ограничение, чтобы не случилась инфинити лоп
                if (_buffSize > MaxBuffSize)
                {
                    throw new IOException("Размер буффера " + _buffSize.ToString() + " Б (очень мало реального трафика)");
                }
            }
        }

        public virtual byte[] GetNextData()
        {
            return null;
        }
    }
}
