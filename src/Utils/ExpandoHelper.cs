/*
 * Reads a string setting from an ExpandoObject by case-insensitive key, returning an empty string
 * for a null object, a missing key or a non-string value.
 */
using System;
using System.Dynamic;
using System.Linq;


namespace FenriVex.Browser.Utils
{
    class ExpandoHelper
    {
        public static string getValueFromExpandoObj(ExpandoObject obj, string key)
        {
            string retVal = string.Empty;
            if (obj != null)
            {
                var entryWithKey = obj.FirstOrDefault((x) =>
                {
                    return String.Equals(x.Key, key, StringComparison.OrdinalIgnoreCase);
                });

                // A missing key yields a default pair whose null Value fails this test.
                if (entryWithKey.Value is string)
                {
                    retVal = (string)entryWithKey.Value;
                }

            }

            return retVal;
        }

    }
}
