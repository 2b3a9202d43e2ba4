/*
 * Splits a byte stream of framed records into payloads. Each frame is a block of CRLF-terminated
 * ASCII header lines, ended by an empty line, followed by a body whose size comes from a
 * Content-Length or DataLen header. GetNextData loops over the inherited buffer, currentPos,
 * dataSize and tailSize: it parses headers through ReadHeader, copies the body out once enough
 * bytes are buffered, and otherwise compacts the unread tail and calls UpdateBuffer. The hasHeader
 * flag carries a parsed header across iterations until its body arrives, and header parsing also
 * fills the public timestamp fields and EndArchive.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace Common.Parsers
{

    class MainParser : GeneralParser
    {
        private bool hasHeader;
        private string contentType;
        private int contentLength;

        public bool EndArchive;
        public string FrameTimeStamp=string.Empty;
        public string BinaryFrameTimestamp = string.Empty;

        public MainParser(Stream stream)
            : base(stream)
        {
            // Header parsing is only attempted once more unread bytes than the length of
            // "Content-Length" (14) are buffered.
            MinReceivedBytes = "Content-Length".Length;
            hasHeader = false;
            contentLength = -1;
            contentType = string.Empty;
        }

        /// <summary>
        /// Scans from currentPos for CR LF pairs and checks each line for known keys. On failure
        /// contentLength goes back to -1 and currentPos stays put, so the whole header is rescanned
        /// after more data arrives.
        /// </summary>
        bool ReadHeader()
        {
            var res = false;

            int pos = currentPos;
            int beg = pos;   // начало строки (указатель)
            int end = 0;     // длина строки 
            int curr = pos + 1;

            while (!res && curr < dataSize)
            {
                if (buffer[pos] == 13 && buffer[curr] == 10)
                {
                    end = Encoding.ASCII.GetString(buffer, beg, pos - beg).Length;
                    beg = curr + 1;

                    // This is the line between the previous CRLF and this one, without the CR; for
                    // "Content-Length: 5\r\n" at offset 0, CR is at 17, end is 17 and s is bytes 0
                    // to 16.
                    var s = Encoding.ASCII.GetString(buffer, pos - end, end); // строки заголов

                    // Because of this lowering, stored values such as contentType and
                    // BinaryFrameTimestamp come out lower case, and the mixed-case keys below
                    // match only through OrdinalIgnoreCase.
                    s = s.ToLower();

                    if (s.StartsWith("content-length", StringComparison.OrdinalIgnoreCase))
                    {
                        // Only the first run of digits is used, so "content-length: 1234" gives
                        // 1234.
                        Match m = Regex.Match(s, @"\d+");
                        if (m != Match.Empty)
                            contentLength = Int32.Parse(m.Value);
                    }
                    if (s.StartsWith("DataLen", StringComparison.OrdinalIgnoreCase))
                    {
                        Match m = Regex.Match(s, @"\d+");
                        if (m != Match.Empty)
                            contentLength = Int32.Parse(m.Value);
                    }
                    if (s.StartsWith("content-type", StringComparison.OrdinalIgnoreCase))
                    {
                        string[] header = s.Split(new char[] { ':' });
                        if (header.Length > 1) contentType = header[1].Trim();
                        // Once set, EndArchive stops later timestamp headers from overwriting
                        // FrameTimeStamp; nothing here clears it.
                        if (contentType == "text/html") EndArchive = true;
                    }
                    if (s.StartsWith("timestamp", StringComparison.OrdinalIgnoreCase))
                    {
                        // The dots in the pattern match any character; with no match, m.ToString()
                        // is empty and FrameTimeStamp becomes empty.
                        Match m = Regex.Match(s, @"\d*.\d*.\d* \d*:\d*:\d*.\d*");
                        if (!EndArchive) FrameTimeStamp = m.ToString();
                    }
                    if (s.StartsWith("boundary", StringComparison.OrdinalIgnoreCase))
                    {
                        Match m = Regex.Match(s, @"\d*.\d*.\d* \d*:\d*:\d*.\d*");
                        if (!EndArchive) FrameTimeStamp = m.ToString();
                    }
                    if (s.StartsWith("BinaryTimestamp", StringComparison.OrdinalIgnoreCase))
                    {
                        string[] header = s.Split(new char[] { ':' });
                        if (header.Length > 1) BinaryFrameTimestamp = header[1].Trim();
                    }
                    // A blank line ends the header only after a positive length has been seen; an
                    // earlier blank line is skipped.
                    res = (s == "" && contentLength > 0);
                }
                pos = curr;
                curr += 1;
            }
            if (res)
            {
                // After the loop, curr is one past the LF of the blank line, so the body starts
                // here.
                currentPos = curr;
                tailSize = dataSize - currentPos;
            }
            else
            {
                contentLength = -1;
            }

            return res;
        }

        public override byte[] GetNextData()
        {
            byte[] img = null;
            contentLength = -1;
            contentType = string.Empty;


            while (img == null)
            {
                // With contentLength 5 and tailSize 8, five bytes are copied, currentPos moves by
                // 5 and the three remaining bytes start the next frame.
                if (tailSize >= contentLength && hasHeader)
                {
                    //Обработка и обновление параметров. 
                    img = new byte[contentLength];
                    Buffer.BlockCopy(buffer, currentPos, img, 0, contentLength);
                    currentPos += contentLength;
                    tailSize = dataSize - currentPos;
                    hasHeader = false;
                    return img;
                }
                else
                {
                    if (tailSize > MinReceivedBytes && !hasHeader)
                    {
                        //Обработка и обновление параметров. 
                        hasHeader = ReadHeader();
                    }
                    if (!hasHeader || tailSize < contentLength)
                    {
                        // When free space after dataSize is under maxRead, the unread tail is
                        // moved to offset 0 so the next read has room.
                        if (buffSize - dataSize < maxRead)
                        {
                            if (tailSize != 0 && currentPos != 0)
                            {
                                if ((tailSize + currentPos) <= buffer.Length)
                                    Buffer.BlockCopy(buffer, currentPos, buffer, 0, tailSize);
                                else
                                    throw (new Exception(
                                                "??????: " +
                                                tailSize.ToString() + " + " +
                                                currentPos.ToString() + " > " +
                                                buffer.Length.ToString()
                                        ));
                            }
                            currentPos = 0;
                            dataSize = tailSize;
                        }
                        // A zero return ends the call with null; hasHeader keeps its value.
                        if (UpdateBuffer(maxRead) == 0) return null;
                    }
                }

            }
            return img;
        }

        /// <summary>
        /// Returns -1 when no header has been parsed successfully.
        /// </summary>
        public int ContentLength
        {
            get
            {
                return contentLength;
            }
        }

        public string ContentType
        {
            get
            {
                return contentType.ToLower();
            }
        }
    }
}
