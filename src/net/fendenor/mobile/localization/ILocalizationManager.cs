/*
 * Declares loading, unloading and checking localization files, and string lookup by key.
 */
namespace net.fendenor.mobile.localization
{
	public interface ILocalizationManager
	{
		void LoadLocalizationFile(string path);
		void UnloadLocalizationFile(string path);
		string GetLocalizedString(string key);
		bool ValidateFile(string path);
	}
}
