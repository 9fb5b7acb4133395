/*
 * Keeps one shared configuration object per id for each subclass T and refreshes it on every
 * lookup. Get creates the instance through T's constructor, which registers itself in the table.
 * It then rereads the settings as strings and sets the open flag.
 */
using System;
using System.Collections;
using BubbleGo.MiniJSON;
using UnityEngine;

namespace BubbleGo {
    public class HolaAbtConfig<T>
        where T : HolaAbtConfig<T> {
        /// <summary>
        /// The field is static in a generic type, so each closed HolaAbtConfig&lt;T&gt; has its own
        /// table.
        /// </summary>
        static Hashtable ABTs = new Hashtable();

        protected string adid;
        protected Hashtable configs = new Hashtable();
        public bool open = false;

        public HolaAbtConfig(string id) {
            this.adid = id;
            // Constructing a second instance with the same id replaces the first in the table.
            ABTs[id] = this;
        }

        protected virtual void GetConfig() {
            var str = "";
            Debug.Log(adid + " = " + str);
            if (!string.IsNullOrEmpty(str)) {
                IDictionary dict = Json.Deserialize(str) as IDictionary;

                foreach (DictionaryEntry v in dict) {
                    this.configs[v.Key] = "" + v.Value;
                }
            }
            this.open = MyTool.ToBool(MyTool.TryParse(1, "" + this.configs["open"]));
        }

        public static T Get(string id) {
            if (!ABTs.ContainsKey(id)) {
                // T needs a public constructor that takes one string; that constructor's own
                // registration fills ABTs[id] for the lookup below.
                Activator.CreateInstance(typeof(T), id);
            }
            T config = (T)ABTs[id];
            config.GetConfig();
            return config;
        }
    }
}
