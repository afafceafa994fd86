/*
 * Describes one SQL parameter for a provider's AddCmdParam: its name, a type word, a size and a
 * direction, which defaults to Input. isInOutTypeOut is true for Output and InputOutput, and false
 * for Input and ReturnValue.
 */
using System.Data;

namespace com.jalvanix.zmrunlib.appcom.common.db
{
    public class ZmSqlParam
    {
        public string ParamName { get; set; }

        public string DataType { get; set; }

        public int LenSize { get; set; }

        public ParameterDirection Direction { get; set; } = ParameterDirection.Input;

        public bool isInOutTypeOut()
        {
            return Direction == ParameterDirection.Output || Direction == ParameterDirection.InputOutput;
        }

        public ParameterDirection getParameterDirection()
        {
            return Direction;
        }
    }
}
