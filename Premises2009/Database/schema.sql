-- The tables of a new Premises database and the rows the program expects to find in it.
-- NewDatabase.Create runs this file through CWDatabase, one statement (ending with ';' at the end
-- of a line) at a time; lines starting with -- are left out. The SQL goes through the Access
-- driver's name to the stand-in in stubs/jetodbc, so it is SQLite's dialect. Column types:
--   AutoNumber keys  INTEGER PRIMARY KEY AUTOINCREMENT (read back as Int32, never reused)
--   Long / counts    INTEGER DEFAULT 0 (Int32)
--   Text / Memo      VARCHAR(255) / TEXT, COLLATE NOCASE (compared case-insensitively, as Jet did)
--   Double/Currency  DOUBLE DEFAULT 0
--   Date/Time        DATETIME, stored as 'yyyy-MM-dd HH:mm:ss'
--   Yes/No           BIT NOT NULL DEFAULT 0, stored as 0/1, read back as Boolean ("True"/"False")

CREATE TABLE System (
	SystemID VARCHAR(6) COLLATE NOCASE PRIMARY KEY,
	SystemName TEXT COLLATE NOCASE,
	SystemValue TEXT COLLATE NOCASE);

CREATE TABLE Synch (
	SynchType VARCHAR(255) COLLATE NOCASE PRIMARY KEY,
	SynchCode INTEGER DEFAULT 0);

CREATE TABLE TabDropTreeItem (
	TabDropTreeItemID INTEGER PRIMARY KEY AUTOINCREMENT,
	TabName VARCHAR(255) COLLATE NOCASE,
	TabIndex INTEGER DEFAULT 0,
	TabOptionText VARCHAR(255) COLLATE NOCASE,
	TabWhereClause VARCHAR(255) COLLATE NOCASE,
	TabParam VARCHAR(255) COLLATE NOCASE,
	TabCondition VARCHAR(255) COLLATE NOCASE,
	TabValue VARCHAR(255) COLLATE NOCASE,
	TabHeadingText VARCHAR(255) COLLATE NOCASE,
	TabShowText VARCHAR(255) COLLATE NOCASE,
	TabGroupBy VARCHAR(255) COLLATE NOCASE,
	TabActiveOnly BIT NOT NULL DEFAULT 0,
	TabSortItemBy VARCHAR(255) COLLATE NOCASE,
	TabSortItemDesc BIT NOT NULL DEFAULT 0,
	TabSortItemNumeric BIT NOT NULL DEFAULT 0,
	TabSortGroupBy VARCHAR(255) COLLATE NOCASE,
	TabSortGroupDesc BIT NOT NULL DEFAULT 0,
	TabSortGroupNumeric BIT NOT NULL DEFAULT 0);

CREATE TABLE Log (
	LogID INTEGER PRIMARY KEY AUTOINCREMENT,
	LogDate DATETIME,
	LogUserID INTEGER DEFAULT 0,
	LogDataType VARCHAR(255) COLLATE NOCASE,
	LogDataID INTEGER DEFAULT 0,
	LogField VARCHAR(255) COLLATE NOCASE,
	LogNewValue TEXT COLLATE NOCASE,
	LogLatest BIT NOT NULL DEFAULT 0);

CREATE TABLE User (
	UserID INTEGER PRIMARY KEY AUTOINCREMENT,
	UserName VARCHAR(255) COLLATE NOCASE,
	PassHash VARCHAR(255),
	LastLogIn DATETIME,
	AllowRemoteLogIn BIT NOT NULL DEFAULT 0,
	ImageID INTEGER DEFAULT 0,
	Administrator BIT NOT NULL DEFAULT 0,
	LocationRights INTEGER DEFAULT 0,
	LocationClassRights INTEGER DEFAULT 0,
	ClosureRights INTEGER DEFAULT 0,
	ClosureClassRights INTEGER DEFAULT 0,
	CustomerRights INTEGER DEFAULT 0,
	CustomerClassRights INTEGER DEFAULT 0,
	BookingRights INTEGER DEFAULT 0,
	InvoiceRights INTEGER DEFAULT 0,
	ReportRights INTEGER DEFAULT 0,
	ImageRights INTEGER DEFAULT 0,
	UsageRights INTEGER DEFAULT 0,
	VATRateRights INTEGER DEFAULT 0,
	HireableItemClassRights INTEGER DEFAULT 0,
	HireableItemRights INTEGER DEFAULT 0,
	PaymentRights INTEGER DEFAULT 0,
	Disabled BIT NOT NULL DEFAULT 0,
	IncorrectCount INTEGER DEFAULT 0);

