/*
 * Exercises the UID02002AM model directly against the TestDb database. Each test seeds rows with
 * Add or Sql, builds a fresh model with Model, calls one operation, and checks either the error
 * codes on the returned entity or the stored rows read back with Sql. Writes are read back only
 * after model.Trans.Commit, so tests that inspect the table commit first. The three private
 * helpers build event arguments and entities, and flatten an entity's errors to one comma-joined
 * string that is empty on success.
 */
using System.Linq;
using Dot.StreamObject;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;
using Xunit;

namespace Ixlelin.UserPanel.Tests
{
  public class ModelTests : TestDb
    {
      /// <summary>
      /// Only UDEF_CODE is set; Retrieves reads it as the direction or kind of fetch, such as
      /// FIRST, NEXT, PREV, LAST, PICKUP, CANCEL or LOOKUP.
      /// </summary>
      private static XEventArgs Event(string code) { return new XEventArgs { UDEF_CODE = code }; }
      /// <summary>
      /// Both fields default to empty, so Entity() acts as a blank form, as passed to FIRST, LAST,
      /// Search and Default.
      /// </summary>
      private static UID02002AE Entity(string key = "", string description = "") { return new UID02002AE { TABLE_NAME = key, TABLE_NAME01 = description }; }
      /// <summary>
      /// Joins the Logistic code of every exception, so one failure compares as a single code like
      /// "DataExist" and no failure compares as "".
      /// </summary>
      private static string Errors(UID02002AE entity) { return string.Join(",", entity.Exceptions.Select(e => e.Logistic)); }

      [Fact]
      public void AddNewStoresTheRowWithTheLogonsDataRightsAndRefusesTheSameKey()
        {
          UID02002AM model = Model();
          // The key is passed with spaces around it but is queried back as 'CUST', so the stored
          // key carries no surrounding spaces.
          UID02002AE entity = model.AddNew(Entity(" CUST ", "Customers"));
          model.Trans.Commit();
          Assert.Equal("", Errors(entity));
          // The add user, security code and security right are not set on the entity, so they come
          // from the logon the model was built for.
          Assert.Equal("Customers|DEMO|HQ|50", Sql("SELECT TABLE_NAME01 || '|' || ZADD_USER || '|' || ZSECURITY_CODE1 || '|' || ZSECURITY_RIGHT FROM ZUDATCDM WHERE TABLE_NAME = 'CUST'"));
          // The add date written to the row is also returned on the entity as UZADD_DATE.
          Assert.Equal(entity.UZADD_DATE, Sql("SELECT ZADD_DATE FROM ZUDATCDM"));
          // A second model adding the already committed key gets DataExist rather than a second
          // row.
          Assert.Equal("DataExist", Errors(Model().AddNew(Entity("CUST", "Again"))));
        }

      [Fact]
      public void RetrievesWalksTheRowsInKeyOrder()
        {
          // Rows are inserted out of key order, so the results can only come from ordering by key.
          Add("B", "b"); Add("A", "a"); Add("C", "c");
          UID02002AM model = Model();
          Assert.Equal("A", model.Retrieves(Event("FIRST"), Entity()).TABLE_NAME);
          // NEXT and PREV start from the entity's key, so from B they reach C and A respectively.
          Assert.Equal("C", model.Retrieves(Event("NEXT"), Entity("B")).TABLE_NAME);
          Assert.Equal("A", model.Retrieves(Event("PREV"), Entity("B")).TABLE_NAME);
          Assert.Equal("C", model.Retrieves(Event("LAST"), Entity()).TABLE_NAME);
        }

      [Fact]
      public void RetrievesWalksBackwardsWhenZZOrderByAscIsNo()
        {
          // With this setting every direction flips: FIRST gives C, NEXT after B gives A, PREV
          // after B gives C, and LAST gives A.
          Sql("INSERT INTO ZZSETTING VALUES ('ZZOrderByAsc', 'NO')");
          Add("B", "b"); Add("A", "a"); Add("C", "c");
          UID02002AM model = Model();
          Assert.Equal("C", model.Retrieves(Event("FIRST"), Entity()).TABLE_NAME);
          Assert.Equal("A", model.Retrieves(Event("NEXT"), Entity("B")).TABLE_NAME);
          Assert.Equal("C", model.Retrieves(Event("PREV"), Entity("B")).TABLE_NAME);
          Assert.Equal("A", model.Retrieves(Event("LAST"), Entity()).TABLE_NAME);
        }

