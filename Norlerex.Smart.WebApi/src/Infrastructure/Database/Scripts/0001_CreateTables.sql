-- Tables of the storage classes under Domain/, with the single settings rows they read with LIMIT 1
-- and the first user, "admin", whose password the initial configuration sets.
CREATE TABLE UsersDb (
    UserId TEXT PRIMARY KEY NOT NULL,
    UserName TEXT NOT NULL,
    UserNameToLower TEXT NOT NULL,
    UserGroup INTEGER NOT NULL DEFAULT 0,
    IsEditable INTEGER NOT NULL DEFAULT 1,
    ApiToken TEXT,
    IsUserActive INTEGER NOT NULL DEFAULT 1,
    KeyPhrase TEXT
);
INSERT INTO UsersDb (UserId, UserName, UserNameToLower, UserGroup, IsEditable, ApiToken, IsUserActive)
VALUES ('admin', 'admin', 'admin', 2, 0, lower(hex(randomblob(16))), 1);

CREATE TABLE KeyValues (
    Key TEXT PRIMARY KEY NOT NULL,
    Value TEXT
);

CREATE TABLE ActivationStatus (
    ModuleId TEXT PRIMARY KEY NOT NULL COLLATE NOCASE,
    RequestKey TEXT,
    ReleaseKey TEXT,
    IsActivated INTEGER NOT NULL DEFAULT 0,
    ShutdownKey TEXT,
    PreviousShutDownKey TEXT,
    ActivationIsValidUntil DATETIME
);

CREATE TABLE PossibleSystemMessages (
    SystemMessageId INTEGER PRIMARY KEY AUTOINCREMENT,
    OccuredOn DATETIME NOT NULL,
    Category INTEGER NOT NULL DEFAULT 0,
    ErrorCode INTEGER NOT NULL DEFAULT 0,
    MessageTitle TEXT,
    PossibleSolution TEXT,
    MessageVersion INTEGER NOT NULL DEFAULT 1
);

CREATE TABLE AuditTrailDb (
    AuditTrailId INTEGER PRIMARY KEY AUTOINCREMENT,
    [Table] TEXT,
    [Column] TEXT,
    Action TEXT,
    OldValue TEXT,
    NewValue TEXT,
    [Date] DATETIME,
    Username TEXT
);

CREATE TABLE GeneralSettingsDb (
    GeneralSettingId INTEGER PRIMARY KEY AUTOINCREMENT,
    DeviceName TEXT NOT NULL,
    SystemLanguage TEXT NOT NULL,
    LoggingSetting INTEGER NOT NULL DEFAULT 0
);
INSERT INTO GeneralSettingsDb (DeviceName, SystemLanguage, LoggingSetting) VALUES ('NORLEREX Smart', 'en', 0);

CREATE TABLE SecuritySettingsDb (
    SecuritySettingsId INTEGER PRIMARY KEY AUTOINCREMENT,
    HttpsCertificate TEXT,
    AllowHttpRequests INTEGER NOT NULL DEFAULT 1,
    AllowNetworkRequestsFromWan INTEGER NOT NULL DEFAULT 0,
    HttpsPassword TEXT
);
INSERT INTO SecuritySettingsDb (AllowHttpRequests, AllowNetworkRequestsFromWan) VALUES (1, 0);

CREATE TABLE ProcedureSettingsDb (
    ProcedureSettingId INTEGER PRIMARY KEY AUTOINCREMENT,
    AutoStartServer INTEGER NOT NULL DEFAULT 1,
    ServerPort INTEGER NOT NULL DEFAULT 4840,
    IpAddressOrHostname TEXT
);
INSERT INTO ProcedureSettingsDb (AutoStartServer, ServerPort, IpAddressOrHostname) VALUES (1, 4840, '127.0.0.1');

CREATE TABLE ProcedureSecurityDb (
    ProcedureSecurityId INTEGER PRIMARY KEY AUTOINCREMENT,
    ServerCertificate TEXT,
    ServerCertificatePassword TEXT,
    AutoAcceptUntrustedCertificates INTEGER NOT NULL DEFAULT 0,
    SecurityMode INTEGER NOT NULL DEFAULT 0,
    SecurityAlgorithm INTEGER NOT NULL DEFAULT 0,
    AuthenticationMode INTEGER NOT NULL DEFAULT 0,
    Username TEXT,
    Password TEXT,
    UserCertificate TEXT,
    UserCertificatePassword TEXT
);
INSERT INTO ProcedureSecurityDb (AutoAcceptUntrustedCertificates, SecurityMode, SecurityAlgorithm, AuthenticationMode) VALUES (0, 0, 0, 0);
