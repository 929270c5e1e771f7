/*
 * Runs one request for the UID02002A screen. OnInit loads the view from the HTTP context and
 * copies its database name, event arguments and status into this action; Render fills the view's
 * values and then writes it out. Process opens a writable StreamContext in Trans, gives it to the
 * model and runs base.Process, and the handlers commit on that Trans, so they rely on Process
 * having opened it. Default, Update, AddNew and Delete commit only when the model returns no
 * exceptions, OnRetrieve and OnUserDef never commit, and every handler passes its exception list
 * to the view. Lookup text, column and stage survive between requests in the view's ZZPanels
 * store.
 */
using System;
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Util;
using System.Web;
using System.Web.UI;

namespace Ixlelin.UserPanel
{
  /// <summary>
  /// [UID02002A] Action Class -> desc
  /// </summary>
  public class UID02002AUI : BaseAction
    {
      private const string ZFILE_NAME     = "UID02002AC";
      private const string IXLELIN_EDITION   = "MIN";

      /// <summary>
      /// Shared by OnRetrieve and OnUserDef in this instance, and nothing here clears Data, so
      /// values set by one call stay for the next, such as the inner OnRetrieve("NEXT") that
      /// OnDelete runs.
      /// </summary>
      private XEventArgs  _XEventArgs     = new XEventArgs();
      /// <summary>
      /// Gets Trans, ZZLiveBlock and ZZLOGON_ID from this class, and Initialize is called in
      /// Process before any handler uses it.
      /// </summary>
      private UID02002AM _UID02002AM     = new UID02002AM();
      private WebLookup  objWebLookup    = new WebLookup();
      private WebOption  objWebOption    = new WebOption();

      private WebCellsPanel oWebWxfPanel   = new WebCellsPanel();
      private ZZCaptions    _Captions      = new ZZCaptions();

      private UID02002AV _UID02002AV   = new UID02002AV();

      //-------------------------------------------------------------------------------
      // Overrided
      //-------------------------------------------------------------------------------

