/*
 * Saves and loads an object at a file path, with an option to encrypt.
 */
namespace net.fendenor.mobile.evliya {
	public interface IFileIO {
		void Save(string filePath, object data);
		void Save(string filePath, object data, bool encrypt);
		object Load(string filePath);
		object Load(string filePath, bool encrypt);
	}
}
