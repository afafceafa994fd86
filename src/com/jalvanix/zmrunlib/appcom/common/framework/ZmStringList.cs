/*
 * A list of strings that Join turns into one string, giving "" when the list is empty.
 */
using System.Collections.Generic;

namespace com.jalvanix.zmrunlib.appcom.common.framework
{
    public class ZmStringList : List<string>
    {
        public string Join(string separator)
        {
            return string.Join(separator, this);
        }
    }
}