      [Fact]
      public void RetrievesReportsTheEndsAndAnEmptyTable()
        {
          UID02002AM model = Model();
          // On an empty table both ends report DataBlank rather than DataEOF or DataBOF.
          Assert.Equal("DataBlank", Errors(model.Retrieves(Event("FIRST"), Entity())));
          Assert.Equal("DataBlank", Errors(model.Retrieves(Event("LAST"), Entity())));
          // This model's transaction is closed before another row is added, and a new model is
          // built to read it.
          model.Trans.Close();
          Add("A", "a");
          model = Model();
          UID02002AE entity = model.Retrieves(Event("NEXT"), Entity("A"));
          Assert.Equal("DataEOF", Errors(entity));
          // Running past the end leaves the entity Unproven, whereas a found row is marked
          // Verified.
          Assert.Equal("Unproven", entity.DATA_STATUS_CODE);
          Assert.Equal("DataBOF", Errors(model.Retrieves(Event("PREV"), Entity("A"))));
        }

      [Fact]
      public void RetrievesByKeyAndCancelGoesBackToTheFirstRow()
        {
          Add("A", "a"); Add("B", "b");
          UID02002AM model = Model();
          // PICKUP loads the stored row for the given key.
          UID02002AE entity = model.Retrieves(Event("PICKUP"), Entity("B"));
          Assert.Equal("b|Verified", entity.TABLE_NAME01 + "|" + entity.DATA_STATUS_CODE);
          // The debug log switch is still off after the retrieval.
          Assert.False(ZZTrace.IXLELIN_DEBUG_LOG);
          // CANCEL ignores both the typed key and the typed description and returns the first row
          // in key order, A.
          Assert.Equal("a", model.Retrieves(Event("CANCEL"), Entity("B", "typed")).TABLE_NAME01);
        }

      [Fact]
      public void UpdateChangesTheDescriptionAndStampsTheChange()
        {
          Add("A", "old");
          UID02002AM model = Model();
          UID02002AE entity = model.Update(Entity("A", "new"));
          model.Trans.Commit();
          Assert.Equal("", Errors(entity));
          // The change date stored in the row must equal the UZCHG_DATE handed back, and the
          // change user is the same DEMO logon that AddNew records.
          Assert.Equal("new|DEMO|" + entity.UZCHG_DATE, Sql("SELECT TABLE_NAME01 || '|' || ZCHG_USER || '|' || ZCHG_DATE FROM ZUDATCDM"));
          Assert.NotEqual("", entity.UZCHG_DATE);
        }

      [Fact]
      public void DeleteRemovesTheRow()
        {
          Add("A", "a"); Add("B", "b");
          UID02002AM model = Model();
          Assert.Equal("", Errors(model.Delete(Entity("A"))));
          model.Trans.Commit();
          // group_concat lists the remaining keys, so only B is left.
          Assert.Equal("B", Sql("SELECT group_concat(TABLE_NAME) FROM ZUDATCDM"));
        }

      [Fact]
      public void UpdateAndDeleteNeedAKeyThatIsStored()
        {
          Add("A", "a");
          UID02002AM model = Model();
          // A blank key fails with DataMiss, while a key with no stored row gives DataNotFd.
          Assert.Equal("DataMiss", Errors(model.Update(Entity("", "x"))));
          Assert.Equal("DataMiss", Errors(model.Delete(Entity(""))));
          Assert.Equal("DataNotFd", Errors(model.Update(Entity("X", "x"))));
          Assert.Equal("DataNotFd", Errors(model.Delete(Entity("X"))));
        }

      [Fact]
      public void RowsAboveTheLogonsSecurityRightAreNotFound()
        {
          // The third argument, 90, is higher than the 50 that AddNew stamps for this logon, so
          // the row stays hidden from every operation below.
          Add("HIGH", "secret", 90);
          UID02002AM model = Model();
          Assert.Equal("DataBlank", Errors(model.Retrieves(Event("FIRST"), Entity())));
          // PICKUP of the hidden key leaves the entity Unproven.
          Assert.Equal("Unproven", model.Retrieves(Event("PICKUP"), Entity("HIGH")).DATA_STATUS_CODE);
          Assert.Equal("DataNotFd", Errors(model.Update(Entity("HIGH", "changed"))));
          Assert.Equal("DataNotFd", Errors(model.Delete(Entity("HIGH"))));
          model.Trans.Commit();
          // Even after Commit, the hidden row still has its original description.
          Assert.Equal("secret", Sql("SELECT TABLE_NAME01 FROM ZUDATCDM"));
        }

