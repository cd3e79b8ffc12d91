/*
 * Encrypts and decrypts byte buffers with a TEA-style block cipher. The cipher runs 16 rounds on
 * big-endian 32-bit words with a 16-byte key, and its 8-byte blocks are chained by cross-XOR.
 * oi_symmetry_encrypt2 builds a stream of a header byte carrying the pad count, 0–7 random pad
 * bytes, two random salt bytes, the payload and seven zero bytes, then encrypts it block by block.
 * oi_symmetry_encrypt2_len predicts the size of that stream. oi_symmetry_decrypt2 unwinds the
 * chain, skips header, pad and salt, copies out the payload, and rejects input whose trailing
 * seven bytes are not zero.
 */
using System;
using System.Net;
using System.Security.Cryptography;
using UnityEngine;
using System.Collections.Generic;

public class TConndUtil
{
	public const int SALT_LEN = 2;	/* salt length*/
	/// <summary>
	/// Number of zero bytes appended after the payload; decryption requires them to come back as
	/// zero.
	/// </summary>
	public const int ZERO_LEN = 7;
	
	
	// algo constants
	private const uint DELTA = 0x9E3779B9;
	/// <summary>
	/// Rounds per block in both directions; the decryptor's starting sum depends on this count.
	/// </summary>
	private const int ROUNDS = 16;
	private const int LOG_ROUNDS = 4;
	
	
	public TConndUtil ()
	{
	}
	
