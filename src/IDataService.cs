namespace net.fendenor.mobile.evliya {
	/// <summary>
	/// A key/value store; GetValue gives null for a key never stored.
	/// </summary>
	public interface IDataService {
		void SetValue(object key, object value);
		object GetValue(object key);
		void Save();
		void SaveAsync();
		void Load();
	}
}
