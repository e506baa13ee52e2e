using System.Security.Cryptography;

namespace net.fendenor.mobile.evliya {
	/// <summary>
	/// Triple DES (CBC, PKCS7) with the game's own key and IV, for the save file.
	/// </summary>
	public class TripleDesEncryption : IEncryption {

		private static readonly byte[] key = {
			0xE6, 0x6F, 0xDC, 0xB3, 0x2C, 0x79, 0xC3, 0x4C, 0xDD, 0x9D, 0xB7, 0x93,
			0x58, 0x8B, 0xAD, 0x6B, 0x28, 0x64, 0xA9, 0x33, 0x51, 0x1E, 0x2A, 0x56 };
		private static readonly byte[] iv = { 0xA2, 0x56, 0x3D, 0xF2, 0x0A, 0xC1, 0x48, 0x38 };

		public byte[] Encrypt (byte[] data) {
			using (TripleDES des = CreateAlgorithm ()) {
				return des.EncryptCbc (data, iv);
			}
		}

		/// <summary>
		/// Throws CryptographicException on data that was not encrypted with this key.
		/// </summary>
		public byte[] Decrypt (byte[] data) {
			using (TripleDES des = CreateAlgorithm ()) {
				return des.DecryptCbc (data, iv);
			}
		}

		private TripleDES CreateAlgorithm () {
			TripleDES des = TripleDES.Create ();
			des.Key = key;
			return des;
		}
	}
}
