/*
 * Encodes a token as uppercase hex. After eight spaces are prefixed, each character is XORed with
 * the next one and with a repeating mask character, and the last character only with the mask. An
 * n-character token therefore yields 2(n+8) hex digits, and each character must fit in a byte or
 * Convert.ToByte throws.
 */
using System;

namespace ModelBridgeInterfaceDotNet
{
    internal class OemTokenEncryption
    {
		private static string MASK = "(c) 2006, DraraNix Technology Inc.";

		public static string encryptOemToken(String id) 
		{
			string encryptedData = "";
			if (id != null)
			{
				int size = 0;
				String data = "        " + id;
				String mask = MASK;

				size = 1;
				while (size < data.Length)
				{
					byte ninePtr = Convert.ToByte(data[size - 1]);
					byte tenPtr = Convert.ToByte(data[size]);
					byte maskValue = Convert.ToByte(mask[(size - 1) % mask.Length]);

					encryptedData += string.Format("{0:X2}", ninePtr ^ tenPtr ^ maskValue);

					size++;
				}

				byte onePtr = Convert.ToByte(data[size - 1]);
				byte maskPtr = Convert.ToByte(mask[(size - 1) % mask.Length]);

				encryptedData += string.Format("{0:X2}", onePtr ^ maskPtr);
			}

			return encryptedData;
		}

    }
}