	/// <summary>
	/// pInBuf解密前的串.
	/// nInBufLen的长度,需为8的倍数. 
	/// pKey为密钥. 
	/// pOutBuf为解密后的数据. 
	/// pOutBufLen为解密后缓存的长度. 
	/// 返回值, 如果成功返回TRUE;失败返回FALSE. 
	/// </summary>
	/// <param name='pInBuf'>
	/// P in buf.
	/// </param>
	/// <param name='nInBufLen'>
	/// N in buf length.
	/// </param>
	/// <param name='pKey'>
	/// P key.
	/// </param>
	/// <param name='pOutBuf'>
	/// P out buf.
	/// </param>
	/// <param name='pOutBufLen'>
	/// P out buf length.
	/// </param>
	public static bool oi_symmetry_decrypt2(byte[] pInBuf
	                                        , int nInBufLen
	                                        , byte[] pKey
	                                        , byte[] pOutBuf
	                                        , ref int pOutBufLen)
	{
		// zero holds the current block after decryption but before un-chaining, dest the current
		// ciphertext block, and iv_crypt the previous ciphertext block that is XORed with zero to
		// give plaintext.
		int outLength;
		byte[] zero = new byte[8];
		byte[] iv_plain = new byte[8];
		byte[] iv_crypt = new byte[8];
		byte[] dest = new byte[8];
		int destIndex = 0;
		int srcIndex = 0;
		int i, prePlainLen;
		int inBufPos = 0;
		int outBufIndex = 0;
		//检查，确定密文长度合法 
		if (nInBufLen % 8 != 0 || nInBufLen < 16)
		{
			// Sixteen bytes is the smallest output of the encryptor: an empty payload gives
			// 1+6+2+0+7.
			return false;
		}
		
		//解第一个8字节块,要拿到元数据长度信息 
		TeaDecryptECB(pInBuf, inBufPos, pKey, zero,outBufIndex);
		
		//密文的第一个字节，低3位是填充长度，判断明文长度合法 
		prePlainLen = zero[0] & 0x7;
		// Example: a 16-byte input whose header says 1 pad byte gives 16-1-1-2-7 = 5 payload
		// bytes.
		outLength = nInBufLen - 1/*PadLen*/ - prePlainLen - SALT_LEN - ZERO_LEN;
		
		// pOutBufLen comes in as the capacity of pOutBuf and goes out as the payload length. A
		// too-small buffer or a negative length fails before anything is written.
		if (pOutBufLen < outLength || outLength < 0)
		{
			return false;
		}
		
		pOutBufLen = outLength;
		
		//开始解密了. 
		//算法特点，当前块的明文，是要通过"异或"下一块的密文中做的. 
		// 这个是解密，当前块是前一块的密文. 
		for (i = 0; i < 8; i++)
		{
			iv_plain[i] = 0;
		}
		//IV初始化为全0，从第二块开始解密 
		
		Buffer.BlockCopy(iv_plain, 0, iv_crypt, 0, 8);
		// The first ciphertext block is kept in dest so that it becomes iv_crypt when the second
		// block is decrypted.
		Buffer.BlockCopy(pInBuf, inBufPos, dest, 0, 8);
		inBufPos = inBufPos + 8;
		destIndex += 8;
		// srcIndex设置为第二个8字节块的下标.现在srcIndex的开始值是1(从0开始) 
		srcIndex = 1;
		
		//偏移量更此时指得块相关。 
		srcIndex += prePlainLen;
		
		
		//开始解密第二块, 注意这里, 前一块密文异或当前块密文. 
		//开始解密第二块。 根据srcindex的开始值判定。
		//需要注意的是此时的srcIndex不在0的位置上
		i = 1;
		// Skips the two salt bytes. When srcIndex reaches 8, the next block is decrypted and
		// reading restarts at its first byte.
		while (i <= 2)
		{
			if (srcIndex < 8)
			{
				srcIndex++;
				i++;
			}
			else if (srcIndex == 8)
			{
				// XORing the stored block with the next ciphertext cancels the encryptor's output
				// XOR, so decrypting it yields that block's chained plaintext. The previous
				// ciphertext, now in iv_crypt, removes the remaining chaining.
				Buffer.BlockCopy(dest, 0, iv_crypt, 0, 8);
				
				//对加密数据进行解密 
				Buffer.BlockCopy(pInBuf, inBufPos, dest, 0, 8);
				
				//异或前一块密文解密后的数, 得到真正明文 
				for (int j = 0; j < 8; j++)
				{
					// Stops with failure if the next block would run past nInBufLen.
					if (destIndex + j >= nInBufLen)
					{
						return false;
					}
					
					zero[j] = (byte)(zero[j] ^ pInBuf[inBufPos + j]);
				}
				
				TeaDecryptECB(zero, 0, pKey, zero, 0);
				
				//更新m_pDest
				inBufPos += 8;
				
				//更新m_destIndex
				destIndex += 8;
				
				//srcIndex置零，重新开始解密下一块 
				srcIndex = 0;
			}
		}
		//第一个字节与前面长度有关、后面与填充字节有关
		//逐字节读出dest中除前面长度信息外有用的内容，将其拷贝至pOutBuf中的正确位置
		int postion = 0;
		
		int lengthIndex = pOutBufLen;
		
		// Copies the payload bytes, each one recovered as zero XOR iv_crypt, and moves to the next
		// block whenever the current one is used up.
		while (lengthIndex > 0)
        {
			if (srcIndex < 8)
			{
				pOutBuf[postion++] = (byte)(zero[srcIndex] ^ iv_crypt[srcIndex]);
				srcIndex++;
				lengthIndex--;
			}
			else if (srcIndex == 8)
			{
				
				Buffer.BlockCopy(dest, 0, iv_crypt, 0, 8);
				
				//对加密数据进行解密 
				Buffer.BlockCopy(pInBuf, inBufPos, dest, 0, 8);
				
				//异或前一块密文解密后的数, 得到真正明文 
				for (int j = 0; j < 8; j++)
				{
					if (destIndex + j >= nInBufLen)
					{
						return false;
					}
					zero[j] = (byte)(zero[j] ^ pInBuf[j + inBufPos]);
				}
				TeaDecryptECB(zero, 0, pKey, zero, 0);
				
				inBufPos += 8;
				destIndex += 8;
				
				//srcIndex置零 
				srcIndex = 0;
			}
		}
		//尾部是填充内容包含填充长度信息，仍需延续读出，以便与后续的8个字节块相异或
		i = 1;
		// All seven trailing bytes must decrypt to zero, which catches a wrong key or damaged
		// data. pOutBuf has already been filled when this check fails.
		while (i <= 7)
		{
			if (srcIndex < 8)
			{
				if ((zero[srcIndex] ^ iv_crypt[srcIndex]) != 0)
				{
					return false;
				}
				
				srcIndex++;
				i++;
			}
			else if (srcIndex == 8)
			{
				//异或 
				Buffer.BlockCopy(dest, 0, iv_crypt, 0, 8);
				
				Buffer.BlockCopy(pInBuf, inBufPos, dest, 0, 8);
				
				for (int j = 0; j < 8; j++)
				{
					if (destIndex + j >= nInBufLen)
					{
						return false;
					}
					zero[j] = (byte)(zero[j] ^ pInBuf[j + inBufPos]);
				}
				
				TeaDecryptECB(zero,
				              0, pKey,
				              zero, 0);
				
				inBufPos += 8;
				destIndex += 8;
				
				//srcIndex置零 
				srcIndex = 0;
			}
		}
		return true;
	}
	/// <summary>
	/// A single shared generator serves every pad and salt byte.
	/// </summary>
	private static readonly RandomNumberGenerator s_rng = new RNGCryptoServiceProvider();
	
