/*
 * Turns a byte array into encrypted bytes and back again.
 */
namespace net.fendenor.mobile.evliya {
	public interface IEncryption {
		byte[] Encrypt(byte[] data);
		byte[] Decrypt(byte[] data);
	}
}
