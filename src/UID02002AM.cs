/*
 * Business logic for one maintenance screen over ZUDATCDM records, each keyed by TABLE_NAME and
 * carrying one data field, TABLE_NAME01. Initialize hands the inherited ZZLiveBlock, Trans and
 * ZZLOGON_ID to the helper objects, so it has to run before the other operations. Every data
 * operation first checks a document right for "UID02002A" and reports problems by adding a
 * LogisticException to the entity's Exceptions list instead of throwing. Search fills a grid from
 * the named query QID02002A, Retrieves steps through records one at a time, and AddNew, Update and
 * Delete write through Trans. Each write operation also applies data-permission conditions.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;
using System.Reflection;
using Dot.StreamObject;
using Ixlelin.Entity;
using Ixlelin.Framework;
using Ixlelin.Framework.Util;
using Ixlelin.Framework.Business;
using XData = Ixlelin.Framework.Business.XEventArgs;

namespace Ixlelin.UserPanel
{
    public class UID02002AM : BLogic
    {
        /// <summary>
        /// Tag passed to ZZTrace.Debug so the trace lines from Retrieves can be told apart.
        /// </summary>
        private const String ZFILE_NAME = "UID02002AM";
        private const String IXLELIN_EDITION = "MIN";
        /// <summary>
        /// Shared working state that Retrieves, Update and Delete overwrite on each call. Neither
        /// field keeps a meaningful value between calls. Retrieves declares a local of the same
        /// name and only sets the objCondition field.
        /// </summary>
        private CriteriaRetrieve	objRetrieveEntity;
        private Condition			objCondition;
        private ZZDefault			objDefault = new ZZDefault();
        private ZZDataPermission	_DataPermission = new ZZDataPermission();
        private ZZDocsPermission	_DocsPermission = new ZZDocsPermission();
        private ZZSetting			_Setting = new ZZSetting();
        private XConvert			_Convert = new XConvert();

        public UID02002AM()
        {
            objDefault.UID_CODE = "UID02002A";
        }

        /// <summary>
        /// The helpers get the block, transaction and logon id only here. Call it after the base
        /// members are set and before any method that uses the helpers.
        /// </summary>
        public void Initialize()
        {
            objDefault.ZZLiveBlock	= ZZLiveBlock;
            objDefault.Trans		= Trans;
            objDefault.ZZLOGON_ID	= ZZLOGON_ID;
            _Convert.ZZLiveBlock	= ZZLiveBlock;
            _Convert.Trans			= Trans;
            _DataPermission.ZZLiveBlock	= ZZLiveBlock;
            _DataPermission.Trans		= Trans;
            _DataPermission.TABLE_NAME	= "ZUDATCDM";
            _DataPermission.ZZLOGON_ID	= ZZLOGON_ID;
            // Computes the data-access rights for table ZUDATCDM once up front. AddNew repeats
            // this before it reads ACCESS_AUTH.
            _DataPermission.DataAccessRight();
            _DocsPermission.ZZLiveBlock	= ZZLiveBlock;
            _DocsPermission.Trans		= Trans;
            _Setting.ZZLOGON_ID = ZZLOGON_ID;
            _Setting.Trans		= Trans;
        }

        /// <summary>
        /// Adds no exceptions of its own, so callers that check Exceptions afterwards only see
        /// errors raised before the call. TABLE_NAME must be non-null for Trim to succeed.
        /// </summary>
        public UID02002AE Verify(UID02002AE _Entity)
        {
            // Trimming makes "  T1 " and "T1" address the same key, both in the existence lookup
            // in AddNew and in the Update condition.
            _Entity.TABLE_NAME		= _Entity.TABLE_NAME.Trim();

            return _Entity;
        }

        /// <summary>
        /// Returns a new list holding the same entity objects in the same order. An empty input
        /// gives an empty list.
        /// </summary>
        public List<UID02002AE> Verify(List<UID02002AE> _Entitys)
        {
            List<UID02002AE>   _Container = new List<UID02002AE>();

            foreach(UID02002AE _Entity in _Entitys)
                _Container.Add(Verify(_Entity));

            return _Container;
        }

        /// <summary>
        /// Each field's name and current value go to objDefault.getDefault, and the returned value
        /// replaces the field. The lookup is scoped by the UID_CODE set in the constructor.
        /// </summary>
        public UID02002AE Default(UID02002AE _Entity)
        {
            _Entity.TABLE_NAME				= objDefault.getDefault("TABLE_NAME",  _Entity.TABLE_NAME);
            _Entity.TABLE_NAME01			= objDefault.getDefault("TABLE_NAME01",_Entity.TABLE_NAME01);

            return _Entity;
        }

        public List<UID02002AE> Default(List<UID02002AE> _Entitys)
        {
            List<UID02002AE>   _Container = new List<UID02002AE>();

            foreach(UID02002AE _Entity in _Entitys)
                _Container.Add(Default(_Entity));

            return _Container;
        }

        /// <summary>
        /// Builds a grid of matching rows plus an encoded primary key per row. The entity only
        /// receives the grid, or an exception when the ACCESS right is missing.
        /// </summary>
        public UID02002AE Search(XData objEventArgs, UID02002AE _Entity)
        {
            if (!_DocsPermission.AccessRight("UID02002A", ZZLOGON_ID, "ACCESS"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02002A", "NotAccessRight"));
                return _Entity;
            }
            ZZSQLStatement		Sqls		= new ZZSQLStatement();
            Sqls.Trans							= Trans;
            Sqls.UID_CODE						= "UID02002A";
            Sqls.ZZLiveBlock					= ZZLiveBlock;
            // Both the statement and the reader below are limited to one row more than requested.
            // For example, Top 50 reads at most 51 rows.
            Sqls.Restrict						= objEventArgs.Top + 1;
            Sqls.Process("QID02002A");

            ZZQLite				Sqls_01		= Sqls.oZZQLite;
            // Three optional filter pairs come from the event data, T1/V1 through T3/V3. Make must
            // run after all clauses are added, because SQLStatement is read from it on the next
            // step.
            Sqls_01.AddXWhereClause(""	             , objEventArgs.Data["T1"], objEventArgs.Data["V1"]);
            Sqls_01.AddXWhereClause(""	             , objEventArgs.Data["T2"], objEventArgs.Data["V2"]);
            Sqls_01.AddXWhereClause(""	             , objEventArgs.Data["T3"], objEventArgs.Data["V3"]);
            Sqls_01.Make();

            QueryRows           _QueryRows	= new QueryRows(Trans);
            _QueryRows.CommandText				= Sqls_01.SQLStatement;
            _QueryRows.Top						= objEventArgs.Top + 1;
            _QueryRows.Open();

            // Grid columns are declared from the same AttributeMappings, in the same order, as the
            // values later read by index. The declaration must be finished before the first
            // AddNew.
            Wxf  _Wxf                               = new Wxf();
            _Wxf.XDeclareStart();
            foreach (AttributeMapping _XMapping in Sqls_01.AttributeMappings)
                _Wxf.XDeclare(_XMapping);
            _Wxf.XDeclareFinal();

            ZZCOLUMN cColumn					= new ZZCOLUMN();
            cColumn.Trans						= Trans;
            while(!_QueryRows.EOF)
            {
                String cPK_DATA					= "";
                _Wxf.AddNew();
                // i indexes the result columns positionally. This relies on AttributeMappings
                // being in the same order as the selected columns.
                int i							= 0;
                foreach (AttributeMapping _XMapping in Sqls_01.AttributeMappings)
                {
                    object	_Value				= _QueryRows[i];
                    _Wxf[_XMapping.Name]		= _Value;
                    // Column metadata is loaded per mapping on every row. PK_COLUMN_BIT then tells
                    // whether this column is part of the primary key.
                    cColumn.getDefault(_XMapping.TableName, _XMapping.ColumnName);
                    if (cColumn.PK_COLUMN_BIT)
                    {
                        if (cPK_DATA != "")
                            cPK_DATA			+= "|";
                        // Each key part is "COLUMN=value" Base64-encoded, and the parts are joined
                        // by "|". Base64 never produces "|", so splitting on it recovers the parts
                        // even when a value contains "|" or "=". A single key gives one part with
                        // no separator; two keys give "enc1|enc2".
                        cPK_DATA				+= ZZGeneral.Base64Encoder(_XMapping.ColumnName + "=" + _Value);
                    }
                    i++;
                }
                _Wxf.PK_DATA					= cPK_DATA;
                // Commits the row to the grid before the reader advances, and PK_DATA is reset for
                // the next row.
                _Wxf.Update();
                _QueryRows.MoveNext();
            }
            _QueryRows.Close();
            _Entity.Wxf                             = _Wxf;

            return _Entity;
        }

        /// <summary>
        /// Loads at most one record into the entity, chosen by the navigation code in UDEF_CODE.
        /// Positioning uses TABLE_NAME, or P_DATA for NEXT.
        /// </summary>
        public UID02002AE Retrieves(XData objEventArgs, UID02002AE _Entity)
        {
            if (!_DocsPermission.AccessRight("UID02002A", ZZLOGON_ID, "ACCESS"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02002A", "NotAccessRight"));
                return _Entity;
            }
            CriteriaRetrieve       objRetrieveEntity = new CriteriaRetrieve(typeof(ZUDATCDMEntity));
            objRetrieveEntity.Top                               = objEventArgs.Top;
            objCondition	                                    = objRetrieveEntity.NewCondition();
            // _ORDER_BY picks the sort direction used everywhere below. Flipping it gives the
            // opposite end of the key range.
            Boolean                 _ORDER_BY                   = _Setting.getBoolean("ZZOrderByAsc","YES");
            switch (objEventArgs.UDEF_CODE)
            {
                case "FIRST":
                    objRetrieveEntity.OrderBy("TABLE_NAME", _ORDER_BY);
                    break;
                case "LAST":
                    // LAST sorts the other way, so the first row returned is the one FIRST would
                    // return last.
                    objRetrieveEntity.OrderBy("TABLE_NAME", !_ORDER_BY);
                    break;
                case "NEXT":
                    // A non-empty P_DATA replaces TABLE_NAME as the starting key for NEXT. With
                    // keys A, B, C, sorting by _ORDER_BY true and a current key of B, the query
                    // becomes TABLE_NAME > B sorted the same way, giving C.
                    if (_Entity.P_DATA == "")
                    {
                        if (_ORDER_BY)
                            objCondition.GreaterThan("TABLE_NAME"   , _Entity.TABLE_NAME);
                        else
                            objCondition.LessThan("TABLE_NAME"   , _Entity.TABLE_NAME);
                    }
                    else
                    {
                        if (_ORDER_BY)
                            objCondition.GreaterThan("TABLE_NAME"   , _Entity.P_DATA);
                        else
                            objCondition.LessThan("TABLE_NAME"   , _Entity.P_DATA);
                    }
                    objRetrieveEntity.OrderBy("TABLE_NAME", _ORDER_BY);
                    break;
                case "PREV":
                    // Both the comparison and the sort are flipped, so the nearest preceding key
                    // comes first. With keys A, B, C and a current key of B, the query becomes
                    // TABLE_NAME < B sorted the other way, giving A.
                    if (_ORDER_BY)
                        objCondition.LessThan("TABLE_NAME"   , _Entity.TABLE_NAME);
                    else
                        objCondition.GreaterThan("TABLE_NAME"   , _Entity.TABLE_NAME);
                    objRetrieveEntity.OrderBy("TABLE_NAME", !_ORDER_BY);
                    break;
                case "CANCEL":
                    objRetrieveEntity.OrderBy("TABLE_NAME", _ORDER_BY);
                    break; 
                case "LOOKUP": 
                   Dot.StreamObject.ZZTrace.Debug(ZFILE_NAME,"...LOOKUP_COLUMN_NAME...["+objEventArgs.Data["LOOKUP_COLUMN_NAME"]);
                   Dot.StreamObject.ZZTrace.Debug(ZFILE_NAME,"...LOOKUP_DATA...["+objEventArgs.Data["LOOKUP_DATA"]);
                   // LOOKUP_COLUMN_NAME is a ';'-separated list of columns, each matched against
                   // the same LOOKUP_DATA.
                   String    LOOKUP_COLUMN_NAME = objEventArgs.Data["LOOKUP_COLUMN_NAME"];
                   String    LOOKUP_DATA        = objEventArgs.Data["LOOKUP_DATA"];
                    // The appended ';' always yields a trailing empty entry, which the column
                    // check skips. "TABLE_NAME;TABLE_NAME01" splits into three parts, the last one
                    // empty. A null list becomes ";" and yields only empty entries, so no
                    // condition is added.
                    LOOKUP_COLUMN_NAME += ";";
                    String[] column_set   = LOOKUP_COLUMN_NAME.Split(';');
                    int i = 0;
                    while (i < column_set.Length)
                    {
                        String column_name = column_set[i];
                        // An empty name, or one whose column part (after its table, as in
                        // "ZUDATCDM.TABLE_NAME01") does not match a public instance member of
                        // ZUDATCDMEntity, is skipped before it reaches an expression. Names are
                        // trimmed and matched without regard to case.
                        if (!IsEntityColumn(column_name))
                        {
                            i += 1;
                            continue;
                        }
                        // The branch depends on how many entries the whole event data holds, not
                        // on how many columns were listed. With more than one entry, each column's
                        // expression goes into its own child condition of objCondition.
                        if (objEventArgs.Data.Count > 1)
                        {
                            Condition cond1 = objCondition.NewCondition();
                            cond1.Expression(column_name, LOOKUP_DATA);
                        }
                        else
                            objCondition.Expression(column_name, LOOKUP_DATA);
                        i += 1;
                    }
                    // LOOKUP still sorts by TABLE_NAME, so when several rows match, the first in
                    // key order is loaded.
                    objRetrieveEntity.OrderBy("TABLE_NAME", _ORDER_BY);
                    break;
                case "ACTIVETAB":
                    // An empty TABLE_NAME adds no filter, so the first record in sort order is
                    // loaded.
                    if (_Entity.TABLE_NAME != "")
                        objCondition.Equals("TABLE_NAME"  , _Entity.TABLE_NAME);
                    objRetrieveEntity.OrderBy("TABLE_NAME", _ORDER_BY);
                    break;
                default:
                    if (_Entity.TABLE_NAME != "")
                        objCondition.Equals("TABLE_NAME"  , _Entity.TABLE_NAME);
                    objRetrieveEntity.OrderBy("TABLE_NAME", _ORDER_BY);
                    break;
            }
            // The data-permission restriction is added after the mode-specific conditions, for
            // every mode, so records the user may not see are never returned.
            _DataPermission.AccessCondition(objCondition);
            List<ZUDATCDMEntity> _ZUDATCDMs   = Trans.RetrieveEntitys<ZUDATCDMEntity>(objRetrieveEntity);
            
            Dot.StreamObject.ZZTrace.Debug(ZFILE_NAME,"...123456...["+_ZUDATCDMs.Count);
            // An empty result maps to DataEOF for NEXT, DataBOF for PREV and DataBlank for FIRST
            // or LAST. In these cases the entity keeps its previous values.
            if (_ZUDATCDMs.Count == 0 && objEventArgs.UDEF_CODE == "NEXT")
            {
                _Entity.Exceptions.Add(new LogisticException("TABLE_NAME", "DataEOF","DataEOF"));
                return _Entity;
            }
            if (_ZUDATCDMs.Count == 0 && objEventArgs.UDEF_CODE == "PREV")
            {
                _Entity.Exceptions.Add(new LogisticException("TABLE_NAME", "DataBOF","DataBOF"));
                return _Entity;
            }
            if (_ZUDATCDMs.Count == 0 && (objEventArgs.UDEF_CODE == "FIRST" || objEventArgs.UDEF_CODE == "LAST"))
            {
                _Entity.Exceptions.Add(new LogisticException("TABLE_NAME", "DataBlank","DataBlank"));
                return _Entity;
            }
            // An empty result for LOOKUP or ACTIVETAB leaves the entity untouched and adds no
            // exception.
            if (_ZUDATCDMs.Count == 0 && objEventArgs.UDEF_CODE == "LOOKUP")
            {
            }
            else if (_ZUDATCDMs.Count == 0 && objEventArgs.UDEF_CODE == "ACTIVETAB")
            {
            }
            else if (_ZUDATCDMs.Count == 0)
            {
               // An empty result for CANCEL only marks the entity Verified without changing its
               // fields. Other modes with no rows leave the entity as it was.
               if (objEventArgs.UDEF_CODE == "CANCEL")
                   _Entity.DATA_STATUS_CODE             = "Verified";
            }
            else
            {
                // Only the first row is used. Audit dates are converted to strings through
                // _Convert, and the security codes are copied to their U-prefixed fields.
                ZUDATCDMEntity  _ZUDATCDM              = _ZUDATCDMs[0];
                _Entity.TABLE_NAME                      = _ZUDATCDM.TABLE_NAME;
                _Entity.TABLE_NAME01                    = _ZUDATCDM.TABLE_NAME01;

                _Entity.UZADD_DATE                      = _Convert.ToDateTimeString(_ZUDATCDM.ZADD_DATE);
                _Entity.UZADD_USER                      = _ZUDATCDM.ZADD_USER;
                _Entity.UZCHG_DATE                      = _Convert.ToDateTimeString(_ZUDATCDM.ZCHG_DATE);
                _Entity.UZCHG_USER                      = _ZUDATCDM.ZCHG_USER;
                _Entity.USECURITY_CODE1                 = _ZUDATCDM.ZSECURITY_CODE1;
                _Entity.USECURITY_CODE2                 = _ZUDATCDM.ZSECURITY_CODE2;
                _Entity.USECURITY_CODE3                 = _ZUDATCDM.ZSECURITY_CODE3;
                _Entity.USECURITY_CODE4                 = _ZUDATCDM.ZSECURITY_CODE4;
                _Entity.USECURITY_CODE5                 = _ZUDATCDM.ZSECURITY_CODE5;
                _Entity.USECURITY_CODE6                 = _ZUDATCDM.ZSECURITY_CODE6;
                
                _Entity.DATA_STATUS_CODE                = "Verified";                    
            }
            return _Entity;
        }

        /// <summary>
        /// Verify runs first, then the key is looked up. An existing record produces a DataExist
        /// exception that carries the key.
        /// </summary>
        public UID02002AE AddNew(UID02002AE _Entity)
        {
            if (!_DocsPermission.AccessRight("UID02002A", ZZLOGON_ID, "ADDNEW"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02002A", "NotAddnewRight"));
                return _Entity;
            } 
            _Entity.ATVT_CODE                           = "ADDNEW";
            _Entity                                     = Verify(_Entity);
            if (_Entity.Exceptions.Count > 0)
                return _Entity;

            ZUDATCDMEntity _ZUDATCDM                       = new ZUDATCDMEntity();
            
            _ZUDATCDM.TABLE_NAME                        = _Entity.TABLE_NAME;

            // The lookup fills _ZUDATCDM in place, and its Verified flag is what this method
            // treats as "the record already exists".
            Trans.RetrieveEntity(_ZUDATCDM);
            if (_ZUDATCDM.Verified)
            {
                _Entity.Exceptions.Add(new LogisticException("TABLE_NAME", "DataExist",_Entity.TABLE_NAME));
                return _Entity;
            } 
   
            // Add-date and add-user are stamped on the new record. The change fields are not set
            // here, but they are still converted and echoed back.
            _ZUDATCDM.ZADD_DATE                         = DateTime.Now;
            _ZUDATCDM.ZADD_USER                         = ZZLOGON_ID;
            // Data access is recomputed so ACCESS_AUTH is current. The six security codes and the
            // security right are then stamped on the new record, and the codes are echoed to the
            // entity.
            _DataPermission.TABLE_NAME                  = "ZUDATCDM";
            _DataPermission.DataAccessRight();
            _ZUDATCDM.ZSECURITY_CODE1                   = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE1");
            _ZUDATCDM.ZSECURITY_CODE2                   = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE2");
            _ZUDATCDM.ZSECURITY_CODE3                   = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE3");
            _ZUDATCDM.ZSECURITY_CODE4                   = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE4");
            _ZUDATCDM.ZSECURITY_CODE5                   = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE5");
            _ZUDATCDM.ZSECURITY_CODE6                   = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE6");
            _ZUDATCDM.ZSECURITY_RIGHT                   = _DataPermission.ACCESS_AUTH.getInteger("SECURITY_RIGHT");
            _Entity.UZADD_DATE                          = _Convert.ToDateTimeString(_ZUDATCDM.ZADD_DATE);
            _Entity.UZADD_USER                          = _ZUDATCDM.ZADD_USER;
            _Entity.UZCHG_DATE                          = _Convert.ToDateTimeString(_ZUDATCDM.ZCHG_DATE);
            _Entity.UZCHG_USER                          = _ZUDATCDM.ZCHG_USER;
            _Entity.USECURITY_CODE1                     = _ZUDATCDM.ZSECURITY_CODE1;
            _Entity.USECURITY_CODE2                     = _ZUDATCDM.ZSECURITY_CODE2;
            _Entity.USECURITY_CODE3                     = _ZUDATCDM.ZSECURITY_CODE3;
            _Entity.USECURITY_CODE4                     = _ZUDATCDM.ZSECURITY_CODE4;
            _Entity.USECURITY_CODE5                     = _ZUDATCDM.ZSECURITY_CODE5;
            _Entity.USECURITY_CODE6                     = _ZUDATCDM.ZSECURITY_CODE6;
            _ZUDATCDM.TABLE_NAME                        = _Entity.TABLE_NAME;
            _ZUDATCDM.TABLE_NAME01                      = _Entity.TABLE_NAME01;

            // Saves before the entity is marked Verified, so a failing save leaves
            // DATA_STATUS_CODE unchanged.
            Trans.SaveChanges(_ZUDATCDM);
            _Entity.DATA_STATUS_CODE                = "Verified";
            return _Entity;
        }

        public UID02002AE Update(UID02002AE _Entity)
        {
            if (!_DocsPermission.AccessRight("UID02002A", ZZLOGON_ID, "UPDATE"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02002A", "NotUpdateRight"));
                return _Entity;
            } 
            _Entity.ATVT_CODE                           = "UPDATE";
            // DataMiss is recorded but does not return at once. Verify still runs, and the
            // exception count check after it returns with this error.
            if (_Entity.TABLE_NAME 				== "")
            {
                _Entity.Exceptions.Add(new LogisticException("TABLE_NAME", "DataMiss"));
            }
            _Entity                                     = Verify(_Entity);
            if (_Entity.Exceptions.Count > 0)
                return _Entity;
 			
            // The key condition is combined with the update permission. A record outside the
            // user's update rights comes back null or unverified and is reported as DataNotFd, the
            // same as a missing one.
            objRetrieveEntity                           = new CriteriaRetrieve(typeof(ZUDATCDMEntity));
            objCondition	 	                        = objRetrieveEntity.NewCondition();
            objCondition.Equals("TABLE_NAME"		  ,  _Entity.TABLE_NAME);
            _DataPermission.UpdateCondition(objCondition);
            
            EntityObject    _Entity2                    = Trans.RetrieveEntity(objRetrieveEntity);
            if (_Entity2 != null)
            {
                ZUDATCDMEntity  _ZUDATCDM              = (ZUDATCDMEntity) _Entity2;
                if (_ZUDATCDM.Verified)
                {
                    _ZUDATCDM.ZCHG_DATE                     = DateTime.Now;
                    _ZUDATCDM.ZCHG_USER                     = ZZLOGON_ID; 
                    // TABLE_NAME is written back with the same key used in the condition, so the
                    // key itself never changes. Only TABLE_NAME01 and the change audit fields are
                    // updated.
                    _ZUDATCDM.TABLE_NAME                    = _Entity.TABLE_NAME;
                    _ZUDATCDM.TABLE_NAME01                  = _Entity.TABLE_NAME01;

                    // Saves first, then copies the stored audit and security values back, so the
                    // entity shows what was written.
                    Trans.SaveChanges(_ZUDATCDM);
                    _Entity.UZADD_DATE                      = _Convert.ToDateTimeString(_ZUDATCDM.ZADD_DATE);
                    _Entity.UZADD_USER                      = _ZUDATCDM.ZADD_USER;
                    _Entity.UZCHG_DATE                      = _Convert.ToDateTimeString(_ZUDATCDM.ZCHG_DATE);
                    _Entity.UZCHG_USER                      = _ZUDATCDM.ZCHG_USER;
                    _Entity.USECURITY_CODE1                 = _ZUDATCDM.ZSECURITY_CODE1;
                    _Entity.USECURITY_CODE2                 = _ZUDATCDM.ZSECURITY_CODE2;
                    _Entity.USECURITY_CODE3                 = _ZUDATCDM.ZSECURITY_CODE3;
                    _Entity.USECURITY_CODE4                 = _ZUDATCDM.ZSECURITY_CODE4;
                    _Entity.USECURITY_CODE5                 = _ZUDATCDM.ZSECURITY_CODE5;
                    _Entity.USECURITY_CODE6                 = _ZUDATCDM.ZSECURITY_CODE6;
                    
                    _Entity.DATA_STATUS_CODE            = "Verified";                    
                }
                else
                    _Entity.Exceptions.Add(new LogisticException("TABLE_NAME", "DataNotFd"));
            }
            else
                _Entity.Exceptions.Add(new LogisticException("TABLE_NAME", "DataNotFd"));
            
            return _Entity;
        }
       
        public UID02002AE Delete(UID02002AE _Entity)
        {
            // Unlike AddNew and Update, Delete does not call Verify, so TABLE_NAME is used exactly
            // as given. The emptiness check returns at once.
            if (!_DocsPermission.AccessRight("UID02002A", ZZLOGON_ID, "DELETE"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02002A", "NotDeleteRight"));
                return _Entity;
            }
            _Entity.ATVT_CODE                           = "DELETE";
            if (_Entity.TABLE_NAME == "")
            {
                _Entity.Exceptions.Add(new LogisticException("TABLE_NAME", "DataMiss"));
                return _Entity;
            }
            
            objRetrieveEntity                           = new CriteriaRetrieve(typeof(ZUDATCDMEntity));
            objCondition	 	                        = objRetrieveEntity.NewCondition();
            objCondition.Equals("TABLE_NAME"		  ,  _Entity.TABLE_NAME);
            // The delete permission narrows the lookup, so a record the user may not delete is
            // reported as DataNotFd.
            _DataPermission.DeleteCondition(objCondition);
            
            EntityObject    _Entity2                    = Trans.RetrieveEntity(objRetrieveEntity);
            if (_Entity2 != null)
            {
                if (_Entity2.Verified)
                {
                    // On success the entity gets no exception and no DATA_STATUS_CODE change. An
                    // empty Exceptions list is the only sign that the delete succeeded.
                    Trans.DeleteEntity(_Entity2);
                }
                else
                {
                    _Entity.Exceptions.Add(new LogisticException("TABLE_NAME", "DataNotFd"));
                    return _Entity;
                }
            } 
            else
                _Entity.Exceptions.Add(new LogisticException("TABLE_NAME", "DataNotFd"));
            
            return _Entity;
        }       

        public UID02002AE UserDefine(XData cMethod, UID02002AE _Entity)
        {
            return _Entity;
        }       

        /// <summary>
        /// Checks a client-supplied column name against ZUDATCDMEntity's public instance members,
        /// trimmed and without regard to case; a name qualified by its table is checked by its
        /// column part. It is the only check a lookup column name gets.
        /// </summary>
        private static bool IsEntityColumn(String column_name)
        {
            // Only the text after the last '.' is checked. "ZUDATCDM.TABLE_NAME01" checks
            // "TABLE_NAME01", and an empty name checks "", which matches no member.
            String[] name_parts = column_name.Trim().Split('.');
            return typeof(ZUDATCDMEntity).GetMember(name_parts[name_parts.Length - 1],
                BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase).Length > 0;
        }
    }
}
