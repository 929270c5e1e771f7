/*
 * Holds one record of table ZUDATCDM for the UID02002A screen: two mapped key columns, activity
 * and status codes, USECURITY_CODE1 to USECURITY_CODE6, a rights number, add and change user and
 * date strings, and a list of business exceptions. The action class passes an instance to each
 * model call and puts the returned instance into the view only when that instance is accepted. A
 * new instance holds no null strings, because every backing field starts with a value.
 */
using System.Collections.Generic;
using Dot.StreamObject;

using Ixlelin.Framework.Util;
using Ixlelin.Framework;

namespace Ixlelin.UserPanel
{
  /// <summary>
  /// [UID02002A] Entity Class -> ZUDATCDM
  /// </summary>
  public class UID02002AE: EntityObject
    {
     
      private string _TABLE_NAME        = "";
      private string _TABLE_NAME01        = "";
      /// <summary>
      /// Collects the business errors a model call reports. The action class commits or accepts an
      /// entity only when Count is 0, and hands this list to the view after every call without a
      /// null check, so it must not be set to null.
      /// </summary>
      public List<LogisticException> Exceptions = new List<LogisticException>();
      
				/// <summary>
				/// Holds the record key. The action class sets it from the PICKUP options or from
				/// the saved XTABLE_NAME panel value before calling Retrieves, and PK_DATA is built
				/// from this value alone.
				/// </summary>
				[AttributeMapping(TableName="ZUDATCDM", ColumnName="TABLE_NAME")]
				public string TABLE_NAME
				{
				  get {return _TABLE_NAME;}
				  set {_TABLE_NAME = value;}
				}	
				

				[AttributeMapping(TableName="ZUDATCDM", ColumnName="TABLE_NAME01")]
				public string TABLE_NAME01
				{
				  get {return _TABLE_NAME01;}
				  set {_TABLE_NAME01 = value;}
				}	


      private string _DATA_ATVT_CODE     = "";
      public  string DATA_ATVT_CODE      { get {return _DATA_ATVT_CODE;} 
                                           set {_DATA_ATVT_CODE = value;} }

      /// <summary>
      /// A new entity reads Unproven. OnRetrieve puts a retrieved entity into the view only when
      /// this is Verified, so any other value leaves the view's previous entity in place.
      /// </summary>
      private string _DATA_STATUS_CODE   = "Unproven";
      public  string DATA_STATUS_CODE    { get {return _DATA_STATUS_CODE;} 
                                           set {_DATA_STATUS_CODE = value;} }
                                           
      private string _ATVT_CODE     = "";
      public  string ATVT_CODE      { get {return _ATVT_CODE;} 
                                           set {_ATVT_CODE = value;} }

      private string _P_DATA     = "";
      public  string P_DATA      { get {return _P_DATA;} 
                                   set {_P_DATA = value;} }
                                   
      private Wxf    _Wxf   = new Wxf();
      public  Wxf    Wxf    { get {return _Wxf;} 
                              set {_Wxf = value;} }
                                         
      public  string PK_DATA { 
        
        // Passes "TABLE_NAME=" plus the key through ZZGeneral.Base64Encoder; for key ORD1 the
        // input is "TABLE_NAME=ORD1". The PICKUP branch of OnRetrieve splits pairs of this
        // name=value form on '=' and looks them up by TABLE_NAME.
        get { return ZZGeneral.Base64Encoder("TABLE_NAME=" + TABLE_NAME);}}


      private string _USECURITY_CODE1  = "";
      public  string USECURITY_CODE1   { get {return _USECURITY_CODE1;} 
				                                 set {_USECURITY_CODE1 = value;} }

      private string _USECURITY_CODE2  = "";
      public  string USECURITY_CODE2   { get {return _USECURITY_CODE2;} 
				                                 set {_USECURITY_CODE2 = value;} }
				                                
      private string _USECURITY_CODE3  = "";
      public  string USECURITY_CODE3   { get {return _USECURITY_CODE3;} 
				                                 set {_USECURITY_CODE3 = value;} }
				                                
      private string _USECURITY_CODE4  = "";
      public  string USECURITY_CODE4   { get {return _USECURITY_CODE4;} 
				                                 set {_USECURITY_CODE4 = value;} }
				                                
      private string _USECURITY_CODE5  = "";
      public  string USECURITY_CODE5   { get {return _USECURITY_CODE5;} 
				                                 set {_USECURITY_CODE5 = value;} }
				                                
      private string _USECURITY_CODE6  = "";
      public  string USECURITY_CODE6   { get {return _USECURITY_CODE6;} 
				                                 set {_USECURITY_CODE6 = value;} }
				
      private int _USECURITY_RIGHT = 50;
      public  int    USECURITY_RIGHT   { get {return _USECURITY_RIGHT  ;} 
				                         set {_USECURITY_RIGHT   = value;} }

      private string _UZADD_DATE   = "";
      public  string UZADD_DATE    { get {return _UZADD_DATE;} 
				                     set {_UZADD_DATE = value;} }

      private string _UZADD_USER   = "";
      public  string UZADD_USER    { get {return _UZADD_USER;} 
				                     set {_UZADD_USER = value;} }

      private string _UZCHG_DATE   = "";
      public  string UZCHG_DATE    { get {return _UZCHG_DATE;} 
				                     set {_UZCHG_DATE = value;} }

      private string _UZCHG_USER   = "";
      public  string UZCHG_USER    { get {return _UZCHG_USER;} 
				                     set {_UZCHG_USER = value;} }


  }

}
