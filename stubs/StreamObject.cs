// Stand-in for the outside framework's data layer (namespace Dot.StreamObject): a small working
// replacement on SQLite (Mono.Data.Sqlite), written from this screen's calls alone.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Mono.Data.Sqlite;
using Ixlelin.Framework.Util;

namespace Dot.StreamObject
{
  public class EntityObject
    {
      public bool Verified { get; set; }
    }

  [AttributeUsage(AttributeTargets.Property)]
  public class AttributeMapping : Attribute
    {
      private string _Name;
      public string Name { get { return _Name ?? ColumnName; } set { _Name = value; } }
      public string TableName { get; set; }
      public string ColumnName { get; set; }
    }

  public class LogisticException : Exception
    {
      public string Name, Logistic, Refx;

      public LogisticException(string name, string logistic, string refx = "") : base(logistic)
        {
          Name = name; Logistic = logistic; Refx = refx;
        }
    }

  public static class ZZTrace
    {
      public static bool IXLELIN_DEBUG_LOG;

      public static void Debug(string file, string text)
        {
          if (IXLELIN_DEBUG_LOG) Console.Error.WriteLine(file + " " + text);
        }

      public static void Error(string file, object error)
        {
          Console.Error.WriteLine(file + " " + error);
        }
    }

  /// <summary>
  /// One SQLite database. Writeable opens one connection and a transaction that lasts until
  /// Commit, RollBack or Close; otherwise each command opens and closes its own connection.
  /// </summary>
  public class StreamContext
    {
      private SqliteConnection _Connection;
      private SqliteTransaction _Transaction;
      // The values of the statement that ZZQLite made last, for QueryRows to bind.
      internal List<object> Parameters = new List<object>();

      public StreamContext(string DbName)
        {
          _Connection = new SqliteConnection("Data Source=" + DbName + ";Default Timeout=30");
        }

      public bool Writeable
        {
          set
            {
              if (value && _Transaction == null)
                {
                  if (_Connection.State != ConnectionState.Open) _Connection.Open();
                  _Transaction = _Connection.BeginTransaction();
                }
            }
        }

      public void Commit()
        {
          if (_Transaction != null) _Transaction.Commit();
          _Transaction = null;
        }

      public void RollBack()
        {
          if (_Transaction != null) _Transaction.Rollback();
          _Transaction = null;
        }

      public void Close()
        {
          RollBack();
          _Connection.Close();
        }

      internal List<object[]> Values(string sql, IList<object> ps, List<string> names = null)
        {
          bool open = _Connection.State == ConnectionState.Open;
          if (!open) _Connection.Open();
          try
            {
              using (SqliteCommand cmd = _Connection.CreateCommand())
                {
                  cmd.CommandText = sql;
                  cmd.Transaction = _Transaction;
                  for (int i = 0; i < ps.Count; i++)
                    {
                      object v = ps[i];
                      if (v is DateTime)
                        v = (DateTime) v == default(DateTime) ? null : ((DateTime) v).ToString("yyyy-MM-dd HH:mm:ss");
                      cmd.Parameters.AddWithValue("@p" + i, v ?? DBNull.Value);
                    }
                  List<object[]> rows = new List<object[]>();
                  using (SqliteDataReader r = cmd.ExecuteReader())
                    {
                      for (int i = 0; names != null && i < r.FieldCount; i++) names.Add(r.GetName(i));
                      while (r.Read())
                        {
                          object[] row = new object[r.FieldCount];
                          for (int i = 0; i < row.Length; i++) row[i] = r.IsDBNull(i) ? null : r.GetValue(i);
                          rows.Add(row);
                        }
                    }
                  return rows;
                }
            }
          finally
            {
              if (!open) _Connection.Close();
            }
        }

      internal List<VContexts> Rows(string sql, params object[] ps)
        {
          List<string> names = new List<string>();
          List<VContexts> rows = new List<VContexts>();
          foreach (object[] row in Values(sql, ps, names))
            {
              VContexts v = new VContexts();
              for (int i = 0; i < row.Length; i++) v[names[i]] = Convert.ToString(row[i], CultureInfo.InvariantCulture);
              rows.Add(v);
            }
          return rows;
        }

