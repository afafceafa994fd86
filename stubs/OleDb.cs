// Stand-in for System.Data.OleDb, which works on Windows only, and the Access engine behind it:
// the members AccessProvider.cs uses, handing the work on to Microsoft.Data.Sqlite.
// A database file here is an SQLite file; the connection string's Provider= part is ignored.
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace System.Data.OleDb
{
    public enum OleDbType { BigInt, Binary, Currency, Date, Integer, Numeric, TinyInt, VarChar }

    public static class OleDbSchemaGuid
    {
        /// <summary>
        /// This stub makes a new random GUID on each run, whereas the schema GUIDs of
        /// System.Data.OleDb are fixed values; only equality with Views matters below.
        /// </summary>
        public static readonly Guid Tables = Guid.NewGuid();

        public static readonly Guid Views = Guid.NewGuid();
    }

    public class OleDbConnection : SqliteConnection
    {
        public OleDbConnection(string connectionString) : base(ToSqlite(connectionString)) { }

        private static string ToSqlite(string connectionString)
        {
            DbConnectionStringBuilder oledb = new DbConnectionStringBuilder { ConnectionString = connectionString };
            return new SqliteConnectionStringBuilder { DataSource = (string)oledb["Data Source"], Mode = SqliteOpenMode.ReadWrite }.ToString();
        }

        /// <summary>
        /// Restrictions are ignored here and only a TABLE_NAME column comes back, unlike the real
        /// method, which filters by its restrictions and returns further columns such as
        /// TABLE_TYPE.
        /// </summary>
        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            SqliteCommand cmd = CreateCommand();
            cmd.CommandText = "select name as TABLE_NAME from sqlite_master where type = $type and substr(name, 1, 7) <> 'sqlite_'";
            cmd.Parameters.AddWithValue("$type", schema == OleDbSchemaGuid.Views ? "view" : "table");
            DataTable table = new DataTable();
            using (SqliteDataReader reader = cmd.ExecuteReader())
            {
                table.Load(reader);
            }
            return table;
        }
    }

    public class OleDbCommand : SqliteCommand
    {
        public new OleDbParameterCollection Parameters => new OleDbParameterCollection(base.Parameters);
    }

    public class OleDbParameterCollection
    {
        private readonly SqliteParameterCollection parameters;

        internal OleDbParameterCollection(SqliteParameterCollection parameters) { this.parameters = parameters; }

        public OleDbParameter this[string name] => (OleDbParameter)parameters[name];

        public OleDbParameter Add(string name, OleDbType type)
        {
            return (OleDbParameter)parameters.Add(new OleDbParameter { ParameterName = name, OleDbType = type });
        }

        public OleDbParameter Add(string name, OleDbType type, int size)
        {
            OleDbParameter parameter = Add(name, type);
            parameter.Size = size;
            return parameter;
        }
    }

    // SQLite's own parameter refuses any direction but Input, so this one keeps it itself.
    public class OleDbParameter : SqliteParameter
    {
        public OleDbType OleDbType { get; set; }

        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
    }

    public class OleDbDataAdapter : DbDataAdapter
    {
        public OleDbDataAdapter(OleDbCommand selectCommand) { SelectCommand = selectCommand; }
    }
}
