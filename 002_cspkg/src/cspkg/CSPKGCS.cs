/*
 * Defines a header and a body record, each of which turns its public fields into bytes and back in
 * a fixed field order using the tsf4g TDR buffer types. pack writes through a TdrWriteBuf and
 * unpack reads the same length-prefixed layout back. load reads a different fixed-width layout
 * after calling disableEndian on the reader. Every byte-array overload checks the array and size,
 * wraps them in a buffer object and hands off to the buffer overload, which stops at the first
 * result other than TDR_NO_ERROR and returns it. visualize renders fields as text, and getSizeInfo
 * only reports an error code.
 */
namespace cspkg
{
    using tsf4g_tdr_csharp;
    
    
    /// <summary>
    /// Header record whose pack/unpack layout is dwLen (4 bytes), wMagic (2), dwCmd (4), then a
    /// 4-byte length followed by the szOpenid bytes and a zero byte, then dwSequenceId (4) and
    /// dwServerTime (4); with three openid bytes that comes to 4+2+4+4+4+4+4 = 26 bytes.
    /// </summary>
    public class CSPKGHEAD : tsf4g_csharp_interface
    {
        
        public uint dwLen;
        
        /// <summary>
        /// Set to 888 by construct; pack, unpack and load copy it as-is, and nothing here checks
        /// its value.
        /// </summary>
        public ushort wMagic;
        
        public uint dwCmd;
        
        /// <summary>
        /// Fixed 64-byte storage treated as a zero-terminated string by pack and unpack, so at most
        /// 63 content bytes plus the terminator fit; unpack bounds the incoming length by this
        /// array's length.
        /// </summary>
        public byte[] szOpenid;
        
        public uint dwSequenceId;
        
        public uint dwServerTime;
        
        /// <summary>
        /// Defines the version range every pack, unpack and load accepts: a cutVer of 0 or above
        /// CURRVERSION is lowered to CURRVERSION, and one still below BASEVERSION fails. With both
        /// set to 1, every cutVer ends as 1, so TDR_ERR_CUTVER_TOO_SMALL cannot be returned while
        /// these values hold.
        /// </summary>
        public static readonly uint BASEVERSION = 1u;
        
        public static readonly uint CURRVERSION = 1u;
        
        public CSPKGHEAD()
        {
            this.szOpenid = new byte[64];
        }
        
        /// <summary>
        /// Resets only the scalar fields, setting wMagic to 888 and the rest to 0, and returns
        /// TDR_NO_ERROR; szOpenid keeps whatever bytes it already held.
        /// </summary>
        public tsf4g_tdr_csharp.TdrError.ErrorType construct()
        {
            tsf4g_tdr_csharp.TdrError.ErrorType error = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
            this.dwLen = 0;
            this.wMagic = ((ushort)(888));
            this.dwCmd = 0;
            this.dwSequenceId = 0;
            this.dwServerTime = 0;
            return error;
        }
        
        /// <summary>
        /// Rejects a null or empty array, or a size larger than the array, before any write. On
        /// success, buffer is reassigned from getBeginPtr and usedSize gets the byte count written;
        /// on an error, neither is assigned.
        /// </summary>
        public tsf4g_tdr_csharp.TdrError.ErrorType pack(ref byte[] buffer, int size, ref int usedSize, uint cutVer)
        {
            if (((buffer == null) 
                        || ((buffer.GetLength(0) == 0) 
                        || (size > buffer.GetLength(0))))) {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
            }
            tsf4g_tdr_csharp.TdrWriteBuf destBuf = new tsf4g_tdr_csharp.TdrWriteBuf(ref buffer, size);
            tsf4g_tdr_csharp.TdrError.ErrorType error = this.pack(ref destBuf, cutVer);
            if ((error == tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)) {
                buffer = destBuf.getBeginPtr();
                usedSize = destBuf.getUsedSize();
            }
            return error;
        }
        