      //----------
      // On Retrieve Action
      //----------
      public override void OnRetrieve(string cDefined_Code)
        {
          _XEventArgs.UDEF_CODE = cDefined_Code;
          
          // A reference to the view's own entity, so the PICKUP and ACTIVETAB branches write the
          // key straight into the view entity that Retrieves then receives.
          UID02002AE _UID02002AE = _UID02002AV.Entity;

          //----------
          // Lookup Query
          //----------
          if (cDefined_Code == "LOOKUP")
            {
              // Three cases follow: a named column is searched as given, ZZLOOKUP_ANY_COLUMN
              // expands to both mapped columns, and an empty option falls back to TABLE_NAME.
              if (_UID02002AV.ZZWebOption != "")
                {
                  if (_UID02002AV.ZZWebOption != "ZZLOOKUP_ANY_COLUMN")
                    {
                      _XEventArgs.Data["LOOKUP_DATA"] = _UID02002AV.ZZLookup;
                      _XEventArgs.Data["LOOKUP_COLUMN_NAME"] = _UID02002AV.ZZWebOption;

                      _UID02002AV.ZZPanels["UID02002A", "lookup"] = _UID02002AV.ZZLookup;
                      _UID02002AV.ZZPanels["UID02002A", "column"] = _UID02002AV.ZZWebOption;
                    }
                  else
                    {
                      // The leading separator is kept: the finished text is
                      // ";ZUDATCDM.TABLE_NAME;ZUDATCDM.TABLE_NAME01".
                      string lcOption = "";
                      lcOption += ";" + "ZUDATCDM.TABLE_NAME";
                      lcOption += ";" + "ZUDATCDM.TABLE_NAME01";

                      _XEventArgs.Data["LOOKUP_DATA"] = _UID02002AV.ZZLookup;
                      _XEventArgs.Data["LOOKUP_COLUMN_NAME"] = lcOption;

                      _UID02002AV.ZZPanels["UID02002A", "lookup"] = _UID02002AV.ZZLookup;
                      // The marker is saved instead of the expanded list, so ACTIVETAB restores
                      // ZZWebOption as ZZLOOKUP_ANY_COLUMN, and the next LOOKUP builds the list
                      // again.
                      _UID02002AV.ZZPanels["UID02002A", "column"] = "ZZLOOKUP_ANY_COLUMN";
                    }
                }
              else
                {
                  _XEventArgs.Data["LOOKUP_DATA"] = _UID02002AV.ZZLookup;
                  _XEventArgs.Data["LOOKUP_COLUMN_NAME"] = "TABLE_NAME";
                  _UID02002AV.ZZPanels["UID02002A", "lookup"] = _UID02002AV.ZZLookup;
                  // The empty option is stored as the column, so a later ACTIVETAB restores
                  // ZZWebOption as an empty option.
                  _UID02002AV.ZZPanels["UID02002A", "column"] = _UID02002AV.ZZWebOption;
                }
            }
          else if (cDefined_Code == "PICKUP")
            {
              // ZZEventOpts holds name=value pairs joined by '|', and DecodeBase64 is set on the
              // splitter. Only the TABLE_NAME entry is read, and any other pairs are ignored.
              Spliter _oSpliter = new Spliter(_UID02002AV.ZZEventOpts);
              _oSpliter.Separator   = '|';
              _oSpliter.Separatorb  = '=';
              _oSpliter.DecodeBase64 = true;
              _oSpliter.Split();

              _UID02002AE.TABLE_NAME = _oSpliter["TABLE_NAME"];
            }
          else if (cDefined_Code == "ACTIVETAB")
            {
              _UID02002AV.ZZLookup     = _UID02002AV.ZZPanels["UID02002A", "lookup"];
              _UID02002AV.ZZWebOption  = _UID02002AV.ZZPanels["UID02002A", "column"];  
              _UID02002AV.ZZEventStage = _UID02002AV.ZZPanels["UID02002A", "stage"];  

              // Only VIEW_STATUS is restored on this panel; nothing else in this class reads it.
              oWebWxfPanel.VIEW_STATUS = _UID02002AV.ZZPanels.getVContexts("UID02002A", "view_status");

              // The key is read from "XTABLE_NAME", which the view's getValue writes when the
              // page is rendered.
              _UID02002AE.TABLE_NAME = _UID02002AV.ZZPanels["UID02002A", "XTABLE_NAME"];
            }

          //----------
          // Retrieve Action
          //----------
          ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE1 ");
          // Any other code, such as NEXT from OnDelete, skips the branches above and retrieves
          // with the entity exactly as the view holds it.
          UID02002AE _XUID02002AE = _UID02002AM.Retrieves(_XEventArgs, _UID02002AE);   
          ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + _XUID02002AE.DATA_STATUS_CODE);
          
          foreach (LogisticException LgcEx in _XUID02002AE.Exceptions)
              ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + LgcEx.Name + " - " + LgcEx.Logistic + " - " + LgcEx.Refx );
          ZZTrace.Debug(ZFILE_NAME, "...123456...Count " +_XUID02002AE.Exceptions.Count);
          
          ZZTrace.Debug(ZFILE_NAME, _XUID02002AE.TABLE_NAME);
          
          if (cDefined_Code == "LOOKUP")
            {
              // Both branches accept only a Verified result. When the result is not Verified, the
              // view keeps its entity, status and stage, and only the exception list below
              // changes.
              if (_XUID02002AE.DATA_STATUS_CODE == "Verified")
                {
                  _UID02002AV.Entity = _XUID02002AE;
                  _UID02002AV.ZZVIEW_STATUS_CODE = _UID02002AV.ZZEventStatus;
                  _UID02002AV.ZZVIEW_STAGEU_CODE = _UID02002AV.ZZEventStage;
                }
            }
          else
            {
              if (_XUID02002AE.DATA_STATUS_CODE == "Verified")
                {
                  _UID02002AV.Entity = _XUID02002AE;
                  _UID02002AV.ZZVIEW_STATUS_CODE = _UID02002AV.ZZEventStatus;
                  _UID02002AV.ZZVIEW_STAGEU_CODE = _UID02002AV.ZZEventStage;
                }
            }

