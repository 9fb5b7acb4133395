/*
 * Plain holder of one challenge's ids, opponent details and score to beat.
 */
using UnityEngine;

namespace Turkey {
	public class ChallengeData {
		
		public string ChallengeId;
		public bool CreateChallengeOnGameEnd;
		public bool AmIChallenger;
		public string opponentId;
		public string opponentFbId;
		public string opponentName;
		public int scoreToBeat = -1;
	}
}
