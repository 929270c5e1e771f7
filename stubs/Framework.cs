// Stand-in for the outside framework's helpers (namespaces Ixlelin.Framework, .Util and
// .Business): a small working replacement on SQLite, written from this screen's calls alone.
// XLiveManagement is the sign-in stand-in: a table maps a live block to its logon.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Dot.StreamObject;

namespace Ixlelin.Framework.Util
{
  /// <summary>
  /// One record of named values; a missing name reads as "".
  /// </summary>
  public class VContexts
    {
      private Dictionary<string, string> _Values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

      public string this[string name]
        {
          get { return getValue(name); }
          set { _Values[name] = value; }
        }

      public int Count { get { return _Values.Count; } }

      public string getValue(string name)
        {
          string v;
          return _Values.TryGetValue(name, out v) && v != null ? v : "";
        }

      public int getInteger(string name)
        {
          int v;
          int.TryParse(getValue(name), out v);
          return v;
        }

      public bool getBoolean(string name)
        {
          string v = getValue(name).ToUpperInvariant();
          return v == "1" || v == "Y" || v == "YES" || v == "TRUE";
        }

      internal string Serialize()
        {
          return string.Join("&", _Values.Select(p => HttpUtility.UrlEncode(p.Key) + "=" + HttpUtility.UrlEncode(p.Value)));
        }

      internal static VContexts Parse(string text)
        {
          VContexts v = new VContexts();
          var values = HttpUtility.ParseQueryString(text);
          foreach (string key in values.AllKeys)
            if (key != null) v[key] = values[key];
          return v;
        }
    }

  public static class ZZGeneral
    {
      public static string Base64Encoder(string text)
        {
          return Convert.ToBase64String(Encoding.UTF8.GetBytes(text ?? ""));
        }

      public static string XRequest(string name)
        {
          return XRequest(HttpContext.Current, name);
        }

      internal static string XRequest(HttpContext context, string name)
        {
          if (context == null) return "";
          return context.Request.Form[name] ?? context.Request.QueryString[name] ?? "";
        }

      // The DbName environment value, else the DbName app setting; relative to the application.
      public static string DbName()
        {
          string name = Environment.GetEnvironmentVariable("DbName") ?? ConfigurationManager.AppSettings["DbName"];
          return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name);
        }
    }

  public class XConvert
    {
      public string ZZLiveBlock = "";
      public StreamContext Trans;

      public string ToString(string text)
        {
          return text ?? "";
        }

      public string ToDateTimeString(DateTime date)
        {
          return date == default(DateTime) ? "" : date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }
    }

  /// <summary>
  /// Rows of a query: its declared columns, and each row's values with its PK_DATA.
  /// </summary>
  public class Wxf
    {
      public List<AttributeMapping> Columns = new List<AttributeMapping>();
      public List<VContexts> Rows = new List<VContexts>();
      private VContexts _Row = new VContexts();

      public void XDeclareStart() { Columns = new List<AttributeMapping>(); Rows = new List<VContexts>(); }
      public void XDeclare(AttributeMapping mapping) { Columns.Add(mapping); }
      public void XDeclareFinal() { }
      public void AddNew() { _Row = new VContexts(); }
      public void Update() { Rows.Add(_Row); }

      public object this[string name]
        {
          set { _Row[name] = Convert.ToString(value, CultureInfo.InvariantCulture); }
        }

      public string PK_DATA
        {
          get { return _Row["PK_DATA"]; }
          set { _Row["PK_DATA"] = value; }
        }
    }

  public class Spliter
    {
      private string _Text;
      private VContexts _Values = new VContexts();
      public char Separator = '|';
      public char Separatorb = '=';
      public bool DecodeBase64;

      public Spliter(string text)
        {
          _Text = text ?? "";
        }

      public void Split()
        {
          foreach (string piece in _Text.Split(Separator))
            {
              if (piece == "") continue;
              string s = DecodeBase64 ? Encoding.UTF8.GetString(Convert.FromBase64String(piece)) : piece;
              int i = s.IndexOf(Separatorb);
              if (i >= 0) _Values[s.Substring(0, i)] = s.Substring(i + 1);
            }
        }

      public string this[string name] { get { return _Values[name]; } }
    }
}

namespace Ixlelin.Framework.Business
{
  using Ixlelin.Framework.Util;