      internal static List<AttributeMapping> Mappings(Type type, List<PropertyInfo> properties = null)
        {
          List<AttributeMapping> mappings = new List<AttributeMapping>();
          foreach (PropertyInfo p in type.GetProperties())
            {
              AttributeMapping m = (AttributeMapping) Attribute.GetCustomAttribute(p, typeof(AttributeMapping));
              if (m == null) continue;
              mappings.Add(m);
              if (properties != null) properties.Add(p);
            }
          return mappings;
        }

      private static EntityObject Fill(EntityObject entity, VContexts row)
        {
          List<PropertyInfo> properties = new List<PropertyInfo>();
          List<AttributeMapping> mappings = Mappings(entity.GetType(), properties);
          for (int i = 0; i < mappings.Count; i++)
            {
              string v = row.getValue(mappings[i].ColumnName);
              Type t = properties[i].PropertyType;
              if (t == typeof(DateTime))
                properties[i].SetValue(entity, v == "" ? default(DateTime) : DateTime.Parse(v, CultureInfo.InvariantCulture));
              else if (t == typeof(int))
                properties[i].SetValue(entity, row.getInteger(mappings[i].ColumnName));
              else
                properties[i].SetValue(entity, v);
            }
          entity.Verified = true;
          return entity;
        }

      public List<T> RetrieveEntitys<T>(CriteriaRetrieve criteria) where T : EntityObject, new()
        {
          List<object> ps = new List<object>();
          return Rows(criteria.Sql(ps), ps.ToArray()).Select(r => (T) Fill(new T(), r)).ToList();
        }

      public EntityObject RetrieveEntity(CriteriaRetrieve criteria)
        {
          List<object> ps = new List<object>();
          List<VContexts> rows = Rows(criteria.Sql(ps), ps.ToArray());
          return rows.Count == 0 ? null : Fill((EntityObject) Activator.CreateInstance(criteria.EntityType), rows[0]);
        }

      // The primary key as the table declares it, with the entity's values for it.
      private string KeyWhere(EntityObject entity, List<object> ps)
        {
          List<PropertyInfo> properties = new List<PropertyInfo>();
          List<AttributeMapping> mappings = Mappings(entity.GetType(), properties);
          List<string> terms = new List<string>();
          foreach (VContexts key in Rows("SELECT name FROM pragma_table_info(@p0) WHERE pk > 0 ORDER BY pk", mappings[0].TableName))
            {
              int i = mappings.FindIndex(m => m.ColumnName.Equals(key.getValue("name"), StringComparison.OrdinalIgnoreCase));
              ps.Add(properties[i].GetValue(entity));
              terms.Add(mappings[i].ColumnName + " = @p" + (ps.Count - 1));
            }
          return " WHERE " + string.Join(" AND ", terms);
        }

      public void RetrieveEntity(EntityObject entity)
        {
          List<object> ps = new List<object>();
          List<AttributeMapping> mappings = Mappings(entity.GetType());
          List<VContexts> rows = Rows("SELECT " + string.Join(", ", mappings.Select(m => m.ColumnName)) + " FROM "
                                      + mappings[0].TableName + KeyWhere(entity, ps), ps.ToArray());
          if (rows.Count > 0)
            Fill(entity, rows[0]);
          else
            entity.Verified = false;
        }

      public void SaveChanges(EntityObject entity)
        {
          List<PropertyInfo> properties = new List<PropertyInfo>();
          List<AttributeMapping> mappings = Mappings(entity.GetType(), properties);
          List<object> ps = properties.Select(p => p.GetValue(entity)).ToList();
          List<string> names = mappings.Select(m => m.ColumnName).ToList();
          string sql;
          if (!entity.Verified)
            sql = "INSERT INTO " + mappings[0].TableName + " (" + string.Join(", ", names) + ") VALUES ("
                  + string.Join(", ", names.Select((n, i) => "@p" + i)) + ")";
          else
            sql = "UPDATE " + mappings[0].TableName + " SET " + string.Join(", ", names.Select((n, i) => n + " = @p" + i))
                  + KeyWhere(entity, ps);
          Values(sql, ps);
          entity.Verified = true;
        }

      public void DeleteEntity(EntityObject entity)
        {
          List<object> ps = new List<object>();
          Values("DELETE FROM " + Mappings(entity.GetType())[0].TableName + KeyWhere(entity, ps), ps);
        }
    }

  public class CriteriaRetrieve
    {
      internal Type EntityType;
      public int Top;
      private List<Condition> _Conditions = new List<Condition>();
      private List<string> _Orders = new List<string>();

