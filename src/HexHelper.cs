using System;
using System.Text;

/// <summary>
/// Hex text and bytes: "0A1B" gives {0x0A, 0x1B}; bytes print as "0A 1B".
/// </summary>
public static class HexHelper
{
	public static byte[] HexStringToByteArray(string hex)
	{
		// Spaces are skipped, so ToHexString output reads back.
		hex = hex.Replace(" ", "");
		byte[] bytes = new byte[hex.Length / 2];
		for (int i = 0; i < bytes.Length; i++)
			bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
		return bytes;
	}

	public static string ToHexString(byte[] bytes)
	{
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < bytes.Length; i++) {
			if (i > 0) sb.Append(' ');
			sb.Append(bytes[i].ToString("X2"));
		}
		return sb.ToString();
	}
}
