using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;

internal static class EncryptUtility
{
	internal enum EncryptType
	{
		Non,
		Rijndael,
		XorWithChangeSeed,
	}

	internal enum CheckType
	{
		Non,
		Md5,
	}

	internal enum CompressType
	{
		Non,
		Deflate,
		GZip,
	}

	internal static readonly EncryptType CRYPT_PASSWORD_COMMON = EncryptType.Rijndael;
	internal static readonly CheckType CHECK_RIJNDAEL_PASSWORD_COMMON = CheckType.Md5;
	internal static readonly CompressType COMPRESS_COMMON = CompressType.Deflate;

	/// <summary>Rijndael の鍵と IV を作るパスワード</summary>
	internal static Func<string> CreateRijndaelKeyAndIv { get; set; }

	/// <summary>Decode で使うパスフレーズ</summary>
	internal static Func<string> PassphraseFunc { get; set; }

	private const int MD5_SIZE = 16;

	internal static byte[] Encrypt(byte[] data, EncryptType cryptType, CheckType checkType, CompressType compressType)
	{
		return Encode(data, cryptType, checkType, compressType, CreateRijndaelKeyAndIv);
	}

	internal static byte[] Decrypt(byte[] data, EncryptType cryptType, CheckType checkType)
	{
		return Decode(data, cryptType, checkType, CreateRijndaelKeyAndIv);
	}

	internal static byte[] Decode(byte[] data, EncryptType cryptType, CheckType checkType)
	{
		return Decode(data, cryptType, checkType, PassphraseFunc);
	}

	internal static byte[] Encode(byte[] data, EncryptType cryptType, CheckType checkType, CompressType compressType, Func<string> passGetter)
	{
		byte[] body;
		using (var ms = new MemoryStream())
		{
			ms.WriteByte((byte)compressType);
			byte[] packed = Compress(data, compressType);
			ms.Write(packed, 0, packed.Length);
			body = ms.ToArray();
		}
		if (checkType == CheckType.Md5)
		{
			byte[] hash = GetMD5HashFromByteArray(body);
			byte[] withHash = new byte[hash.Length + body.Length];
			Buffer.BlockCopy(hash, 0, withHash, 0, hash.Length);
			Buffer.BlockCopy(body, 0, withHash, hash.Length, body.Length);
			body = withHash;
		}
		return Cipher(body, cryptType, passGetter, true);
	}

	internal static byte[] Decode(byte[] data, EncryptType cryptType, CheckType checkType, Func<string> passGetter)
	{
		byte[] body = Cipher(data, cryptType, passGetter, false);
		if (checkType == CheckType.Md5)
		{
			if (body.Length < MD5_SIZE)
			{
				throw new Exception("EncryptUtility: data too short for its check");
			}
			byte[] rest = new byte[body.Length - MD5_SIZE];
			Buffer.BlockCopy(body, MD5_SIZE, rest, 0, rest.Length);
			byte[] hash = GetMD5HashFromByteArray(rest);
			for (int i = 0; i < MD5_SIZE; i++)
			{
				if (hash[i] != body[i])
				{
					throw new Exception("EncryptUtility: check mismatch");
				}
			}
			body = rest;
		}
		if (body.Length == 0)
		{
			return body;
		}
		var compressType = (CompressType)body[0];
		byte[] packed = new byte[body.Length - 1];
		Buffer.BlockCopy(body, 1, packed, 0, packed.Length);
		return Decompress(packed, compressType);
	}

	private static byte[] Compress(byte[] data, CompressType compressType)
	{
		if (compressType == CompressType.Non)
		{
			return (byte[])data.Clone();
		}
		using (var ms = new MemoryStream())
		{
			using (Stream zip = compressType == CompressType.GZip
				? (Stream)new GZipStream(ms, CompressionLevel.Optimal, true)
				: new DeflateStream(ms, CompressionLevel.Optimal, true))
			{
				zip.Write(data, 0, data.Length);
			}
			return ms.ToArray();
		}
	}

	private static byte[] Decompress(byte[] data, CompressType compressType)
	{
		if (compressType == CompressType.Non)
		{
			return data;
		}
		using (var input = new MemoryStream(data))
		using (Stream zip = compressType == CompressType.GZip
			? (Stream)new GZipStream(input, CompressionMode.Decompress)
			: new DeflateStream(input, CompressionMode.Decompress))
		using (var output = new MemoryStream())
		{
			zip.CopyTo(output);
			return output.ToArray();
		}
	}

