/*
 * Computes a 4-byte message authentication code with single DES. First, the 8-byte master key
 * encrypts an 8-character terminal ID to produce a working key. That working key then encrypts the
 * input with zero padding, and the MAC is taken from the final ciphertext block. TestMac checks
 * this path against a fixed input and expected result.
 */
using UnityEngine;
using System.Security.Cryptography;
using System;
using System.IO;
using System.Text;

public class DesHelper {
	static byte[] zeroIv = HexHelper.HexStringToByteArray("0000000000000000");

	/// <summary>
	/// Calculate MAC
	/// </summary>
	/// <returns>4-byte MAC</returns>
	/// <param name="input">Input data</param>
	public static byte[] CalculateMac(byte[] input, byte[] masterKey, string terminalId) {
		// 1. diversify key
		var diversifiedKey = GetWorkingKey(masterKey, terminalId);

		// 2. encrypt input
		var encrypted = Encrypt(input, diversifiedKey);

		// 3. extract 4-byte MAC
		var mac = new byte[4];
		// Takes the first 4 bytes of the last 8-byte block. CBC chains every block into the last
		// one, so for example a 100-byte input padded to 104 bytes gives a MAC from bytes 96 to 99
		// that depends on all the input.
		Array.Copy(encrypted, encrypted.Length - 8, mac, 0, 4);
		return mac;
	}

	/// <summary>
	/// Get diversified key
	/// </summary>
	/// <returns>8-byte working key</returns>
	/// <param name="masterKey">8-byte master key</param>
	/// <param name="terminalId">8-chracter terminal ID</param>
	public static byte[] GetWorkingKey(byte[] masterKey, string terminalId) {
		// Eight ASCII characters fill exactly one DES block, so the working key comes out at 8
		// bytes, the DES key size; other lengths throw.
		var terminalIdBytes = System.Text.Encoding.ASCII.GetBytes(terminalId);
		if (terminalId.Length != 8) {
			throw new ArgumentException("terminalId must be 8 digits");
		}

		var diversifiedKey = Encrypt(terminalIdBytes, masterKey);
		return diversifiedKey;
	}

	public static byte[] Encrypt(byte[] plainData, byte[] key) {
		// A new provider is created on each call, in its default CBC mode. With zero padding, an
		// input that is already a multiple of 8 bytes gets no extra block.
		var des = new DESCryptoServiceProvider();
		des.Padding = PaddingMode.Zeros;

		MemoryStream ms = new MemoryStream();
		// Closing the CryptoStream writes the last block before ms.ToArray reads it.
		using (var cs = new CryptoStream(ms, des.CreateEncryptor(key, zeroIv), CryptoStreamMode.Write))
		{
			cs.Write(plainData, 0, plainData.Length);
		}
		
		var encryptedData = ms.ToArray();
		return encryptedData;
	}

	public static void TestMac() {
		string terminalId = "00000001";
		var masterKey = HexHelper.HexStringToByteArray("0123456789ABCDEF");
		var input = HexHelper.HexStringToByteArray(
			"32303830313933303033313231313801010400850B0335560005037265636861726765001D0332303037303130323132303630300006033030303030303031000F0331323334001003303033001103313233001203333831363431323433313435001303313030302E303000140332000131323334"
			);
		var mac = CalculateMac(input, masterKey, terminalId);
		var hexMac = HexHelper.ToHexString(mac);
		// The result is compared in its hex string form, and any mismatch throws.
		if (hexMac != "BB 2F 9D 99") {
			throw new ApplicationException("MAC test failed");
		}
	}

	public static string TestEncrypt(string hexInput, string hexKey) {
		byte[] input = HexHelper.HexStringToByteArray(hexInput);
		byte[] key = HexHelper.HexStringToByteArray(hexKey);
		byte[] encryptedData = Encrypt(input, key);
		return HexHelper.ToHexString(encryptedData);
	}
}