CREATE TABLE Image (
	ImageID INTEGER PRIMARY KEY AUTOINCREMENT,
	ImageName VARCHAR(255) COLLATE NOCASE,
	ImageFileName VARCHAR(255) COLLATE NOCASE,
	ImageDesc VARCHAR(255) COLLATE NOCASE,
	ImageIndex INTEGER DEFAULT 0,
	Archived BIT NOT NULL DEFAULT 0);

CREATE TABLE VATRate (
	VATRateID INTEGER PRIMARY KEY AUTOINCREMENT,
	RateName VARCHAR(255) COLLATE NOCASE,
	RatePercent DOUBLE DEFAULT 0,
	Archived BIT NOT NULL DEFAULT 0,
	ImageID INTEGER DEFAULT 0);

CREATE TABLE Usage (
	UsageID INTEGER PRIMARY KEY AUTOINCREMENT,
	UsageName VARCHAR(255) COLLATE NOCASE,
	UsageImageID INTEGER DEFAULT 0,
	UsageIndex INTEGER DEFAULT 0,
	Archived BIT NOT NULL DEFAULT 0);

CREATE TABLE View (
	ViewID INTEGER PRIMARY KEY AUTOINCREMENT,
	ViewName VARCHAR(255) COLLATE NOCASE,
	ViewType INTEGER DEFAULT 0,
	ViewNumRows INTEGER DEFAULT 0,
	ViewNumCols INTEGER DEFAULT 0,
	ViewStartHour INTEGER DEFAULT 0,
	ViewEndHour INTEGER DEFAULT 0,
	ViewShowLocations INTEGER DEFAULT 0,
	ViewLocationNameFormat VARCHAR(255) COLLATE NOCASE,
	ViewIndex INTEGER DEFAULT 0,
	ViewTimeSpan INTEGER DEFAULT 0,
	ViewBookingColor INTEGER DEFAULT 0,
	ViewFreeTimeColor INTEGER DEFAULT 0,
	ViewLocationColor INTEGER DEFAULT 0,
	Archived BIT NOT NULL DEFAULT 0);

CREATE TABLE ViewLocation (
	ViewID INTEGER DEFAULT 0,
	LocationID INTEGER DEFAULT 0,
	ViewLocationIndex INTEGER DEFAULT 0,
	PRIMARY KEY (ViewID, LocationID));

CREATE TABLE Account (
	AccountID INTEGER PRIMARY KEY AUTOINCREMENT,
	AccountName VARCHAR(255) COLLATE NOCASE,
	AccountType INTEGER DEFAULT 0,
	SpecialAccountType INTEGER DEFAULT 0,
	Balance DOUBLE DEFAULT 0);

CREATE TABLE PaymentMethod (
	PaymentMethodID INTEGER PRIMARY KEY AUTOINCREMENT,
	PaymentMethodName VARCHAR(255) COLLATE NOCASE,
	AccountID INTEGER DEFAULT 0,
	ImageID INTEGER DEFAULT 0);

CREATE TABLE "Transaction" (
	TransactionID INTEGER PRIMARY KEY AUTOINCREMENT,
	CustomerID INTEGER DEFAULT 0,
	InvoiceID INTEGER DEFAULT 0,
	Amount DOUBLE DEFAULT 0,
	Memo TEXT COLLATE NOCASE,
	TransDate DATETIME,
	Reference VARCHAR(255) COLLATE NOCASE,
	PaymentID INTEGER DEFAULT 0,
	AccountID INTEGER DEFAULT 0,
	TransactionRef INTEGER DEFAULT 0,
	TransactionType INTEGER DEFAULT 0,
	VATBox INTEGER DEFAULT 0);

CREATE TABLE CustomerClass (
	CustomerClassID INTEGER PRIMARY KEY AUTOINCREMENT,
	CustomerClassParentID INTEGER DEFAULT 0,
	CustomerClassName VARCHAR(255) COLLATE NOCASE,
	CustomerClassImageID INTEGER DEFAULT 0,
	CustomerClassIndex INTEGER DEFAULT 0,
	Archived BIT NOT NULL DEFAULT 0);

