// Stand-in for the outside framework's page part (namespace Ixlelin.Framework.UI): a small
// working replacement that reads the request and writes one HTML page, written from this
// screen's calls alone.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework.UI
{
  /// <summary>
  /// The page's handler: OnInit reads the request, Process runs the event that ZZEventArgs
  /// names, Render writes the page.
  /// </summary>
  public class BaseAction : IHttpHandler
    {
      public StreamContext Trans;
      public string DbName = "", ZZEventArgs = "", ZZVIEW_STATUS_CODE = "";

      public bool IsReusable { get { return false; } }

      public void ProcessRequest(HttpContext context)
        {
          context.Response.ContentType = "text/html; charset=utf-8";
          OnInit(context);
          Process();
          Render(new HtmlTextWriter(context.Response.Output));
        }

      public virtual void Process()
        {
          string[] args = (ZZEventArgs ?? "").Split(';');
          string code = args.Length > 1 ? args[1] : "";
          switch (args[0])
            {
              case "RETRIEVE": OnRetrieve(code); break;
              case "DEFAULT":  OnDefault(); break;
              case "ADDNEW":   OnAddNew(); break;
              case "UPDATE":   OnUpdate(); break;
              case "DELETE":   OnDelete(); break;
              case "USERDEF":  OnUserDef(code, args.Length > 2 ? args[2] : ""); break;
            }
        }

      public virtual void OnInit(HttpContext context) { }
      public virtual void Render(HtmlTextWriter writer) { }
      public virtual void OnRetrieve(string code) { }
      public virtual void OnDefault() { }
      public virtual void OnAddNew() { }
      public virtual void OnUpdate() { }
      public virtual void OnDelete() { }
      public virtual void OnUserDef(string action, string code) { }
    }

  public class AComponent
    {
      public string Name = "", Text = "", Caption = "", STATUS_CODE = "";
      public int Length, Height, Decimal_Point, COLSPAN, ROWSPAN, Index;
      public bool Compulsory, NEW_LINE, NEW_CELL, LINE_REVEAL;

      internal static string A(string text) { return HttpUtility.HtmlAttributeEncode(text ?? ""); }
      internal static string H(string text) { return HttpUtility.HtmlEncode(text ?? ""); }

      // Editable when STATUS_CODE lists the view status, a hidden input when it is HIDDEN, else
      // read-only but still posted.
      internal virtual void Render(HtmlTextWriter w, string viewStatus)
        {
          if (STATUS_CODE == "HIDDEN")
            {
              w.Write("<input type=\"hidden\" name=\"" + A(Name) + "\" value=\"" + A(Text) + "\">");
              return;
            }
          bool edit = viewStatus != "" && STATUS_CODE.Split(',').Contains(viewStatus);
          w.Write("<label>" + H(Caption) + (Compulsory ? " *" : "") + " ");
          Input(w, edit ? (Compulsory ? " required" : "") : " readonly");
          w.Write("</label> ");
        }

      internal virtual void Input(HtmlTextWriter w, string extra)
        {
          w.Write("<input type=\"text\" name=\"" + A(Name) + "\" value=\"" + A(Text) + "\" size=\"" + Math.Max(Length, 1) + "\"" + extra + ">");
        }
    }

  public class WebTextBox : AComponent
    {
      public string OnBlurEvents = "";
    }

  public class WebDateBox : AComponent
    {
      internal override void Input(HtmlTextWriter w, string extra)
        {
          w.Write("<input type=\"date\" name=\"" + A(Name) + "\" value=\"" + A(Text) + "\"" + extra + ">");
        }
    }

  public class WebFloatBox : AComponent
    {
      internal override void Input(HtmlTextWriter w, string extra)
        {
          w.Write("<input type=\"number\" step=\"" + Math.Pow(10, -Decimal_Point) + "\" name=\"" + A(Name) + "\" value=\"" + A(Text) + "\"" + extra + ">");
        }
    }

  public class WebCheckBox : AComponent
    {
      internal override void Input(HtmlTextWriter w, string extra)
        {
          w.Write("<input type=\"checkbox\" name=\"" + A(Name) + "\" value=\"Y\"" + (Text == "Y" ? " checked" : "")
                  + (extra == " readonly" ? " onclick=\"return false\"" : extra) + ">");
        }
    }

  public class WebCaption : AComponent
    {
      internal override void Render(HtmlTextWriter w, string viewStatus)
        {
          w.Write("<span class=\"caption\">" + H(Caption) + ": <span id=\"" + A(Name) + "\">" + H(Text) + "</span></span> ");
        }
    }

  public class WebHideBox : AComponent
    {
      internal override void Render(HtmlTextWriter w, string viewStatus)
        {
          w.Write("<input type=\"hidden\" name=\"" + A(Name) + "\" value=\"" + A(Text) + "\">");
        }
    }

  public class WebOption : AComponent
    {
      public string VIEW_STATUS_CODE = "", VIEW_STAGEU_CODE = "";
      internal List<KeyValuePair<string, string>> Options = new List<KeyValuePair<string, string>>();

      public void Add(string value, string caption)
        {
          Options.Add(new KeyValuePair<string, string>(value, caption));
        }
    }

  public class WebLookup
    {
      public string UGET_CODE = "", DbName = "", Text = "", Name = "Txt_Quick_Lookup";
      public StreamContext Trans;
      public WebOption XWebOption = new WebOption();
    }

  public class XForm
    {
      public string UID_CODE = "", DbName = "";
      internal List<AComponent> Objects = new List<AComponent>();
      internal List<AComponent> AuthObjects = new List<AComponent>();
      public void AddObject(AComponent component) { Objects.Add(component); }
      public void AuthObject(AComponent component) { AuthObjects.Add(component); }
      // No field depends on another in this stand-in, so the form has nothing to keep of them.
      public void AddXDepend(List<VContexts> depends) { }
    }

  /// <summary>
  /// Dependencies between fields; no table of them exists in this stand-in, so Depends stays empty.
  /// </summary>
  public class XDepend
    {
      public string UID_CODE = "";
      public StreamContext Trans;
      public List<VContexts> Depends = new List<VContexts>();

      public void Process() { }
    }

  /// <summary>
  /// The screen's custom fields, from table ZZCDF.
  /// </summary>
  public class ZZCDF
    {
      public string UID_CODE = "";
      public StreamContext Trans;
      public List<VContexts> ZZCDFS = new List<VContexts>();

      public void Process()
        {
          ZZCDFS = Trans.Rows("SELECT * FROM ZZCDF WHERE UID_CODE = @p0 ORDER BY ORDINAL", UID_CODE);
        }
    }

  /// <summary>
  /// Toolbar buttons: a caption, the event it posts, the view status it leads to, and the view
  /// statuses it shows in.
  /// </summary>
  public class WebBTNS
    {
      internal List<string[]> Buttons = new List<string[]>();

      internal void Add(string caption, string args, string status, params string[] shownIn)
        {
          Buttons.Add(new[] { caption, args, status, string.Join(",", shownIn) });
        }
    }

  public class dbToolbar
    {
      public string BTNS_CODE = "", UID_CODE = "", DATA_STATUS_CODE = "";
      public StreamContext Trans;
      public WebBTNS XWebBTNS = new WebBTNS();

      public void Process()
        {
          XWebBTNS = new WebBTNS();
          XWebBTNS.Add("New", "DEFAULT", "ADDNEW", "VIEW", "");
          if (DATA_STATUS_CODE == "Verified")
            {
              XWebBTNS.Add("Edit", "RETRIEVE;", "UPDATE", "VIEW", "");
              XWebBTNS.Add("Delete", "DELETE", "VIEW", "VIEW", "");
            }
          XWebBTNS.Add("First", "RETRIEVE;FIRST", "VIEW", "VIEW", "");
          XWebBTNS.Add("Previous", "RETRIEVE;PREV", "VIEW", "VIEW", "");
          XWebBTNS.Add("Next", "RETRIEVE;NEXT", "VIEW", "VIEW", "");
          XWebBTNS.Add("Last", "RETRIEVE;LAST", "VIEW", "VIEW", "");
          XWebBTNS.Add("Save", "ADDNEW", "VIEW", "ADDNEW");
          XWebBTNS.Add("Save", "UPDATE", "VIEW", "UPDATE");
          XWebBTNS.Add("Cancel", "RETRIEVE;CANCEL", "VIEW", "ADDNEW", "UPDATE");
        }
    }

  /// <summary>
  /// Extra button sets; none is stored in this stand-in, so BTNS stays null.
  /// </summary>
  public class ZZBTNS
    {
      public string BTNS_CODE = "", UID_CODE = "", BTN_CLASS_CODE = "", DATA_STATUS_CODE = "", VIEW_STAGEU_CODE = "";
      public StreamContext Trans;
      public WebBTNS BTNS;

      public void Process() { }
    }

  public class dbTab
    {
      public string UID_CODE = "";
      public StreamContext Trans;
      public WebPanels Panels;

      public void Create() { Panels = new WebPanels(); }
    }

  /// <summary>
  /// Panel values kept from one page to the next as hidden inputs named "ZZP.uid.key".
  /// </summary>
  public class WebPanels
    {
      internal Dictionary<string, string> Values = new Dictionary<string, string>();

      public string this[string uid, string key]
        {
          get { string value; return Values.TryGetValue(uid + "." + key, out value) ? value : ""; }
          set { Values[uid + "." + key] = value; }
        }

      public void setValue(string uid, string key, VContexts values) { this[uid, key] = values.Serialize(); }
      public VContexts getVContexts(string uid, string key) { return VContexts.Parse(this[uid, key]); }
    }

  /// <summary>
  /// The list of a stored query, PageSize rows a page; VIEW_STATUS holds the page.
  /// </summary>
  public class WebCellsPanel
    {
      public string ZZMUKI_EDITION = "", Name = "", UID_CODE = "", USQL_CODE = "", STATUS_CODE = "", DbName = "";
      public string VIEW_STATUS_CODE = "", VIEW_STAGEU_CODE = "", ZZEventArgs = "", Pointer_Value = "";
      public bool IsRender, WxfLook_Up;
      public int PageSize;
      public StreamContext Trans;
      public VContexts VIEW_STATUS = new VContexts();
      internal Wxf Wxf = new Wxf();
      private List<string[]> _Clauses = new List<string[]>();

      public void OnInit(HttpContext context)
        {
          VIEW_STATUS["PAGE"] = ZZGeneral.XRequest(context, Name + "_PAGE");
        }

      public void AddXWhereClause(string marker, string columns, string text)
        {
          _Clauses.Add(new[] { marker, columns, text });
        }

      public void Process()
        {
          ZZSQLStatement sql = new ZZSQLStatement { Trans = Trans, UID_CODE = UID_CODE };
          sql.Process(USQL_CODE);
          foreach (string[] c in _Clauses) sql.oZZQLite.AddXWhereClause(c[0], c[1], c[2]);
          sql.oZZQLite.Make();
          ZZCOLUMN column = new ZZCOLUMN { Trans = Trans };
          Wxf.XDeclareStart();
          foreach (AttributeMapping m in sql.oZZQLite.AttributeMappings) Wxf.XDeclare(m);
          foreach (object[] row in Trans.Values(sql.oZZQLite.SQLStatement, Trans.Parameters))
            {
              Wxf.AddNew();
              List<string> keys = new List<string>();
              for (int i = 0; i < row.Length; i++)
                {
                  AttributeMapping m = Wxf.Columns[i];
                  Wxf[m.Name] = row[i];
                  column.getDefault(m.TableName, m.ColumnName);
                  if (column.PK_COLUMN_BIT) keys.Add(ZZGeneral.Base64Encoder(m.ColumnName + "=" + row[i]));
                }
              Wxf.PK_DATA = string.Join("|", keys);
              Wxf.Update();
            }
          int pages = Math.Max(1, (Wxf.Rows.Count + PageSize - 1) / PageSize);
          VIEW_STATUS["PAGE"] = Math.Min(pages, Math.Max(1, VIEW_STATUS.getInteger("PAGE"))).ToString();
          VIEW_STATUS["PAGES"] = pages.ToString();
        }
    }

  /// <summary>
  /// The page: one form posting back to itself with the status values, toolbar, tab, lookup,
  /// fields, messages and list.
  /// </summary>
  public class Window
    {
      public StreamContext Trans;
      public string ZZLiveBlock = "", LOGON_LANG = "", DbName = "", VIEW_STATUS_CODE = "", VIEW_STAGEU_CODE = "", UID_CODE = "", Template = "";
      public XStatus WindowsStatus = new XStatus();
      public List<LogisticException> Exceptions = new List<LogisticException>();
      private WebPanels _Panels = new WebPanels();
      private WebLookup _LookUp;
      private XForm _Form;
      private WebCellsPanel _Cells;
      private WebBTNS _ToolBar = new WebBTNS();

      public void AddPanels(WebPanels panels) { _Panels = panels; }
      public void AddLookUp(WebLookup lookup) { _LookUp = lookup; }
      public void AddWebForm(XForm form) { _Form = form; }
      public void AddWxfPanel(WebCellsPanel cells) { _Cells = cells; }
      public void AddToolBar(WebBTNS buttons) { _ToolBar = buttons; }

      // Gives each component its posted value by Name, and the panels their posted values.
      public void OnInit(HttpContext context)
        {
          foreach (AComponent c in _Form.Objects) c.Text = ZZGeneral.XRequest(context, c.Name);
          _LookUp.Text = ZZGeneral.XRequest(context, _LookUp.Name);
          _LookUp.XWebOption.Text = ZZGeneral.XRequest(context, _LookUp.XWebOption.Name);
          foreach (var values in new[] { context.Request.QueryString, context.Request.Form })
            foreach (string key in values.AllKeys)
              if (key != null && key.StartsWith("ZZP."))
                _Panels.Values[key.Substring(4)] = values[key];
        }

      private static string Hidden(string name, string value)
        {
          return "<input type=\"hidden\" name=\"" + AComponent.A(name) + "\" value=\"" + AComponent.A(value) + "\">";
        }

      private static string Button(string caption, string script)
        {
          return "<button type=\"button\" onclick=\"" + AComponent.A(script) + "\">" + AComponent.H(caption) + "</button> ";
        }

      private static string Event(string args, string status, string opts = "")
        {
          return "zzEvent('" + args + "','" + status + "','" + opts + "')";
        }

      public void Render(HtmlTextWriter w)
        {
          ZZCaptions captions = new ZZCaptions { DbName = DbName };
          captions.LoadCaption();
          w.Write("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>" + AComponent.H(captions.Caption(UID_CODE, UID_CODE)) + "</title>");
          w.Write("<style>tr.current{background:#cde} tr.row{cursor:pointer} .messages{color:#a00}</style>");
          w.Write("<script>function zzEvent(a,s,o){var f=document.forms[0];f.ZZEventArgs.value=a;f.ZZEventStatus.value=s;f.ZZEventOpts.value=o;f.submit();}</script>");
          w.Write("</head><body><form method=\"post\">");
          w.Write(Hidden("ZZEventArgs", "") + Hidden("ZZEventStatus", "") + Hidden("ZZEventOpts", "") + Hidden("ZZEventStage", VIEW_STAGEU_CODE));
          w.Write(Hidden("ZZLiveBlock", ZZLiveBlock) + Hidden("LOGON_LANG", LOGON_LANG) + Hidden("IsPostBack", "1"));
          w.Write(Hidden("ZZVIEW_STATUS_CODE", WindowsStatus["ZZVIEW_STATUS_CODE"]) + Hidden("ZZVIEW_STAGEU_CODE", WindowsStatus["ZZVIEW_STAGEU_CODE"]));
          foreach (KeyValuePair<string, string> panel in _Panels.Values) w.Write(Hidden("ZZP." + panel.Key, panel.Value));
          w.Write("<div class=\"tab\">" + Button(captions.Caption(UID_CODE, UID_CODE), Event("RETRIEVE;ACTIVETAB", "VIEW")) + "</div>");

          w.Write("<div class=\"toolbar\">");
          foreach (string[] b in _ToolBar.Buttons)
            if (b[3].Split(',').Contains(VIEW_STATUS_CODE))
              w.Write(Button(captions.Caption(UID_CODE, b[0]), Event(b[1], b[2])));
          w.Write("</div>");

          w.Write("<div class=\"lookup\">");
          // A HIDDEN column option posts its value but offers no choice.
          if (_LookUp.XWebOption.STATUS_CODE == "HIDDEN")
            _LookUp.XWebOption.Render(w, VIEW_STATUS_CODE);
          else
            {
              w.Write("<select name=\"" + AComponent.A(_LookUp.XWebOption.Name) + "\"><option value=\"\"></option>");
              foreach (KeyValuePair<string, string> o in _LookUp.XWebOption.Options)
                w.Write("<option value=\"" + AComponent.A(o.Key) + "\"" + (o.Key == _LookUp.XWebOption.Text ? " selected" : "") + ">" + AComponent.H(o.Value) + "</option>");
              w.Write("</select>");
            }
          w.Write(" <input type=\"text\" name=\"" + AComponent.A(_LookUp.Name) + "\" value=\"" + AComponent.A(_LookUp.Text) + "\"> ");
          w.Write(Button(captions.Caption(UID_CODE, "Search"), Event("RETRIEVE;LOOKUP", "VIEW")) + "</div>");

          w.Write("<div class=\"form\"><div>");
          foreach (AComponent c in _Form.Objects.OrderBy(c => c.Index))
            {
              if (c.NEW_LINE && c.STATUS_CODE != "HIDDEN") w.Write("</div><div>");
              c.Render(w, VIEW_STATUS_CODE);
            }
          foreach (AComponent c in _Form.AuthObjects)
            {
              if (c.NEW_LINE) w.Write("</div><div>");
              c.Render(w, VIEW_STATUS_CODE);
            }
          w.Write("</div></div><ul class=\"messages\">");
          foreach (LogisticException e in Exceptions)
            w.Write("<li>" + AComponent.H(captions.Caption(UID_CODE, e.Logistic) + (string.IsNullOrEmpty(e.Refx) ? "" : " (" + e.Refx + ")")) + "</li>");
          w.Write("</ul>");

          if (_Cells != null) RenderCells(w, captions);
          w.Write("</form></body></html>");
          w.Flush();
        }

      private void RenderCells(HtmlTextWriter w, ZZCaptions captions)
        {
          int page = _Cells.VIEW_STATUS.getInteger("PAGE"), pages = _Cells.VIEW_STATUS.getInteger("PAGES");
          w.Write(Hidden(_Cells.Name + "_PAGE", page.ToString()) + "<table class=\"list\"><tr>");
          foreach (AttributeMapping m in _Cells.Wxf.Columns) w.Write("<th>" + AComponent.H(captions.Caption(UID_CODE, "lbl_" + m.Name)) + "</th>");
          w.Write("</tr>");
          foreach (VContexts row in _Cells.Wxf.Rows.Skip((page - 1) * _Cells.PageSize).Take(_Cells.PageSize))
            {
              w.Write("<tr class=\"row" + (row["PK_DATA"] == _Cells.Pointer_Value ? " current" : "") + "\" onclick=\""
                      + AComponent.A(Event("RETRIEVE;PICKUP", "VIEW", row["PK_DATA"])) + "\">");
              foreach (AttributeMapping m in _Cells.Wxf.Columns) w.Write("<td>" + AComponent.H(row[m.Name]) + "</td>");
              w.Write("</tr>");
            }
          w.Write("</table><div class=\"paging\">");
          string go = "document.forms[0]." + _Cells.Name + "_PAGE.value=";
          if (page > 1) w.Write(Button("<", go + (page - 1) + ";" + Event("RETRIEVE;", "VIEW")));
          w.Write(page + " / " + pages + " ");
          if (page < pages) w.Write(Button(">", go + (page + 1) + ";" + Event("RETRIEVE;", "VIEW")));
          w.Write("</div>");
        }
    }
}
