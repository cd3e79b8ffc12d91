// Replacement for the tsf4g_tdr_csharp library (TDR): a write cursor over a byte array that
// packs integers in network byte order (big-endian) and refuses to write past its size.
namespace tsf4g_tdr_csharp
{
    public class TdrWriteBuf
    {
        private byte[] beginPtr;
        private int length;
        private int position;

        public TdrWriteBuf(ref byte[] buffer, int size)
        {
            beginPtr = buffer;
            length = size;
            position = 0;
        }

        public TdrWriteBuf(int size)
        {
            beginPtr = new byte[size];
            length = size;
            position = 0;
        }

        public byte[] getBeginPtr()
        {
            return beginPtr;
        }

        public int getUsedSize()
        {
            return position;
        }

        public void resetPosition()
        {
            position = 0;
        }

        /// <summary>Skips count bytes, to be filled later by an offset write.</summary>
        public TdrError.ErrorType reserve(int count)
        {
            if (count < 0 || position + count > length)
            {
                return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_WRITE;
            }
            position += count;
            return TdrError.ErrorType.TDR_NO_ERROR;
        }

        public TdrError.ErrorType writeUInt8(byte value)
        {
            if (position + 1 > length)
            {
                return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_WRITE;
            }
            beginPtr[position++] = value;
            return TdrError.ErrorType.TDR_NO_ERROR;
        }

        public TdrError.ErrorType writeUInt16(ushort value)
        {
            if (position + 2 > length)
            {
                return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_WRITE;
            }
            beginPtr[position] = (byte)(value >> 8);
            beginPtr[position + 1] = (byte)value;
            position += 2;
            return TdrError.ErrorType.TDR_NO_ERROR;
        }

        public TdrError.ErrorType writeUInt32(uint value)
        {
            TdrError.ErrorType ret = writeUInt32(value, position);
            if (ret == TdrError.ErrorType.TDR_NO_ERROR)
            {
                position += 4;
            }
            return ret;
        }

        /// <summary>Writes at an absolute offset without moving the cursor.</summary>
        public TdrError.ErrorType writeUInt32(uint value, int pos)
        {
            if (pos < 0 || pos + 4 > length)
            {
                return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_WRITE;
            }
            beginPtr[pos] = (byte)(value >> 24);
            beginPtr[pos + 1] = (byte)(value >> 16);
            beginPtr[pos + 2] = (byte)(value >> 8);
            beginPtr[pos + 3] = (byte)value;
            return TdrError.ErrorType.TDR_NO_ERROR;
        }

        /// <summary>Writes the first count bytes of src as they are (no terminator).</summary>
        public TdrError.ErrorType writeCString(byte[] src, int count)
        {
            if (src == null)
            {
                return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
            }
            if (count < 0 || count > src.Length || position + count > length)
            {
                return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_WRITE;
            }
            System.Buffer.BlockCopy(src, 0, beginPtr, position, count);
            position += count;
            return TdrError.ErrorType.TDR_NO_ERROR;
        }
    }
}