CREATE TABLE Customer (
	CustomerID INTEGER PRIMARY KEY AUTOINCREMENT,
	CustomerName VARCHAR(255) COLLATE NOCASE,
	CustomerClassID INTEGER DEFAULT 0,
	CustomerIconID INTEGER DEFAULT 0,
	CustomerBalance DOUBLE DEFAULT 0,
	CustomerFutureBookings INTEGER DEFAULT 0,
	CustomerContact VARCHAR(255) COLLATE NOCASE,
	CustomerAddress TEXT COLLATE NOCASE,
	CustomerTownCity VARCHAR(255) COLLATE NOCASE,
	CustomerPostCode VARCHAR(255) COLLATE NOCASE,
	CustomerTelephone VARCHAR(255) COLLATE NOCASE,
	CustomerEmail VARCHAR(255) COLLATE NOCASE,
	Archived BIT NOT NULL DEFAULT 0,
	NoCharge BIT NOT NULL DEFAULT 0,
	NoDeposit BIT NOT NULL DEFAULT 0,
	NoRetainer BIT NOT NULL DEFAULT 0,
	NoVAT BIT NOT NULL DEFAULT 0,
	OpeningBalance DOUBLE DEFAULT 0,
	Country VARCHAR(50) COLLATE NOCASE);

CREATE TABLE LocationClass (
	LocationClassID INTEGER PRIMARY KEY AUTOINCREMENT,
	LocationClassName VARCHAR(255) COLLATE NOCASE,
	LocationClassParentID INTEGER DEFAULT 0,
	LocationClassIconID INTEGER DEFAULT 0,
	LocationClassIndex INTEGER DEFAULT 0,
	Archived BIT NOT NULL DEFAULT 0);

CREATE TABLE Location (
	LocationID INTEGER PRIMARY KEY AUTOINCREMENT,
	LocationName VARCHAR(255) COLLATE NOCASE,
	LocationParentID INTEGER DEFAULT 0,
	LocationIconID INTEGER DEFAULT 0,
	LocationIndex INTEGER DEFAULT 0,
	Archived BIT NOT NULL DEFAULT 0,
	MaxOccupants INTEGER DEFAULT 0,
	DepositDaysAfterBooked INTEGER DEFAULT 0,
	DepositDaysBeforeHire INTEGER DEFAULT 0,
	FullDaysAfterBooked INTEGER DEFAULT 0,
	FullDaysBeforeHire INTEGER DEFAULT 0,
	DefaultSetupMins INTEGER DEFAULT 0,
	DefaultStrikeMins INTEGER DEFAULT 0);

CREATE TABLE LocationFeatureClass (
	LocationFeatureClassID INTEGER PRIMARY KEY AUTOINCREMENT,
	LocationFeatureClassName VARCHAR(255) COLLATE NOCASE,
	LocationFeatureClassType INTEGER DEFAULT 0,
	LocationFeatureClassIconID INTEGER DEFAULT 0,
	LocationFeatureClassIndex INTEGER DEFAULT 0,
	Archived BIT NOT NULL DEFAULT 0);

CREATE TABLE LocationFeature (
	LocationFeatureID INTEGER PRIMARY KEY AUTOINCREMENT,
	LocationFeatureName VARCHAR(255) COLLATE NOCASE,
	LocationFeatureClassID INTEGER DEFAULT 0,
	LocationFeatureIconID INTEGER DEFAULT 0,
	LocationFeatureUpgradeID INTEGER DEFAULT 0,
	LocationFeatureIndex INTEGER DEFAULT 0,
	Archived BIT NOT NULL DEFAULT 0);

CREATE TABLE LocationFeatureMatrix (
	LocationFeatureMatrixID INTEGER PRIMARY KEY AUTOINCREMENT,
	LocationID INTEGER DEFAULT 0,
	LocationFeatureID INTEGER DEFAULT 0);

