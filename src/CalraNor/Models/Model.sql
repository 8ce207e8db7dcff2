-- CalraNor SQLite schema: one table per entity set of hostelAllotmentEntities1.
CREATE TABLE SignUp (
  Id INTEGER PRIMARY KEY AUTOINCREMENT,
  name TEXT,
  cnic TEXT,
  password TEXT
);
CREATE TABLE HostelApplication (
  Id INTEGER PRIMARY KEY AUTOINCREMENT,
  name TEXT,
  department TEXT,
  contact TEXT,
  city TEXT,
  year TEXT,
  image TEXT,
  degree TEXT,
  applicationStatus TEXT,
  cnic TEXT
);
CREATE TABLE CocApplication (
  Id INTEGER PRIMARY KEY AUTOINCREMENT,
  name TEXT,
  department TEXT,
  degree TEXT,
  contact TEXT,
  city TEXT,
  year TEXT,
  category TEXT,
  applicationStatus TEXT,
  cnic TEXT
);
CREATE TABLE HostelDue (
  Id INTEGER PRIMARY KEY AUTOINCREMENT,
  AnnualDues TEXT,
  AnnualDueDate TEXT,
  MessDues TEXT,
  MessDueDate TEXT,
  WaterCollerBill TEXT,
  WaterCollerDueDate TEXT,
  ACBill TEXT,
  ACBillDueDate TEXT,
  laundaryBill TEXT,
  laundaryBillDueDate TEXT,
  canteenBill TEXT,
  canteenBillDueDate TEXT,
  CNIC TEXT,
  name TEXT,
  department TEXT,
  contact TEXT,
  city TEXT,
  year TEXT,
  image TEXT,
  degree TEXT,
  roomNo TEXT
);