              _UID02002AV.Exceptions = _XUID02002AE.Exceptions;
        }  

      //----------
      // On Default Action
      //----------
      public override void OnDefault()
        {
          UID02002AE _UID02002AE = _UID02002AM.Default(_UID02002AV.Entity);
          // When there are errors, nothing is committed and the view keeps the entity it sent; the
          // transaction is then closed in Process's finally block.
          if (_UID02002AE.Exceptions.Count == 0)
            {
              Trans.Commit();
              _UID02002AV.Entity = _UID02002AE;
              _UID02002AV.ZZVIEW_STATUS_CODE = _UID02002AV.ZZEventStatus;
              _UID02002AV.ZZVIEW_STAGEU_CODE = _UID02002AV.ZZEventStage;

            }

          _UID02002AV.Exceptions = _UID02002AE.Exceptions;
        }

      //----------
      // On Update Action
      //----------
      public override void OnUpdate()
        {
          UID02002AE _UID02002AE = _UID02002AM.Update(_UID02002AV.Entity);
          ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + _UID02002AE.DATA_STATUS_CODE);
          foreach (LogisticException LgcEx in _UID02002AE.Exceptions)
              ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + LgcEx.Name + " - " + LgcEx.Logistic + " - " + LgcEx.Refx );
          ZZTrace.Debug(ZFILE_NAME, "...123456...Count " +_UID02002AE.Exceptions.Count);
          if (_UID02002AE.Exceptions.Count == 0)
            {
              Trans.Commit();
              _UID02002AV.Entity = _UID02002AE;
              _UID02002AV.ZZVIEW_STATUS_CODE = _UID02002AV.ZZEventStatus;
              _UID02002AV.ZZVIEW_STAGEU_CODE = _UID02002AV.ZZEventStage;
            }

          _UID02002AV.Exceptions = _UID02002AE.Exceptions;
        }


      //----------
      // On AddNew
      //----------
      public override void OnAddNew()
        {
          UID02002AE _UID02002AE = _UID02002AM.AddNew(_UID02002AV.Entity);
          ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + _UID02002AE.DATA_STATUS_CODE);
          foreach (LogisticException LgcEx in _UID02002AE.Exceptions)
              ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + LgcEx.Name + " - " + LgcEx.Logistic + " - " + LgcEx.Refx );
          ZZTrace.Debug(ZFILE_NAME, "...123456...Count " +_UID02002AE.Exceptions.Count);
          if (_UID02002AE.Exceptions.Count == 0)
            {
              Trans.Commit();
              _UID02002AV.Entity = _UID02002AE;
              _UID02002AV.ZZVIEW_STATUS_CODE = _UID02002AV.ZZEventStatus;
              _UID02002AV.ZZVIEW_STAGEU_CODE = _UID02002AV.ZZEventStage;
            }

          _UID02002AV.Exceptions = _UID02002AE.Exceptions;
        }

      //----------
      // On Delete Action
      //----------
      public override void OnDelete()
        {
          // After the commit, OnRetrieve("NEXT") retrieves with the view entity, which still
          // carries the deleted key, and replaces it only if the result is Verified.
          UID02002AE _UID02002AE = _UID02002AM.Delete(_UID02002AV.Entity);
          if (_UID02002AE.Exceptions.Count == 0)
            {
              Trans.Commit();
              OnRetrieve("NEXT");
              _UID02002AV.ZZVIEW_STATUS_CODE = _UID02002AV.ZZEventStatus;
              _UID02002AV.ZZVIEW_STAGEU_CODE = _UID02002AV.ZZEventStage;
            }

          // On success this replaces the list that the inner OnRetrieve set, so the view shows
          // only the delete's exceptions.
          _UID02002AV.Exceptions = _UID02002AE.Exceptions;
        }
        
      //----------
      // On UserDef Action
      //----------
      public override void OnUserDef(string cAction_Code, string cDefined_Code)
        {
          _XEventArgs.UDEF_CODE = cDefined_Code;

          // Sender, action code and the view's current status go to the model along with the
          // UDEF_CODE. No commit is made here, and a result without exceptions replaces the view
          // entity.
          _XEventArgs.Events = cAction_Code;
          _XEventArgs.STATUS_CODE = _UID02002AV.ZZVIEW_STATUS_CODE;
          _XEventArgs.Sender = "UID02002A";
          UID02002AE _UID02002AE = _UID02002AM.UserDefine(_XEventArgs, _UID02002AV.Entity);
          if (_UID02002AE.Exceptions.Count == 0)
            {
              _UID02002AV.Entity = _UID02002AE;
              _UID02002AV.ZZVIEW_STATUS_CODE = _UID02002AV.ZZEventStatus;
              _UID02002AV.ZZVIEW_STAGEU_CODE = _UID02002AV.ZZEventStage;

              ZZTrace.Debug(ZFILE_NAME, cAction_Code + "," + cDefined_Code);
            }
 
          _UID02002AV.Exceptions = _UID02002AE.Exceptions;
        }

      //----------
      // On Process
      //----------
      public override void Process()
        {
          try
            {
              // The order matters: Trans must exist before the model receives it, and Initialize
              // runs after the transaction and live block are set.
              Trans                  = new StreamContext(DbName);
              Trans.Writeable        = true;
                  
                  
              _UID02002AM.Trans      = Trans;
              _UID02002AM.ZZLiveBlock = _UID02002AV.ZZLiveBlock;
              _UID02002AM.Initialize();

              base.Process();

              ZZTrace.Debug(ZFILE_NAME, "Process");
            }
          catch (LogisticException ex)
            {
              // Business exceptions are shown to the user and roll back the work; other exceptions
              // are shown by their message, logged and rolled back too.
              _UID02002AV.Exceptions.Add(ex);
              ZZTrace.Error(ZFILE_NAME, ex);

              try
                {
                  // The rollback has its own try so that a failing rollback cannot escape Process.
                  // Here its error is logged, while the second catch below drops it silently.
                  Trans.RollBack();
                }
              catch (Exception xe)
                {
                  ZZTrace.Error(ZFILE_NAME, xe);
                }
            }
          catch (Exception ex)
            {
              // Errors that are not business exceptions are wrapped with ZFILE_NAME and their
              // message, so the view always receives LogisticException entries.
              _UID02002AV.Exceptions.Add(new LogisticException(ZFILE_NAME, ex.Message));
              ZZTrace.Error(ZFILE_NAME, ex);

              try
                {
                  Trans.RollBack();
                }
              catch (Exception)
                {
                }
            }
          finally
            {
              Trans.Close();
              ZZTrace.Debug(ZFILE_NAME, "Finally");
            }
        }

      //-------------------------------------------------------------------------------
      // On Initial Webs Panels, Set Output
      //-------------------------------------------------------------------------------
      public override void OnInit(HttpContext objHttpContext)
        {
          // The view is initialised first because the following lines read the database name,
          // event arguments, status and logon id from it; setValue runs only after these copies.
          _UID02002AV.OnInit(objHttpContext);

          this.DbName          = _UID02002AV.DbName;
          this.ZZEventArgs     = _UID02002AV.ZZEventArgs;
          this.ZZVIEW_STATUS_CODE = _UID02002AV.ZZVIEW_STATUS_CODE;
          _UID02002AM.ZZLOGON_ID  = _UID02002AV.ZZLOGON_ID;

          _UID02002AV.setValue();
        }

      //-------------------------------------------------------------------------------
      // Default Render
      //-------------------------------------------------------------------------------
      public override void Render(HtmlTextWriter objTextWriter)
        {
          // Per the comment in OnRetrieve, getValue stores XTABLE_NAME, so the key that a later
          // ACTIVETAB reads is the one current when this page was rendered.
          _UID02002AV.getValue();
          _UID02002AV.Render(objTextWriter);
        }
  }

}