CREATE TABLE ClosureClass (
	ClosureClassID INTEGER PRIMARY KEY AUTOINCREMENT,
	ClosureClassName VARCHAR(255) COLLATE NOCASE,
	ClosureClassColor VARCHAR(255) COLLATE NOCASE,
	ClosureClassType INTEGER DEFAULT 0,
	ClosureClassTariffSet INTEGER DEFAULT 0,
	ClosureClassCriteria VARCHAR(255) COLLATE NOCASE,
	Archived BIT NOT NULL DEFAULT 0,
	ClosureClassIndex INTEGER DEFAULT 0);

CREATE TABLE Closure (
	ClosureID INTEGER PRIMARY KEY AUTOINCREMENT,
	LocationID INTEGER DEFAULT 0,
	LocationClassID INTEGER DEFAULT 0,
	ClosureClassID INTEGER DEFAULT 0,
	ClosureText VARCHAR(255) COLLATE NOCASE,
	ClosureStart DATETIME,
	ClosureEnd DATETIME,
	ClosurePriority INTEGER DEFAULT 0,
	ClosureDays VARCHAR(255) COLLATE NOCASE,
	Archived BIT NOT NULL DEFAULT 0);

CREATE TABLE LocationCharge (
	ChargeID INTEGER PRIMARY KEY AUTOINCREMENT,
	Charge DOUBLE DEFAULT 0,
	CustomerClassID INTEGER DEFAULT 0,
	DaysOfWeek VARCHAR(255) COLLATE NOCASE,
	StartDate DATETIME,
	EndDate DATETIME,
	RateType INTEGER DEFAULT 0,
	TariffName VARCHAR(255) COLLATE NOCASE,
	TariffSet INTEGER DEFAULT 0,
	ChargePercent BIT NOT NULL DEFAULT 0,
	IconImageID INTEGER DEFAULT 0,
	UsageID INTEGER DEFAULT 0,
	Priority INTEGER DEFAULT 0,
	LocationsAND BIT NOT NULL DEFAULT 0,
	FirstSaleDate DATETIME,
	LastSaleDate DATETIME);

CREATE TABLE LocationChargeLocation (
	ChargeID INTEGER DEFAULT 0,
	LocationID INTEGER DEFAULT 0,
	PRIMARY KEY (ChargeID, LocationID));

CREATE TABLE HireableItemClass (
	HireableItemClassID INTEGER PRIMARY KEY AUTOINCREMENT,
	HireableItemClassName VARCHAR(255) COLLATE NOCASE,
	HireableItemClassParentID INTEGER DEFAULT 0,
	HireableItemClassIconID INTEGER DEFAULT 0,
	Archived BIT NOT NULL DEFAULT 0,
	VATRate INTEGER DEFAULT 0);

CREATE TABLE HireableItem (
	HireableItemID INTEGER PRIMARY KEY AUTOINCREMENT,
	HireableItemName VARCHAR(255) COLLATE NOCASE,
	HireableItemParentID INTEGER DEFAULT 0,
	HireableItemIconID INTEGER DEFAULT 0,
	Charge DOUBLE DEFAULT 0,
	ChargeBasis INTEGER DEFAULT 0,
	SetupMins INTEGER DEFAULT 0,
	StrikeMins INTEGER DEFAULT 0,
	Archived BIT NOT NULL DEFAULT 0,
	VATRate INTEGER DEFAULT 0,
	AvailabilityType INTEGER DEFAULT 0,
	NumAvailable INTEGER DEFAULT 0,
	MoveableType INTEGER DEFAULT 0);

CREATE TABLE HireableItemLocation (
	HireableItemID INTEGER DEFAULT 0,
	LocationID INTEGER DEFAULT 0,
	PRIMARY KEY (HireableItemID, LocationID));

