namespace SpinJump
{
    /// <summary>
    /// Which ads the build shows (GameAddSet.adsState): 审核 is a store-review build (no ads, no
    /// revive: only Restart shows); 不审核_测试 and 不审核_真实 show rewarded ads; All adds interstitials and banners;
    /// ShowTj shows the cross-promotion.
    /// </summary>
    public enum AdsState
    {
        None,
        All,
        ShowTj,
        审核,
        不审核_测试,
        不审核_真实
    }
}
