namespace BubbleGo
{
    /// <summary>
    /// Text lookup; the keys are the English texts themselves, so a key is its own text.
    /// </summary>
    public static class LanguageManager
    {
        public static string Get(string key)
        {
            return key;
        }
    }
}
