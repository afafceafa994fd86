/*
 * Checks AccessProvider against a throwaway database. Before each test the constructor writes an
 * SQLite file with a new GUID name in the temp folder, holding a goods table of three rows and a
 * view named cheap, and then builds the provider from that path; Dispose deletes the file. The
 * OleDb types used here run on Microsoft.Data.Sqlite, so the tests pin down the provider's SQL
 * text, parameter mapping and messages.
 */
using com.jalvanix.zmrunlib.appcom.common.db;
using com.jalvanix.zmrunlib.appcom.common.framework;
using Microsoft.Data.Sqlite;
using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using Xunit;

public class AccessProviderTests : IDisposable
{
    private readonly string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".accdb");

    private readonly BaseProvider provider;

    public AccessProviderTests()
    {
        // The file has to exist before the provider uses it, because the OleDb connection opens it
        // in ReadWrite mode, which does not create a missing file.
        using (SqliteConnection cnn = new SqliteConnection("Data Source=" + path))
        {
            cnn.Open();
            SqliteCommand cmd = cnn.CreateCommand();
            // The IDs come out as 1 to 3, and only pen, priced 2, is under 10, so it is the one
            // row in cheap.
            cmd.CommandText = "create table goods(ID integer primary key, name text, price real);"
                + "insert into goods(name, price) values ('pen', 2), ('book', 12), ('bag', 30);"
                + "create view cheap as select name from goods where price < 10;";
            cmd.ExecuteNonQuery();
        }
        ZmHash config = new ZmHash();
        config.Add("hostname", path);
        provider = AccessProvider.CreateByConfig(config);
    }

    public void Dispose()
    {
        File.Delete(path);
    }

    [Fact]
    public void TestChecksThePathThenListsTables()
    {
        // The empty path and the missing file fail with different messages. The existing file
        // passes, and its message lists only goods, not the view.
        ZmReturnMsg empty = AccessProvider.Test("");
        ZmReturnMsg missing = AccessProvider.Test(path + ".none");
        ZmReturnMsg ok = AccessProvider.Test(path);

        Assert.Equal((false, "access数据库文件(.accdb)路径不能为空！"), (empty.Success, empty.Msg));
        Assert.Equal((false, "access数据库文件(.accdb)不存在！"), (missing.Success, missing.Msg));
        Assert.Equal((true, "测试成功！获取到所有表为：goods"), (ok.Success, ok.Msg));
    }

    [Fact]
    public void ProvidersConnectToTheFile()
    {
        // A provider from CreateProvider starts with no connection string, and copying one over is
        // enough for it to open.
        BaseProvider later = AccessProvider.CreateProvider();
        later.ConnectionString = provider.ConnectionString;

        Assert.Equal("Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + path, provider.ConnectionString);
        Assert.Equal(ConnectionState.Open, later.GetConnectionOpened().Connection.State);
    }

    [Fact]
    public void ListsTablesAndViews()
    {
        Assert.Equal(new[] { "goods" }, provider.GetAllTables());
        Assert.Equal(new[] { "cheap" }, provider.GetAllViews());
    }

    [Fact]
    public void RunsAQueryWithParameters()
    {
        DbCommand cmd = provider.CreateCommand(provider.GetConnectionOpened());
        cmd.CommandText = provider.ProcessCommandText("select name from goods where price > ?price and name <> ?name");
        // Worked case: price > 10 keeps book (12) and bag (30), and name <> 'bag' then drops bag,
        // leaving only book.
        provider.AddCmdParam(cmd, new ZmSqlParam { ParamName = "price", DataType = "NUMERIC" }, 10);
        provider.AddCmdParam(cmd, new ZmSqlParam { ParamName = "name", LenSize = 50 }, "bag");
        DataTable table = new DataTable();
        provider.CreateDbDataAdapter(cmd).Fill(table);

        Assert.Equal(new[] { "book" }, table.Rows.Cast<DataRow>().Select(row => row["name"]));
    }

    [Fact]
    public void AddCmdParamMapsTypeSizeNullAndDirection()
    {
        string[] types = { "LOB", "DATETIME", "DATE", "NUMERIC", "INT", "LONG", "BIGINT", "DECIMAL", "BOOL", "BOOLEAN", "TEXT" };
        // The connection is left closed because adding parameters needs none; the cast is what
        // gives access to OleDbType.
        OleDbCommand cmd = (OleDbCommand)provider.CreateCommand(provider.GetConnection());
        foreach (string type in types)
        {
            provider.AddCmdParam(cmd, new ZmSqlParam { ParamName = type, DataType = type, LenSize = 8000 }, null);
        }
        provider.AddCmdParam(cmd, new ZmSqlParam { ParamName = "out", LenSize = 7999, Direction = ParameterDirection.Output }, 1);

        Assert.Equal("Binary Date Date Numeric Integer BigInt BigInt Currency TinyInt TinyInt VarChar",
            string.Join(" ", types.Select(type => cmd.Parameters["@" + type].OleDbType)));
        // LenSize 8000 on TEXT is expected to become Size -1, while LOB and the untyped Output
        // parameter asking for 7999 both end at 0. A null value becomes DBNull.Value, and each
        // name gets an @ prefix.
        Assert.Equal((-1, 0, 0), (cmd.Parameters["@TEXT"].Size, cmd.Parameters["@LOB"].Size, cmd.Parameters["@out"].Size));
        Assert.Equal(DBNull.Value, cmd.Parameters["@TEXT"].Value);
        Assert.Equal((ParameterDirection.Input, ParameterDirection.Output), (cmd.Parameters["@TEXT"].Direction, cmd.Parameters["@out"].Direction));
    }

    [Fact]
    public void SelectStartLimitAddsWhereAndOrderByOnlyWhenGiven()
    {
        // Paging trace: start 10 and count 5 take the top 5 rows whose ID is not among the top 10.
        // A where clause appears both inside and outside the subquery, order by appears only when
        // one is given, and null counts as no where. Spacing is compared exactly.
        Assert.Equal("select top 5 ID,name from goods  where ID not in   ( select top 10 ID from goods    )  ",
            provider.SqlSelectStartLimit(10, 5, "goods", null, "", "ID", "name"));
        Assert.Equal("select top 5 * from goods  where ID not in   ( select top 10 ID from goods  where price > 1 order by  ID   )   and (price > 1) order by  ID",
            provider.SqlSelectStartLimit(10, 5, "goods", "price > 1", "ID", "*"));
    }

    [Fact]
    public void WritesAccessSqlPieces()
    {
        // CStr drops the length 10, and text with no placeholder passes through ProcessCommandText
        // unchanged.
        Assert.Equal("[a]", provider.QuoteName("a"));
        Assert.Equal("  CStr(a)  ", provider.SqlCastVarchar("a", 10));
        Assert.Equal(" (a & b) ", provider.SqlConcat("a", "b"));
        Assert.Equal(" IIf(IsNull(a),0,a) ", provider.SqlIsNull("a", "0"));
        Assert.Equal("select @@IDENTITY", provider.SqlGetInsertIncreaseId());
        Assert.Equal('@', provider.GetParameterTag());
        Assert.Equal("Access", provider.getProviderName());
        Assert.Equal("select 1", provider.ProcessCommandText("select 1"));
    }
}
