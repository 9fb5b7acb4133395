namespace BubbleGo
{
    /// <summary>
    /// Kinds of bead. The six colours come first (1 to 6); every kind from BombNormal on is a
    /// special. The level data ("levels") holds these numbers.
    /// </summary>
    public enum BeadType
    {
        None = 0,
        bubble_1 = 1,
        bubble_2 = 2,
        bubble_3 = 3,
        bubble_4 = 4,
        bubble_5 = 5,
        bubble_6 = 6,
        BombNormal = 7,
        rock = 8,
        skull = 9,
        bt10 = 10,
        bt11 = 11,
        icebox = 12,
        bt13 = 13,
        zombie = 14,
        icebox_spread = 15,
        random = 16,
        rangeClear = 17,
        bomb = 18,
        black_hole = 19,
        snowball = 20,
        gear = 21,
        meteor = 22,
    }

    /// <summary>
    /// Props; the names of the ones without their own save key make up their PlayerPrefs keys.
    /// </summary>
    public enum PropType
    {
        None = 0,
        Spin,
        Laser,
        刷新顺序,
        炸弹消除,
        震荡消除,
        暂无,
        ADLaser,
    }
}
