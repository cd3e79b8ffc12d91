/*
 * Top-level packet made of a head and a body, with paired routines to pack it into a byte buffer,
 * unpack or load it back, print it as text and read just its leading length. Each pack, unpack and
 * load routine first settles the requested cut version against BASEVERSION and CURRVERSION. The
 * routines then work on the head and then the body, in that order, stopping at the first error
 * code. Byte-array overloads validate the array and wrap it in a TDR read or write buffer before
 * calling the buffer-based overloads. The namespace also carries protocol constants and static
 * library metadata.
 */
using System;
using JsonFx.Json;
using JsonFx.Serialization;
using JsonFx.Serialization.Resolvers;
using tsf4g_csharp_interface = tsf4g_tdr_csharp.tsf4g_csharp_interface;
namespace cspkg{
using System;
using JsonFx.Json;
using JsonFx.Serialization;
using JsonFx.Serialization.Resolvers;
using tsf4g_csharp_interface = tsf4g_tdr_csharp.tsf4g_csharp_interface;
public class CSPKG : tsf4g_csharp_interface
{
    public static readonly uint BASEVERSION = 1;
    public static readonly uint CURRVERSION = 1;
    public CSPKGHEAD stHead;
    public CSPKGBODY stBody;
    /// <summary>
    /// Both parts are allocated up front, so the other routines can use them without null checks.
    /// </summary>
    public CSPKG()
    {
        stHead = new CSPKGHEAD();
        stBody = new CSPKGBODY();
    }
    /// <summary>
    /// Constructs the head, then the body. If the head fails, its error is returned and the body is
    /// not constructed.
    /// </summary>
    public tsf4g_tdr_csharp.TdrError.ErrorType construct()
    {
        tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

        iRet = stHead.construct();
        if (iRet !=  tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            return iRet;

        iRet = stBody.construct();
        if (iRet !=  tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            return iRet;

        return iRet;
    }

    /// <summary>
    /// Rejects a null or empty array, or a size larger than the array. buffer and usedSize are
    /// replaced only on success, so a failed pack leaves them as the caller passed them.
    /// </summary>
    public tsf4g_tdr_csharp.TdrError.ErrorType pack(ref byte[] buffer, int size, ref int usedSize, uint cutVer)
    {
        if (buffer == null || buffer.GetLength(0) == 0 || size > buffer.GetLength(0))
        {
            return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
        }
        tsf4g_tdr_csharp.TdrWriteBuf destBuf = new tsf4g_tdr_csharp.TdrWriteBuf(ref buffer, size);
        tsf4g_tdr_csharp.TdrError.ErrorType iRet = pack(ref destBuf, cutVer);
        if (iRet == tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            buffer = destBuf.getBeginPtr();
            usedSize = destBuf.getUsedSize();
        }
        return iRet;
    }

    public tsf4g_tdr_csharp.TdrError.ErrorType pack(ref tsf4g_tdr_csharp.TdrWriteBuf destBuf, uint cutVer)
    {
        tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

        // A cut version of 0 or above CURRVERSION becomes CURRVERSION, and anything still below
        // BASEVERSION is refused. With both constants at 1, a request for 0 or for 5 packs as
        // version 1.
        if (cutVer == 0 || CURRVERSION < cutVer)
        {
            cutVer = CURRVERSION;
        }


        if (BASEVERSION > cutVer)
        {
            return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
        }


        // Remembers where the packet begins, so its total length can be written back there once
        // the body has been packed.
        int pbpkg_lenFieldUsedSize = destBuf.getUsedSize();

        int pbpkg_lenFieldoff = destBuf.getUsedSize();

        iRet = stHead.pack(ref destBuf, cutVer);
        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }
        iRet = stBody.pack(ref destBuf, cutVer);
        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }
        // The length counts every byte from the packet start through the end of the body, head
        // included. For example, a 20-byte head and a 100-byte body give 120, which is written as
        // a 32-bit value at the start offset, over what the head put there.
        int pbpkg_lenFieldValue = destBuf.getUsedSize() - pbpkg_lenFieldoff;

        iRet = destBuf.writeUInt32((uint)(pbpkg_lenFieldValue), pbpkg_lenFieldUsedSize);
        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }



        return iRet;
    }

    /// <summary>
    /// usedSize is set from the read buffer even when unpacking fails, reporting how far reading
    /// got.
    /// </summary>
    public tsf4g_tdr_csharp.TdrError.ErrorType unpack(ref byte[] buffer, int size, ref int usedSize, uint cutVer)
    {
        if (buffer == null || buffer.GetLength(0) == 0 || size > buffer.GetLength(0))
        {
            return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
        }
        tsf4g_tdr_csharp.TdrReadBuf srcBuf = new tsf4g_tdr_csharp.TdrReadBuf(ref buffer, size);
        tsf4g_tdr_csharp.TdrError.ErrorType iRet = unpack(ref srcBuf, cutVer);
        usedSize = srcBuf.getUsedSize();	

        return iRet;
    }

    public tsf4g_tdr_csharp.TdrError.ErrorType unpack(ref tsf4g_tdr_csharp.TdrReadBuf srcBuf, uint cutVer)
    {
        tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
        uint pbpkg_lenField = 0; 

        // Reads the 32-bit length at the current read position and stops if fewer bytes remain
        // than it states. This check comes before the cut version is checked.
        iRet = srcBuf.readUInt32(ref pbpkg_lenField, srcBuf.getUsedSize());
        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }
        if (srcBuf.getLeftSize() < pbpkg_lenField)
        {
            return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
        }
        if (cutVer == 0 || CURRVERSION < cutVer)
        {
            cutVer = CURRVERSION;
        }


        if (BASEVERSION > cutVer)
        {
            return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
        }


