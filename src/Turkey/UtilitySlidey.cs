/*
 * Static helpers for player names, countdown text, random round numbers and converting brick data
 * for saving. The time formatters build their strings by hand and pad some fields to two digits
 * with a leading zero. SerializeBrickFeature and DeSerializeBrickFeature form a pair. The first
 * keeps only each brick's type and color id under its key. The second rebuilds the color from
 * Constants.colorList using that id.
 */
using Newtonsoft.Json;
using UnityEngine;
using System;
using System.Collections;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;

namespace Turkey
{

    public static class UtilitySlidey
    {

        /// <summary>
        /// Coroutine that builds a picture request from the id and size and waits until the request
        /// completes. It must be started with StartCoroutine.
        /// </summary>
        public static IEnumerator getFBPicture(string facebookId, GameObject imgObjectToLoad, string size)
        {

            Debug.Log("Getting FB_Score picture");
            var www = new WWW("http://graph.facebook.com/" + facebookId + "/picture?width=" + size +
                              "&height=" + size);

            yield return www;
        }

        /// <summary>
        /// Example: "  Ann  Lee " becomes " Ann Lee " after one Replace pass, "Ann Lee" after Trim,
        /// and then "Ann". A name with no space is returned whole, and a null name throws.
        /// </summary>
        public static string GetFirstName(string displayName)
        {
            displayName = displayName.Replace("  ", " "); //remove double spaces
            displayName = displayName.Trim();
            int index = displayName.IndexOf(" ");
            if (index != -1)
            {
                displayName = displayName.Substring(0, index); //isolate first name
            }
            return displayName;
        }

        /// <summary>
        /// Example: 3725.7 is above 3600, giving "1:" with 125.7 left. 2 minutes give "02:", and
        /// 5.7 truncates to 5, giving "1:02:05". Hours are not padded and appear only from 3600
        /// seconds up.
        /// </summary>
        public static string ConvertSecondsToUIFriendly(double seconds)
        {

            string uiFriedlyTime = string.Empty;

            if (seconds >= 3600) //hours
            {

                int hours = (int)(seconds / 3600);
                uiFriedlyTime = hours + ":";

                seconds = seconds - (hours * 3600);
            }

            int minutes = (int)(seconds / 60);

            uiFriedlyTime += (minutes >= 10 ? minutes.ToString() : "0" + minutes) + ":";

            seconds = seconds - (minutes * 60);
            seconds = (int)seconds;
            uiFriedlyTime += (seconds >= 10 ? seconds.ToString() : "0" + seconds);

            return uiFriedlyTime;
        }

        public static string ConvertTimeSpanToDayHourMinute(TimeSpan ts)
        {

            string uiFriedlyTime = string.Empty;
            // Under a day it shows hours and minutes, otherwise days and hours. Replace then turns
            // every "00" into "0". For example, 2 days 0 hours gives "2d:00h" and then "2d:0h".
            // Zero time becomes "0h:0min", which is bumped to "0h:01min".
            uiFriedlyTime = ts.Days < 1 ? (ts.Hours >= 10 ? ts.Hours.ToString() : "0" + ts.Hours) + "h:" + (ts.Minutes >= 10 ? ts.Minutes.ToString() : "0" + ts.Minutes) + "min" : ts.Days + "d:" + (ts.Hours >= 10 ? ts.Hours.ToString() : "0" + ts.Hours) + "h";
            uiFriedlyTime = uiFriedlyTime.Replace("00", "0");
            if (uiFriedlyTime == "0h:0min")
            {
                uiFriedlyTime = "0h:01min";
            }
            return uiFriedlyTime;
        }

        public static string ConvertTimeSpanToMinuteSeconds(TimeSpan ts)
        {
            string uiFriedlyTime = string.Empty;
            // Uses the Minutes and Seconds components without padding, so hours are dropped: 1h 5m
            // 3s gives "5m:3s".
            uiFriedlyTime = ts.Minutes + "m" + ":" + ts.Seconds + "s";
            return uiFriedlyTime;
        }

        public static string ConvertTimeSpanToMinuteSecondsWithoutText(TimeSpan ts)
        {
            string uiFriedlyTime = string.Empty;
            // Pads seconds only, so 65 seconds gives "1:05"; hours are dropped here as well.
            uiFriedlyTime = ts.Minutes + ":" + (ts.Seconds >= 10 ? ts.Seconds.ToString() : "0" + ts.Seconds);
            return uiFriedlyTime;
        }

        /// <summary>
        /// Picks uniformly from start, start+interval and so on, up to end inclusive. For example,
        /// (100, 500, 100) picks one of 100, 200, 300, 400 or 500. interval must be positive and
        /// start must not exceed end; otherwise the loop never ends, or the empty list is indexed
        /// and throws.
        /// </summary>
        public static int RandomRoundNumbers(int startNumber, int endNumber, int interval)
        {
            List<int> numberList = new List<int>();

            for (int i = startNumber; i <= endNumber; i = i + interval)
            {
                numberList.Add(i);
            }

            int randomNumberListIndex = UnityEngine.Random.Range(0, numberList.Count);

            return numberList[randomNumberListIndex];
        }

        public static string SerializeObject<T>(this T toSerialize)
        {
            // Uses the runtime type, so a derived object's own fields are written; a null argument
            // throws at GetType.
            XmlSerializer xmlSerializer = new XmlSerializer(toSerialize.GetType());
            using (StringWriter textWriter = new StringWriter())
            {
                xmlSerializer.Serialize(textWriter, toSerialize);
                return textWriter.ToString();
            }
        }

        public static Dictionary<string, BrickFeatureSerializable> SerializeBrickFeature(Dictionary<string, BrickFeature> brickFeatureList)
        {
            Dictionary<string, BrickFeatureSerializable> serializedBrickFeatureList = new Dictionary<string, BrickFeatureSerializable>();
            BrickFeature brickFeature = null;

            foreach (string key in brickFeatureList.Keys)
            {
                brickFeatureList.TryGetValue(key, out brickFeature);
                // Only the type and color id are carried over. Keys are kept, so the result has
                // the same keys as the input.
                BrickFeatureSerializable bfs = new BrickFeatureSerializable(brickFeature.BrickType, brickFeature.BrickColorId);
                serializedBrickFeatureList.Add(key, bfs);
            }

            return serializedBrickFeatureList;
        }

        public static Dictionary<string, BrickFeature> DeSerializeBrickFeature(Dictionary<string, BrickFeatureSerializable> brickFeatureSerializableList)
        {
            Dictionary<string, BrickFeature> deSerializedBrickFeatureList = new Dictionary<string, BrickFeature>();
            BrickFeatureSerializable bfs = null;

            foreach (string key in brickFeatureSerializableList.Keys)
            {
                brickFeatureSerializableList.TryGetValue(key, out bfs);
                // BrickColorId is used as an index into Constants.colorList, so it must be within
                // that list's range.
                BrickFeature brickFeature = new BrickFeature(Constants.colorList[bfs.BrickColorId], bfs.BrickType, bfs.BrickColorId);
                deSerializedBrickFeatureList.Add(key, brickFeature);
            }

            return deSerializedBrickFeatureList;
        }
    }
}
