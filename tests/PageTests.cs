/*
 * Drives the whole UID02002A screen through Page, which takes a posted form string and optionally
 * a logon, and returns rendered HTML. Each test then checks markup fragments or the stored table.
 * ZZEventArgs carries the action, with any sub-event after a semicolon, and ZZEventStatus carries
 * the mode the screen moves to. Record fields are posted as Txt_ZUDATCDM_ names. Posted forwards a
 * previous page's hidden fields into the next request, which is how tab state carries from one
 * call to the next.
 */
using Xunit;

namespace Ixlelin.UserPanel.Tests
{
  public class PageTests : TestDb
    {
      /// <summary>
      /// Builds the name and value attributes of a record input exactly as they appear in the
      /// markup, so tests can find a field and its value.
      /// </summary>
      private static string Field(string name, string value) { return "name=\"Txt_ZUDATCDM_" + name + "\" value=\"" + value + "\""; }

      [Fact]
      public void OpeningShowsFormToolbarLookupAndListWithCaptions()
        {
          Add("CUST", "Customers");
          // An empty post opens the screen in its starting state, showing the toolbar, the lookup
          // options, the form and the list.
          string page = Page("");
          Assert.Contains(">New</button>", page);
          Assert.Contains("<option value=\"ZUDATCDM.TABLE_NAME01\">Description</option>", page);
          Assert.Contains("Table code <input type=\"text\" " + Field("TABLE_NAME", ""), page);
          Assert.Contains("Security code 1:", page);
          Assert.Contains("<th>Table code</th><th>Description</th>", page);
          Assert.Contains("<td>CUST</td><td>Customers</td>", page);
        }

      [Fact]
      public void NewThenSaveAddsTheRecordAndTheSameCodeAgainShowsDataExist()
        {
          // DEFAULT with ADDNEW status renders a blank key input 12 wide.
          Assert.Contains(Field("TABLE_NAME", "") + " size=\"12\">", Page("ZZEventArgs=DEFAULT&ZZEventStatus=ADDNEW"));
          // ZZVIEW_STATUS_CODE=ADDNEW tells the save which mode the form came from, and each call
          // appends its own description.
          string save = "ZZEventArgs=ADDNEW&ZZEventStatus=VIEW&ZZVIEW_STATUS_CODE=ADDNEW&Txt_ZUDATCDM_TABLE_NAME=CUST&Txt_ZUDATCDM_TABLE_NAME01=";
          Assert.Contains("<td>CUST</td><td>Customers</td>", Page(save + "Customers"));
          // The DataExist code becomes a listed message with the key in parentheses, and the table
          // keeps only the first description.
          Assert.Contains("<li>A record with this table code already exists (CUST)</li>", Page(save + "Again"));
          Assert.Equal("Customers", Sql("SELECT group_concat(TABLE_NAME01) FROM ZUDATCDM"));
        }

      [Fact]
      public void EditThenSaveChangesTheDescriptionAndCancelBringsBackTheStoredOne()
        {
          Add("A", "old");
          // RETRIEVE with an empty sub-event and UPDATE status loads the row for editing, with a
          // description input 40 wide.
          Assert.Contains(Field("TABLE_NAME01", "old") + " size=\"40\">", Page("ZZEventArgs=RETRIEVE;&ZZEventStatus=UPDATE&Txt_ZUDATCDM_TABLE_NAME=A"));
          Page("ZZEventArgs=UPDATE&ZZEventStatus=VIEW&ZZVIEW_STATUS_CODE=UPDATE&Txt_ZUDATCDM_TABLE_NAME=A&Txt_ZUDATCDM_TABLE_NAME01=new");
          Assert.Equal("new", Sql("SELECT TABLE_NAME01 FROM ZUDATCDM"));
          // CANCEL discards the typed description and shows the stored value, new.
          Assert.Contains(Field("TABLE_NAME01", "new"), Page("ZZEventArgs=RETRIEVE;CANCEL&ZZEventStatus=VIEW&ZZVIEW_STATUS_CODE=UPDATE&Txt_ZUDATCDM_TABLE_NAME=A&Txt_ZUDATCDM_TABLE_NAME01=typed"));
        }

