/*
 * Parses a name into enum T; unknown names throw ArgumentException.
 */
using System;

namespace Turkey
{
    public static class EnumHelper
    {

        public static T FromString<T>(string value)
        {
            return (T)Enum.Parse(typeof(T), value);
        }
    }
}
