-- The MF database: schema and seed. The start and test commands create App_Data/MF.db from this file.
CREATE TABLE MFExchangeMaster (nExchangeCode INTEGER PRIMARY KEY, sExchangeName TEXT NOT NULL, nExchangeMode INTEGER NOT NULL);
CREATE TABLE MFCOLORCODE (nColorCodeId INTEGER PRIMARY KEY, sColorDisplay TEXT NOT NULL, sColorDescription TEXT NOT NULL, sColorHexCode TEXT NOT NULL);
CREATE TABLE MFAMCMaster (sAMCCode TEXT PRIMARY KEY, sAMCName TEXT NOT NULL);
CREATE TABLE MFPlanMaster (sPlanCode TEXT PRIMARY KEY, sPlanName TEXT NOT NULL, sHeadPlanCode TEXT NOT NULL);
CREATE TABLE MFOptionMaster (sOptionCode TEXT PRIMARY KEY, sOptionName TEXT NOT NULL);
CREATE TABLE MFSubOptionMaster (sSubOptionCode TEXT PRIMARY KEY, sSubOptionName TEXT NOT NULL);
CREATE TABLE MFSchemeMaster (
    nSchemeCode INTEGER PRIMARY KEY, nExchangeCode INTEGER NOT NULL REFERENCES MFExchangeMaster, sSchemeName TEXT NOT NULL,
    sAMCCode TEXT NOT NULL REFERENCES MFAMCMaster, sPlanCode TEXT NOT NULL REFERENCES MFPlanMaster,
    sOptionCode TEXT NOT NULL REFERENCES MFOptionMaster, sSubOptionCode TEXT NOT NULL REFERENCES MFSubOptionMaster,
    sNAV TEXT, sNAVDate TEXT, sISIN TEXT, sAMCSchemeCode TEXT, nRating INTEGER NOT NULL, nNFOFlag INTEGER NOT NULL,
    nTaxSavingFlag INTEGER NOT NULL, nColorCodeId INTEGER REFERENCES MFCOLORCODE, nSchemeStatus INTEGER NOT NULL,
    PurFlag INTEGER NOT NULL, RedFlag INTEGER NOT NULL, SIPFlag INTEGER NOT NULL);

INSERT INTO MFExchangeMaster VALUES (1, 'BSE', 1), (2, 'NSE', 1), (3, 'RTA', 0);
INSERT INTO MFCOLORCODE VALUES
    (1, 'Dark Green', 'Low', '#00B050'), (2, 'Light Green', 'Low to Moderate', '#92D050'), (3, 'Yellow', 'Moderate', '#FFFF00'),
    (4, 'Light Brown', 'Moderately High', '#D2A679'), (5, 'Orange', 'High', '#FFA500'), (6, 'Red', 'Very High', '#FF0000');
INSERT INTO MFAMCMaster VALUES ('A01', 'Alpha Mutual Fund'), ('B01', 'Beta Mutual Fund'), ('C01', 'Gamma Mutual Fund'), ('D01', 'Delta Mutual Fund');
INSERT INTO MFPlanMaster VALUES ('10', 'Regular', ''), ('20', 'Direct', ''), ('49', 'NFO', ''), ('50', 'NFO Direct', '49');
INSERT INTO MFOptionMaster VALUES ('G', 'Growth'), ('D', 'Dividend');
INSERT INTO MFSubOptionMaster VALUES ('N', 'None'), ('R', 'Reinvestment'), ('P', 'Payout');
-- nSchemeCode, nExchangeCode, sSchemeName, sAMCCode, sPlanCode, sOptionCode, sSubOptionCode, sNAV, sNAVDate, sISIN, sAMCSchemeCode,
-- nRating, nNFOFlag, nTaxSavingFlag, nColorCodeId, nSchemeStatus, PurFlag, RedFlag, SIPFlag
INSERT INTO MFSchemeMaster VALUES
    (101, 1, 'Alpha Equity Fund', 'A01', '10', 'G', 'N', '152.3400', '2026-12-11', 'INF000A01011', 'AEF-G', 5, 0, 0, 6, 1, 1, 1, 1),
    (102, 1, 'Alpha Tax Saver Fund', 'A01', '20', 'G', 'N', '48.1200', '2026-12-11', 'INF000A01029', 'ATS-G', 4, 0, 1, 5, 1, 1, 1, 0),
    (103, 1, 'Beta Liquid Fund', 'B01', '10', 'D', 'R', '1001.5500', '2026-12-11', 'INF000B01017', 'BLF-DR', 0, 0, 0, 1, 1, 1, 0, 1),
    (104, 1, 'Beta Investor''s Bond & Income Fund', 'B01', '20', 'G', 'N', '23.9000', '2026-12-11', 'INF000B01025', 'BBI-G', 3, 0, 0, 2, 1, 0, 1, 1),
    (105, 1, 'Gamma Midcap Fund', 'C01', '10', 'G', 'N', '77.0100', '2026-12-11', 'INF000C01013', 'GMC-G', 2, 0, 0, 4, 1, 1, 1, 1),
    (106, 1, 'Gamma Balanced Fund', 'C01', '10', 'D', 'P', '31.4500', '2026-12-11', 'INF000C01021', 'GBF-DP', 1, 0, 0, 3, 1, 0, 0, 1),
    (107, 1, 'Gamma Opportunities NFO', 'C01', '49', 'G', 'N', '10.0000', '2026-12-11', 'INF000C01039', 'GON-G', 0, 1, 0, 3, 1, 1, 0, 0),
    (108, 1, 'Alpha New Horizon NFO', 'A01', '50', 'D', 'P', '10.0000', '2026-12-11', 'INF000A01037', 'ANH-DP', 0, 1, 0, 5, 1, 1, 0, 0),
    (109, 1, 'Alpha Closed Fund', 'A01', '10', 'G', 'N', '12.0000', '2026-12-11', 'INF000A01045', 'ACF-G', 3, 0, 0, 3, 0, 1, 1, 1),
    (201, 2, 'Alpha Equity Fund', 'A01', '10', 'G', 'N', '152.3400', '2026-12-11', 'INF000A01011', 'AEF-G', 5, 0, 0, 6, 1, 1, 1, 1),
    (202, 2, 'Delta Gilt Fund', 'D01', '20', 'G', 'N', '40.2200', '2026-12-11', 'INF000D01019', 'DGF-G', 4, 0, 0, 2, 1, 1, 1, 0),
    (301, 3, 'Beta Liquid Fund', 'B01', '10', 'D', 'R', '1001.5500', '2026-12-11', 'INF000B01017', 'BLF-DR', 0, 0, 0, 1, 1, 1, 1, 1),
    (302, 3, 'Delta Tax Advantage Fund', 'D01', '20', 'G', 'N', '64.8000', '2026-12-11', 'INF000D01027', 'DTA-G', 3, 0, 1, 4, 1, 1, 1, 1);
