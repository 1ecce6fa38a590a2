/*
 * Makes a string-to-string copy of a dictionary, using Convert.ToString on each value, so a null
 * value becomes an empty string.
 */
using System;
using System.Collections.Generic;

namespace SCore
{
    public static class DictionaryConverter
    {
        public static Dictionary<string, string> ConvertStrObjToStrStr(Dictionary<string, object> source)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            foreach (KeyValuePair<string, object> pair in source)
            {
                // Add cannot hit a duplicate, because the source keys are already unique.
                result.Add(pair.Key, Convert.ToString(pair.Value));
            }
            return result;
        }
    }
}