CREATE TABLE Booking (
	BookingID INTEGER PRIMARY KEY AUTOINCREMENT,
	CustomerID INTEGER DEFAULT 0,
	BookingStart DATETIME,
	BookingEnd DATETIME,
	InvoiceID INTEGER DEFAULT 0,
	PaymentStatus INTEGER DEFAULT 0,
	Balance DOUBLE DEFAULT 0,
	BookingStatus INTEGER DEFAULT 0,
	MasterBookingID INTEGER DEFAULT 0,
	CalcAmount DOUBLE DEFAULT 0,
	HireAmount DOUBLE DEFAULT 0,
	UsageID INTEGER DEFAULT 0,
	LocationText VARCHAR(255) COLLATE NOCASE,
	Contact VARCHAR(255) COLLATE NOCASE,
	Telephone VARCHAR(255) COLLATE NOCASE,
	Email VARCHAR(255) COLLATE NOCASE,
	Notes TEXT COLLATE NOCASE,
	UseCalcAmount BIT NOT NULL DEFAULT 0,
	BookedOn DATETIME,
	SetupMins INTEGER DEFAULT 0,
	StrikeMins INTEGER DEFAULT 0,
	Occupants INTEGER DEFAULT 0,
	VATAmount DOUBLE DEFAULT 0,
	ExtraAmount DOUBLE DEFAULT 0,
	DepositAmount DOUBLE DEFAULT 0,
	RetainerAmount DOUBLE DEFAULT 0,
	DesiredAmount DOUBLE DEFAULT 0,
	ConfirmedOn DATETIME,
	ConfirmedBy INTEGER DEFAULT 0,
	BookingTakenBy INTEGER DEFAULT 0,
	RetainerCreditNoteID INTEGER DEFAULT 0,
	RetainerRefundID INTEGER DEFAULT 0);

CREATE TABLE BookingLocation (
	BookingID INTEGER DEFAULT 0,
	LocationID INTEGER DEFAULT 0,
	PRIMARY KEY (BookingID, LocationID));

CREATE TABLE BookingHiredItem (
	BookingID INTEGER DEFAULT 0,
	HireableItemID INTEGER DEFAULT 0,
	LocationID INTEGER DEFAULT 0,
	StartTime DATETIME,
	EndTime DATETIME,
	Qty INTEGER DEFAULT 0,
	BaseRate DOUBLE DEFAULT 0,
	VATRateID INTEGER DEFAULT 0,
	TotalRate DOUBLE DEFAULT 0,
	VATPercentage DOUBLE DEFAULT 0);

CREATE TABLE BookingCharge (
	BookingID INTEGER DEFAULT 0,
	"Index" INTEGER DEFAULT 0,
	ChargeID INTEGER DEFAULT 0,
	DescriptionText VARCHAR(255) COLLATE NOCASE,
	RateText VARCHAR(255) COLLATE NOCASE,
	QtyText VARCHAR(255) COLLATE NOCASE,
	TotalText VARCHAR(255) COLLATE NOCASE,
	Total DOUBLE DEFAULT 0,
	Section INTEGER DEFAULT 0,
	VATRateID INTEGER DEFAULT 0,
	VATPercentage DOUBLE DEFAULT 0,
	PRIMARY KEY (BookingID, "Index"));

CREATE TABLE Invoice (
	InvoiceID INTEGER PRIMARY KEY AUTOINCREMENT,
	InvoiceDate DATETIME,
	InvoiceNum INTEGER DEFAULT 0,
	CustomerID INTEGER DEFAULT 0,
	SubTotalAmount DOUBLE DEFAULT 0,
	VATAmount DOUBLE DEFAULT 0,
	GrandTotalAmount DOUBLE DEFAULT 0,
	DepositDueDate DATETIME,
	DepositAmount DOUBLE DEFAULT 0,
	FullDueDate DATETIME,
	Status INTEGER DEFAULT 0,
	Balance DOUBLE DEFAULT 0,
	Printed BIT NOT NULL DEFAULT 0,
	IsCreditNote BIT NOT NULL DEFAULT 0,
	CreditNoteID INTEGER DEFAULT 0,
	MiscVATRate INTEGER DEFAULT 0,
	LinkedInvoiceID INTEGER DEFAULT 0,
	Memo TEXT COLLATE NOCASE,
	ShowIncVAT BIT NOT NULL DEFAULT 0);

CREATE TABLE RetainerCreditInfo (
	RetainerCreditInfoID INTEGER PRIMARY KEY AUTOINCREMENT,
	InvoiceID INTEGER DEFAULT 0,
	BookingID INTEGER DEFAULT 0,
	AmountWithheld DOUBLE DEFAULT 0,
	ReasonForWithholding TEXT COLLATE NOCASE);