      public CriteriaRetrieve(Type type)
        {
          EntityType = type;
        }

      public Condition NewCondition()
        {
          Condition c = new Condition(EntityType);
          _Conditions.Add(c);
          return c;
        }

      public void OrderBy(string column, bool ascending)
        {
          string name = Condition.Column(EntityType, column);
          if (name != null) _Orders.Add(name + (ascending ? " ASC" : " DESC"));
        }

      internal string Sql(List<object> ps)
        {
          List<AttributeMapping> mappings = StreamContext.Mappings(EntityType);
          string sql = "SELECT " + string.Join(", ", mappings.Select(m => m.ColumnName)) + " FROM " + mappings[0].TableName;
          List<string> where = _Conditions.Select(c => c.Sql(ps)).Where(s => s != "").ToList();
          if (where.Count > 0) sql += " WHERE " + string.Join(" AND ", where);
          if (_Orders.Count > 0) sql += " ORDER BY " + string.Join(", ", _Orders);
          if (Top > 0)
            {
              ps.Add(Top);
              sql += " LIMIT @p" + (ps.Count - 1);
            }
          return sql;
        }
    }

  /// <summary>
  /// Its own terms are joined by AND; its children form one OR group joined to them.
  /// </summary>
  public class Condition
    {
      private Type _EntityType;
      private List<Tuple<string, string, object>> _Terms = new List<Tuple<string, string, object>>();
      private List<Condition> _Children = new List<Condition>();

      internal Condition(Type type)
        {
          _EntityType = type;
        }

      // The entity's mapped column for a name, also when the name is qualified by its table;
      // null for an empty name or one that maps to no column.
      internal static string Column(Type type, string name)
        {
          string[] parts = (name ?? "").Trim().Split('.');
          List<AttributeMapping> mappings = StreamContext.Mappings(type);
          if (parts.Length > 2 || (parts.Length == 2 && !parts[0].Equals(mappings[0].TableName, StringComparison.OrdinalIgnoreCase)))
            return null;
          AttributeMapping m = mappings.FirstOrDefault(x => x.ColumnName.Equals(parts[parts.Length - 1], StringComparison.OrdinalIgnoreCase));
          return m == null ? null : m.ColumnName;
        }

      internal void Term(string column, string op, object value)
        {
          // A name that maps to no column fails, as the statement would.
          string name = Column(_EntityType, column);
          if (name == null) throw new ArgumentException("No column " + column + " in " + _EntityType.Name);
          _Terms.Add(Tuple.Create(name, op, value));
        }

      public void Equals(string column, string value)      { Term(column, "=", value); }
      public void GreaterThan(string column, string value) { Term(column, ">", value); }
      public void LessThan(string column, string value)    { Term(column, "<", value); }
      public void Expression(string column, string text)   { Term(column, "LIKE", text); }

      public Condition NewCondition()
        {
          Condition c = new Condition(_EntityType);
          _Children.Add(c);
          return c;
        }

      internal string Sql(List<object> ps)
        {
          List<string> terms = new List<string>();
          foreach (Tuple<string, string, object> t in _Terms)
            {
              ps.Add(t.Item3);
              string p = "@p" + (ps.Count - 1);
              // Expression: the column contains the text, whatever its case.
              terms.Add(t.Item2 == "LIKE" ? "instr(lower(" + t.Item1 + "), lower(" + p + ")) > 0" : t.Item1 + " " + t.Item2 + " " + p);
            }
          List<string> group = _Children.Select(c => c.Sql(ps)).Where(s => s != "").ToList();
          if (group.Count > 0) terms.Add("(" + string.Join(" OR ", group) + ")");
          return terms.Count == 0 ? "" : "(" + string.Join(" AND ", terms) + ")";
        }
    }

  public class QueryRows
    {
      private StreamContext _Trans;
      private List<object[]> _Rows = new List<object[]>();
      private int _Position;
      public string CommandText = "";
      public int Top;

      public QueryRows(StreamContext trans)
        {
          _Trans = trans;
        }

      public void Open()
        {
          _Rows = _Trans.Values(CommandText, _Trans.Parameters);
          _Position = 0;
        }

      public bool EOF { get { return _Position >= _Rows.Count || (Top > 0 && _Position >= Top); } }
      public object this[int i] { get { return _Rows[_Position][i]; } }
      public void MoveNext() { _Position++; }
      public void Close() { _Rows = new List<object[]>(); }
    }
}
