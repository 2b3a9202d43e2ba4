using System;

namespace Common.Util
{
    /// <summary>
    /// Класс, который разбивает байтовый массив на блоки equal sizes
    /// </summary>
    public class BlocksReader
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="granularity">Размер блока</param>
        public BlocksReader(int granularity)
        {
            // The carry buffer is created by the Granularity setter below, so it must not be
            // assigned after it.
            _innerBuff = null;
            _tailSize = 0;
            Granularity = granularity;
        }


        /// <summary>
        /// One instance is reused by every ProcessData call, so a returned chunk is only valid
        /// until the next call.
        /// </summary>
        private readonly ByteDataChunk _resultDataChunk = new ByteDataChunk();

        //length of block
        private int _iGranularity;

        //this buffer is shared between ProcessData* operations
        private byte[] _innerBuff;

        /// <summary>
        /// Output buffer for ProcessData; it only grows, so its Length can exceed the Length of the
        /// returned chunk.
        /// </summary>
        private byte[] _finalBuff;

        /// <summary>
        /// Count of leftover bytes at the start of _innerBuff that did not fill a whole block;
        /// always less than the granularity after a call.
        /// </summary>
        private int _tailSize;


        /// <summary>
        /// Разбивает массив на блоки одного размера. Если полученный массив не кратен размеру блока, то остаток сохраняется в промежуточном буфера, для обработки следующим вызовом метода.
        /// </summary>
        /// <param name="buffer">Массив для разбивки на блоки</param>
        /// <returns>Блок для обработки. Остаток не кратный размеру блока, сохраняется в промежуточном буфера, для обработки следующим вызовом метода</returns>
        public ByteDataChunk ProcessData(byte[] buffer)
        {
            return ProcessData(buffer, 0, buffer.Length);
        }


        /// <summary>
        /// Разбивает массив на блоки одного размера. Если полученный массив не кратен размеру блока, то остаток сохраняется в промежуточном буфера, для обработки следующим вызовом метода.
        /// </summary>
        /// <param name="byteDataChunk">Массив для разбивки на блоки</param>
        /// <returns>Блок для обработки. Остаток не кратный размеру блока, сохраняется в промежуточном буфера, для обработки следующим вызовом метода</returns>
        public ByteDataChunk ProcessData(ByteDataChunk byteDataChunk)
        {
            return ProcessData(byteDataChunk.Buffer, byteDataChunk.BeginOffset, byteDataChunk.Length);
        }

        /// <summary>
        /// Разбивает массив на блоки одного размера. Если полученный массив не кратен размеру блока, то остаток сохраняется в промежуточном буфера, для обработки следующим вызовом метода.
        /// </summary>
        /// <param name="buffer">Массив для разбивки на блоки</param>
        /// <param name="offset">смещение в массиве</param>
        /// <param name="size">Размер обрабатываемого блока данных</param>
        /// <returns>Блок для обработки. Остаток не кратный размеру блока, сохраняется в промежуточном буфера, для обработки следующим вызовом метода</returns>
        public ByteDataChunk ProcessData(byte[] buffer, int offset, int size)
        {
            // Worked example: granularity 4, tail 3, size 6 gives 9 bytes, two blocks (8 bytes)
            // and a new tail of 1.
            int iBcount = _tailSize + size;

            int iCount = iBcount / _iGranularity;

            // Not enough for a whole block: the input is added to the tail and null is returned,
            // so callers must handle null.
            if (iCount == 0)
            {
                Buffer.BlockCopy(buffer, offset, _innerBuff, _tailSize, size);
                _tailSize = _tailSize + size;
                return null;
            }

            int processingCount = iCount * _iGranularity;

            // Reused between calls to avoid allocating per packet; the old contents of the
            // returned chunk are overwritten next time.
            if (_finalBuff == null || _finalBuff.Length < processingCount)
                _finalBuff = new byte[processingCount];

            // The saved tail goes first so byte order across calls is kept.
            if (_tailSize != 0)
                Buffer.BlockCopy(_innerBuff, 0, _finalBuff, 0, _tailSize);

            // Only processingCount - _tailSize bytes come from the input, because the tail already
            // fills the start of the block run.
            Buffer.BlockCopy(buffer, offset, _finalBuff, _tailSize, processingCount - _tailSize);

            // Whatever the input leaves beyond the whole blocks; with the example above, 6 - 8 + 3
            // = 1.
            int tailSaveSize = size - processingCount + _tailSize;

            // The tail is copied out of the caller's buffer now, because that buffer may be reused
            // before the next call.
            if (tailSaveSize != 0) Buffer.BlockCopy(buffer, offset + processingCount - _tailSize, _innerBuff, 0, tailSaveSize);

            _tailSize = tailSaveSize;

            _resultDataChunk.Buffer = _finalBuff;
            _resultDataChunk.BeginOffset = 0;
            _resultDataChunk.Length = processingCount;

            return _resultDataChunk;
        }