CREATE TABLE Payment (
	PaymentID INTEGER PRIMARY KEY AUTOINCREMENT,
	Method INTEGER DEFAULT 0,
	Status INTEGER DEFAULT 0,
	OriginalAmount DOUBLE DEFAULT 0,
	Amount DOUBLE DEFAULT 0,
	CustomerID INTEGER DEFAULT 0,
	PaymentDate DATETIME,
	Reference VARCHAR(255) COLLATE NOCASE,
	IsRefund BIT NOT NULL DEFAULT 0,
	Memo TEXT COLLATE NOCASE);

CREATE TABLE PaymentAllocation (
	PaymentAllocationID INTEGER PRIMARY KEY AUTOINCREMENT,
	PaymentID INTEGER DEFAULT 0,
	InvoiceID INTEGER DEFAULT 0,
	Amount DOUBLE DEFAULT 0);

-- The version of the database and of the program that last used it, the next invoice number, and
-- the global settings (Global Variables), as text; Yes/No settings as 'True'/'False'.
INSERT INTO System (SystemID, SystemName) VALUES
	('DBVERS', '2'), ('PRVERS', '2009.2'), ('INVNUM', '1'),
	('CONAME', 'New Premises'), ('COADDR', ''), ('COTELE', ''), ('COREGN', ''), ('COMAIL', ''),
	('CURSYM', '£'), ('CURHTM', '&pound;'), ('STNAME', 'VAT'), ('USEVAT', 'True'), ('INCVAT', 'False'),
	('VATREG', ''), ('HIRVAT', '1'), ('RETVAT', '2'), ('USEREQ', 'False'), ('ENMUUS', 'False'),
	('CHKPCO', 'False'), ('DEFPCC', '1'), ('FYDATE', '20090401'), ('FDWEEK', '1'),
	('SMTPHN', 'localhost'), ('SMTPPN', '25'), ('SMTPUN', ''), ('SMTPPW', ''), ('INVFTR', ''),
	('LOCK', ''), ('LOCKTM', '');

-- The multi-user change counter.
INSERT INTO Synch (SynchType, SynchCode) VALUES ('NEXT', 1);

-- One enabled administrator without a password, with every right (15 = view, edit, create, delete).
INSERT INTO User (UserName, PassHash, AllowRemoteLogIn, ImageID, Administrator, LocationRights, LocationClassRights,
	ClosureRights, ClosureClassRights, CustomerRights, CustomerClassRights, BookingRights, InvoiceRights, ReportRights,
	ImageRights, UsageRights, VATRateRights, HireableItemClassRights, HireableItemRights, PaymentRights, Disabled, IncorrectCount)
	VALUES ('Administrator', '', 0, 0, 1, 15, 15, 15, 15, 15, 15, 15, 15, 15, 15, 15, 15, 15, 15, 15, 0, 0);

-- The accounts the bookkeeping posts to, one for each SpecialAccountType 1..9 (AccountType: 1 asset,
-- 2 liability, 3 income), and a payment method paid into one of them.
INSERT INTO Account (AccountName, AccountType, SpecialAccountType) VALUES
	('Accounts receivable', 1, 1), ('VAT control', 2, 2), ('Hire income', 3, 3),
	('Undeposited funds', 1, 4), ('Bank', 1, 5), ('Petty cash', 1, 6),
	('Retainers held', 2, 7), ('Retainers withheld', 3, 8), ('Hireable item income', 3, 9);
INSERT INTO PaymentMethod (PaymentMethodName, AccountID, ImageID) VALUES ('Cash', 6, 0);

-- The sales tax rates HIRVAT and RETVAT name, and one active group of each kind, so that new
-- customers, locations, closures and extras have a group to go in.
INSERT INTO VATRate (RateName, RatePercent, Archived, ImageID) VALUES ('Standard', 15, 0, 0), ('Zero', 0, 0, 0);
INSERT INTO CustomerClass (CustomerClassParentID, CustomerClassName) VALUES (0, 'Customers');
INSERT INTO LocationClass (LocationClassParentID, LocationClassName) VALUES (0, 'Locations');
INSERT INTO ClosureClass (ClosureClassName, ClosureClassColor, ClosureClassType, ClosureClassCriteria) VALUES ('Closed', 'LightGray', 1, '');
INSERT INTO HireableItemClass (HireableItemClassParentID, HireableItemClassName, VATRate) VALUES (0, 'Extras', 1);

