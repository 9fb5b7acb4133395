/*
 * A Dictionary that also keeps its keys in insertion order in the public list mList. This holds
 * only when calls go through a DictionaryEx reference, because the members are hidden with new,
 * not overridden.
 */
using System.Collections.Generic;

namespace BubbleGo
{
    public class DictionaryEx<TKey, TValue> : Dictionary<TKey, TValue>
    {
        public List<TKey> mList = new List<TKey>();
        public DictionaryEx()
        {

        }

        public new void Add(TKey tkey, TValue tvalue)
        {
            // The key joins mList before base.Add runs, so a duplicate key is appended to the list
            // even though base.Add then throws ArgumentException.
            mList.Add(tkey);
            base.Add(tkey, tvalue);
        }

        public new bool Remove(TKey tkey)
        {
            mList.Remove(tkey);
            return base.Remove(tkey);
        }

        public new TValue this[TKey tkey]
        {
            get
            {
                return base[tkey];
            }
            set
            {
                // Calls the hidden ContainsKey, which scans mList; a new key therefore goes
                // through Add and is recorded in the list.
                if (ContainsKey(tkey))
                {
                    base[tkey] = value;
                }
                else
                {
                    Add(tkey, value);
                }
            }
        }

        public new bool ContainsKey(TKey tkey)
        {
            // A linear scan of mList, not a hash lookup, so its cost grows with the number of
            // keys.
            return mList.Contains(tkey);
        }

        public new void Clear()
        {
            mList.Clear();
            base.Clear();
        }
    }
}