        iRet = stHead.unpack(ref srcBuf, cutVer);
        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }

        iRet = stBody.unpack(ref srcBuf, cutVer);
        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }
        return iRet;
    }

    public tsf4g_tdr_csharp.TdrError.ErrorType load(ref byte[] buffer, int size, ref int usedSize, uint cutVer)
    {
        if (buffer == null || buffer.GetLength(0) == 0 || size > buffer.GetLength(0))
        {
            return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
        }
        tsf4g_tdr_csharp.TdrReadBuf srcBuf = new tsf4g_tdr_csharp.TdrReadBuf(ref buffer, size);
        tsf4g_tdr_csharp.TdrError.ErrorType iRet = load(ref srcBuf, cutVer);
        usedSize = srcBuf.getUsedSize();	

        return iRet;
    }

    /// <summary>
    /// Follows the same flow as unpack, but calls disableEndian on the buffer first and checks the
    /// cut version before the length field. It then calls load on the head and then the body.
    /// </summary>
    public tsf4g_tdr_csharp.TdrError.ErrorType load(ref tsf4g_tdr_csharp.TdrReadBuf srcBuf, uint cutVer)
    {
        srcBuf.disableEndian();
        tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

        if (cutVer == 0 || CURRVERSION < cutVer)
        {
            cutVer = CURRVERSION;
        }


        if (BASEVERSION > cutVer)
        {
            return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
        }


        uint pbpkg_lenField = 0; 

        iRet = srcBuf.readUInt32(ref pbpkg_lenField, srcBuf.getUsedSize());
        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }
        if (srcBuf.getLeftSize() < pbpkg_lenField)
        {
            return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
        }

        iRet = stHead.load(ref srcBuf, cutVer);

        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }

        iRet = stBody.load(ref srcBuf, cutVer);

        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }
        return iRet;
    }

    public tsf4g_tdr_csharp.TdrError.ErrorType visualize(ref String buffer, int indent, char separator)
    {
        tsf4g_tdr_csharp.TdrVisualBuf  destBuf = new tsf4g_tdr_csharp.TdrVisualBuf();
        tsf4g_tdr_csharp.TdrError.ErrorType iRet = visualize(ref destBuf, indent, separator);
        buffer = destBuf.getVisualBuf();
        return iRet;
    }

    /// <summary>
    /// Each part gets a label line, then its fields one indent deeper. A negative indent is passed
    /// down unchanged instead of being incremented.
    /// </summary>
    public tsf4g_tdr_csharp.TdrError.ErrorType visualize(ref tsf4g_tdr_csharp.TdrVisualBuf destBuf, int indent, char separator)
    {
        tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
        iRet = tsf4g_tdr_csharp.TdrBufUtil.printVariable(ref destBuf, indent, separator, "[stHead]", true);
        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }
        if (0 > indent)
        {
            iRet = stHead.visualize(ref destBuf, indent, separator);
        }
        else
        {
            iRet = stHead.visualize(ref destBuf, indent+1, separator);
        }
        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }
        iRet = tsf4g_tdr_csharp.TdrBufUtil.printVariable(ref destBuf, indent, separator, "[stBody]", true);
        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }
        if (0 > indent)
        {
            iRet = stBody.visualize(ref destBuf, indent, separator);
        }
        else
        {
            iRet = stBody.visualize(ref destBuf, indent+1, separator);
        }
        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }
        return iRet;
    }

    /// <summary>
    /// Reports only the leading length field, so a caller can learn how many bytes the whole packet
    /// spans before unpacking it. sizeInfo is left unchanged if the read fails.
    /// </summary>
    public tsf4g_tdr_csharp.TdrError.ErrorType getSizeInfo(byte[] buffer, int size, ref uint sizeInfo)
    {
        if (buffer.GetLength(0) == 0 || size > buffer.GetLength(0))
        {
            return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
        }
        tsf4g_tdr_csharp.TdrReadBuf srcBuf = new tsf4g_tdr_csharp.TdrReadBuf(ref buffer, size);
        tsf4g_tdr_csharp.TdrError.ErrorType iRet = getSizeInfo(srcBuf,ref sizeInfo);
        return iRet;
    }

    public tsf4g_tdr_csharp.TdrError.ErrorType getSizeInfo(tsf4g_tdr_csharp.TdrReadBuf srcBuf, ref uint sizeInfo)
    {
        tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
        uint pbpkg_lenField = 0; 

        iRet = srcBuf.readUInt32(ref pbpkg_lenField, srcBuf.getUsedSize());
        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }
        sizeInfo = pbpkg_lenField;
        return iRet;
    }

}
}
namespace cspkg{
using System;



////////////////////////////////////////////////////
/////////   cspkgMacros Interface  ///////////////
///////////////////////////////////////////////////
/// <summary>
/// constants defined in cspkgMacros 
/// </summary>
public class cspkgMacros
{
    /// <summary>
    /// Compile-time limits and a magic value for the cspkg protocol; CSPKG in this file references
    /// none of them.
    /// </summary>
    public const int MAX_OPENID_LEN = 64;
    public const int CS_PROTOCOL_MAGIC = 888;
    public const int CSPKGBODY_DATA_MAX_SIZE = 64000;
}
}
namespace cspkg{
using System;

/// <summary>
/// Static description of the message library. getVersion returns 1, the same value as
/// CSPKG.CURRVERSION.
/// </summary>
public class MetaLib
{

    public static int getVersion()
    {
        return (int)(1);
    }

    public static string getName()
    {
        return "cspkg";
    }

    public static string getMd5Sum()
    {
        return "d2efeaa4070087bd18317a6ce4910f88";
    }

    public static string getTdrVersion()
    {
        return "2.6.6, build at 20131008";
    }
}
}