-- The views each side bar offers in its drop-down, in TabIndex order. Empty heading and show texts
-- show each group's and item's own name; an empty sort field sorts by the items' own sort order.
-- Bookings: TabCondition says how far from today (TODAY, TOMORROW, NEXTDAYS, NEXTWEEKS, NEXTMONTHS,
-- NEXTYEARS, YESTERDAY, LASTDAYS, LASTWEEKS, LASTMONTHS, LASTYEARS) and TabValue how many.
-- Log: TabValue is the kind of item whose changes are listed ('' = all).
INSERT INTO TabDropTreeItem (TabName, TabIndex, TabOptionText, TabWhereClause, TabParam, TabCondition, TabValue,
	TabHeadingText, TabShowText, TabGroupBy, TabActiveOnly, TabSortItemBy, TabSortItemDesc, TabSortItemNumeric,
	TabSortGroupBy, TabSortGroupDesc, TabSortGroupNumeric) VALUES
	('Location', 1, 'Active locations', '', '', '', '', '', '', '', 1, '', 0, 0, '', 0, 0),
	('Location', 2, 'All locations', '', '', '', '', '', '', '', 0, '', 0, 0, '', 0, 0),
	('Closure', 1, 'Active closures', '', '', '', '', '', '', '', 1, '', 0, 0, '', 0, 0),
	('Closure', 2, 'All closures', '', '', '', '', '', '', '', 0, '', 0, 0, '', 0, 0),
	('Customer', 1, 'Active customers', '', '', '', '', '', '', '', 1, 'Name', 0, 0, 'Name', 0, 0),
	('Customer', 2, 'All customers', '', '', '', '', '', '', '', 0, 'Name', 0, 0, 'Name', 0, 0),
	('Users', 1, 'All users', '', '', '', '', '', '', '', 0, '', 0, 0, 'Name', 0, 0),
	('Bookings', 1, 'Today', '', '', 'TODAY', '', '', '', '', 0, '', 0, 0, '', 0, 0),
	('Bookings', 2, 'Tomorrow', '', '', 'TOMORROW', '', '', '', '', 0, '', 0, 0, '', 0, 0),
	('Bookings', 3, 'Next 7 days', '', '', 'NEXTDAYS', '7', '', '', '', 0, '', 0, 0, '', 0, 0),
	('Bookings', 4, 'Next 4 weeks', '', '', 'NEXTWEEKS', '4', '', '', '', 0, '', 0, 0, '', 0, 0),
	('Bookings', 5, 'Next 12 months', '', '', 'NEXTMONTHS', '12', '', '', '', 0, '', 0, 0, '', 0, 0),
	('Bookings', 6, 'Yesterday', '', '', 'YESTERDAY', '', '', '', '', 0, '', 0, 0, '', 0, 0),
	('Bookings', 7, 'Last 7 days', '', '', 'LASTDAYS', '7', '', '', '', 0, '', 0, 0, '', 0, 0),
	('Usages', 1, 'Active usages', '', '', '', '', '', '', '', 1, '', 0, 0, '', 0, 0),
	('Usages', 2, 'All usages', '', '', '', '', '', '', '', 0, '', 0, 0, '', 0, 0),
	('VATRates', 1, 'Active rates', '', '', '', '', '', '', '', 1, '', 0, 0, 'Name', 0, 0),
	('VATRates', 2, 'All rates', '', '', '', '', '', '', '', 0, '', 0, 0, 'Name', 0, 0),
	('Extras', 1, 'Active extras', '', '', '', '', '', '', '', 1, 'Name', 0, 0, 'Name', 0, 0),
	('Extras', 2, 'All extras', '', '', '', '', '', '', '', 0, 'Name', 0, 0, 'Name', 0, 0),
	('Log', 1, 'All changes', '', '', '', '', '', '', '', 0, '', 0, 0, '', 0, 0),
	('Log', 2, 'Bookings', '', '', '', 'BookingData', '', '', '', 0, '', 0, 0, '', 0, 0),
	('Log', 3, 'Customers', '', '', '', 'CustomerData', '', '', '', 0, '', 0, 0, '', 0, 0),
	('Log', 4, 'Invoices', '', '', '', 'InvoiceData', '', '', '', 0, '', 0, 0, '', 0, 0);
