/*
 * Wraps a DbConnection so that InitCommand can point any command at that same connection.
 */
using System.Data.Common;

namespace com.jalvanix.zmrunlib.appcom.common.db
{
    public class ZmConnection
    {
        public DbConnection Connection { get; }

        public ZmConnection(DbConnection connection) { Connection = connection; }

        public void InitCommand(DbCommand cmd)
        {
            cmd.Connection = Connection;
        }
    }
}
