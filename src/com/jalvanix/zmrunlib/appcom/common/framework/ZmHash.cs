/*
 * A string-keyed dictionary whose GetStringValue gives null for a missing key or a null value, and
 * otherwise the value's ToString().
 */
using System.Collections.Generic;

namespace com.jalvanix.zmrunlib.appcom.common.framework
{
    public class ZmHash : Dictionary<string, object>
    {
        public string GetStringValue(string key)
        {
            return TryGetValue(key, out object value) ? value?.ToString() : null;
        }
    }
}
