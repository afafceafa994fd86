/*
 * Adapts the shared BaseProvider contract to Access database files reached through the ACE OLE DB
 * driver. A provider is built from a config hash whose "hostname" entry holds the file path. It
 * then hands out connections, commands and adapters. AddCmdParam maps the framework's type names
 * onto OleDb types, and the Sql* methods emit Access-dialect fragments: bracket quoting, &
 * concatenation, IIf/IsNull and CStr. Test builds a throwaway provider and reports success by
 * listing its tables, while the schema methods close the connection they obtain in a finally
 * block.
 */
using com.jalvanix.zmrunlib.appcom.common.framework;
using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.IO;
using static com.jalvanix.zmrunlib.appcom.common.util.StringUtil;

namespace com.jalvanix.zmrunlib.appcom.common.db
{

    public class AccessProvider : BaseProvider
    {

        public AccessProvider() { }

        public AccessProvider(String constr) { this.ConnectionString = constr; }

        public override ZmConnection GetConnection()
        {
            return new ZmConnection(new OleDbConnection(ConnectionString));
        }


        public static BaseProvider CreateProvider()
        {
            return new AccessProvider();
        }

        /// <summary>
        /// The "hostname" value is used as the Data Source file path, not a server name, and is
        /// appended to the connection string as is.
        /// </summary>
        public static BaseProvider CreateByConfig(ZmHash connectionConfig)
        {
            String path = connectionConfig.GetStringValue("hostname");
            return new AccessProvider("Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + path);
        }

        /// <summary>
        /// Rejects an empty path or a missing file before any connection is tried. A failure to
        /// open the connection reaches the catch and becomes the error message, but errors while
        /// reading the schema come back from GetAllTables as a shorter or empty list.
        /// </summary>
        public static ZmReturnMsg Test(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return ZmReturnMsg.ErrorMsg("access数据库文件(.accdb)路径不能为空！");
            }

            if (!File.Exists(path))
            {
                return ZmReturnMsg.ErrorMsg("access数据库文件(.accdb)不存在！");
            }

            ZmHash hs = new ZmHash();
            hs.Add("hostname", path);

            BaseProvider provider = AccessProvider.CreateByConfig(hs);
            try
            {
                string alltables = provider.GetAllTables().Join(",");
                return ZmReturnMsg.OkMsg("测试成功！获取到所有表为：" + alltables);

            }
            catch (Exception e)
            {
                return ZmReturnMsg.ErrorMsg(e.Message);
            }
        }

        public override void AddCmdParam(DbCommand cmd, ZmSqlParam parm, object val)
        {
            OleDbCommand mycmd = cmd as OleDbCommand;

            OleDbType datatype = GetSqlType(parm.DataType);

            // VarChar parameters whose LenSize is 8000 or more are declared with size -1. Because
            // unmatched type names fall to VarChar in GetSqlType, those can take this branch too.
            if (datatype == OleDbType.VarChar && parm.LenSize >= 8000)
            {//超长varchar参数
                mycmd.Parameters.Add(GetParameterTag() + parm.ParamName, datatype, -1);
            }
            else
            {
                mycmd.Parameters.Add(GetParameterTag() + parm.ParamName, datatype);
            }


            // A null Value would leave the ADO.NET parameter unset, so null is sent as
            // DBNull.Value to mean a database NULL.
            mycmd.Parameters[GetParameterTag() + parm.ParamName].Value = val == null ? DBNull.Value : val;

            // Direction is set only for output kinds; other parameters keep the default input
            // direction.
            if (parm.isInOutTypeOut())
            {
                mycmd.Parameters[GetParameterTag() + parm.ParamName].Direction = parm.getParameterDirection();
            }

        }

        /// <summary>
        /// Any unlisted name, including null, falls to VarChar. DECIMAL maps to Currency and both
        /// BOOL spellings map to TinyInt.
        /// </summary>
        private OleDbType GetSqlType(string datatype)
        {
            switch (datatype)
            {
                case "LOB":
                    return OleDbType.Binary;
                case "DATETIME":
                    return OleDbType.Date;
                case "DATE":
                    return OleDbType.Date;
                case "NUMERIC":
                    return OleDbType.Numeric;
                case "INT":
                    return OleDbType.Integer;
                case "LONG":
                    return OleDbType.BigInt;
                case "BIGINT":
                    return OleDbType.BigInt;
                case "DECIMAL":
                    return OleDbType.Currency;
                case "BOOL":
                    return OleDbType.TinyInt;
                case "BOOLEAN":
                    return OleDbType.TinyInt;
                default:
                    return OleDbType.VarChar;
            }
        }