	private static int rand()
	{
		byte[] b = new byte[4];
		s_rng.GetBytes(b);
		// Clearing the sign bit keeps the result non-negative.
		return BitConverter.ToInt32(b, 0) & 0x7fffffff;
	}
	
	public static int oi_symmetry_encrypt2_len(int nInBufLen)
	{
		int srcLen;
		int pad_len, out_len;
		// Adds 1 header byte, 2 salt bytes and 7 zero bytes, then rounds up to a multiple of 8.
		// For 5 bytes: 15 pads by 1 to 16. For 0 bytes: 10 pads by 6 to 16.
		srcLen = (nInBufLen + 1 + 2 + 7);
		pad_len = (srcLen) % 8;
		
		if (pad_len != 0)
		{
			pad_len = 8 - pad_len;
		}
		
		out_len = srcLen + pad_len;
		return out_len;
	}
	
	/// <summary>
	/// pOutBuf must hold at least oi_symmetry_encrypt2_len(nInBufLen) bytes. pOutBufLen ends equal
	/// to that length.
	/// </summary>
	public static void oi_symmetry_encrypt2(byte[] pInBuf
	                                        , int nInBufLen
	                                        , byte[] pKey
	                                        , byte[] pOutBuf
	                                        , ref int pOutBufLen)
	{
		int src_len;
		int pad_len;
		byte[] plain = new byte[8];
		byte[] iv_plain = new byte[8];
		byte[] iv_crypt = new byte[8];
		int destIndex = 0;
		int i, src_sourceIndex;
		int pOutBufIndex = 0;
		
		src_len = (nInBufLen + 1 + 2 + 7);
		pad_len = (src_len) % 8;
		
		if (pad_len != 0)
		{
			pad_len = 8 - pad_len;
		}
		
		// The low three bits carry pad_len (0–7) and the upper five bits are random.
		plain[0] = (byte)((byte)(rand() & 0xf8) | pad_len);
		
		destIndex = 1;
		
		while (pad_len-- > 0)
		{
			plain[destIndex++] = (byte)(rand());
		}
		
		for (i = 0; i < 8; i++)
		{
			iv_plain[i] = 0;
		}
		Buffer.BlockCopy(iv_plain, 0, iv_crypt, 0, 8);
		
		pOutBufLen = 0;
		
		i = 1;
		// Writes the two salt bytes, flushing the block as soon as it fills.
		while (i <= 2)
		{
			if (destIndex < 8)
			{
				plain[destIndex++] = (byte)(rand());
				i++;
			}
			if (destIndex == 8)
			{
				// Chaining step: XOR with the previous ciphertext, encrypt, XOR the result with
				// the previous pre-encryption block, then keep both blocks for the next step.
				for (int j = 0; j < 8; j++)
				{
					plain[j] = (byte)(plain[j] ^ iv_crypt[j]);
				}
				
				TeaEncryptECB(plain, 0, pKey, pOutBuf, pOutBufIndex);
				
				for (int j = 0; j < 8; j++)
				{
					pOutBuf[j + pOutBufIndex] = (byte)(pOutBuf[j + pOutBufIndex] ^ iv_plain[j]);
				}
				
				for (int j = 0; j < 8; j++)
				{
					iv_plain[j] = plain[j];
				}
				
				destIndex = 0;
				
				Buffer.BlockCopy(pOutBuf, pOutBufIndex, iv_crypt, 0, 8);
				
				pOutBufLen = pOutBufLen + 8;
				pOutBufIndex += 8;
			}
		}
		
		src_sourceIndex = 0;
		int length = nInBufLen;
		// Payload bytes are fed into the block one at a time, with a flush on every eighth byte.
		while (length > 0)
        {
            
			if (destIndex < 8)
			{
				plain[destIndex++] = pInBuf[src_sourceIndex++];
				length--;
			}
			
			if (destIndex == 8)
			{
				for (int j = 0; j < 8; j++)
				{
					plain[j] = (byte)(plain[j] ^ iv_crypt[j]);
				}
				
				TeaEncryptECB(plain,
				              0, pKey,
				              pOutBuf, pOutBufIndex);
				
				for (int j = 0; j < 8; j++)
				{
					pOutBuf[pOutBufIndex + j] = (byte)(pOutBuf[pOutBufIndex + j] ^ iv_plain[j]);
				}
				
				for (int j = 0; j < 8; j++)
				{
					iv_plain[j] = plain[j];
				}
				
				destIndex = 0;
				
				Buffer.BlockCopy(pOutBuf, pOutBufIndex, iv_crypt, 0, 8);
				
				pOutBufLen = pOutBufLen + 8;
				pOutBufIndex += 8;
			}
		}
		
		i = 1;
		// Appends the seven zero bytes. The stream length is a multiple of 8, so the final block
		// is always flushed here.
		while (i <= 7)
		{
			if (destIndex < 8)
			{
				plain[destIndex++] = 0;
				i++;
			}
			if (destIndex == 8)
			{
				for (int j = 0; j < 8; j++)
				{
					plain[j] = (byte)(plain[j] ^ iv_crypt[j]);
				}
				
				TeaEncryptECB(plain,
				              0, pKey,
				              pOutBuf, pOutBufIndex);
				
				for (int j = 0; j < 8; j++)
				{
					pOutBuf[j + pOutBufIndex] = (byte)(pOutBuf[j + pOutBufIndex] ^ iv_plain[j]);
				}
				
				for (int j = 0; j < 8; j++)
				{
					iv_plain[j] = plain[j];
				}
				
				destIndex = 0;
				
				Buffer.BlockCopy(pOutBuf, pOutBufIndex, iv_crypt, 0, 8);
				
				pOutBufLen = pOutBufLen + 8;
				pOutBufIndex += 8;
			}
		}
	}
	
	
	/// <summary>
	/// Encrypts one 8-byte block read as two big-endian words. The key is the four big-endian words
	/// in pKey's first 16 bytes, and the result is written big-endian at outBufIndex.
	/// </summary>
	private static void TeaEncryptECB(byte[] pInBuf,
	                                  int inBufPos,
	                                  byte[] pKey,
	                                  byte[] pOutBuf,
	                                  int outBufIndex)
	{
		uint y, z, sum;
		uint[] k = new uint[4];
		
		y = (uint)IPAddress.NetworkToHostOrder(BitConverter.ToInt32(pInBuf, 0));
		z = (uint)IPAddress.NetworkToHostOrder(BitConverter.ToInt32(pInBuf, 4));
		for (int j = 0; j < 4; j++)
		{
			k[j] = (uint)IPAddress.NetworkToHostOrder(BitConverter.ToInt32(pKey, j * 4));
		}
		
		sum = 0;
		for (int j = 0; j < ROUNDS; j++)
		{
			sum += DELTA;
			y += ((z << 4) + k[0]) ^ (z + sum) ^ ((z >> 5) + k[1]);
			z += ((y << 4) + k[2]) ^ (y + sum) ^ ((y >> 5) + k[3]);
		}
		
		BitConverter.GetBytes(IPAddress.HostToNetworkOrder((int)y)).CopyTo(pOutBuf, outBufIndex);
		BitConverter.GetBytes(IPAddress.HostToNetworkOrder((int)z)).CopyTo(pOutBuf, outBufIndex + 4);
	}
	
