// Stand-in for the maker's framework (dranevel.Utilities): the CSV database importer and the Transform.Scale extension.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

namespace dranevel.Utilities
{
    /// <summary>Fills the field from the CSV column with this header.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class CSVColumnAttribute : Attribute
    {
        public string Header;

        public CSVColumnAttribute(string header)
        {
            Header = header;
        }
    }

    public static class CSVImporter
    {
        /// <summary>One T per non-empty row after the header, in file order; cells split on commas, no quoting.</summary>
        public static List<T> GenerateList<T>(TextAsset csv) where T : new()
        {
            string[] lines = csv.text.Split('\n');
            List<string> headers = new List<string>(lines[0].TrimEnd('\r').Split(','));
            List<T> list = new List<T>();
            for (int i = 1; i < lines.Length; i++)
            {
                string line = lines[i].TrimEnd('\r');
                if (line.Length == 0)
                {
                    continue;
                }
                string[] cells = line.Split(',');
                T row = new T();
                foreach (FieldInfo field in typeof(T).GetFields())
                {
                    CSVColumnAttribute column = field.GetCustomAttribute<CSVColumnAttribute>();
                    if (column == null)
                    {
                        continue;
                    }
                    string cell = cells[headers.IndexOf(column.Header)];
                    if (field.FieldType == typeof(int))
                    {
                        field.SetValue(row, int.Parse(cell, CultureInfo.InvariantCulture));
                    }
                    else if (field.FieldType == typeof(bool))
                    {
                        field.SetValue(row, cell.Equals("true", StringComparison.OrdinalIgnoreCase));
                    }
                    else
                    {
                        field.SetValue(row, cell);
                    }
                }
                list.Add(row);
            }
            return list;
        }
    }

    public static class TransformExtensions
    {
        public static void Scale(this Transform t, float x, float y, float z)
        {
            t.localScale = new Vector3(x, y, z);
        }
    }
}
