namespace Turkey {
	using System;

	[Serializable()]
	public class Booster {
		public BoosterName BoosterName;
		public DateTime LastUsed;
		public int RefreshCost;
		public double RefreshSeconds;
		public int Count;
		/// <summary>
		/// If booster is unlocked than it will has Booster object and how many times showed to player.
		/// </summary>
		public bool Unlocked;
		/// <summary>
		/// If booster is locked this information shows to player by clicking booster.
		/// </summary>
		public bool InfoShown;
		public double SecondsToRefill () {
			// Time left until LastUsed plus RefreshSeconds. A negative value means the refill is
			// already due and is reported as 0.
			double remainingSecond = LastUsed.AddSeconds (RefreshSeconds).Subtract (DateTime.Now).TotalSeconds;
			if (remainingSecond <= 0) {
				return 0D;
			}
			return remainingSecond;
		}
		public string SecondsToRefillForUI () {
			return UtilitySlidey.ConvertSecondsToUIFriendly (SecondsToRefill ());
		}
	
		public string SecondsRefreshCostToUI () {
			return UtilitySlidey.ConvertSecondsToUIFriendly (RefreshSeconds);
		}
	
		/// <summary>
		/// Fraction of the wait still left, falling from 1 just after use to 0. For example, 30 s
		/// left of 120 gives 0.25. With RefreshSeconds at 0, the double division gives NaN instead
		/// of throwing.
		/// </summary>
		public double PercentToRefill () {
			return SecondsToRefill () / RefreshSeconds;
		}
	}
}
