/*
 * Encrypts and decrypts byte arrays and UTF-8 strings with Rijndael in CBC mode, using 256-bit
 * blocks and keys, a fixed static IV and zero padding. Each public entry point turns its input
 * into bytes and passes it to Encrypt or Decrypt. Keys can be raw bytes or hex strings, which
 * HexHelper decodes. Each of those two methods builds a fresh cipher from GetCipherAlgorithm.
 */
using UnityEngine;
using System.Security.Cryptography;
using System;
using System.IO;
using System.Text;

/// <summary>
/// Rijndael, 256-bit block and key
/// </summary>
public class CryptoHelper {
	static byte[] IV = HexHelper.HexStringToByteArray("85cd48da787d29846796982c5fea7d7d79b5efbaf19fdb56951f81ed621d3f02");
	
	public static byte[] GetRandomBytes(int size) {
		// Uses the platform cryptographic random generator rather than UnityEngine.Random.
		var crypto = RandomNumberGenerator.Create();
		byte[] bits = new byte[size];
		crypto.GetBytes(bits);
		return bits;
	}
	
	public static byte[] Encrypt(byte[] plainData, byte[] key) {
		using (SymmetricAlgorithm cipher = GetCipherAlgorithm()) {
			MemoryStream ms = new MemoryStream();
			
			// Disposing the CryptoStream flushes the final padded block into ms, so ToArray must
			// come after the using block. Output is rounded up to whole 32-byte blocks: for
			// example, 43 input bytes give 64.
			using (CryptoStream cs = new CryptoStream(ms, cipher.CreateEncryptor(key, IV), CryptoStreamMode.Write))
			{
				cs.Write(plainData, 0, plainData.Length);
			}

			var encryptedData = ms.ToArray();
			return encryptedData;
		}
	}

	public static byte[] Encrypt(byte[] plainData, string hexKey) {
		var key = HexHelper.HexStringToByteArray(hexKey);
		return Encrypt(plainData, key);
	}

	public static byte[] EncryptUTF8(string plainText, string hexKey) {
		var inputBytes = Encoding.UTF8.GetBytes(plainText);
		var key = HexHelper.HexStringToByteArray(hexKey);
		return Encrypt(inputBytes, key);
	}
	
	public static byte[] EncryptUTF8(string plainText, byte[] key) {
		var inputBytes = Encoding.UTF8.GetBytes(plainText);
		return Encrypt(inputBytes, key);
	}
	
	public static byte[] Decrypt(byte[] encryptedData, byte[] key) {
		using (SymmetricAlgorithm cipher = GetCipherAlgorithm()) {
			MemoryStream ms = new MemoryStream(encryptedData);
			// The buffer is sized to the ciphertext length, which bounds the plaintext length
			// under zero padding.
			byte[] plainData = new byte[encryptedData.Length];
			
			using (CryptoStream cs = new CryptoStream(ms, cipher.CreateDecryptor(key, IV), CryptoStreamMode.Read))
			{
				cs.Read(plainData, 0, plainData.Length);
			}
			return plainData;
		}
	}

	public static string DecryptUTF8(byte[] encryptedData, string hexKey) {
		var key = HexHelper.HexStringToByteArray(hexKey);
		
		var plainData = Decrypt(encryptedData, key);
		// Zero padding decodes as trailing '\0' characters, so they are trimmed; any NULs that
		// were genuinely at the end of the text are lost as well.
		return Encoding.UTF8.GetString(plainData).TrimEnd('\0');
	}
	
	public static string DecryptUTF8(byte[] encryptedData, byte[] key) {
		var plainData = Decrypt(encryptedData, key);
		return Encoding.UTF8.GetString(plainData).TrimEnd('\0');
	}
	
	private static SymmetricAlgorithm GetCipherAlgorithm() {
		SymmetricAlgorithm cipher = new RijndaelManaged();
		cipher.BlockSize = 256;
		cipher.KeySize = 256;
		cipher.Mode = CipherMode.CBC;
		// Zero padding stores no length marker, so decryption cannot tell padding from data; the
		// UTF-8 decrypt methods trim the trailing zeros instead.
		cipher.Padding = PaddingMode.Zeros;
		return cipher;
	}
	
	/// <summary>
	/// Encrypts hex input with a hex key and returns the ciphertext as a hex string.
	/// </summary>
	public static string TestEncrypt(string hexInput, string hexKey) {
		byte[] input = HexHelper.HexStringToByteArray(hexInput);
		byte[] key = HexHelper.HexStringToByteArray(hexKey);
		byte[] encryptedData = Encrypt(input, key);
		return HexHelper.ToHexString(encryptedData);
	}
	
	/// <summary>
	/// Round-trips a sample sentence through EncryptUTF8 and DecryptUTF8 with a fixed key.
	/// </summary>
	public static void TestEncryptDecrypt() {
		string str = "The quick brown fox jumps over the lazy dog";
		string hexKey = "05f32654445171081083ba7f21b2ca36d939001244f81dfbe82b2a89fa8fbfa1";
		byte[] key = HexHelper.HexStringToByteArray(hexKey);
		byte[] enc = EncryptUTF8(str, key);
		string str2 = DecryptUTF8(enc, key);
	}
}