      [Fact]
      public void ALogonWithoutARightIsRefusedAndNothingChanges()
        {
          Add("A", "a");
          // The logon passed here reaches no operation: each one refuses with a code naming the
          // right it lacks.
          UID02002AM model = Model("NOBODY");
          Assert.Equal("NotAccessRight", Errors(model.Retrieves(Event("FIRST"), Entity())));
          Assert.Equal("NotAccessRight", Errors(model.Search(new XEventArgs(), Entity())));
          Assert.Equal("NotAddnewRight", Errors(model.AddNew(Entity("B", "b"))));
          Assert.Equal("NotUpdateRight", Errors(model.Update(Entity("A", "changed"))));
          Assert.Equal("NotDeleteRight", Errors(model.Delete(Entity("A"))));
          model.Trans.Commit();
          Assert.Equal("A a", Sql("SELECT group_concat(TABLE_NAME || ' ' || TABLE_NAME01) FROM ZUDATCDM"));
        }

      [Fact]
      public void SearchFillsWxfWithTheMatchingRowsAndTheirKeys()
        {
          Add("CUST", "Customers"); Add("ITEM", "Items"); Add("ZZZ", "Customer groups");
          // Twelve rows, R10 to R21, all match ROW and are used later to return more than ten
          // results.
          for (int n = 10; n < 22; n++) Add("R" + n, "Row " + n);
          UID02002AM model = Model();
          XEventArgs search = new XEventArgs { Top = 5 };
          // T1 names the qualified column to search and V1 the text to match.
          search.Data["T1"] = "ZUDATCDM.TABLE_NAME01";
          search.Data["V1"] = "CUSTOMER";
          // CUSTOMER finds Customers and Customer groups but not Items, so the match ignores case
          // and accepts the text anywhere in the value.
          Wxf rows = model.Search(search, Entity()).Wxf;
          Assert.Equal(new[] { "CUST", "ZZZ" }, rows.Rows.Select(r => r["TABLE_NAME"]));
          // Each result row carries PK_DATA, its key pair encoded with ZZGeneral.Base64Encoder.
          Assert.Equal(ZZGeneral.Base64Encoder("TABLE_NAME=ZZZ"), rows.Rows[1]["PK_DATA"]);
          // More than ten rows when Top asks for them.
          search.Top = 20;
          search.Data["V1"] = "ROW";
          // With Top set to 20, all twelve matching rows come back.
          Assert.Equal(12, model.Search(search, Entity()).Wxf.Rows.Count);
        }

      [Fact]
      public void LookupSearchesTheColumnsNamedWithTheirTable()
        {
          Add("ACCT", "Accounts"); Add("CUST", "Customers"); Add("ZZZ", "Customer groups");
          UID02002AM model = Model();
          XEventArgs lookup = Event("LOOKUP");
          // A single column is named with its table prefix.
          lookup.Data["LOOKUP_COLUMN_NAME"] = "ZUDATCDM.TABLE_NAME01";
          lookup.Data["LOOKUP_DATA"] = "CUST";
          // CUST matches both Customers and Customer groups, and the first in key order, CUST, is
          // returned.
          Assert.Equal("CUST", model.Retrieves(lookup, Entity()).TABLE_NAME);
          // Several columns are given as a semicolon-separated list, here with a leading
          // semicolon; the text groups matches only ZZZ's description.
          lookup.Data["LOOKUP_COLUMN_NAME"] = ";ZUDATCDM.TABLE_NAME;ZUDATCDM.TABLE_NAME01";
          lookup.Data["LOOKUP_DATA"] = "groups";
          Assert.Equal("ZZZ", model.Retrieves(lookup, Entity()).TABLE_NAME);
        }

      [Fact]
      public void DefaultFillsTheStoredDefaults()
        {
          // Only the key column gets a stored default, so the description comes back empty and
          // both typed values are replaced.
          Sql("UPDATE ZZDEFAULT SET DEFAULT_VALUE = 'NEW' WHERE FIELD_NAME = 'TABLE_NAME'");
          UID02002AE entity = Model().Default(Entity("typed", "typed"));
          Assert.Equal("NEW|", entity.TABLE_NAME + "|" + entity.TABLE_NAME01);
        }
    }
}
