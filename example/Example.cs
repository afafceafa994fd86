/*
 * Runs the provider from the command line: it checks the database path given as the first argument
 * and prints the check message, stopping there if the check failed. Otherwise it builds a provider
 * from that path under "hostname", lists the views, runs a parameterised select on goods and
 * prints a paging query.
 */
#:project ../src/zmrunlib.csproj
using com.jalvanix.zmrunlib.appcom.common.db;
using com.jalvanix.zmrunlib.appcom.common.framework;
using System;
using System.Data;
using System.Data.Common;

string file = args.Length > 0 ? args[0] : "";
ZmReturnMsg test = AccessProvider.Test(file);
Console.WriteLine(test.Msg);
if (!test.Success) return;

ZmHash config = new ZmHash();
config.Add("hostname", file);
BaseProvider provider = AccessProvider.CreateByConfig(config);
Console.WriteLine("views: " + provider.GetAllViews().Join(","));

DbCommand cmd = provider.CreateCommand(provider.GetConnectionOpened());
cmd.CommandText = provider.ProcessCommandText("select * from goods where price > ?price");
provider.AddCmdParam(cmd, new ZmSqlParam { ParamName = "price", DataType = "NUMERIC" }, 5);
DataTable table = new DataTable();
provider.CreateDbDataAdapter(cmd).Fill(table);
foreach (DataRow row in table.Rows) Console.WriteLine(string.Join(" | ", row.ItemArray));

Console.WriteLine(provider.SqlSelectStartLimit(10, 10, "goods", "", "ID", "*"));
