// Replacement for the tsf4g_tdr_csharp library (TDR): a read cursor over a byte array that
// reads integers in network byte order (big-endian) unless disableEndian() was called, and
// reports a short buffer instead of reading past its size.
namespace tsf4g_tdr_csharp
{
    public class TdrReadBuf
    {
        private byte[] beginPtr;
        private int length;
        private int position;
        private bool isNetEndian = true;

        public TdrReadBuf(ref byte[] buffer, int size)
        {
            beginPtr = buffer;
            length = size;
            position = 0;
        }

        public int getUsedSize()
        {
            return position;
        }

        public int getLeftSize()
        {
            return length - position;
        }

        /// <summary>Later reads take integers in host order (little-endian) as they lie in memory.</summary>
        public void disableEndian()
        {
            isNetEndian = false;
        }

        private ulong ReadAt(int pos, int count)
        {
            ulong value = 0;
            for (int i = 0; i < count; i++)
            {
                int index = isNetEndian ? pos + i : pos + count - 1 - i;
                value = (value << 8) | beginPtr[index];
            }
            return value;
        }

        public TdrError.ErrorType readUInt8(ref byte dest)
        {
            if (position + 1 > length)
            {
                return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
            }
            dest = beginPtr[position++];
            return TdrError.ErrorType.TDR_NO_ERROR;
        }

        public TdrError.ErrorType readUInt16(ref ushort dest)
        {
            if (position + 2 > length)
            {
                return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
            }
            dest = (ushort)ReadAt(position, 2);
            position += 2;
            return TdrError.ErrorType.TDR_NO_ERROR;
        }

        public TdrError.ErrorType readUInt32(ref uint dest)
        {
            TdrError.ErrorType ret = readUInt32(ref dest, position);
            if (ret == TdrError.ErrorType.TDR_NO_ERROR)
            {
                position += 4;
            }
            return ret;
        }

        /// <summary>Reads at an absolute offset without moving the cursor.</summary>
        public TdrError.ErrorType readUInt32(ref uint dest, int pos)
        {
            if (pos < 0 || pos + 4 > length)
            {
                return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
            }
            dest = (uint)ReadAt(pos, 4);
            return TdrError.ErrorType.TDR_NO_ERROR;
        }

        /// <summary>Reads at an absolute offset without moving the cursor.</summary>
        public TdrError.ErrorType readInt32(ref int dest, int pos)
        {
            uint value = 0;
            TdrError.ErrorType ret = readUInt32(ref value, pos);
            if (ret == TdrError.ErrorType.TDR_NO_ERROR)
            {
                dest = (int)value;
            }
            return ret;
        }

        /// <summary>Copies the next count bytes into dest as they are.</summary>
        public TdrError.ErrorType readCString(ref byte[] dest, int count)
        {
            if (dest == null)
            {
                return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
            }
            if (count > dest.Length)
            {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
            }
            if (count < 0 || position + count > length)
            {
                return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
            }
            System.Buffer.BlockCopy(beginPtr, position, dest, 0, count);
            position += count;
            return TdrError.ErrorType.TDR_NO_ERROR;
        }
    }
}