        /// <summary>
        /// Writes the fields in declaration order and returns the first failing write's code, so
        /// fields written before a failure stay in the writer.
        /// </summary>
        public tsf4g_tdr_csharp.TdrError.ErrorType pack(ref tsf4g_tdr_csharp.TdrWriteBuf destBuf, uint cutVer)
        {
            tsf4g_tdr_csharp.TdrError.ErrorType error = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
            if (((cutVer == 0) 
                        || (CURRVERSION < cutVer))) {
                cutVer = CURRVERSION;
            }
            if ((BASEVERSION > cutVer)) {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            error = destBuf.writeUInt32(this.dwLen);
            if ((error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)) {
                return error;
            }
            error = destBuf.writeUInt16(this.wMagic);
            if ((error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)) {
                return error;
            }
            error = destBuf.writeUInt32(this.dwCmd);
            if ((error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)) {
                return error;
            }
            // The openid is length-prefixed. A 4-byte slot is reserved now and filled at the end,
            // once the written length is known: sizeof_szOpenid_pos remembers where the slot is,
            // and sizeof_szOpenid_begin where the string starts.
            int sizeof_szOpenid_pos = destBuf.getUsedSize();
            error = destBuf.reserve(4);
            if ((error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)) {
                return error;
            }
            int sizeof_szOpenid_begin = destBuf.getUsedSize();
            int refer_szOpenid = tsf4g_tdr_csharp.TdrTypeUtil.cstrlen(this.szOpenid);
            // A length of 64 or more is refused because the zero byte written after the string
            // must also fit within the 64 bytes that unpack accepts; 63 content bytes plus the
            // terminator is the largest case.
            if ((refer_szOpenid >= 64)) {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
            }
            error = destBuf.writeCString(this.szOpenid, refer_szOpenid);
            if ((error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)) {
                return error;
            }
            error = destBuf.writeUInt8(0);
            if ((error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)) {
                return error;
            }
            // Backfills the reserved slot with the number of bytes written since
            // sizeof_szOpenid_begin, which covers the string and its zero byte; if writeCString
            // wrote 3 bytes, the prefix becomes 4.
            error = destBuf.writeUInt32(((uint)((destBuf.getUsedSize() - sizeof_szOpenid_begin))), sizeof_szOpenid_pos);
            if ((error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)) {
                return error;
            }
            error = destBuf.writeUInt32(this.dwSequenceId);
            if ((error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)) {
                return error;
            }
            error = destBuf.writeUInt32(this.dwServerTime);
            if ((error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)) {
                return error;
            }
            return error;
        }
        
        /// <summary>
        /// Unlike pack, this sets usedSize even when unpacking fails, so the caller can see how far
        /// the reader got before the error.
        /// </summary>
        public tsf4g_tdr_csharp.TdrError.ErrorType unpack(ref byte[] buffer, int size, ref int usedSize, uint cutVer)
        {
            if (((buffer == null) 
                        || ((buffer.GetLength(0) == 0) 
                        || (size > buffer.GetLength(0))))) {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
            }
            tsf4g_tdr_csharp.TdrReadBuf srcBuf = new tsf4g_tdr_csharp.TdrReadBuf(ref buffer, size);
            tsf4g_tdr_csharp.TdrError.ErrorType error = this.unpack(ref srcBuf, cutVer);
            usedSize = srcBuf.getUsedSize();
            return error;
        }
        
        /// <summary>
        /// Reads the fields back in the order pack writes them and stops at the first failed read;
        /// fields read before a failure keep their new values, while later ones keep their old
        /// values.
        /// </summary>
        public tsf4g_tdr_csharp.TdrError.ErrorType unpack(ref tsf4g_tdr_csharp.TdrReadBuf srcBuf, uint cutVer)
        {
            tsf4g_tdr_csharp.TdrError.ErrorType error = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
            if (((cutVer == 0) 
                        || (CURRVERSION < cutVer))) {
                cutVer = CURRVERSION;
            }
            if ((BASEVERSION > cutVer)) {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            error = srcBuf.readUInt32(ref this.dwLen);
            if ((error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)) {
                return error;
            }
            error = srcBuf.readUInt16(ref this.wMagic);
            if ((error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)) {
                return error;
            }
            error = srcBuf.readUInt32(ref this.dwCmd);
            if ((error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)) {
                return error;
            }
            uint sizeInfo_szOpenid = 0;
            error = srcBuf.readUInt32(ref sizeInfo_szOpenid);
            if ((error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)) {
                return error;
            }
            // The prefix is checked in this order: it must fit in what remains of the input, must
            // not exceed the szOpenid array (64 bytes as constructed), and must be at least 1 to
            // leave room for the zero byte.
            if ((sizeInfo_szOpenid > srcBuf.getLeftSize())) {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
            }
            if ((sizeInfo_szOpenid > this.szOpenid.GetLength(0))) {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
            }
            if ((1 > sizeInfo_szOpenid)) {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
            }
            error = srcBuf.readCString(ref this.szOpenid, ((int)(sizeInfo_szOpenid)));
            if ((error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)) {
                return error;
            }
            // The last byte read must be zero and must also be the first zero, so the prefix
            // equals the string length plus one. For example, bytes 'ab' followed by two zeros
            // under a prefix of 4 give a length of 2; 2 + 1 is not 4, so the read fails with
            // TDR_ERR_STR_LEN_CONFLICT.
            if (((this.szOpenid[(int)(sizeInfo_szOpenid - 1)] != 0) 
                        || (((tsf4g_tdr_csharp.TdrTypeUtil.cstrlen(this.szOpenid) + 1) != sizeInfo_szOpenid)))) {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
            }
            error = srcBuf.readUInt32(ref this.dwSequenceId);
            if ((error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)) {
                return error;
            }
            error = srcBuf.readUInt32(ref this.dwServerTime);
            if ((error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)) {
                return error;
            }
            return error;
        }
        
        /// <summary>
        /// Wraps the array as unpack does and likewise sets usedSize whether or not load succeeds.
        /// </summary>
        public tsf4g_tdr_csharp.TdrError.ErrorType load(ref byte[] buffer, int size, ref int usedSize, uint cutVer)
        {
            if (((buffer == null) 
                        || ((buffer.GetLength(0) == 0) 
                        || (size > buffer.GetLength(0))))) {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
            }
            tsf4g_tdr_csharp.TdrReadBuf srcBuf = new tsf4g_tdr_csharp.TdrReadBuf(ref buffer, size);
            tsf4g_tdr_csharp.TdrError.ErrorType error = this.load(ref srcBuf, cutVer);
            usedSize = srcBuf.getUsedSize();
            return error;
        }
        
        /// <summary>
        /// Reads a fixed-width layout that differs from pack's: no length prefix precedes szOpenid,
        /// which always takes 64 bytes, giving 4+2+4+64+4+4 = 82 bytes in all.
        /// </summary>
        public tsf4g_tdr_csharp.TdrError.ErrorType load(ref tsf4g_tdr_csharp.TdrReadBuf srcBuf, uint cutVer)
        {
            // srcBuf is passed by ref, so disableEndian is applied to the caller's reader itself,
            // not to a copy.
            srcBuf.disableEndian();
            tsf4g_tdr_csharp.TdrError.ErrorType error = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
            if (((cutVer == 0) 
                        || (CURRVERSION < cutVer))) {
                cutVer = CURRVERSION;
            }
            if ((BASEVERSION > cutVer)) {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            error = srcBuf.readUInt32(ref this.dwLen);
            if ((error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)) {
                return error;
            }
            error = srcBuf.readUInt16(ref this.wMagic);
            if ((error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)) {
                return error;
            }
            error = srcBuf.readUInt32(ref this.dwCmd);
            if ((error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)) {
                return error;
            }
            // Unlike unpack, this makes no length, terminator or string-length check on these 64
            // bytes.
            int sizeInfo_szOpenid = 64;
            error = srcBuf.readCString(ref this.szOpenid, sizeInfo_szOpenid);
            if ((error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)) {
                return error;
            }
            error = srcBuf.readUInt32(ref this.dwSequenceId);
            if ((error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)) {
                return error;
            }
            error = srcBuf.readUInt32(ref this.dwServerTime);
            if ((error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)) {
                return error;
            }
            return error;
        }
        
        /// <summary>
        /// Builds the text in a fresh TdrVisualBuf and copies it to buffer even when a field fails
        /// to print, so buffer may hold a partial dump on error.
        /// </summary>
        public tsf4g_tdr_csharp.TdrError.ErrorType visualize(ref string buffer, int indent, char separator)
        {
            tsf4g_tdr_csharp.TdrVisualBuf destBuf = new tsf4g_tdr_csharp.TdrVisualBuf();
            tsf4g_tdr_csharp.TdrError.ErrorType error = this.visualize(ref destBuf, indent, separator);
            buffer = destBuf.getVisualBuf();
            return error;
        }
        
        /// <summary>
        /// Prints each field in wire order through TdrBufUtil, passing indent and separator
        /// unchanged to every call, and stops at the first failing field; szOpenid goes through
        /// printString rather than printVariable.
        /// </summary>
        public tsf4g_tdr_csharp.TdrError.ErrorType visualize(ref tsf4g_tdr_csharp.TdrVisualBuf destBuf, int indent, char separator)
        {
            tsf4g_tdr_csharp.TdrError.ErrorType error = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
            error = tsf4g_tdr_csharp.TdrBufUtil.printVariable(ref destBuf, indent, separator, "[dwLen]", "{0:d}", this.dwLen);
            if ((error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)) {
                return error;
            }
            error = tsf4g_tdr_csharp.TdrBufUtil.printVariable(ref destBuf, indent, separator, "[wMagic]", "{0:d}", this.wMagic);
            if ((error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)) {
                return error;
            }
            error = tsf4g_tdr_csharp.TdrBufUtil.printVariable(ref destBuf, indent, separator, "[dwCmd]", "{0:d}", this.dwCmd);
            if ((error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)) {
                return error;
            }
            error = tsf4g_tdr_csharp.TdrBufUtil.printString(ref destBuf, indent, separator, "[szOpenid]", this.szOpenid);
            if ((error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)) {
                return error;
            }
            error = tsf4g_tdr_csharp.TdrBufUtil.printVariable(ref destBuf, indent, separator, "[dwSequenceId]", "{0:d}", this.dwSequenceId);
            if ((error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)) {
                return error;
            }
            error = tsf4g_tdr_csharp.TdrBufUtil.printVariable(ref destBuf, indent, separator, "[dwServerTime]", "{0:d}", this.dwServerTime);
            if ((error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)) {
                return error;
            }
            return error;
        }
        
        /// <summary>
        /// Checks the array length and size, then hands off to the overload below, which returns a
        /// fixed code; the result is therefore either TDR_ERR_INVALID_BUFFER_PARAMETER or
        /// TDR_ERR_HAVE_NOT_SET_SIZEINFO.
        /// </summary>
        public tsf4g_tdr_csharp.TdrError.ErrorType getSizeInfo(byte[] buffer, int size, ref uint sizeInfo)
        {
            if (((buffer.GetLength(0) == 0) 
                        || (size > buffer.GetLength(0)))) {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
            }
            tsf4g_tdr_csharp.TdrReadBuf srcBuf = new tsf4g_tdr_csharp.TdrReadBuf(ref buffer, size);
            tsf4g_tdr_csharp.TdrError.ErrorType error = this.getSizeInfo(srcBuf, ref sizeInfo);
            return error;
        }
        
        /// <summary>
        /// Returns TDR_ERR_HAVE_NOT_SET_SIZEINFO without reading srcBuf or changing sizeInfo.
        /// </summary>
        public tsf4g_tdr_csharp.TdrError.ErrorType getSizeInfo(tsf4g_tdr_csharp.TdrReadBuf srcBuf, ref uint sizeInfo)
        {
            return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_HAVE_NOT_SET_SIZEINFO;
        }
    }
    
    
    /// <summary>
    /// Body record: a 4-byte dwDataLen followed by that many szData bytes in pack and unpack, but
    /// by all 64000 bytes in load. pack, unpack and visualize reject a dwDataLen above 64000.
    /// </summary>
    public class CSPKGBODY : tsf4g_csharp_interface
    {
        
        public uint dwDataLen;
        
        /// <summary>
        /// Capacity is 64000 bytes, and only the first dwDataLen of them are used by pack, unpack
        /// and visualize.
        /// </summary>
        public byte[] szData;
        
        public static readonly uint BASEVERSION = 1u;
        
        public static readonly uint CURRVERSION = 1u;
        
        public CSPKGBODY()
        {
            this.szData = new byte[64000];
        }
        
        /// <summary>
        /// Does nothing and returns TDR_NO_ERROR, so dwDataLen and szData keep their current
        /// values.
        /// </summary>
        public tsf4g_tdr_csharp.TdrError.ErrorType construct()
        {
            tsf4g_tdr_csharp.TdrError.ErrorType error = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
            return error;
        }
        
        /// <summary>
        /// Applies the same argument checks as the header's byte-array pack, and writes back buffer
        /// and usedSize only on success.
        /// </summary>
        public tsf4g_tdr_csharp.TdrError.ErrorType pack(ref byte[] buffer, int size, ref int usedSize, uint cutVer)
        {
            if (((buffer == null) 
                        || ((buffer.GetLength(0) == 0) 
                        || (size > buffer.GetLength(0))))) {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
            }
            tsf4g_tdr_csharp.TdrWriteBuf destBuf = new tsf4g_tdr_csharp.TdrWriteBuf(ref buffer, size);
            tsf4g_tdr_csharp.TdrError.ErrorType error = this.pack(ref destBuf, cutVer);
            if ((error == tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)) {
                buffer = destBuf.getBeginPtr();
                usedSize = destBuf.getUsedSize();
            }
            return error;
        }
        
        public tsf4g_tdr_csharp.TdrError.ErrorType pack(ref tsf4g_tdr_csharp.TdrWriteBuf destBuf, uint cutVer)
        {
            tsf4g_tdr_csharp.TdrError.ErrorType error = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
            if (((cutVer == 0) 
                        || (CURRVERSION < cutVer))) {
                cutVer = CURRVERSION;
            }
            if ((BASEVERSION > cutVer)) {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            // The length goes out first, so a dwDataLen of 3 produces 4 length bytes followed by
            // szData[0] to szData[2], 7 bytes in total.
            error = destBuf.writeUInt32(this.dwDataLen);
            if ((error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)) {
                return error;
            }
            // The bound is checked after the length has been written, so on
            // TDR_ERR_REFER_SURPASS_COUNT the writer already holds those 4 bytes.
            if ((this.dwDataLen > 64000)) {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
            }
            // Bytes go out one at a time through writeUInt8; a failure partway returns with the
            // earlier bytes already written.
            for (int i = 0; (i < dwDataLen); i = (i + 1)) {
                error = destBuf.writeUInt8(this.szData[i]);
                if ((error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)) {
                    return error;
                }
            }
            return error;
        }
        
        /// <summary>
        /// Assigns usedSize after the buffer overload runs, whether or not it succeeded.
        /// </summary>
        public tsf4g_tdr_csharp.TdrError.ErrorType unpack(ref byte[] buffer, int size, ref int usedSize, uint cutVer)
        {
            if (((buffer == null) 
                        || ((buffer.GetLength(0) == 0) 
                        || (size > buffer.GetLength(0))))) {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
            }
            tsf4g_tdr_csharp.TdrReadBuf srcBuf = new tsf4g_tdr_csharp.TdrReadBuf(ref buffer, size);
            tsf4g_tdr_csharp.TdrError.ErrorType error = this.unpack(ref srcBuf, cutVer);
            usedSize = srcBuf.getUsedSize();
            return error;
        }
        
        public tsf4g_tdr_csharp.TdrError.ErrorType unpack(ref tsf4g_tdr_csharp.TdrReadBuf srcBuf, uint cutVer)
        {
            tsf4g_tdr_csharp.TdrError.ErrorType error = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
            if (((cutVer == 0) 
                        || (CURRVERSION < cutVer))) {
                cutVer = CURRVERSION;
            }
            if ((BASEVERSION > cutVer)) {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            error = srcBuf.readUInt32(ref this.dwDataLen);
            if ((error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)) {
                return error;
            }
            // The length is bounded before any byte is read, so, with the array as constructed,
            // the loop never indexes past szData's 64000 entries; entries from dwDataLen onward
            // keep whatever they held before.
            if ((this.dwDataLen > 64000)) {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
            }
            for (int i = 0; (i < dwDataLen); i = (i + 1)) {
                error = srcBuf.readUInt8(ref this.szData[i]);
                if ((error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)) {
                    return error;
                }
            }
            return error;
        }
        
        public tsf4g_tdr_csharp.TdrError.ErrorType load(ref byte[] buffer, int size, ref int usedSize, uint cutVer)
        {
            if (((buffer == null) 
                        || ((buffer.GetLength(0) == 0) 
                        || (size > buffer.GetLength(0))))) {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
            }
            tsf4g_tdr_csharp.TdrReadBuf srcBuf = new tsf4g_tdr_csharp.TdrReadBuf(ref buffer, size);
            tsf4g_tdr_csharp.TdrError.ErrorType error = this.load(ref srcBuf, cutVer);
            usedSize = srcBuf.getUsedSize();
            return error;
        }
        
        /// <summary>
        /// Reads dwDataLen and then exactly 64000 bytes, whatever dwDataLen says and with no bound
        /// check on it, so a complete input is 64004 bytes; as in the header's load, disableEndian
        /// is applied to the caller's reader first.
        /// </summary>
        public tsf4g_tdr_csharp.TdrError.ErrorType load(ref tsf4g_tdr_csharp.TdrReadBuf srcBuf, uint cutVer)
        {
            srcBuf.disableEndian();
            tsf4g_tdr_csharp.TdrError.ErrorType error = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
            if (((cutVer == 0) 
                        || (CURRVERSION < cutVer))) {
                cutVer = CURRVERSION;
            }
            if ((BASEVERSION > cutVer)) {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            error = srcBuf.readUInt32(ref this.dwDataLen);
            if ((error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)) {
                return error;
            }
            for (int i = 0; (i < 64000); i = (i + 1)) {
                error = srcBuf.readUInt8(ref this.szData[i]);
                if ((error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)) {
                    return error;
                }
            }
            return error;
        }
        
        /// <summary>
        /// As with the header, the text is returned in buffer even if printing stops early.
        /// </summary>
        public tsf4g_tdr_csharp.TdrError.ErrorType visualize(ref string buffer, int indent, char separator)
        {
            tsf4g_tdr_csharp.TdrVisualBuf destBuf = new tsf4g_tdr_csharp.TdrVisualBuf();
            tsf4g_tdr_csharp.TdrError.ErrorType error = this.visualize(ref destBuf, indent, separator);
            buffer = destBuf.getVisualBuf();
            return error;
        }
        
        /// <summary>
        /// Prints dwDataLen, refuses values over 64000, and prints an array heading with that
        /// count. It then appends each byte as 0x plus two hex digits, with nothing between bytes
        /// and one separator at the end, so bytes 1 and 255 appear as 0x010xff followed by the
        /// separator.
        /// </summary>
        public tsf4g_tdr_csharp.TdrError.ErrorType visualize(ref tsf4g_tdr_csharp.TdrVisualBuf destBuf, int indent, char separator)
        {
            tsf4g_tdr_csharp.TdrError.ErrorType error = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
            error = tsf4g_tdr_csharp.TdrBufUtil.printVariable(ref destBuf, indent, separator, "[dwDataLen]", "{0:d}", this.dwDataLen);
            if ((error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)) {
                return error;
            }
            if ((this.dwDataLen > 64000)) {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
            }
            error = tsf4g_tdr_csharp.TdrBufUtil.printArray(ref destBuf, indent, separator, "[szData]", this.dwDataLen);
            if ((error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)) {
                return error;
            }
            for (int i = 0; (i < dwDataLen); i = (i + 1)) {
                error = destBuf.sprintf("0x{0:x2}", this.szData[i]);
                if ((error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)) {
                    return error;
                }
            }
            error = destBuf.sprintf("{0}", separator);
            if ((error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)) {
                return error;
            }
            return error;
        }
        
        /// <summary>
        /// Applies the same length and size checks as the header's version before handing off to
        /// the overload below.
        /// </summary>
        public tsf4g_tdr_csharp.TdrError.ErrorType getSizeInfo(byte[] buffer, int size, ref uint sizeInfo)
        {
            if (((buffer.GetLength(0) == 0) 
                        || (size > buffer.GetLength(0)))) {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
            }
            tsf4g_tdr_csharp.TdrReadBuf srcBuf = new tsf4g_tdr_csharp.TdrReadBuf(ref buffer, size);
            tsf4g_tdr_csharp.TdrError.ErrorType error = this.getSizeInfo(srcBuf, ref sizeInfo);
            return error;
        }
        
        /// <summary>
        /// As with the header, this returns TDR_ERR_HAVE_NOT_SET_SIZEINFO without reading srcBuf or
        /// setting sizeInfo.
        /// </summary>
        public tsf4g_tdr_csharp.TdrError.ErrorType getSizeInfo(tsf4g_tdr_csharp.TdrReadBuf srcBuf, ref uint sizeInfo)
        {
            return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_HAVE_NOT_SET_SIZEINFO;
        }
    }
}