	private static byte[] Cipher(byte[] data, EncryptType cryptType, Func<string> passGetter, bool encrypt)
	{
		switch (cryptType)
		{
		case EncryptType.Rijndael:
			{
				string pass = passGetter != null ? passGetter() : KeyManager.APP_SECRET;
				byte[] key;
				byte[] iv;
				MakeKeyAndIv(pass, out key, out iv);
				using (var aes = Aes.Create())
				{
					aes.Key = key;
					aes.IV = iv;
					aes.Mode = CipherMode.CBC;
					aes.Padding = PaddingMode.PKCS7;
					using (ICryptoTransform transform = encrypt ? aes.CreateEncryptor() : aes.CreateDecryptor())
					{
						return transform.TransformFinalBlock(data, 0, data.Length);
					}
				}
			}
		case EncryptType.XorWithChangeSeed:
			{
				string pass = passGetter != null ? passGetter() : KeyManager.APP_SECRET;
				byte[] seedBytes = GetMD5HashFromByteArray(Encoding.UTF8.GetBytes(pass));
				uint seed = BitConverter.ToUInt32(seedBytes, 0);
				byte[] result = new byte[data.Length];
				for (int i = 0; i < data.Length; i++)
				{
					seed = seed * 1103515245u + 12345u;
					result[i] = (byte)(data[i] ^ (byte)(seed >> 16));
				}
				return result;
			}
		default:
			return (byte[])data.Clone();
		}
	}

	private static void MakeKeyAndIv(string pass, out byte[] key, out byte[] iv)
	{
		using (var sha = SHA256.Create())
		{
			key = sha.ComputeHash(Encoding.UTF8.GetBytes(pass));
		}
		iv = GetMD5HashFromByteArray(Encoding.UTF8.GetBytes("iv:" + pass));
	}

	/// <summary>リトルエンディアンで値を読み、読み位置を進める</summary>
	internal static T GetValue<T>(byte[] buffer, ref long pointer)
	{
		object value;
		int p = (int)pointer;
		Type t = typeof(T);
		if (t == typeof(int)) { value = BitConverter.ToInt32(buffer, p); pointer += 4; }
		else if (t == typeof(uint)) { value = BitConverter.ToUInt32(buffer, p); pointer += 4; }
		else if (t == typeof(long)) { value = BitConverter.ToInt64(buffer, p); pointer += 8; }
		else if (t == typeof(ulong)) { value = BitConverter.ToUInt64(buffer, p); pointer += 8; }
		else if (t == typeof(short)) { value = BitConverter.ToInt16(buffer, p); pointer += 2; }
		else if (t == typeof(ushort)) { value = BitConverter.ToUInt16(buffer, p); pointer += 2; }
		else if (t == typeof(float)) { value = BitConverter.ToSingle(buffer, p); pointer += 4; }
		else if (t == typeof(double)) { value = BitConverter.ToDouble(buffer, p); pointer += 8; }
		else if (t == typeof(byte)) { value = buffer[p]; pointer += 1; }
		else if (t == typeof(bool)) { value = buffer[p] != 0; pointer += 1; }
		else { throw new NotSupportedException("EncryptUtility.GetValue type=" + t); }
		return (T)value;
	}

	internal static byte[] GetMD5HashFromByteArray(byte[] data)
	{
		using (var md5 = MD5.Create())
		{
			return md5.ComputeHash(data);
		}
	}

	/// <summary>通信パラメータのハッシュ (X-FL-RequestHash)</summary>
	internal static byte[] EncryptParam(byte[] data)
	{
		using (var hmac = new HMACSHA256(KeyManager.RequestHashKey()))
		{
			return hmac.ComputeHash(data);
		}
	}

	/// <summary>
	/// マスターデータの復号. value = Base64( IV(16) + AES-CBC( UTF8(text) ) ), 鍵はサーバー日付から作る.
	/// </summary>
	internal static string DecryptAES(string value, string serverDate)
	{
		byte[] all = Convert.FromBase64String(value);
		byte[] iv = new byte[16];
		Buffer.BlockCopy(all, 0, iv, 0, iv.Length);
		using (var aes = Aes.Create())
		{
			aes.Key = KeyManager.MasterKey(serverDate);
			aes.IV = iv;
			aes.Mode = CipherMode.CBC;
			aes.Padding = PaddingMode.PKCS7;
			using (ICryptoTransform transform = aes.CreateDecryptor())
			{
				byte[] plain = transform.TransformFinalBlock(all, iv.Length, all.Length - iv.Length);
				return Encoding.UTF8.GetString(plain);
			}
		}
	}
}
