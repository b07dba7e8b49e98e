-- The tables the add-in queries, in their plainest MariaDB form (no sample rows).
-- db.sh loads this into a freshly created database g4m on every start.

-- MicroStation's table catalog: entity number of each attribute table (Globals.GetTableName/GetTableNum).
create table mscatalog (
  tablename varchar(64) not null,
  entitynum int not null
);

-- Feature categories (frmFeature, frmWork, frmMSSetup: "c:<mslink>" nodes).
create table category (
  mslink int not null primary key,
  cname varchar(64)
);

-- Features: mslink is the level number; tablename holds the attributes, fcellname the cell.
create table feature (
  mslink int not null primary key,
  fname varchar(64),
  category int,
  tablename varchar(64),
  fcellname varchar(64)
);

-- Design files (frmOldWork.ImportParseGML: AddRowToTable("maps"), then mapname and category set).
create table maps (
  mslink int not null primary key,
  mapname varchar(250),
  category int
);

-- Sync definitions of the old sync window (frmMSSetup creates it with "int identity", which
-- MariaDB refuses; hence auto_increment). Updated through a command builder, so mslink is the key.
create table gis4mobile (
  mslink int auto_increment primary key,
  feature int null,
  fname varchar(50) null,
  theme varchar(50) null,
  last_export datetime,
  last_import datetime,
  enable int,
  dgnfilename varchar(200),
  gdbuid varchar(50) null,
  gdbpw varchar(50) null
);
