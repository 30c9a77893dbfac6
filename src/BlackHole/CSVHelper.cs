/*
 * Reads a CSV text asset from Resources into rows keyed by their first column; fields are split at
 * every comma and blank lines are skipped.
 */
namespace BlackHole
{
    using System.Collections.Generic;
    using UnityEngine;

    public class CSVHelper
    {
        public static Dictionary<string, string[]> Read(string path)
        {
            Dictionary<string, string[]> table = new Dictionary<string, string[]>();
            foreach (string line in Resources.Load<TextAsset>(path).text.Split('\n'))
            {
                string row = line.TrimEnd('\r');
                if (row.Trim().Length > 0)
                {
                    string[] fields = row.Split(',');
                    table[fields[0]] = fields;
                }
            }
            return table;
        }
    }
}
