/*
 * An immutable success flag paired with a message. The constructor is private, so a value comes
 * only from OkMsg (true) or ErrorMsg (false).
 */
namespace com.jalvanix.zmrunlib.appcom.common.framework
{
    public class ZmReturnMsg
    {
        public bool Success { get; }

        public string Msg { get; }

        private ZmReturnMsg(bool success, string msg) { Success = success; Msg = msg; }

        public static ZmReturnMsg OkMsg(string msg)
        {
            return new ZmReturnMsg(true, msg);
        }

        public static ZmReturnMsg ErrorMsg(string msg)
        {
            return new ZmReturnMsg(false, msg);
        }
    }
}
