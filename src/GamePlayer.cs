/*
 * Plain data for a player entry with ranking, score and profile sprite, plus a helper that joins
 * first and last name with a space.
 */
using UnityEngine;


namespace net.fendenor.mobile.evliya {
    public class GamePlayer {
    	public string firstName;
        public string lastName;
        public string email;
        public string id;
		public int ranking;
        public int score;
		public Sprite profilePicture;
		
		public string GetPlayerName () {
			var playerName = firstName + " " + lastName;
				
			return playerName;
		}
	}
}