      [Fact]
      public void FirstPreviousNextAndLastMoveThroughTheRecords()
        {
          // Each message shows its text followed by its code in parentheses.
          Assert.Contains("<li>There are no records (DataBlank)</li>", Page("ZZEventArgs=RETRIEVE;FIRST&ZZEventStatus=VIEW"));
          Add("A", "a"); Add("B", "b");
          Assert.Contains(Field("TABLE_NAME", "A"), Page("ZZEventArgs=RETRIEVE;FIRST&ZZEventStatus=VIEW"));
          Assert.Contains(Field("TABLE_NAME", "B"), Page("ZZEventArgs=RETRIEVE;NEXT&ZZEventStatus=VIEW&Txt_ZUDATCDM_TABLE_NAME=A"));
          // NEXT from the last key, B, reports DataEOF instead of moving.
          Assert.Contains("<li>This is the last record (DataEOF)</li>", Page("ZZEventArgs=RETRIEVE;NEXT&ZZEventStatus=VIEW&Txt_ZUDATCDM_TABLE_NAME=B"));
          Assert.Contains(Field("TABLE_NAME", "A"), Page("ZZEventArgs=RETRIEVE;PREV&ZZEventStatus=VIEW&Txt_ZUDATCDM_TABLE_NAME=B"));
          Assert.Contains("<li>This is the first record (DataBOF)</li>", Page("ZZEventArgs=RETRIEVE;PREV&ZZEventStatus=VIEW&Txt_ZUDATCDM_TABLE_NAME=A"));
          Assert.Contains(Field("TABLE_NAME", "B"), Page("ZZEventArgs=RETRIEVE;LAST&ZZEventStatus=VIEW"));
        }

      [Fact]
      public void DeleteRemovesTheRecordAndShowsTheNext()
        {
          Add("A", "a"); Add("B", "b");
          // After A is deleted, the screen shows the next record, B.
          Assert.Contains(Field("TABLE_NAME", "B"), Page("ZZEventArgs=DELETE&ZZEventStatus=VIEW&Txt_ZUDATCDM_TABLE_NAME=A"));
          Assert.Equal("B", Sql("SELECT group_concat(TABLE_NAME) FROM ZUDATCDM"));
        }

      [Fact]
      public void TheQuickSearchShowsTheFirstMatchAndFiltersTheList()
        {
          Add("ACCT", "Accounts"); Add("CUST", "Customers"); Add("ZZZ", "Customer groups");
          // The lookup text cust matches descriptions regardless of case, so the form shows the
          // first match, CUST, and the list keeps only the matches: ZZZ stays and ACCT is dropped.
          string page = Page("ZZEventArgs=RETRIEVE;LOOKUP&ZZEventStatus=VIEW&Txt_Quick_Field=ZUDATCDM.TABLE_NAME01&Txt_Quick_Lookup=cust");
          Assert.Contains(Field("TABLE_NAME", "CUST"), page);
          Assert.Contains("<td>ZZZ</td>", page);
          Assert.DoesNotContain("<td>ACCT</td>", page);
          // ZZLOOKUP_ANY_COLUMN searches every column, and groups matches only ZZZ.
          page = Page("ZZEventArgs=RETRIEVE;LOOKUP&ZZEventStatus=VIEW&Txt_Quick_Field=ZZLOOKUP_ANY_COLUMN&Txt_Quick_Lookup=groups");
          Assert.Contains(Field("TABLE_NAME", "ZZZ"), page);
          Assert.DoesNotContain("<td>CUST</td>", page);
        }

      [Fact]
      public void ASearchWithNoColumnOptionSavesNoColumnForTheTab()
        {
          Add("A", "a"); Add("B", "b");
          // No Txt_Quick_Field is posted, yet the lookup still finds B.
          string page = Page("ZZEventArgs=RETRIEVE;LOOKUP&ZZEventStatus=VIEW&Txt_Quick_Lookup=B");
          Assert.Contains(Field("TABLE_NAME", "B"), page);
          // The hidden tab column is saved empty, so reopening the tab with ACTIVETAB marks no
          // option as selected.
          Assert.Contains("name=\"ZZP.UID02002A.column\" value=\"\"", page);
          Assert.DoesNotContain(" selected>", Page("ZZEventArgs=RETRIEVE;ACTIVETAB&ZZEventStatus=VIEW" + Posted(page)));
        }

      [Fact]
      public void ClickingAListRowShowsThatRecordMarkedInTheList()
        {
          Add("A", "a"); Add("B", "b");
          // The record opened is chosen by ZZEventOpts alone, since no key field is posted.
          string page = Page("ZZEventArgs=RETRIEVE;PICKUP&ZZEventStatus=VIEW&ZZEventOpts=VEFCTEVfTkFNRT1C");
          Assert.Contains(Field("TABLE_NAME01", "b"), page);
          // The clicked row gets the class current, and its onclick repeats the same event, status
          // and options, with the quotes HTML-encoded.
          Assert.Contains("<tr class=\"row current\" onclick=\"zzEvent(&#39;RETRIEVE;PICKUP&#39;,&#39;VIEW&#39;,&#39;VEFCTEVfTkFNRT1C&#39;)\">", page);
        }

