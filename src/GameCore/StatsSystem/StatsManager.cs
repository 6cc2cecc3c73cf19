/*
 * Owns a list of StatData components, drives their regeneration and gives access by key or by list
 * index. FixedUpdate ticks every stat while updateValues is set, and Init, run on enable when
 * initOnEnable is set, initializes them all. Key lookups store the found stat in a cache so later
 * GetValue and SetValue calls skip the list scan. SaveStats and LoadStats move all values through
 * one PlayerPrefs string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameCore.StatsSystem
{
    public class StatsManager : MonoBehaviour
    {
        public bool updateValues;
        public bool initOnEnable;

        public List<StatData> stats = new List<StatData>();

        /// <summary>
        /// Filled on first lookup by GetValue and SetValue; nothing here removes entries.
        /// </summary>
        Dictionary<string, StatData> cacheStats = new Dictionary<string, StatData>();

        private void OnEnable()
        {
            if (initOnEnable)
            {
                Init();
            }
        }

        [EditorButton]
        public void Add(int id, int count)
        {
            // Uses the list index, not the key; the stat clamps, so adding 30 to 90 with max 100
            // gives 100.
            stats[id].current += count;
        }

        [EditorButton]
        public void Remove(int id, int count)
        {
            stats[id].current -= count;
        }

        [EditorButton]
        public void Init(bool setMax = false)
        {
            for (int a = 0; a < stats.Count; a++)
            {
                stats[a].Init(setMax);
            }
        }

        private void FixedUpdate()
        {
            if (updateValues)
            {
                for (int a = 0; a < stats.Count; a++)
                {
                    stats[a].UpdateStat();
                }
            }
        }

        /// <summary>
        /// Returns -1 when no stat has the key.
        /// </summary>
        public float GetValue(string key)
        {
            if (cacheStats.ContainsKey(key))
            {
                return cacheStats[key].current;
            }

            for (int a = 0; a < stats.Count; a++)
            {
                if (stats[a].key.Equals(key))
                {
                    cacheStats.Add(key, stats[a]);

                    return stats[a].current;
                }
            }

            return -1;
        }

        /// <summary>
        /// Returns whether a stat with the key exists; the stat clamps the value, so reading it
        /// back may give a different number.
        /// </summary>
        public bool SetValue(string key, float value)
        {

            if (cacheStats.ContainsKey(key))
            {
                cacheStats[key].current = value;
                return true;
            }

            for (int a = 0; a < stats.Count; a++)
            {
                if (stats[a].key.Equals(key))
                {
                    cacheStats.Add(key, stats[a]);
                    stats[a].current = value;

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Scans the list on every call without reading or filling cacheStats, and returns null
        /// when no key matches.
        /// </summary>
        public StatData GetStatData(string key)
        {
            for (int a = 0; a < stats.Count; a++)
            {
                if (stats[a].key.Equals(key))
                {
                    return stats[a];
                }
            }

            return null;
        }

        [EditorButton]
        void TestSaveStats()
        {
            SaveStats("TestSavesStats");
        }

        [EditorButton]
        void TestLoadStats()
        {
            LoadStats("TestSavesStats");
        }

        /// <summary>
        /// Builds "key=value" pairs joined by the first separator character, for example
        /// "hp=50:mana=20", logs the result and stores it in PlayerPrefs under saveDataKey.
        /// </summary>
        public void SaveStats(string saveDataKey, string separator = ":")
        {
            string write = string.Empty;
            for (int a = 0; a < stats.Count; a++)
            {
                if (a > 0 && a < stats.Count)
                {
                    // Only the first character of separator is used, placed before each pair after
                    // the first.
                    write += separator[0];
                }

                write += string.Format("{0}={1}", stats[a].key, stats[a].current);
            }

            Debug.Log(write);
            PlayerPrefs.SetString(saveDataKey, write);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Reads the pairs that SaveStats stored under saveDataKey and sets each value on the stat of
        /// that key.
        /// </summary>
        public void LoadStats(string saveDataKey, string separator = ":")
        {
            // A missing key yields an empty string, which splits into one empty entry that the
            // loop skips, so nothing is set.
            string[] pairs = PlayerPrefs.GetString(saveDataKey, string.Empty).Split(separator[0]);

            Dictionary<string, float> savedStats  = new Dictionary<string, float>();

            for (int a = 0; a < pairs.Length; a++)
            {
                if (pairs[a] != string.Empty)
                {
                    string[] pair = pairs[a].Split('=');

                    // Entries such as "hp" or "hp=1=2" that do not split into exactly two parts
                    // are ignored.
                    if (pair.Length == 2)
                    {
                        // A key repeated in the stored string makes Dictionary.Add throw, as does
                        // float.Parse on a non-numeric value.
                        savedStats.Add(pair[0], float.Parse(pair[1]));
                    }
                }
            }

            foreach (var a in savedStats)
            {
                Debug.Log(string.Format("{0}={1}", a.Key, a.Value));
                // Keys with no matching stat are dropped, since the false result of SetValue is
                // ignored.
                SetValue(a.Key, a.Value);
            }

        }
    }

}
