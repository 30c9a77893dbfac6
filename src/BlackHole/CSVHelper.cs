/*
 * Reads a CSV text asset from Resources into rows keyed by their first column. Fields may be
 * quoted ("a, b" and "" for a quote); blank lines are skipped.
 */
namespace BlackHole
{
    using System.Collections.Generic;
    using System.Text;
    using UnityEngine;

    public class CSVHelper
    {
        public static Dictionary<string, string[]> Read(string path)
        {
            Dictionary<string, string[]> table = new Dictionary<string, string[]>();
            TextAsset asset = Resources.Load<TextAsset>(path);
            foreach (string line in asset.text.Split('\n'))
            {
                string row = line.TrimEnd('\r');
                if (row.Trim().Length == 0)
                {
                    continue;
                }
                string[] fields = SplitRow(row);
                table[fields[0]] = fields;
            }
            return table;
        }

        private static string[] SplitRow(string row)
        {
            List<string> fields = new List<string>();
            StringBuilder field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < row.Length; i++)
            {
                char c = row[i];
                if (quoted)
                {
                    if (c == '"' && i + 1 < row.Length && row[i + 1] == '"')
                    {
                        field.Append('"');
                        i++;
                    }
                    else if (c == '"')
                    {
                        quoted = false;
                    }
                    else
                    {
                        field.Append(c);
                    }
                }
                else if (c == '"')
                {
                    quoted = true;
                }
                else if (c == ',')
                {
                    fields.Add(field.ToString());
                    field.Clear();
                }
                else
                {
                    field.Append(c);
                }
            }
            fields.Add(field.ToString());
            return fields.ToArray();
        }
    }
}