      [Fact]
      public void TheListShowsFifteenRowsAPage()
        {
          // Sixteen rows, K10 to K25, are added; at fifteen rows a page, K25 is the only one on
          // page 2.
          for (int i = 10; i < 26; i++) Add("K" + i, "row " + i);
          Assert.DoesNotContain("<td>K25</td>", Page(""));
          Assert.Contains("<td>K25</td>", Page("ZZEventArgs=RETRIEVE;&ZZEventStatus=VIEW&Wxf_PAGE=2"));
        }

      [Fact]
      public void TheTabBringsBackTheLastLookupColumnStageAndRecord()
        {
          Add("A", "a"); Add("BB", "bb"); Add("CB", "cb");
          // The lookup posts stage S1 along with the column and text, then PICKUP opens another
          // row, then ACTIVETAB reopens the tab. Each step carries the previous page's hidden
          // fields through Posted.
          string page = Page("ZZEventArgs=RETRIEVE;LOOKUP&ZZEventStatus=VIEW&ZZEventStage=S1&Txt_Quick_Field=ZUDATCDM.TABLE_NAME01&Txt_Quick_Lookup=b");
          page = Page("ZZEventArgs=RETRIEVE;PICKUP&ZZEventStatus=VIEW&ZZEventOpts=VEFCTEVfTkFNRT1DQg==" + Posted(page));
          page = Page("ZZEventArgs=RETRIEVE;ACTIVETAB&ZZEventStatus=VIEW" + Posted(page));
          // The tab restores the lookup text, the chosen column, stage S1 and the picked record
          // CB, and keeps the list filtered, so A is absent.
          Assert.Contains("name=\"Txt_Quick_Lookup\" value=\"b\"", page);
          Assert.Contains("<option value=\"ZUDATCDM.TABLE_NAME01\" selected>", page);
          Assert.Contains("name=\"ZZVIEW_STAGEU_CODE\" value=\"S1\"", page);
          Assert.Contains(Field("TABLE_NAME", "CB"), page);
          Assert.DoesNotContain("<td>A</td>", page);
        }

      [Fact]
      public void AUserDefinedEventLeavesTheRecordAsItIs()
        {
          Add("A", "a");
          // USERDEF with the extra parts PRINT and X changes neither the record shown nor the
          // empty message list.
          string page = Page("ZZEventArgs=USERDEF;PRINT;X&ZZEventStatus=VIEW&Txt_ZUDATCDM_TABLE_NAME=A&Txt_ZUDATCDM_TABLE_NAME01=a");
          Assert.Contains(Field("TABLE_NAME01", "a"), page);
          Assert.Contains("<ul class=\"messages\"></ul>", page);
        }

      [Fact]
      public void ALogonWithoutARightGetsItsMessageAndNoSecurityCaptions()
        {
          Add("A", "a");
          // VIEWER is granted only ACCESS on UID02002A, so a delete is refused.
          Sql("INSERT INTO ZZLIVE VALUES ('VIEWER', 'VIEWER', 'EN'); INSERT INTO ZZDOCS_RIGHT VALUES ('UID02002A', 'VIEWER', 'ACCESS')");
          string page = Page("ZZEventArgs=DELETE&ZZEventStatus=VIEW&Txt_ZUDATCDM_TABLE_NAME=A", "VIEWER");
          Assert.Contains("<li>You may not delete records</li>", page);
          // A logon lacking the security rights sees no security captions.
          Assert.DoesNotContain("Security code 1", page);
          // A logon missing from ZZLIVE is refused the screen itself.
          Assert.Contains("<li>You may not open this screen</li>", Page("ZZEventArgs=RETRIEVE;FIRST&ZZEventStatus=VIEW", "UNKNOWN"));
          Assert.Equal("A", Sql("SELECT TABLE_NAME FROM ZUDATCDM"));
        }

      [Fact]
      public void CustomFieldsFollowTheirTypeCaptionAndNullability()
        {
          // Type D renders a date input and type L a checkbox. DUE, marked N, is required, shown
          // by the asterisk and the required attribute. OK has no caption of its own, so its label
          // comes from lbl_TABLE_NAME01, which shows as Description.
          Sql("INSERT INTO ZZCDF VALUES ('UID02002A', 'DUE', 'D', 'Due date', '', 10, 0, 'ADDNEW', 'N', 104000),"
              + " ('UID02002A', 'OK', 'L', '', 'lbl_TABLE_NAME01', 1, 0, 'ADDNEW', 'Y', 105000)");
          // Txt_CDF_OK=Y is posted, so the checkbox renders checked.
          string page = Page("ZZEventArgs=DEFAULT&ZZEventStatus=ADDNEW&Txt_CDF_OK=Y");
          Assert.Contains("Due date * <input type=\"date\" name=\"Txt_CDF_DUE\" value=\"\" required>", page);
          Assert.Contains("Description <input type=\"checkbox\" name=\"Txt_CDF_OK\" value=\"Y\" checked>", page);
        }
    }
}
