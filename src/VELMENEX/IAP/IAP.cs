/*
 * Carries purchase requests between game code and a Java billing class on Android. Param bundles
 * the callback info, product and order. Param2Json turns them into JSON, registering the callbacks
 * with CallbackManager and sending the order date as its tick count. QueryAll wraps the caller's
 * Complete handler so the Java reply, a JSON list, is turned back into Param objects before it
 * reaches the caller. Off Android, Purchase raises Reward at once, exist is a coin flip, and
 * QueryAll and Consume do nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VELMENEX.IAP
{
    /// <summary>
    /// All three members start non-null, so Param2Json can read order and cbi without checks.
    /// </summary>
    public class Param
    {
        public CallbackInfo cbi = new CallbackInfo();
        
        public Product product = new Product();
        
        public Order order = new Order();
    }

    public class Product
    {
        public string id;
        public string name;
        public string description;
        public float price;
        public bool restore;
        public bool subs;
    }

    public class Order
    {
        public string id;
        public DateTime date;
    }
    
    public class Api
    {
        private class Args_Order
        {
            public string id;
            public string date;
        }
        
        private class Args
        {
            public string cbi;
            public Product product;
            /// <summary>
            /// Initialized here because Param2Json fills it with a nested object initializer, which
            /// assigns into this instance rather than creating a new one.
            /// </summary>
            public Args_Order order = new Args_Order();
        }
        
        /// <summary>
        /// The date is sent as DateTime.Ticks in decimal, so an unset date becomes "0"; QueryAll
        /// reads it back with new DateTime(long), which yields DateTimeKind.Unspecified.
        /// </summary>
        private static string Param2Json(Param param)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(new Args()
            {
                cbi = CallbackManager.Set(param.cbi),
                product = param.product,
                order = { id = param.order.id, date = "" + param.order.date.Ticks },
            });
        }

        public static void Purchase(Param param)
        {
            Debug.Log("IAP.Purchase");
            
            if(RuntimePlatform.Android == Application.platform)
            {
                AndroidJavaClass jc = new AndroidJavaClass("tj.IAP.ExApi");
                jc.CallStatic("Purchase", Param2Json(param));
            }
            else 
            {
                // Off Android every purchase succeeds immediately by raising Reward.
                param.cbi.Run(EventType.Reward);
            }
        }
        
        public static void QueryAll(Param param)
        {
            Debug.Log("IAP.QueryAll");
            
            if(RuntimePlatform.Android == Application.platform)
            {
                AndroidJavaClass jc = new AndroidJavaClass("tj.IAP.ExApi");
                
                // The clone is taken before Complete is replaced, and the wrapper reports its
                // results through the clone.
                var cbi = param.cbi.Clone();
                param.cbi.Set<string>(EventType.Complete, (json) =>
                {
                    List<Param> restore = new List<Param>();
                    foreach(var arg in Newtonsoft.Json.JsonConvert.DeserializeObject<List<Args>>(json))
                    {
                        var data = new Param();
                        data.product = arg.product;
                        data.order.id = arg.order.id;
                        // long.Parse throws if a date is missing or not numeric, which stops the
                        // whole list from reaching the caller.
                        data.order.date = new DateTime(long.Parse(arg.order.date));
                        restore.Add(data);
                    }
                    
                    cbi.Run(EventType.Complete, restore);
                });
                
                jc.CallStatic("QueryAll", Param2Json(param));
            }
        }
        
        public static void Consume(Param param)
        {
            Debug.Log("IAP.Consume");
            
            if(RuntimePlatform.Android == Application.platform)
            {
                AndroidJavaClass jc = new AndroidJavaClass("tj.IAP.ExApi");
                jc.CallStatic("Consume", Param2Json(param));
            }
        }



        public static bool exist
        {
            get
            {
                if(RuntimePlatform.Android == Application.platform)
                {
                    AndroidJavaClass jc = new AndroidJavaClass("tj.IAP.ExApi");
                    return jc.CallStatic<bool>("Exist");
                }
                // Random.Range(0, 2) yields 0 or 1, so off Android this is true about half the
                // time.
                return UnityEngine.Random.Range(0, 2) > 0;
            }
        }
    }
}
