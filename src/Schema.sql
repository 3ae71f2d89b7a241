-- The tables that ReturnMessage reads. A utility's ReturnMessages holds an
-- <ArrayOfReturnMessageInfo> of templates; the row with UtilityId '0000' holds the defaults.
CREATE TABLE TextingSettings (
    UtilityId NVARCHAR(20) NOT NULL PRIMARY KEY,
    ReturnMessages NVARCHAR(4000) NULL
);

CREATE TABLE Utility (
    UtilityId NVARCHAR(20) NOT NULL PRIMARY KEY,
    FormalName NVARCHAR(200) NULL,
    OutageNumber NVARCHAR(50) NULL
);
