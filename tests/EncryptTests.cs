/*
 * Checks that CreateEncryptedString returns the upper-case hex of AES in CBC mode with zero
 * padding, keyed by the UTF-8 bytes of the static Key and IV. The checks cover a text under one
 * block and one over a block, and confirm that a new IV changes the result.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using IxreVio;
using Xunit;

public class EncryptTests
{
	static string Expected(string key, string iv, string text)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Key = Encoding.UTF8.GetBytes(key);
			aes.IV = Encoding.UTF8.GetBytes(iv);
			return Convert.ToHexString(aes.EncryptCbc(Encoding.UTF8.GetBytes(text), aes.IV, PaddingMode.Zeros));
		}
	}

	[Fact]
	public void EncryptsWithAesCbcZeroPaddingToHex()
	{
		IxreVioService.Key = "0123456789abcdef";
		IxreVioService.IV = "fedcba9876543210";
		Assert.Equal(Expected("0123456789abcdef", "fedcba9876543210", "hello"), IxreVioService.CreateEncryptedString("hello"));
		Assert.Equal(Expected("0123456789abcdef", "fedcba9876543210", "sixteen chars!!!+1"), IxreVioService.CreateEncryptedString("sixteen chars!!!+1"));
		string first = IxreVioService.CreateEncryptedString("hello");
		IxreVioService.IV = "another 16 chars";
		Assert.NotEqual(first, IxreVioService.CreateEncryptedString("hello"));
	}
}
