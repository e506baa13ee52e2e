/*
 * Sends analytics events built from six string fields, either alone, with extra data, or with a
 * key, and exposes the session ID.
 */
namespace net.fendenor.mobile.evliya
{
	public interface IKontagentService
	{
		string sessionID { get; }
		void SendEvent(string n, string l, string v, string st1, string st2, string st3);
		void SendEventWithData(string n, string l, string v, string st1, string st2, string st3, string data);
		void SendFirstTimeEvent(string n, string l, string v, string st1, string st2, string st3, string key);
	}
}