  public class XEventArgs
    {
      public int Top;
      public VContexts Data = new VContexts();
      public string UDEF_CODE = "", Events = "", STATUS_CODE = "", Sender = "";
    }

  public class BLogic
    {
      public StreamContext Trans;
      public string ZZLiveBlock = "";
      public string ZZLOGON_ID = "";
    }

  public class ZZDocsPermission
    {
      public string ZZLiveBlock = "";
      public StreamContext Trans;

      public bool AccessRight(string uid, string logon, string right)
        {
          return Trans.Rows("SELECT 1 FROM ZZDOCS_RIGHT WHERE UID_CODE = @p0 AND LOGON_ID = @p1 AND RIGHT_CODE = @p2",
                            uid, logon, right).Count > 0;
        }
    }

  public class ZZDataPermission
    {
      public string ZZLiveBlock = "", TABLE_NAME = "", ZZLOGON_ID = "";
      public StreamContext Trans;
      public VContexts ACCESS_AUTH = new VContexts();

      public void DataAccessRight()
        {
          List<VContexts> rows = Trans.Rows("SELECT * FROM ZZDATA_RIGHT WHERE LOGON_ID = @p0 AND TABLE_NAME = @p1", ZZLOGON_ID, TABLE_NAME);
          ACCESS_AUTH = rows.Count > 0 ? rows[0] : new VContexts();
        }

      // Rows whose ZSECURITY_RIGHT is above the user's SECURITY_RIGHT are left out.
      public void AccessCondition(Condition condition) { condition.Term("ZSECURITY_RIGHT", "<=", ACCESS_AUTH.getInteger("SECURITY_RIGHT")); }
      public void UpdateCondition(Condition condition) { AccessCondition(condition); }
      public void DeleteCondition(Condition condition) { AccessCondition(condition); }
    }

  public class ZZSetting
    {
      public string ZZLOGON_ID = "";
      public StreamContext Trans;

      public bool getBoolean(string code, string value)
        {
          List<VContexts> rows = Trans.Rows("SELECT SETTING_VALUE FROM ZZSETTING WHERE SETTING_CODE = @p0", code);
          return (rows.Count > 0 ? rows[0].getValue("SETTING_VALUE") : value).ToUpperInvariant() == "YES";
        }
    }

  public class ZZDefault
    {
      public string UID_CODE = "", ZZLiveBlock = "", ZZLOGON_ID = "";
      public StreamContext Trans;

      public string getDefault(string field, string value)
        {
          List<VContexts> rows = Trans.Rows("SELECT DEFAULT_VALUE FROM ZZDEFAULT WHERE UID_CODE = @p0 AND FIELD_NAME = @p1", UID_CODE, field);
          return rows.Count > 0 ? rows[0].getValue("DEFAULT_VALUE") : value;
        }
    }

  public class ZZSQLStatement
    {
      public StreamContext Trans;
      public string UID_CODE = "", ZZLiveBlock = "";
      public int Restrict;
      public ZZQLite oZZQLite;

      public void Process(string code)
        {
          string sql = Trans.Rows("SELECT SQL_TEXT FROM ZZSQL WHERE USQL_CODE = @p0", code)[0].getValue("SQL_TEXT");
          oZZQLite = new ZZQLite(Trans, sql, Restrict);
        }
    }

  /// <summary>
  /// A stored "SELECT list FROM ... [ORDER BY ...]" with where clauses added to it.
  /// </summary>
  public class ZZQLite
    {
      private StreamContext _Trans;
      private string _From, _OrderBy;
      private int _Restrict;
      private List<string> _Select = new List<string>();
      private List<string> _Where = new List<string>();
      private List<object> _Values = new List<object>();
      public List<AttributeMapping> AttributeMappings = new List<AttributeMapping>();
      public string SQLStatement = "";

      internal ZZQLite(StreamContext trans, string sql, int restrict)
        {
          _Trans = trans;
          _Restrict = restrict;
          Match m = Regex.Match(sql, @"^\s*SELECT\s+(.*?)\s+FROM\s+(.*?)(?:\s+ORDER\s+BY\s+(.*?))?\s*;?\s*$",
                                RegexOptions.IgnoreCase | RegexOptions.Singleline);
          _From = m.Groups[2].Value;
          _OrderBy = m.Groups[3].Value;
          foreach (string item in m.Groups[1].Value.Split(','))
            {
              string[] parts = item.Trim().Split('.');
              _Select.Add(item.Trim());
              AttributeMappings.Add(new AttributeMapping { TableName = parts.Length > 1 ? parts[0] : "",
                                                           ColumnName = parts[parts.Length - 1] });
            }
        }

