/*
 * Gives each xUnit test its own SQLite database file and helpers to drive UID02002A against it.
 * The constructor builds the schema, Sql runs parameterized statements, Add inserts code rows, and
 * Model opens a model on the same file. Page runs one simulated request through UID02002AUI and
 * returns its HTML, from which Posted extracts hidden fields so a following Page call can post
 * them back.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using Mono.Data.Sqlite;
using Dot.StreamObject;
using Ixlelin.UserPanel;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ixlelin.UserPanel.Tests
{
  /// <summary>
  /// A new database from the two SQL scripts for each test, named by the DbName environment value.
  /// </summary>
  public abstract class TestDb : IDisposable
    {
      /// <summary>
      /// A fresh GUID per instance keeps databases of different tests apart; Dispose deletes the
      /// file.
      /// </summary>
      protected readonly string Db = Path.Combine(Path.GetTempPath(), "UID02002A-" + Guid.NewGuid() + ".db");

      protected TestDb()
        {
          string root = AppDomain.CurrentDomain.BaseDirectory + "/../../../../";
          // This variable is process-wide, one reason parallel tests are disabled for the
          // assembly.
          Environment.SetEnvironmentVariable("DbName", Db);
          Sql(File.ReadAllText(root + "stubs/framework.sql") + File.ReadAllText(root + "src/UID02002A.sql"));
        }

      public void Dispose()
        {
          File.Delete(Db);
        }

      protected string Sql(string sql, params object[] values)
        {
          using (SqliteConnection c = new SqliteConnection("Data Source=" + Db))
            {
              c.Open();
              using (SqliteCommand cmd = c.CreateCommand())
                {
                  cmd.CommandText = sql;
                  // Values bind by position as @p0, @p1 and so on, matching the placeholders
                  // callers write.
                  for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("@p" + i, values[i]);
                  return Convert.ToString(cmd.ExecuteScalar());
                }
            }
        }

      protected void Add(string key, string description, int right = 0)
        {
          Sql("INSERT INTO ZUDATCDM (TABLE_NAME, TABLE_NAME01, ZSECURITY_RIGHT) VALUES (@p0, @p1, @p2)", key, description, right);
        }

      // The model as UID02002AUI.Process sets it up.
      protected UID02002AM Model(string logon = "DEMO")
        {
          UID02002AM model = new UID02002AM();
          model.Trans = new StreamContext(Db);
          model.Trans.Writeable = true;
          model.ZZLOGON_ID = logon;
          model.Initialize();
          return model;
        }

      // The hidden values that a page posts back, but for the event's own and those Page sends.
      protected static string Posted(string page)
        {
          // For a hidden field named A with value x&amp;y this yields &A=x%26y; ZZLiveBlock and
          // IsPostBack are dropped because Page already sends them.
          return string.Concat(Regex.Matches(page, "type=\"hidden\" name=\"(?!ZZEvent(?:Args|Status|Opts)\"|ZZLiveBlock|IsPostBack)([^\"]*)\" value=\"([^\"]*)\"").Cast<Match>()
                                    .Select(m => "&" + m.Groups[1].Value + "=" + HttpUtility.UrlEncode(HttpUtility.HtmlDecode(m.Groups[2].Value))));
        }

      // One request to the page's handler; the values go in the query string.
      protected string Page(string values, string block = "DEMO")
        {
          StringWriter page = new StringWriter();
          HttpContext context = new HttpContext(new HttpRequest("UID02002A.aspx", "http://127.0.0.1/UID02002A.aspx",
                                                "ZZLiveBlock=" + block + "&IsPostBack=1&" + values), new HttpResponse(page));
          // Set so code reading the static context sees this request.
          HttpContext.Current = context;
          new UID02002AUI().ProcessRequest(context);
          return page.ToString();
        }
    }
}
