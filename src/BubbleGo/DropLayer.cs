namespace BubbleGo
{
    /// <summary>
    /// Layers of a bead that a collision reports (Bead.isBeadAir: 9, a flying bead).
    /// </summary>
    public enum DropLayer
    {
        Spread = 9,
    }
}
