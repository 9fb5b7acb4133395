/*
 * Keeps the player's gem balance and gem-spent total in the shared user preferences and saves them
 * after every change, through one lazily created instance.
 */
namespace Turkey
{
    public class FinancialHelper
    {
        public static FinancialHelper SingleInstance
        {
            get
            {
                // The lock makes sure two threads asking at the same time still get a single
                // instance.
                lock (padlock)
                {
                    if (_singleInstance == null)
                    {
                        _singleInstance = new FinancialHelper();
                    }
                    return _singleInstance;
                }
            }
        }

        /// <summary>
        /// No balance check happens here, so callers must confirm there are enough gems first or
        /// Gems can go negative.
        /// </summary>
        public void UsePlayerGems(int amount, GemSinkSources source)
        {
            GameData.SingleInstance.CurrentUserPref.Gems -= amount;
            GameData.SingleInstance.CurrentUserPref.GemSpent += amount;

            IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref);
        }

        public void AddPlayerGems_NoPurchase(int amount, GemEarnedSources source)
        {
            GameData.SingleInstance.CurrentUserPref.Gems += amount;
            IOManager.SingleInstance.SaveUserPref(GameData.SingleInstance.CurrentUserPref);


            string analytics_ItemID = string.Empty;
            // Builds an item ID from the source: BonusBlock on level 12 gives Level_12, and other
            // sources leave it empty.
            switch (source)
            {
                case GemEarnedSources.BonusBlock:
                    analytics_ItemID = "Level_" + GameData.SingleInstance.CurrentLevel;
                    break;
                case GemEarnedSources.RankUpReward:
                    analytics_ItemID = "Rank_" + GameData.SingleInstance.CurrentUserPref.ShamanRank;
                    break;
            }
        }

        private FinancialHelper() { }

        private static FinancialHelper _singleInstance = null;
        private static readonly object padlock = new object();
    }
}   // end_namespace