	private static void TeaDecryptECB(byte[] pInBuf,
	                                  int inBufIndex,
	                                  byte[] pKey,
	                                  byte[] pOutBuf,
	                                  int outBufIndex)
	{
		uint y, z, sum;
		uint[] k = new uint[4];
		y = (uint)IPAddress.NetworkToHostOrder(BitConverter.ToInt32(pInBuf, 0));
		z = (uint)IPAddress.NetworkToHostOrder(BitConverter.ToInt32(pInBuf, 4));
		for (int j = 0; j < 4; j++)
		{
			k[j] = (uint)IPAddress.NetworkToHostOrder(BitConverter.ToInt32(pKey, j * 4));
		}
		
		// Equals DELTA added ROUNDS times modulo 2^32, so the rounds below undo the encryption
		// rounds in reverse order.
		sum = 0xE3779B90;
		for (int j = 0; j < ROUNDS; j++)
		{
			// z is undone before y because encryption updates y first.
			z -= ((y << 4) + k[2]) ^ (y + sum) ^ ((y >> 5) + k[3]);
			y -= ((z << 4) + k[0]) ^ (z + sum) ^ ((z >> 5) + k[1]);
			sum -= DELTA;
		}
		
		BitConverter.GetBytes(IPAddress.HostToNetworkOrder((int)y)).CopyTo(pOutBuf, outBufIndex);
		BitConverter.GetBytes(IPAddress.HostToNetworkOrder((int)z)).CopyTo(pOutBuf, outBufIndex + 4);
		
		return;
	}
}
