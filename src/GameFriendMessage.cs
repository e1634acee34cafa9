/*
 * Holds one friend message with sender and target ids, name, body, read flag and received time,
 * plus a comparer that orders messages by that time.
 */
using System.Collections;
using System.Collections.Generic;

public class GameFriendMessage{
	public long uId;
	public long tId;
	public string name;
	public long receivedTime;      //要求北京時間
	public bool isOpen;
	public string body;
	public class GameFriendMessageCompare: IComparer<GameFriendMessage> {
		/// <summary>
		/// Nulls sort before any message; otherwise the order is ascending receivedTime, so times 5
		/// and 9 give -1 and a sort puts the oldest first.
		/// </summary>
		public int Compare(GameFriendMessage aA, GameFriendMessage aB) {
			if (aA == null && aB == null) {
				return 0;
			}
			if (aA == null) {
				return -1;
			}
			if (aB == null) {
				return 1;
			}
			if (aA.receivedTime > aB.receivedTime) {
				return 1;
			} else if (aA.receivedTime < aB.receivedTime) {
				return -1;
			} else {
				return 0;
			}
		}
	}
}