      // ZZLOOKUP_ANY_COLUMN with ";A;B" matches any listed column; "" with one column matches it.
      public void AddXWhereClause(string marker, string columns, string text)
        {
          if (string.IsNullOrEmpty(columns) || string.IsNullOrEmpty(text)) return;
          List<string> terms = new List<string>();
          foreach (string name in marker == "ZZLOOKUP_ANY_COLUMN" ? columns.Split(';') : new[] { columns })
            {
              string n = name.Trim();
              int i = _Select.FindIndex(s => s.Equals(n, StringComparison.OrdinalIgnoreCase));
              if (i < 0) i = AttributeMappings.FindIndex(a => a.ColumnName.Equals(n, StringComparison.OrdinalIgnoreCase));
              if (n == "" || i < 0) continue;
              _Values.Add(text);
              terms.Add("instr(lower(" + _Select[i] + "), lower(@p" + (_Values.Count - 1) + ")) > 0");
            }
          if (terms.Count > 0) _Where.Add("(" + string.Join(" OR ", terms) + ")");
        }

      public void Make()
        {
          List<object> values = new List<object>(_Values);
          SQLStatement = "SELECT " + string.Join(", ", _Select) + " FROM " + _From;
          if (_Where.Count > 0)
            SQLStatement += (Regex.IsMatch(_From, @"\bWHERE\b", RegexOptions.IgnoreCase) ? " AND " : " WHERE ") + string.Join(" AND ", _Where);
          if (_OrderBy != "") SQLStatement += " ORDER BY " + _OrderBy;
          if (_Restrict > 0)
            {
              values.Add(_Restrict);
              SQLStatement += " LIMIT @p" + (values.Count - 1);
            }
          _Trans.Parameters = values;
        }
    }

  public class ZZCOLUMN
    {
      public StreamContext Trans;
      public bool PK_COLUMN_BIT;

      public void getDefault(string table, string column)
        {
          PK_COLUMN_BIT = Trans.Rows("SELECT 1 FROM pragma_table_info(@p0) WHERE name = @p1 AND pk > 0", table, column).Count > 0;
        }
    }
}

namespace Ixlelin.Framework
{
  using Ixlelin.Framework.Util;

  /// <summary>
  /// Sign-in stand-in: the logon of a live block, from table ZZLIVE.
  /// </summary>
  public class XLiveManagement
    {
      private static XLiveManagement _Instance = new XLiveManagement();
      public string DbName = "";

      public static XLiveManagement getInstance() { return _Instance; }

      public VContexts this[string block]
        {
          get
            {
              List<VContexts> rows = new StreamContext(DbName).Rows("SELECT LOGON_ID, LOGON_LANG FROM ZZLIVE WHERE LIVE_BLOCK = @p0", block);
              return rows.Count > 0 ? rows[0] : new VContexts();
            }
        }
    }

  public class ZZCaptions
    {
      public string DbName = "";
      private VContexts _Captions = new VContexts();

      public void LoadCaption()
        {
          foreach (VContexts row in new StreamContext(DbName).Rows("SELECT UID_CODE, LABEL_ID, CAPTION FROM ZZCAPTION"))
            _Captions[row["UID_CODE"] + "." + row["LABEL_ID"]] = row["CAPTION"];
        }

      public string Caption(string uid, string label)
        {
          string caption = _Captions[uid + "." + label];
          return caption != "" ? caption : label;
        }
    }

  /// <summary>
  /// The request's values, and the status values set for the page.
  /// </summary>
  public class XStatus
    {
      private VContexts _Values = new VContexts();

      public void OnInit(HttpContext context)
        {
          foreach (var values in new[] { context.Request.QueryString, context.Request.Form })
            foreach (string key in values.AllKeys)
              if (key != null) _Values[key] = values[key];
        }

      public string this[string name]
        {
          get { return _Values[name]; }
          set { _Values[name] = value; }
        }
    }
}
