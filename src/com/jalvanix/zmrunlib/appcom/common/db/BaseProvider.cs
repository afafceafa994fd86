/*
 * Defines what each database dialect must supply: connections, commands, typed parameters and data
 * adapters, builders for SQL fragments in that dialect, and lists of tables and views. The only
 * shared logic is GetConnectionOpened, which takes a fresh wrapper from GetConnection and opens it
 * before returning it, so a caller can hand it straight to CreateCommand.
 */
using com.jalvanix.zmrunlib.appcom.common.framework;
using System.Data.Common;

namespace com.jalvanix.zmrunlib.appcom.common.db
{
    public abstract class BaseProvider
    {
        public string ConnectionString { get; set; }

        public abstract ZmConnection GetConnection();

        public ZmConnection GetConnectionOpened()
        {
            ZmConnection connection = GetConnection();
            // Nothing here closes the connection, so whoever calls this owns it.
            connection.Connection.Open();
            return connection;
        }

        public abstract void AddCmdParam(DbCommand cmd, ZmSqlParam parm, object val);

        public abstract DbDataAdapter CreateDbDataAdapter(DbCommand cmd);

        public abstract DbCommand CreateCommand(ZmConnection connection);

        public abstract string SqlGetInsertIncreaseId();

        public abstract char GetParameterTag();

        public abstract string QuoteName(string Name);

        public abstract string SqlCastVarchar(string field, int len);

        public abstract string SqlConcat(params string[] fields);

        public abstract string SqlIsNull(string field, string nullValue);

        public abstract string SqlSelectStartLimit(int start, int count, string Tables, string wheres, string orderbys, params string[] fields);

        public abstract string ProcessCommandText(string sql);

        public abstract string getProviderName();

        public abstract ZmStringList GetAllTables();

        public abstract ZmStringList GetAllViews();
    }
}
