-- UID02002A: table ZUDATCDM, its list query, captions and messages, the demo logon's rights
-- and the field defaults. Run after stubs/framework.sql.
CREATE TABLE ZUDATCDM (TABLE_NAME TEXT NOT NULL PRIMARY KEY, TABLE_NAME01 TEXT,
  ZADD_DATE TEXT, ZADD_USER TEXT, ZCHG_DATE TEXT, ZCHG_USER TEXT,
  ZSECURITY_CODE1 TEXT, ZSECURITY_CODE2 TEXT, ZSECURITY_CODE3 TEXT, ZSECURITY_CODE4 TEXT,
  ZSECURITY_CODE5 TEXT, ZSECURITY_CODE6 TEXT, ZSECURITY_RIGHT INTEGER);
INSERT INTO ZZSQL VALUES ('QID02002A', 'SELECT ZUDATCDM.TABLE_NAME, ZUDATCDM.TABLE_NAME01 FROM ZUDATCDM ORDER BY ZUDATCDM.TABLE_NAME');
INSERT INTO ZZCAPTION VALUES
  ('UID02002A', 'UID02002A', 'Table codes'),
  ('UID02002A', 'lbl_TABLE_NAME', 'Table code'),
  ('UID02002A', 'lbl_TABLE_NAME01', 'Description'),
  ('UID02002A', 'lbl_ZZLOOKUP_ANY_COLUMN', 'Any column'),
  ('UID02002A', 'lbl_USECURITY_CODE1', 'Security code 1'),
  ('UID02002A', 'lbl_USECURITY_CODE2', 'Security code 2'),
  ('UID02002A', 'lbl_USECURITY_CODE3', 'Security code 3'),
  ('UID02002A', 'lbl_USECURITY_CODE4', 'Security code 4'),
  ('UID02002A', 'lbl_USECURITY_CODE5', 'Security code 5'),
  ('UID02002A', 'lbl_USECURITY_CODE6', 'Security code 6'),
  ('UID02002A', 'lbl_USECURITY_RIGHT', 'Security right'),
  ('UID02002A', 'lbl_USTAGE_CODE', 'Stage'),
  ('UID02002A', 'lbl_UZADD_DATE', 'Added on'),
  ('UID02002A', 'lbl_UZADD_USER', 'Added by'),
  ('UID02002A', 'lbl_UZCHG_DATE', 'Changed on'),
  ('UID02002A', 'lbl_UZCHG_USER', 'Changed by'),
  ('UID02002A', 'lbl_UXDIR_CODE', 'Directory'),
  ('UID02002A', 'lbl_XUID_CODE', 'Screen'),
  ('UID02002A', 'DataExist', 'A record with this table code already exists'),
  ('UID02002A', 'DataMiss', 'The table code is missing'),
  ('UID02002A', 'DataNotFd', 'No such record'),
  ('UID02002A', 'DataEOF', 'This is the last record'),
  ('UID02002A', 'DataBOF', 'This is the first record'),
  ('UID02002A', 'DataBlank', 'There are no records'),
  ('UID02002A', 'NotAccessRight', 'You may not open this screen'),
  ('UID02002A', 'NotAddnewRight', 'You may not add records'),
  ('UID02002A', 'NotUpdateRight', 'You may not change records'),
  ('UID02002A', 'NotDeleteRight', 'You may not delete records');
INSERT INTO ZZDOCS_RIGHT VALUES ('UID02002A', 'DEMO', 'ACCESS'), ('UID02002A', 'DEMO', 'ADDNEW'),
  ('UID02002A', 'DEMO', 'UPDATE'), ('UID02002A', 'DEMO', 'DELETE'), ('UID02002A', 'DEMO', 'SECURITY_CODE');
INSERT INTO ZZDATA_RIGHT VALUES ('DEMO', 'ZUDATCDM', 'HQ', '', '', '', '', '', 50);
INSERT INTO ZZDEFAULT VALUES ('UID02002A', 'TABLE_NAME', ''), ('UID02002A', 'TABLE_NAME01', '');
