/*
 * Builds one screen for a record keyed by a table name: an edit form, a quick-search lookup and a
 * paged grid, all hosted in a Window. OnInit has to run first. It loads the request status map,
 * opens the StreamContext shared by every helper, reads the logon id and language from the
 * live-session block, builds the form controls (including custom-field controls defined by data)
 * and registers form, lookup and grid with the window. setValue copies the text boxes into the
 * entity and getValue copies the entity back into the controls. Render builds the toolbar, writes
 * the view status and stage back into the status map, filters the grid by the lookup text and
 * writes the window HTML.
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Collections.Generic;

using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.Util;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Business;
using Ixlelin.Entity;

namespace Ixlelin.UserPanel
{
	/// <summary>
	/// Holds all controls and services for one request. setValue and Render read state that OnInit
	/// fills in, such as _STATUS_DATA, Trans and the registered panels.
	/// </summary>
	public class UID02002AV
	{
		/// <summary>
		/// Tag passed to ZZTrace so log lines from this screen can be told apart.
		/// </summary>
		private const string ZFILE_NAME = "UID02002AV";
		/// <summary>
		/// Handed to the grid panel as ZZMUKI_EDITION in OnInit.
		/// </summary>
		private const string IXLELIN_EDITION = "MIN";
		private XForm oXForm;
		/// <summary>
		/// Created in OnInit from DbName and then shared with the converter, permission check,
		/// panel builder, settings, lookup, window, toolbar builders and grid. It stays null until
		/// OnInit runs.
		/// </summary>
		private StreamContext Trans;
		/// <summary>
		/// This initial instance is replaced in OnInit by the panels built from the screen
		/// definition; getValue and Render write into whichever instance is current.
		/// </summary>
		private WebPanels objWebPanels = new WebPanels();
		private XEventArgs objXEventArgs = new XEventArgs();
		private ZZDocsPermission _DocsPermission = new ZZDocsPermission();
		/// <summary>
		/// Request status map, loaded from the HttpContext in OnInit. Render writes the view codes
		/// back into it and passes it to the window as WindowsStatus.
		/// </summary>
		private XStatus _STATUS_DATA = new XStatus();
		/// <summary>
		/// Holds the search text (ZZLookup); Render filters the grid only when both this and
		/// _WebOption have text.
		/// </summary>
		private WebLookup _WebLookup = new WebLookup();
		/// <summary>
		/// Holds the chosen search column or column list (ZZWebOption); its option entries are
		/// added in OnInit.
		/// </summary>
		private WebOption _WebOption = new WebOption();
		// - 覽<1>覽 - 覽窶｢ - OBJECT - 覽窶｢ - 覽<1>覽 - //
		private Window oWindow = new Window();
		private WebBTNS objWebBTNS = new WebBTNS();
		private WebCellsPanel _WebCellsPanel = new WebCellsPanel();
		/// <summary>
		/// The captions from here to USTAGE_CODE are added to the form only when the SECURITY_CODE
		/// access right is granted in OnInit, but getValue fills their text in either case.
		/// </summary>
		private WebCaption objZUDATCDM_USECURITY_CODE1 = new WebCaption();
		private WebCaption objZUDATCDM_USECURITY_CODE2 = new WebCaption();
		private WebCaption objZUDATCDM_USECURITY_CODE3 = new WebCaption();
		private WebCaption objZUDATCDM_USECURITY_CODE4 = new WebCaption();
		private WebCaption objZUDATCDM_USECURITY_CODE5 = new WebCaption();
		private WebCaption objZUDATCDM_USECURITY_CODE6 = new WebCaption();
		private WebCaption objZUDATCDM_UZADD_DATE = new WebCaption();
		private WebCaption objZUDATCDM_UZADD_USER = new WebCaption();
		private WebCaption objZUDATCDM_UZCHG_DATE = new WebCaption();
		private WebCaption objZUDATCDM_UZCHG_USER = new WebCaption();
		private WebCaption objZUDATCDM_USECURITY_RIGHT = new WebCaption();
		private WebCaption objZUDATCDM_USTAGE_CODE = new WebCaption();
		/// <summary>
		/// Always added to the form, with STATUS_CODE HIDDEN.
		/// </summary>
		private WebHideBox objDATA_VFS_UXDIR_CODE = new WebHideBox();
		private WebCaption objZUDATCDM_XUID_CODE = new WebCaption();
		/// <summary>
		/// Collects every control built from a custom-field row in OnInit, in the order the rows
		/// are returned.
		/// </summary>
		private List<AComponent> _ZZCDFElect = new List<AComponent>();
		/// <summary>
		/// Passed to the window just before rendering.
		/// </summary>
		public List<LogisticException> Exceptions = new List<LogisticException>();
		// - 覽<1>覽 - 覽窶｢ - PROPERTIES - 覽窶｢ - 覽<1>覽 - //
		private string _ATVT_CODE = "";
		/// <summary>
		/// Reset to the same value at the start of OnInit.
		/// </summary>
		private string UID_CODE = "UID02002A";
		private string _DbName = "";
		/// <summary>
		/// Exposed through DATA_STATUS_CODE; the toolbar builders in Render read the entity's
		/// DATA_STATUS_CODE instead.
		/// </summary>
		private string _DATA_STATUS_CODE = "NONE";
		private string _LOGON_LANG = "";
		private string _ZZLiveBlock = "";
		private string _ZZEventOpts = "";
		private string _ZZVIEW_STATUS_CODE = "";
		private string _ZZVIEW_STAGEU_CODE = "";
		private string _ZZEventStatus = "";
		private string _ZZEventStage = "";
		private string _ZZEventArgs = "";
		private string _ZZLOGON_ID = "";
		/// <summary>
		/// Given the live block and Trans in OnInit before it is used for conversions.
		/// </summary>
		private XConvert _Convert = new XConvert();
		private ZZCaptions _Captions = new ZZCaptions();
		/// <summary>
		/// Carries data between the controls and the caller: setValue writes into it, getValue
		/// reads from it, and Render takes DATA_STATUS_CODE and PK_DATA from it.
		/// </summary>
		private UID02002AE _UID02002AEntity = new UID02002AE();
		private WebTextBox objZUDATCDM_TABLE_NAME = new WebTextBox();
		private WebTextBox objZUDATCDM_TABLE_NAME01 = new WebTextBox();

		/// <summary>
		/// Moves user input from the two text boxes into the entity. On a first load a request link
		/// can supply TABLE_NAME in place of the box value.
		/// </summary>
		public void setValue()
		{
			_UID02002AEntity.TABLE_NAME = _Convert.ToString(objZUDATCDM_TABLE_NAME.Text);
			// - 覽窶｢ - REQUEST VALUE - 覽窶｢ - //
       
			if (_STATUS_DATA["IsPostBack"] == "")
			{
				// Applies only when the IsPostBack status entry is empty. For example, a request
				// with lnk_ZUDATCDM_TABLE_NAME=ABC sets TABLE_NAME to ABC whatever the box holds;
				// an empty parameter keeps the box value.
				if (ZZGeneral.XRequest("lnk_ZUDATCDM_TABLE_NAME") != "")
				{
					_UID02002AEntity.TABLE_NAME = ZZGeneral.XRequest("lnk_ZUDATCDM_TABLE_NAME");
				}
			}
			// TABLE_NAME01 has no request override and always comes from its box.
			_UID02002AEntity.TABLE_NAME01 = _Convert.ToString(objZUDATCDM_TABLE_NAME01.Text);
		}

		/// <summary>
		/// Pushes the entity back into the controls. TABLE_NAME is also stored in the panel slot
		/// XTABLE_NAME so the panel render sees it.
		/// </summary>
		public void getValue()
		{
			// - 覽<2>覽 - 覽窶｢ - ASSIGN VALUE - 覽窶｢ - 覽<2>覽 - //
			objWebPanels["UID02002A", "XTABLE_NAME"] = _Convert.ToString(_UID02002AEntity.TABLE_NAME);
			objZUDATCDM_TABLE_NAME.Text = _Convert.ToString(_UID02002AEntity.TABLE_NAME);
			objZUDATCDM_TABLE_NAME01.Text = _Convert.ToString(_UID02002AEntity.TABLE_NAME01);
			objZUDATCDM_USECURITY_CODE1.Text = _UID02002AEntity.USECURITY_CODE1;
			objZUDATCDM_USECURITY_CODE2.Text = _UID02002AEntity.USECURITY_CODE2;
			objZUDATCDM_USECURITY_CODE3.Text = _UID02002AEntity.USECURITY_CODE3;
			objZUDATCDM_USECURITY_CODE4.Text = _UID02002AEntity.USECURITY_CODE4;
			objZUDATCDM_USECURITY_CODE5.Text = _UID02002AEntity.USECURITY_CODE5;
			objZUDATCDM_USECURITY_CODE6.Text = _UID02002AEntity.USECURITY_CODE6;
			// USECURITY_RIGHT is the only non-string entity value here, so it is converted with
			// ToString.
			objZUDATCDM_USECURITY_RIGHT.Text = _UID02002AEntity.USECURITY_RIGHT.ToString();
			objZUDATCDM_UZADD_DATE.Text = _UID02002AEntity.UZADD_DATE;
			objZUDATCDM_UZADD_USER.Text = _UID02002AEntity.UZADD_USER;
			objZUDATCDM_UZCHG_DATE.Text = _UID02002AEntity.UZCHG_DATE;
			objZUDATCDM_UZCHG_USER.Text = _UID02002AEntity.UZCHG_USER;
		}

		/// <summary>
		/// Steps run in dependency order: the database name, then the status map, then Trans, then
		/// the services that take Trans. Controls are registered with oXForm before the form is
		/// added to oWindow, and oWindow.OnInit runs last.
		/// </summary>
		public void OnInit(HttpContext objHttpContext)
		{
			UID_CODE = "UID02002A";
			// Must precede the StreamContext constructor below, which takes DbName.
			DbName = ZZGeneral.DbName();
			// - 覽<3>覽 - 覽窶｢ - Process Trans - 覽窶｢ - 覽<3>覽 - //
			_STATUS_DATA.OnInit(objHttpContext);
			// Puts the screen and query codes into the status map for the rest of the request.
			_STATUS_DATA["ZZXUID_CODE"] = UID_CODE;
			_STATUS_DATA["ZZUSQL_CODE"] = "QID02002A";
			ZZEventOpts = _STATUS_DATA["ZZEventOpts"];
			ZZLiveBlock = _STATUS_DATA["ZZLiveBlock"];
			// May be empty here; in that case the fallback below reads it from the live-session
			// block.
			LOGON_LANG = _STATUS_DATA["LOGON_LANG"];
			ZZEventStatus = _STATUS_DATA["ZZEventStatus"];
			ZZEventStage = _STATUS_DATA["ZZEventStage"];
			ZZEventArgs = _STATUS_DATA["ZZEventArgs"];
			ZZVIEW_STATUS_CODE = _STATUS_DATA["ZZVIEW_STATUS_CODE"];
			ZZVIEW_STAGEU_CODE = _STATUS_DATA["ZZVIEW_STAGEU_CODE"];
			// - 覽<3>覽 - 覽窶｢ - Trans Process - 覽窶｢ - 覽<3>覽 - //
			Trans = new StreamContext(DbName);
			ZZTrace.Debug(ZFILE_NAME, "...123456...---"+ZZLiveBlock);
			// - 覽<5>覽 - 覽窶｢ - XLiveManagement Process - 覽窶｢ - 覽<5>覽 - //
			XLiveManagement _XLiveManagementService = XLiveManagement.getInstance();
			_XLiveManagementService.DbName = DbName;
			// The logon id read here is what the SECURITY_CODE access check further down uses.
			ZZLOGON_ID = _XLiveManagementService[ZZLiveBlock].getValue("LOGON_ID");
			if (LOGON_LANG == "")
			{
				LOGON_LANG = _XLiveManagementService[ZZLiveBlock].getValue("LOGON_LANG");
			}
			// The converter needs the live block and Trans before setValue or getValue call it.
			_Convert.ZZLiveBlock = ZZLiveBlock;
			_Convert.Trans = Trans;
			_Captions = new ZZCaptions();
			_Captions.DbName = DbName;
			// - 覽<6>覽 - 覽窶｢ - DocsPermission Process - 覽窶｢ - 覽<6>覽 - //
			_DocsPermission.Trans = Trans;
			// - 覽<7>覽 - 覽窶｢ - Design Object - 覽窶｢ - 覽<7>覽 - //
			dbTab _dbTab = new dbTab();
			_dbTab.UID_CODE = UID_CODE;
			_dbTab.Trans = Trans;
			_dbTab.Create();
			// Replaces the field's initial WebPanels with the ones built for UID_CODE, so later
			// writes reach the window's panels.
			objWebPanels = _dbTab.Panels;
			oWindow.AddPanels(objWebPanels);
			oWindow.Trans = Trans;
			oWindow.ZZLiveBlock = ZZLiveBlock;
			oWindow.LOGON_LANG = LOGON_LANG;
			ZZSetting _ZZSetting = new ZZSetting();
			_ZZSetting.Trans = Trans;
			// Loads the captions before the first Caption call below.
			_Captions.LoadCaption();
			// - 覽<7>覽 - 覽窶｢ - 在a1?地｡?0存œ??0  Quick Search Option - 覽窶｢ - 覽<7>覽 - //
			_WebOption.Name = "Txt_Quick_Field";
			_WebOption.STATUS_CODE = "VIEW";
			_WebOption.VIEW_STATUS_CODE = "VIEW";
			// The setting defaults to YES. When true, an any-column entry is offered alongside the
			// two single-column entries added next.
			Boolean _ZZLOOKUP_ANY_COLUMN = _ZZSetting.getBoolean("ZZLOOKUP_ANY_COLUMN", "YES");
			if (_ZZLOOKUP_ANY_COLUMN == true)
			{
				_WebOption.Add("ZZLOOKUP_ANY_COLUMN", _Captions.Caption(UID_CODE, "lbl_ZZLOOKUP_ANY_COLUMN"));
				_WebOption.STATUS_CODE = "VIEW";
				_WebOption.VIEW_STAGEU_CODE = "VIEW";
			}
			_WebOption.Add("ZUDATCDM.TABLE_NAME", _Captions.Caption(UID_CODE, "lbl_TABLE_NAME"));_WebOption.Add("ZUDATCDM.TABLE_NAME01", _Captions.Caption(UID_CODE, "lbl_TABLE_NAME01"));
			// The lookup joins the window with the option list attached; Render later reads its
			// Text and the option's Text.
			_WebLookup.UGET_CODE = "QDD02002A";
			_WebLookup.Trans = Trans;
			_WebLookup.DbName = DbName;
			_WebLookup.XWebOption = _WebOption;
			oWindow.AddLookUp(_WebLookup);
			// Created and given Trans now; Process runs near the end of this method once all
			// controls exist.
			XDepend _XDepend = new XDepend();
			_XDepend.UID_CODE = UID_CODE;
			_XDepend.Trans = Trans;
			ZZCDF _ZZCDF = new ZZCDF();
			_ZZCDF.UID_CODE = UID_CODE;
			_ZZCDF.Trans = Trans;
			oXForm = new XForm();
			oXForm.UID_CODE = UID_CODE;
			oXForm.DbName = DbName;
			objZUDATCDM_TABLE_NAME.Name = "Txt_ZUDATCDM_TABLE_NAME";
			objZUDATCDM_TABLE_NAME.OnBlurEvents = "";
			// Length 12 and STATUS_CODE ADDNEW only, while TABLE_NAME01 has length 40 and
			// ADDNEW,UPDATE.
			objZUDATCDM_TABLE_NAME.Length = 12;
			objZUDATCDM_TABLE_NAME.Height = 0;
			objZUDATCDM_TABLE_NAME.Decimal_Point = 0;
			objZUDATCDM_TABLE_NAME.STATUS_CODE = "ADDNEW";
			objZUDATCDM_TABLE_NAME.Compulsory = false;
			objZUDATCDM_TABLE_NAME.Caption = _Captions.Caption(UID_CODE, "lbl_TABLE_NAME");
			objZUDATCDM_TABLE_NAME.COLSPAN = 1;
			objZUDATCDM_TABLE_NAME.ROWSPAN = 1;
			// Index sets the ordering: 102000 here, 102002 for the hidden directory box, then
			// 103000 for TABLE_NAME01.
			objZUDATCDM_TABLE_NAME.Index = 102000;
			objZUDATCDM_TABLE_NAME.NEW_LINE = true;
			objZUDATCDM_TABLE_NAME.NEW_CELL = true;
			objZUDATCDM_TABLE_NAME.LINE_REVEAL = false;
			oXForm.AddObject(objZUDATCDM_TABLE_NAME);
			objZUDATCDM_TABLE_NAME01.Name = "Txt_ZUDATCDM_TABLE_NAME01";
			objZUDATCDM_TABLE_NAME01.OnBlurEvents = "";
			objZUDATCDM_TABLE_NAME01.Length = 40;
			objZUDATCDM_TABLE_NAME01.Height = 0;
			objZUDATCDM_TABLE_NAME01.Decimal_Point = 0;
			objZUDATCDM_TABLE_NAME01.STATUS_CODE = "ADDNEW,UPDATE";
			objZUDATCDM_TABLE_NAME01.Compulsory = false;
			objZUDATCDM_TABLE_NAME01.Caption = _Captions.Caption(UID_CODE, "lbl_TABLE_NAME01");
			objZUDATCDM_TABLE_NAME01.COLSPAN = 1;
			objZUDATCDM_TABLE_NAME01.ROWSPAN = 1;
			objZUDATCDM_TABLE_NAME01.Index = 103000;
			objZUDATCDM_TABLE_NAME01.NEW_LINE = true;
			objZUDATCDM_TABLE_NAME01.NEW_CELL = true;
			objZUDATCDM_TABLE_NAME01.LINE_REVEAL = false;
			oXForm.AddObject(objZUDATCDM_TABLE_NAME01);
			// - 覽<8>覽 - 覽窶｢ - object CDF - 覽窶｢ - 覽<8>覽 - //
			_ZZCDF.Process();
			foreach (VContexts _VContexts in _ZZCDF.ZZCDFS)
			{
				AComponent _AComponentCDF;
				// D gives a date box, L a check box and N a float box. Any other code, including
				// an empty one, falls back to a text box.
				if (_VContexts.getValue("CDF_TP_CODE") == "D")
				{
					_AComponentCDF = new WebDateBox();
				}
				else if (_VContexts.getValue("CDF_TP_CODE") == "L")
				{
					_AComponentCDF = new WebCheckBox();
				}
				else if (_VContexts.getValue("CDF_TP_CODE") == "N")
				{
					_AComponentCDF = new WebFloatBox();
				}
				else
				{
					_AComponentCDF = new WebTextBox();
				}
				_AComponentCDF.Name = "Txt_CDF_" + _VContexts.getValue("CDF_CODE");
				_AComponentCDF.Length = _VContexts.getInteger("CDF_LENGTH");
				_AComponentCDF.Height = 1;
				_AComponentCDF.Decimal_Point = _VContexts.getInteger("DECIMAL_POINT");
				_AComponentCDF.STATUS_CODE = _VContexts.getValue("STATUS_CODE");
				// A row whose COLUMN_NULLABLE is false yields a compulsory control.
				_AComponentCDF.Compulsory = !_VContexts.getBoolean("COLUMN_NULLABLE");
				// A non-empty LABEL_ID selects a translated caption; otherwise the row's
				// CDF_NAME01 is shown as is.
				if (_VContexts.getValue("LABEL_ID") != "")
				{
					_AComponentCDF.Caption = _Captions.Caption(UID_CODE, _VContexts.getValue("LABEL_ID"));
				}
				else
				{
					_AComponentCDF.Caption = _VContexts.getValue("CDF_NAME01");
				}
				_AComponentCDF.COLSPAN = 1;
				_AComponentCDF.ROWSPAN = 1;
				// ORDINAL places the control among the fixed fields by the same Index scale, for
				// example 102500 would fall between the two table-name boxes.
				_AComponentCDF.Index = _VContexts.getInteger("ORDINAL");
				_AComponentCDF.NEW_LINE = true;
				_AComponentCDF.NEW_CELL = true;
				_AComponentCDF.LINE_REVEAL = false;
				_ZZCDFElect.Add(_AComponentCDF);
				oXForm.AddObject(_AComponentCDF);
			}
			// - 覽<9>覽 - 覽窶｢ - SECURITY_CODE Object Process - 覽窶｢ - 覽<9>覽 - //
			if (_DocsPermission.AccessRight(UID_CODE, ZZLOGON_ID, "SECURITY_CODE") == true)
			{
				objZUDATCDM_USECURITY_CODE1.NEW_LINE = true;
				objZUDATCDM_USECURITY_CODE1.Name = "Txt_ZUDATCDM_USECURITY_CODE1";
				objZUDATCDM_USECURITY_CODE1.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE1");
				oXForm.AuthObject(objZUDATCDM_USECURITY_CODE1);
				objZUDATCDM_USECURITY_CODE2.Name = "Txt_ZUDATCDM_USECURITY_CODE2";
				objZUDATCDM_USECURITY_CODE2.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE2");
				oXForm.AuthObject(objZUDATCDM_USECURITY_CODE2);
				objZUDATCDM_USECURITY_CODE3.NEW_LINE = true;
				objZUDATCDM_USECURITY_CODE3.Name = "Txt_ZUDATCDM_USECURITY_CODE3";
				objZUDATCDM_USECURITY_CODE3.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE3");
				oXForm.AuthObject(objZUDATCDM_USECURITY_CODE3);
				objZUDATCDM_USECURITY_CODE4.Name = "Txt_ZUDATCDM_USECURITY_CODE4";
				objZUDATCDM_USECURITY_CODE4.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE4");
				oXForm.AuthObject(objZUDATCDM_USECURITY_CODE4);
				objZUDATCDM_USECURITY_CODE5.NEW_LINE = true;
				objZUDATCDM_USECURITY_CODE5.Name = "Txt_ZUDATCDM_USECURITY_CODE5";
				objZUDATCDM_USECURITY_CODE5.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE5");
				oXForm.AuthObject(objZUDATCDM_USECURITY_CODE5);
				objZUDATCDM_USECURITY_CODE6.Name = "Txt_ZUDATCDM_USECURITY_CODE6";
				objZUDATCDM_USECURITY_CODE6.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE6");
				oXForm.AuthObject(objZUDATCDM_USECURITY_CODE6);
				objZUDATCDM_USECURITY_RIGHT.NEW_LINE = true;
				objZUDATCDM_USECURITY_RIGHT.Name = "Txt_ZUDATCDM_USECURITY_RIGHT";
				objZUDATCDM_USECURITY_RIGHT.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_RIGHT");
				oXForm.AuthObject(objZUDATCDM_USECURITY_RIGHT);
				// The only caption in this block set with NEW_LINE false. Its text is filled from
				// ZZVIEW_STAGEU_CODE in Render, not in getValue.
				objZUDATCDM_USTAGE_CODE.NEW_LINE = false;
				objZUDATCDM_USTAGE_CODE.Name = "Txt_ZUDATCDM_USTAGE_CODE";
				objZUDATCDM_USTAGE_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_USTAGE_CODE");
				oXForm.AuthObject(objZUDATCDM_USTAGE_CODE);
				objZUDATCDM_UZADD_DATE.NEW_LINE = true;
				objZUDATCDM_UZADD_DATE.Name = "Txt_ZUDATCDM_UZADD_DATE";
				objZUDATCDM_UZADD_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_DATE");
				oXForm.AuthObject(objZUDATCDM_UZADD_DATE);
				objZUDATCDM_UZADD_USER.Name = "Txt_ZUDATCDM_UZADD_USER";
				objZUDATCDM_UZADD_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_USER");
				oXForm.AuthObject(objZUDATCDM_UZADD_USER);
				objZUDATCDM_UZCHG_DATE.NEW_LINE = true;
				objZUDATCDM_UZCHG_DATE.Name = "Txt_ZUDATCDM_UZCHG_DATE";
				objZUDATCDM_UZCHG_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_DATE");
				oXForm.AuthObject(objZUDATCDM_UZCHG_DATE);
				objZUDATCDM_UZCHG_USER.Name = "Txt_ZUDATCDM_UZCHG_USER";
				objZUDATCDM_UZCHG_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_USER");
				oXForm.AuthObject(objZUDATCDM_UZCHG_USER);
			}
			// Added outside the access check, so every user's form carries it.
			objDATA_VFS_UXDIR_CODE.Name = "Txt_DATA_VFS_UXDIR_CODE";
			objDATA_VFS_UXDIR_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_UXDIR_CODE");
			objDATA_VFS_UXDIR_CODE.NEW_CELL = true;
			objDATA_VFS_UXDIR_CODE.NEW_LINE = true;
			objDATA_VFS_UXDIR_CODE.Index = 102002;
			objDATA_VFS_UXDIR_CODE.STATUS_CODE = "HIDDEN";
			oXForm.AddObject(objDATA_VFS_UXDIR_CODE);
			// Added through AuthObject regardless of access, with its text fixed to the screen
			// code.
			objZUDATCDM_XUID_CODE.NEW_LINE = true;
			objZUDATCDM_XUID_CODE.Name = "Txt_ZUDATCDM_XUID_CODE";
			objZUDATCDM_XUID_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_XUID_CODE");
			objZUDATCDM_XUID_CODE.Text = "UID02002A";
			oXForm.AuthObject(objZUDATCDM_XUID_CODE);
			// - 覽<11>覽 - 覽窶｢ - Add UID NAME - 覽窶｢ - 覽<11>覽 - //
			_Captions.Caption(UID_CODE, "lbl_XUID_CODE");
			// - 覽<10>覽 - 覽窶｢ - Depend Attribute - 覽窶｢ - 覽<10>覽 - //
			_XDepend.Process();
			oXForm.AddXDepend(_XDepend.Depends);
			oWindow.AddWebForm(oXForm);
			_WebCellsPanel.ZZMUKI_EDITION = IXLELIN_EDITION;
			_WebCellsPanel.Name = "Wxf";
			_WebCellsPanel.UID_CODE = UID_CODE;
			_WebCellsPanel.USQL_CODE = "QID02002A";
			_WebCellsPanel.STATUS_CODE = "VIEW";
			_WebCellsPanel.IsRender = true;
			_WebCellsPanel.DbName = DbName;
			// The grid shows 15 rows per page.
			_WebCellsPanel.PageSize = 15;
			// The grid's OnInit runs before WxfLook_Up is set, and before Render supplies Trans
			// and the view codes.
			_WebCellsPanel.OnInit(objHttpContext);
			_WebCellsPanel.WxfLook_Up = true;
			if (_WebCellsPanel.USQL_CODE != "")
			{
				oWindow.AddWxfPanel(_WebCellsPanel);
			}
			oWindow.DbName = DbName;
			// Runs after the form, lookup and grid have been added to the window.
			oWindow.OnInit(objHttpContext);
		}


		/// <summary>
		/// Completes the per-request state, then renders. The toolbar is built from the entity's
		/// data status, and the view codes go to the status map, window and grid. The grid is
		/// filtered and processed before oWindow.Render writes the output.
		/// </summary>
		public void Render(HtmlTextWriter objTextWriter)
		{
			// Copies the grid's view status into the panel before the toolbar and window read the
			// panels.
			objWebPanels.setValue("UID02002A", "view_status", _WebCellsPanel.VIEW_STATUS);
			objWebPanels["UID02002A", "stage"] = ZZVIEW_STAGEU_CODE;
			// - 覽<1>覽 - 覽窶｢ - ToolBar Design - 覽窶｢ - 覽<1>覽 - //
			dbToolbar _dbToolbar = new dbToolbar();
			_dbToolbar.BTNS_CODE = "BASIC;";
			_dbToolbar.UID_CODE = UID_CODE;
			_dbToolbar.Trans = Trans;
			_dbToolbar.DATA_STATUS_CODE = _UID02002AEntity.DATA_STATUS_CODE;
			_dbToolbar.Process();
			// The toolbar shown is the one from dbToolbar.
			objWebBTNS = _dbToolbar.XWebBTNS;
			ZZBTNS _ZZBTNS1 = new ZZBTNS();
			_ZZBTNS1.BTNS_CODE = "UID02002A_FUNS;Basic_VFS";
			_ZZBTNS1.UID_CODE = UID_CODE;
			_ZZBTNS1.BTN_CLASS_CODE = "FUNS";
			_ZZBTNS1.Trans = Trans;
			_ZZBTNS1.DATA_STATUS_CODE = _UID02002AEntity.DATA_STATUS_CODE;
			_ZZBTNS1.Process();
			if (_ZZBTNS1.BTNS != null)
			{
			}
			ZZBTNS _ZZBTNS2 = new ZZBTNS();
			_ZZBTNS2.BTNS_CODE = "ADVANCE;UID02002A";
			_ZZBTNS2.UID_CODE = UID_CODE;
			_ZZBTNS2.BTN_CLASS_CODE = "PRINT";
			_ZZBTNS2.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
			_ZZBTNS2.Trans = Trans;
			_ZZBTNS2.DATA_STATUS_CODE = _UID02002AEntity.DATA_STATUS_CODE;
			_ZZBTNS2.Process();
			if (_ZZBTNS2.BTNS != null)
			{
			}
			oWindow.AddToolBar(objWebBTNS);
			// The stage caption shows the current view stage, not an entity value.
			objZUDATCDM_USTAGE_CODE.Text = ZZVIEW_STAGEU_CODE;
			// - 覽<4>覽 - 覽窶｢ - Render Object - 覽窶｢ - 覽<4>覽 - //
			_STATUS_DATA["ZZVIEW_STATUS_CODE"] = ZZVIEW_STATUS_CODE;
			_STATUS_DATA["ZZVIEW_STAGEU_CODE"] = ZZVIEW_STAGEU_CODE;
			oWindow.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
			oWindow.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
			_WebCellsPanel.Trans = Trans;
			_WebCellsPanel.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
			_WebCellsPanel.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
			_WebCellsPanel.ZZEventArgs = ZZEventArgs;
			// Gives the grid the entity's key as its current-row pointer.
			_WebCellsPanel.Pointer_Value = _UID02002AEntity.PK_DATA;
			if (_WebCellsPanel.USQL_CODE != "")
			{
				// A filter is added only when both the option and the search text are non-empty.
				if (_WebOption.Text != "" && _WebLookup.Text != "")
				{
					// The leading ';' before each name builds a list like ";A;B", in the same form
					// the semicolon test below expects.
					String _Wxf_Field_Fixed = "";
					_Wxf_Field_Fixed += ";ZUDATCDM.TABLE_NAME";_Wxf_Field_Fixed += ";ZUDATCDM.TABLE_NAME01";
					ZZTrace.Error(ZFILE_NAME, "lookup_xxxxxx" + _WebOption.Text);
					// There are three cases. An option containing ';' is passed as a column list
					// under the any-column tag. The bare ZZLOOKUP_ANY_COLUMN option expands to
					// ";ZUDATCDM.TABLE_NAME;ZUDATCDM.TABLE_NAME01". Anything else is treated as
					// one column, so option ZUDATCDM.TABLE_NAME with text AB gives
					// AddXWhereClause("", "ZUDATCDM.TABLE_NAME", "AB").
					if (_WebOption.Text.IndexOf(";") >= 0)
					{
						_WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", _WebOption.Text, _WebLookup.Text);
					}
					else if (_WebOption.Text == "ZZLOOKUP_ANY_COLUMN")
					{
						_WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", _Wxf_Field_Fixed, _WebLookup.Text);
					}
					else
					{
						_WebCellsPanel.AddXWhereClause("", _WebOption.Text, _WebLookup.Text);
					}
				}
			}
			// Must come after AddXWhereClause so the grid query includes the filter.
			_WebCellsPanel.Process();
			// The window gets the status map after the view codes have been written into it above.
			oWindow.WindowsStatus = _STATUS_DATA;
			oWindow.UID_CODE = this.UID_CODE;
			oWindow.Template = "";
			oWindow.Trans = Trans;
			oWindow.Exceptions = Exceptions;
			oWindow.Render(objTextWriter);
		}
		// - 覽<1>覽 - 覽窶｢ - GET &SET - 覽窶｢ - 覽<1>覽 - //
		public UID02002AE Entity
		{
			// Replacing the entity changes what getValue shows and what Render reads for the data
			// status and key.
			set { _UID02002AEntity = value; }
			get { return _UID02002AEntity; }
		}
		public string ZZLookup
		{
			// The search text Render uses to filter the grid.
			set { _WebLookup.Text = value; }
			get { return _WebLookup.Text; }
		}
		public string ZZWebOption
		{
			// The search column, a column list, or ZZLOOKUP_ANY_COLUMN.
			set { _WebOption.Text = value; }
			get { return _WebOption.Text; }
		}
		public WebPanels ZZPanels
		{
			// OnInit overwrites any value set here with the panels built for the screen.
			set { objWebPanels = value; }
			get { return objWebPanels; }
		}
		public string DbName
		{
			// OnInit overwrites this with ZZGeneral.DbName().
			set { _DbName = value; }
			get { return _DbName; }
		}
		public string ZZLiveBlock
		{
			// OnInit overwrites this from the status map; the live-session block is looked up with
			// it.
			set { _ZZLiveBlock = value; }
			get { return _ZZLiveBlock; }
		}
		public string ZZLOGON_ID
		{
			// Set in OnInit from the live-session block and used for the access check.
			set { _ZZLOGON_ID = value; }
			get { return _ZZLOGON_ID; }
		}

		public string ZZEventOpts
		{
			set { _ZZEventOpts = value; }
			get { return _ZZEventOpts; }
		}



		/// <summary>
		/// Read from the status map in OnInit and written back in Render.
		/// </summary>
		public string ZZVIEW_STATUS_CODE
		{
			set { _ZZVIEW_STATUS_CODE = value; }
			get { return _ZZVIEW_STATUS_CODE; }
		}

		/// <summary>
		/// Read in OnInit; Render passes it to the toolbar, window, grid and stage caption.
		/// </summary>
		public string ZZVIEW_STAGEU_CODE
		{
			set { _ZZVIEW_STAGEU_CODE = value; }
			get { return _ZZVIEW_STAGEU_CODE; }
		}


		public string ZZEventStatus
		{
			set { _ZZEventStatus = value; }
			get { return _ZZEventStatus; }
		}

		public string ZZEventStage
		{
			set { _ZZEventStage = value; }
			get { return _ZZEventStage; }
		}

		public string ZZEventArgs
		{
			set { _ZZEventArgs = value; }
			get { return _ZZEventArgs; }
		}
		
		/// <summary>
		/// Taken from the status map, or from the live-session block when that entry is empty.
		/// </summary>
		public string LOGON_LANG
		{
			set { _LOGON_LANG = value; }
			get { return _LOGON_LANG; }
		}
		
		/// <summary>
		/// Only stored; the shown code never reads it.
		/// </summary>
		public string ATVT_CODE
		{
			set { _ATVT_CODE = value; }
			get { return _ATVT_CODE; }
		}
		
		/// <summary>
		/// Separate from the entity's DATA_STATUS_CODE, which is what the toolbar uses.
		/// </summary>
		public string DATA_STATUS_CODE
		{
			set { _DATA_STATUS_CODE = value; }
			get { return _DATA_STATUS_CODE; }
		}
	}
}
