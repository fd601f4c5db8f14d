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

CREATE TABLE Sequences (
    SequenceIdentifier INTEGER PRIMARY KEY AUTOINCREMENT,
    SequenceNumber INTEGER,
    ProductName TEXT,
    SequenceIsValidForOperationMode INTEGER NOT NULL DEFAULT 0,
    SequenceObjectAsJon BLOB
);

CREATE TABLE SequenceImages (
    SequenceIdentifier INTEGER NOT NULL,
    ImageIndex INTEGER NOT NULL,
    Image BLOB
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

CREATE TABLE BarCodeEntrys (
    BarcodeId INTEGER PRIMARY KEY AUTOINCREMENT,
    BarcodeExample TEXT,
    Priority INTEGER NOT NULL DEFAULT 0,
    Description TEXT,
    ShouldUseSequenceId INTEGER NOT NULL
);

CREATE TABLE BarcodeEntryRecipes (
    BarcodeId INTEGER NOT NULL,
    CharacterPosition INTEGER NOT NULL,
    ShouldMatchCharacter TEXT
);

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

CREATE TABLE FinalValues (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    Date DATETIME NOT NULL,
    Status INTEGER NOT NULL DEFAULT 0,
    FileContent TEXT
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

CREATE TABLE SecuritySettingsDb (
    SecuritySettingsId INTEGER PRIMARY KEY AUTOINCREMENT,
    HttpsCertificate TEXT,
    AllowHttpRequests INTEGER NOT NULL DEFAULT 1,
    AllowNetworkRequestsFromWan INTEGER NOT NULL DEFAULT 0,
    HttpsPassword TEXT
);
INSERT INTO SecuritySettingsDb (AllowHttpRequests, AllowNetworkRequestsFromWan) VALUES (1, 0);

CREATE TABLE SequenceSettingsDb (
    SequenceSettingsId INTEGER PRIMARY KEY AUTOINCREMENT,
    ActiveSequenceIdentifier INTEGER,
    OperatingMode INTEGER NOT NULL DEFAULT 0,
    IsOperatorAllowedToChangeTheActiveSequenceIdentifier INTEGER NOT NULL DEFAULT 0,
    IsPartSensorPresent INTEGER NOT NULL DEFAULT 0,
    IsBarCodeScannerActive INTEGER NOT NULL DEFAULT 0
);
INSERT INTO SequenceSettingsDb (OperatingMode) VALUES (0);

CREATE TABLE GeneralSettingsDb (
    GeneralSettingId INTEGER PRIMARY KEY AUTOINCREMENT,
    DeviceName TEXT NOT NULL,
    SystemLanguage TEXT NOT NULL
);
INSERT INTO GeneralSettingsDb (DeviceName, SystemLanguage) VALUES ('PKS', 'en');

CREATE TABLE AstSettingDb (
    AstSettingId INTEGER PRIMARY KEY AUTOINCREMENT,
    IsEnabled INTEGER NOT NULL DEFAULT 0,
    RemoteAddress TEXT,
    DeviceType INTEGER NOT NULL DEFAULT 0,
    StrategyOnConnectionFailure INTEGER NOT NULL DEFAULT 0
);
INSERT INTO AstSettingDb (IsEnabled, RemoteAddress) VALUES (0, '127.0.0.1');

CREATE TABLE MqttSettingsDb (
    MqttSettingsId INTEGER PRIMARY KEY AUTOINCREMENT,
    IsEnabled INTEGER NOT NULL DEFAULT 0,
    Username TEXT,
    Password TEXT,
    BrokerUrl TEXT,
    BrokerPort INTEGER NOT NULL DEFAULT 1883,
    CockpitCustomerArea TEXT,
    EnableSsl INTEGER NOT NULL DEFAULT 0,
    AcceptSelfSignedCertificates INTEGER NOT NULL DEFAULT 0,
    ConnectionErrorHandling INTEGER NOT NULL DEFAULT 0
);
INSERT INTO MqttSettingsDb (IsEnabled, BrokerUrl, BrokerPort) VALUES (0, '127.0.0.1', 1883);

CREATE TABLE WebhookSettingsDb (
    WebhookSettingsId INTEGER PRIMARY KEY AUTOINCREMENT,
    IsActive INTEGER NOT NULL DEFAULT 0,
    PayloadUrl TEXT,
    TrustSelfSignedCertificates INTEGER NOT NULL DEFAULT 0,
    SecretUsername TEXT,
    SecretPassword TEXT,
    SecretApiToken TEXT,
    SelectionOfEvents TEXT
);
INSERT INTO WebhookSettingsDb (IsActive, SelectionOfEvents) VALUES (0, '[]');

CREATE TABLE DiagnosticSettings (
    DiagnosticSettingId INTEGER PRIMARY KEY AUTOINCREMENT,
    ShouldEnableVendorDiagnosticInterface INTEGER NOT NULL DEFAULT 0,
    ShouldEnableVendorAccounts INTEGER NOT NULL DEFAULT 0,
    DigitsDifferenceBetweenNotification INTEGER NOT NULL DEFAULT 5,
    DigitsMinimumDifference INTEGER NOT NULL DEFAULT 10,
    DigitsStandardDifference INTEGER NOT NULL DEFAULT 20,
    DigitsMaximumDifference INTEGER NOT NULL DEFAULT 40,
    LockToolAfterPartSensor INTEGER NOT NULL DEFAULT 0,
    SetStartReleaseAfterStartTightening INTEGER NOT NULL DEFAULT 0
);
INSERT INTO DiagnosticSettings (ShouldEnableVendorDiagnosticInterface) VALUES (0);