        /// <summary>
        /// Разбивает массив на блоки одного размера. Если полученный массив не кратен размеру блока, то остаток сохраняется в промежуточном буфере, для обработки следующим вызовом метода.
        /// </summary>
        /// <param name="buffer">Массив для разбивки на блоки</param>
        /// <returns>Массив блоков для обработки. Остаток не кратный размеру блока, сохраняется в промежуточном буфера, для обработки следующим вызовом метода</returns>
        public ByteDataChunk[] ProcessDataBlockByBlock(byte[] buffer)
        {
            return ProcessDataBlockByBlock(buffer, 0, buffer.Length);
        }


        /// <summary>
        /// Разбивает массив на блоки одного размера. Если полученный массив не кратен размеру блока, то остаток сохраняется в промежуточном буфере, для обработки следующим вызовом метода.
        /// </summary>
        /// <param name="byteDatChunk">Массив для разбивки на блоки</param>
        /// <returns>Массив блоков для обработки. Остаток не кратный размеру блока, сохраняется в промежуточном буфера, для обработки следующим вызовом метода</returns>
        public ByteDataChunk[] ProcessDataBlockByBlock(ByteDataChunk byteDatChunk)
        {
            return ProcessDataBlockByBlock(byteDatChunk.Buffer, byteDatChunk.BeginOffset, byteDatChunk.Length);
        }


        /// <summary>
        /// Разбивает массив на блоки одного размера. Если полученный массив не кратен размеру блока, то остаток сохраняется в промежуточном буфере, для обработки следующим вызовом метода.
        /// </summary>
        /// <param name="buffer">Массив для разбивки на блоки</param>
        /// <param name="offset">Смещение в массиве</param>
        /// <param name="size">Размер обрабатываемого блока данных</param>
        /// <returns>Массив блоков для обработки. Остаток не кратный размеру блока, сохраняется в промежуточном буфере, для обработки следующим вызовом метода</returns>
        public ByteDataChunk[] ProcessDataBlockByBlock(byte[] buffer, int offset, int size)
        {
            // Worked example: granularity 4, tail 3, size 6 gives 9 bytes, so two chunks are
            // returned and 1 byte is kept.
            int realSize = _tailSize + size;

            int resultIterations = realSize/_iGranularity;

            if (resultIterations == 0)
            {
                Buffer.BlockCopy(buffer, offset, _innerBuff, _tailSize, size);
                _tailSize = _tailSize + size;
                return null;
            }

            // A new array is allocated per call, but the chunks may point into the caller's
            // buffer, see below.
            var result = new ByteDataChunk[resultIterations];
            int endOffset = offset + size;

            for (int i = 0; i < resultIterations; i++)
            {
                // Only the first iteration can meet a non-zero tail, since the tail is cleared
                // inside this branch.
                if (_tailSize != 0)
                {
                    // The joined block lives in _finalBuff, which is shared with ProcessData and
                    // reused by the next call that joins a tail.
                    if(_finalBuff == null || _finalBuff.Length < _iGranularity)
                        _finalBuff = new byte[_iGranularity];

                    Buffer.BlockCopy(_innerBuff, 0, _finalBuff, 0, _tailSize);

                    // Bytes the input must supply to finish the block that started with the tail;
                    // with tail 3 and granularity 4 this is 1.
                    int fillSize = _iGranularity - _tailSize;

                    Buffer.BlockCopy(buffer, offset, _finalBuff, _tailSize, fillSize);

                    _tailSize = 0;

                    offset += fillSize;

                    result[i] = new ByteDataChunk(_finalBuff, 0, _iGranularity);
                }
                else
                {
                    // No copy: the chunk points straight into the caller's buffer, so that buffer
                    // must not change while the chunks are used.
                    result[i] = new ByteDataChunk(buffer, offset, _iGranularity);
                    offset += _iGranularity;
                }
            }

            // endOffset was taken before offset moved through the blocks, so this is the input
            // left after the last whole block.
            int tailSize = endOffset - offset;

            if(tailSize != 0) Buffer.BlockCopy(buffer, offset, _innerBuff, 0, tailSize);

            _tailSize = tailSize;

            return result;
        }

        /// <summary>
        /// Сброс внутреннего буфера
        /// </summary>
        public void Reset()
        {
            // Only the tail count is cleared; the bytes stay in the buffer and are overwritten by
            // later calls.
            _tailSize = 0;
        }


        /// <summary>
        /// Длинна блока
        /// </summary>
        public int Granularity
        {
            get { return _iGranularity; }
            set
            {
                // Same value: the buffer and the saved tail are kept unchanged.
                if(_iGranularity == value) return;

                _iGranularity = value;

                // The carry buffer holds at most one block, so it is resized to the new
                // granularity, and the saved tail is cut to what it keeps.
                var temp = new byte[_iGranularity];
                if(_innerBuff != null)
                    Buffer.BlockCopy(_innerBuff, 0, temp, 0, Math.Min(_iGranularity, _tailSize));
                _innerBuff = temp;
                _tailSize = Math.Min(_iGranularity, _tailSize);
            }
        }
    }
}