        public override DbDataAdapter CreateDbDataAdapter(DbCommand cmd)
        {
            return new OleDbDataAdapter(cmd as OleDbCommand);
        }

        public override DbCommand CreateCommand(ZmConnection connection)
        {
            OleDbCommand cmd = new OleDbCommand();

            connection.InitCommand(cmd);
            return cmd;
        }

        public override string SqlGetInsertIncreaseId()
        {
            // @@IDENTITY reports the last identity value on the current connection, so it must run
            // on the same connection as the insert.
            return "select @@IDENTITY";
        }

        public override char GetParameterTag()
        {

            return '@';
        }

        public override string QuoteName(string Name)
        {
            return "[" + Name + "]";
        }

        public override string SqlCastVarchar(string field, int len)
        {
            // The len argument is not used; CStr converts without a length limit.
            return "  CStr(" + field + ")  ";
        }

        public override string SqlConcat(params string[] fields)
        {
            // For example, SqlConcat("a", "b") yields " (a & b) ".
            return " (" + string.Join(" & ", fields) + ") ";
        }

        public override string SqlIsNull(string field, string nullValue)
        {
            return " IIf(IsNull(" + field + ")," + nullValue + "," + field + ") ";
        }

        /// <summary>
        /// Pages by exclusion because Access has no offset clause. The inner query picks the first
        /// start IDs, and the outer query takes count rows whose ID is not among them. For start=20
        /// and count=10 it returns rows 21–30 under the given order. The table must have a column
        /// named ID.
        /// </summary>
        public override string SqlSelectStartLimit(int start, int count, string Tables, string wheres, string orderbys, params string[] fields)
        {
            String myidfield = "ID";

            string startsql = "select top ";

            startsql += start + " " + myidfield;
            startsql += " from " + Tables + " ";
            if (!string.IsNullOrEmpty(wheres))
            {
                startsql += " where " + wheres;
            }
            if (!string.IsNullOrEmpty(orderbys))
            {
                startsql += " order by  " + orderbys;
            }

            string sqllimit = "select top " + count + " ";

            sqllimit += string.Join(",", fields);

            sqllimit += " from " + Tables + " ";
            sqllimit += " where " + myidfield + " not in   ( " + startsql + "   )  ";

            if (!string.IsNullOrEmpty(wheres))
            {
                sqllimit += " and (" + wheres + ")";
            }
            if (!string.IsNullOrEmpty(orderbys))
            {
                sqllimit += " order by  " + orderbys;
            }

            return sqllimit;
        }

        public override string ProcessCommandText(string sql)
        {
            // Positional ? markers are rewritten through Replace into the @ form used by this
            // provider's parameter tag.
            if (!IsNullOrEmpty(sql) && sql.Contains("?"))
            {
                return Replace(sql, "?", "@");
            }

            return sql;
        }

        public override string getProviderName()
        {
            return "Access";
        }




        public override ZmStringList GetAllTables()
        {
            OleDbConnection cnn = (OleDbConnection)GetConnectionOpened().Connection;
            ZmStringList tablenames = new ZmStringList();

            try
            {
                // The fourth restriction filters on TABLE_TYPE, so only user tables are listed,
                // not views or system tables.
                var schemaTable = cnn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new Object[] { null, null, null, "TABLE" });

                foreach (DataRow row in schemaTable.Rows)
                {
                    tablenames.Add((string)row["TABLE_NAME"]);
                }
            }
            catch (Exception)
            {
                // On a schema error the names gathered so far are returned, and finally still
                // closes the connection.
                return tablenames;
            }
            finally
            {
                cnn.Close();
            }

            return tablenames;
        }

        public override ZmStringList GetAllViews()
        {
            OleDbConnection cnn = (OleDbConnection)GetConnectionOpened().Connection;
            ZmStringList viewnames = new ZmStringList();

            try
            {
                // With no restrictions, every view the driver reports is listed.
                var schemaTable = cnn.GetOleDbSchemaTable(OleDbSchemaGuid.Views, null);

                foreach (DataRow row in schemaTable.Rows)
                {
                    viewnames.Add((string)row["TABLE_NAME"]);
                }
            }
            catch (Exception)
            {
                return viewnames;
            }
            finally
            {
                cnn.Close();
            }

            return viewnames;
        }
    }
}
