-- The PMS database on MariaDB: one table per entity or per table a procedure needs.
-- Columns are named as the entity's properties; BaseEntity gives ID and the audit columns.

CREATE TABLE Country (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, CountryName VARCHAR(100)
);

CREATE TABLE Market (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, MarketName VARCHAR(100), ThresholdPoints INT, LanguageId INT
);

CREATE TABLE Panelist (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, MarketID INT, FirstName VARCHAR(100), LastName VARCHAR(100),
    Email VARCHAR(200), MobileNo VARCHAR(50), LanguagePreference INT, IsMobileVerified BOOLEAN,
    Password VARCHAR(200), ReasonForUnsubscription VARCHAR(500), TwitterId VARCHAR(100),
    FacebookId VARCHAR(100), Otp VARCHAR(10), CountryId INT, IsDOI BOOLEAN, Status VARCHAR(50),
    DateOfLastParticipation DATETIME, LastLoginDate DATETIME, Gender VARCHAR(20), DateOfBirth DATETIME,
    City VARCHAR(100), Zip VARCHAR(20), IsHaveCar BOOLEAN, SubId INT, ResponseRate DECIMAL(18,2),
    BucketId INT
);

CREATE TABLE PSCatalog (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, ItemName VARCHAR(200)
);

CREATE TABLE PanelistIncentive (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, PanelistId INT, Points INT, TransactionDate DATETIME,
    CampaignID INT, PSCatalogueId INT, ProjectID INT, SampleID INT
);

CREATE TABLE PanelistVoucherCode (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, Email VARCHAR(200), MobileNo VARCHAR(50), VoucherCode VARCHAR(100),
    Pin VARCHAR(50), Amount DECIMAL(18,2), ExpiryDate DATETIME, PSCatalogueID INT
);

CREATE TABLE PanelistOfflineIncentives (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, PanelistID INT, Points INT
);

CREATE TABLE SweepStakes (
    DrawID SMALLINT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME,
    CreatedBy INT, ModifiedBy INT, IsActive BOOLEAN, ParentDrawID SMALLINT, DrawName VARCHAR(200),
    DrawType VARCHAR(50), DrawFrequencyId SMALLINT, Prizes SMALLINT, ThresholdCount INT,
    DrawStatusId SMALLINT, StepID INT, DrawDate DATETIME, DrawImage VARCHAR(500)
);

CREATE TABLE DrawFrequency (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, Frequency VARCHAR(50)
);

CREATE TABLE Prize (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, PrizeName VARCHAR(200)
);

CREATE TABLE DrawMarketGroup (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, DrawID SMALLINT, MarketID INT
);

CREATE TABLE DrawPrizeGroup (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, DrawID SMALLINT, PrizeID INT, PrizeTypeID INT
);

CREATE TABLE SweepStakesMarkets (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, MarketId INT, IsEnabled INT, Points INT
);

CREATE TABLE SweepStakesTickets (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, Ticket VARCHAR(50), DrawMarketGroupID INT,
    PanellistIncentiveID INT, TicketStatusID INT
);

CREATE TABLE Role (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN
);

CREATE TABLE Module (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, ModuleName VARCHAR(100)
);

CREATE TABLE RoleModule (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, RoleId INT, ModuleId INT
);

CREATE TABLE UserGroups (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, GroupName VARCHAR(100), IsRfp BOOLEAN
);

CREATE TABLE RolePermission (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN
);

CREATE TABLE RolesandResponsibilities (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, RolesAndResponsibilities VARCHAR(250), IsBArole BOOLEAN
);

CREATE TABLE Bid (
    BidID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, OppurtunityName VARCHAR(250), ClientName VARCHAR(250),
    BidExecutiveName VARCHAR(250), RfpDescription TEXT, GroupID INT, CountryName VARCHAR(100),
    AudienceName VARCHAR(100), UniqueId VARCHAR(36), TypeOfStudyID INT, AccountEntityID INT,
    BidExecutiveID INT, MethodologyID VARCHAR(100), CurrencyID INT, CostingTemplateID INT,
    RateCardID INT, TermsandConditionsID INT, BidStatusID INT, Comments TEXT, AllowAccessTo TEXT,
    ShowGrandTotal BOOLEAN, ShowCompositeCPI BOOLEAN, OfficeLocation INT,
    ShowDataCollectionCosts BOOLEAN, ClientFileName VARCHAR(500), OtherActivitiesComments TEXT,
    CurrencyConversioRate DECIMAL(18,2), RatecardGenpop INT, RatecardB2B INT, SalesOwner INT,
    StudyForm INT, TargetList BOOLEAN, ProfitMargin INT, RevisionId INT, HsBidID INT,
    BidUniqueId VARCHAR(100), EmailId VARCHAR(200), HsCreatedBy VARCHAR(200), FollowupStatus INT,
    Remarks TEXT
);

CREATE TABLE BidRevision (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, BidID INT, RevisionNo INT, Comments TEXT
);

CREATE TABLE Vendor (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, VendorName VARCHAR(250), VenderAdress VARCHAR(500), Tier INT,
    Vendorstatus VARCHAR(50), Country VARCHAR(100), Audience VARCHAR(250), Methodolgy VARCHAR(250),
    Remarks TEXT, E28Path VARCHAR(250), PanelBookPath VARCHAR(250), RateCardPath VARCHAR(250),
    VendorKey VARCHAR(36)
);

CREATE TABLE Campaign (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, CampaignName VARCHAR(250), MarketId INT, CampaignTypeId INT,
    VendorId INT, RecruitmentType VARCHAR(100), LeadsRequired INT, Cpa DECIMAL(18,2), Loi SMALLINT,
    Status VARCHAR(50), TotalBudget DECIMAL(18,2), PreScreener VARCHAR(250), CampaignDescription TEXT,
    UTMSource VARCHAR(250), UTMMedium VARCHAR(250), CampaignXML TEXT, CampaignURL VARCHAR(500),
    CountryId INT, LanguageId INT, IsQualityFollowUp BOOLEAN, CampaignStartDate DATETIME,
    CampaignEndDate DATETIME, QualityFollowUp BOOLEAN, PreScreenerUrl VARCHAR(500),
    SurveyLinkUrl VARCHAR(500), ClientLink VARCHAR(500), PixelCode TEXT, Points INT, StatusId TINYINT,
    IsPopProfilerEnable BOOLEAN, CampaignThemeId INT
);

CREATE TABLE PanelistCampaign (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, CampaignId INT, PanelistId INT, Status VARCHAR(50), HistoryId INT,
    SendOutID INT, IsEmailOpened BOOLEAN, EmailOpenedDate DATETIME, SendOutPEId INT,
    EncryptedID VARCHAR(500), IsEmailSent BOOLEAN, EmailScheduleID INT, BrowserNameVersion VARCHAR(200),
    BrowserExtraInfo VARCHAR(1000)
);

CREATE TABLE Project (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, MarketId INT, UniqueId VARCHAR(50), StepID INT,
    UsersAllowAccess VARCHAR(1000), ProjectName VARCHAR(200), ProjectGroupID INT, StatusId INT,
    RequiredCompletes INT, ClientSurveyURL VARCHAR(1000), DeDupeProjects VARCHAR(1000)
);

CREATE TABLE AccountEntity (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, AccountEntityName VARCHAR(250), OriginParentName VARCHAR(250),
    AccountManagerName VARCHAR(250), AccountLeadName VARCHAR(250), AccountRegionName VARCHAR(250),
    ClientCategoryName VARCHAR(250), ClientName VARCHAR(250), SalesLead VARCHAR(250),
    AccountFocus VARCHAR(250), AccountRegionID INT, AccountManagerID INT, OriginParentID INT,
    AccountLeadID INT, SalesID INT, ClientCategoryID INT, ClientID INT, Isapproved INT
);

CREATE TABLE OfficeLocation (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, AccountEntityID INT, Location VARCHAR(250), City VARCHAR(100),
    EmailId VARCHAR(250), ClientName VARCHAR(250), SalesOwner VARCHAR(250), PhoneNumber VARCHAR(50),
    Designation VARCHAR(100)
);

CREATE TABLE BidExecutive (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, BidExecutiveName VARCHAR(250)
);

CREATE TABLE Client (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, ClientName VARCHAR(250), MarketId TINYINT UNSIGNED
);

CREATE TABLE VendorStatus (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, StatusName VARCHAR(50)
);

CREATE TABLE VendorRating (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, ProjectId INT, VendorId INT, Feasibility DECIMAL(18,2),
    PriceCompetiveness DECIMAL(18,2), QualityOfSamples DECIMAL(18,2), Delivery DECIMAL(18,2),
    PositiveComments TEXT, NegativeComments TEXT, Rating DECIMAL(18,2)
);

CREATE TABLE ProjectVendor (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, ProjectId INT, VendorId INT
);

CREATE TABLE Integration_InputInfo (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, InputZipFileName VARCHAR(250), ExtractFilePath VARCHAR(500),
    IsProceed BIGINT, IsDiscarded BIGINT
);

CREATE TABLE Integration_Apilist (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, SampleID INT, ApiName VARCHAR(250), ApiUrl VARCHAR(500)
);

CREATE TABLE Question (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, QuestionName VARCHAR(255), QuestionCategoryId TINYINT,
    QuestionTypeId TINYINT, QuestionText TEXT, Instructions TEXT, OldFeatureID INT, IsRandom BOOLEAN,
    IsHtmlType BOOLEAN, IsGridType BOOLEAN, GroupId INT, GridTypeSchema TEXT, TextBeforeAnswer TEXT,
    TextAfterAnswer TEXT
);

CREATE TABLE AnswerChoice (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, QuestionId INT, AnswerChoiceSequence SMALLINT,
    AnswerChoiceText TEXT, IsThisDefaultAnswer BOOLEAN, IsNoneoftheAbove BOOLEAN, ParentAnswerChoice INT,
    KeepPosition BOOLEAN, BeforeAnswerText TEXT
);

CREATE TABLE QuestionCategory (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, CategoryName VARCHAR(100)
);

CREATE TABLE QuestionType (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, Name VARCHAR(100)
);

CREATE TABLE QuestionTranslation (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, QuestionId INT, QuestionText TEXT, Instructions TEXT,
    LanguageId TINYINT, TextBeforeAnswer TEXT, TextAfterAnswer TEXT
);

CREATE TABLE AnswerChoiceTranslation (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, QuestionTranslationId INT, AnswerChoiceId INT,
    AnswerChoiceText TEXT, LanguageId TINYINT, BeforeAnswerText TEXT
);

CREATE TABLE CampaignQuestionnaire (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, CampaignId INT, QuestionId INT, PageNumber TINYINT,
    Sequence TINYINT, DisplayExpression TEXT
);

CREATE TABLE PanelistProfilingData (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, PanelistId INT, QuestionId SMALLINT, Answer TEXT, Comments TEXT
);

CREATE TABLE PollingQuestion (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, QuestionId INT, MarketId INT
);

CREATE TABLE PreScreener (
    PreScreenerID INT AUTO_INCREMENT PRIMARY KEY, PreScreenerName VARCHAR(255), ProjectID INT,
    IsCloned BOOLEAN, ClonedPreScreenerID INT, PreScreenerTestLink VARCHAR(1000),
    PreScreenerLiveLink VARCHAR(1000), PrescreenerXML TEXT, MarketID INT, CreatedDate DATETIME,
    ModifiedDate DATETIME, CreatedBy INT, ModifiedBy INT, IsActive BOOLEAN
);

CREATE TABLE PreScreenerPanelistData (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, PreScreenerId INT, PanelistUniqueId VARCHAR(100), PanelistId INT,
    ProjectId INT, QuestionId INT, Answer TEXT
);

CREATE TABLE PanelistSurvey (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, UniqueId VARCHAR(100), ProjectId INT, PanelistSurveyStatus INT,
    PanelistId INT, SampleId INT, SurveyUrl VARCHAR(1000), StartTime DATETIME, EndTime DATETIME,
    ClientUrl VARCHAR(1000), Mode VARCHAR(20), BrowserNameVersion VARCHAR(200),
    BrowserExtraInfo VARCHAR(1000), IsMobilebrowser BOOLEAN, IPAddress VARCHAR(50),
    Previouspage VARCHAR(1000), Ishttps BOOLEAN, IsTestLink BOOLEAN, MobiledeviceManufac VARCHAR(100),
    MobiledeviceModel VARCHAR(100), UA_string VARCHAR(1000), IsMobAppClick BOOLEAN,
    SurveyLink VARCHAR(500), PanelStationUrl VARCHAR(1000), IsEmailOpened BOOLEAN,
    EmailOpenedDate DATETIME, RoutedFromUniqueID VARCHAR(100)
);

CREATE TABLE ExternalSample (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, PartnerUrl VARCHAR(1000), UniqueidStatic VARCHAR(100),
    ExternalVendorId INT, SampleName VARCHAR(200), ProjectId INT, ProjectSampleId INT, StatusId TINYINT,
    ExternalVendorCompletesLink VARCHAR(1000), ExternalVendorTerminatesLink VARCHAR(1000),
    ExternalVendorQuotaFullLink VARCHAR(1000), clientqualityfail VARCHAR(1000),
    panelduplicatelink VARCHAR(1000), ResponseNeeded VARCHAR(50), IsReverseSampling BOOLEAN,
    IsRedirectToPartner BOOLEAN, CostPerInterview DECIMAL(18,2)
);

CREATE TABLE EmailTemplate (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, Content TEXT, Sender VARCHAR(200), Subject VARCHAR(500),
    TemplateName VARCHAR(200), TextContent TEXT, Category VARCHAR(100), Market INT, CampaignId INT
);

CREATE TABLE EmailTemplateCategory (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, Category VARCHAR(100)
);

CREATE TABLE EmailTemplateEvent (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, EventName VARCHAR(200), TemplateId INT
);

CREATE TABLE SampleEmailTemplate (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, SampleId INT, TemplateId INT
);

CREATE TABLE Portal (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, PortalName VARCHAR(200)
);

CREATE TABLE EmailSender (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, UserName VARCHAR(200), SenderName VARCHAR(200),
    SenderEmail VARCHAR(200), Password VARCHAR(200), Host VARCHAR(200), Port INT, EnableSSL BOOLEAN,
    UseDefaultCredentials BOOLEAN
);

CREATE TABLE Emails (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, CampaignId INT, Category VARCHAR(100), Content TEXT,
    EmailCommuniqueID INT, IncentiveBatchID INT, IsScheduled BOOLEAN, Name VARCHAR(200), ProjectID INT,
    SampleId INT, SampleReminderID INT, Sender VARCHAR(200), SendOutPEId INT, SendOutReminderID INT,
    Subject VARCHAR(500), TemplateId INT, TextContent TEXT, EmailType INT, IsSent BOOLEAN,
    CriteriaOthersID INT
);

CREATE TABLE EmailSchedule (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, EmailRowId INT, EmailPerBatch SMALLINT,
    FrequencyInMinutes DECIMAL(18,2), SendOnMonday BOOLEAN, SendOnTuesday BOOLEAN,
    SendOnWednesday BOOLEAN, SendOnThursday BOOLEAN, SendOnFriday BOOLEAN, SendOnSaturday BOOLEAN,
    SendOnSunday BOOLEAN, TimeFrame VARCHAR(50), FromTime DATETIME, ToTime DATETIME,
    BatchStartTime DATETIME, ReminderDate DATETIME, ReminderCount INT, SamplePageType VARCHAR(50),
    CombinedFinalExpression TEXT, ProjectID INT, IsEmailScheduled BOOLEAN, IsSent BOOLEAN
);

CREATE TABLE EmailSchedule_SYMELOR (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, EmailRowId INT, EmailPerBatch SMALLINT,
    FrequencyInMinutes DECIMAL(18,2), SendOnMonday BOOLEAN, SendOnTuesday BOOLEAN,
    SendOnWednesday BOOLEAN, SendOnThursday BOOLEAN, SendOnFriday BOOLEAN, SendOnSaturday BOOLEAN,
    SendOnSunday BOOLEAN, TimeFrame VARCHAR(50), FromTime DATETIME, ToTime DATETIME,
    BatchStartTime DATETIME, ReminderDate DATETIME, ReminderCount INT, SamplePageType VARCHAR(50),
    CombinedFinalExpression TEXT, ProjectID INT, IsEmailScheduled BOOLEAN, IsSent BOOLEAN
);

CREATE TABLE EmailScheduleLog (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, EmailScheduleID INT, EmailRowId INT, EmailPerBatch SMALLINT,
    FrequencyInMinutes DECIMAL(18,2), SendOnMonday BOOLEAN, SendOnTuesday BOOLEAN,
    SendOnWednesday BOOLEAN, SendOnThursday BOOLEAN, SendOnFriday BOOLEAN, SendOnSaturday BOOLEAN,
    SendOnSunday BOOLEAN, TimeFrame VARCHAR(50), FromTime DATETIME, ToTime DATETIME,
    BatchStartTime DATETIME, IsEmailScheduled BOOLEAN, ReminderDate DATETIME, ReminderCount INT,
    SamplePageType VARCHAR(50), CombinedFinalExpression TEXT, ProjectID INT
);

CREATE TABLE EmailRecipient (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, EmailRowId INT, PanelistId INT, Email VARCHAR(200),
    FirstName VARCHAR(100), ClientId INT, IsSent BOOLEAN, SentDate DATETIME, EmailScheduleID INT
);

CREATE TABLE PointsExpiry (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, PanelistId INT, MarketId INT, Points INT, ExpiryDate DATETIME,
    IsExpired BOOLEAN
);

CREATE TABLE ProjectSample (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, ProjectId INT, SampleName VARCHAR(200), SurveyUrl VARCHAR(1000),
    IsExternal BOOLEAN, Quota INT, IncludeSampleIds VARCHAR(1000), PreScreenerId INT, Points INT,
    IsCustomSample BOOLEAN, IncludedSamples VARCHAR(1000)
);

CREATE TABLE PanelistSurveyData (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, UniqueId VARCHAR(50), StatusId INT, ProjectId INT, QId VARCHAR(50),
    Ansid VARCHAR(50), SampleType VARCHAR(50)
);

CREATE TABLE ProjectRedirectLink (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, ProjectId INT, StatusId INT, RedirectUrl VARCHAR(1000)
);

CREATE TABLE ProjectQuotaDetails (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, SampleId INT, AnswerChoiceId VARCHAR(200), QuestionID VARCHAR(200),
    Criteria VARCHAR(1000), Options VARCHAR(1000), AchievedCount INT, TotalPanelist INT,
    OperatorText VARCHAR(50), Quota INT, QlevelCount INT, QuestionCategoryId INT,
    CategoryName VARCHAR(200), TotalAchievedcount INT, ProjectId INT, QuotaId INT, QuotaType BOOLEAN
);

CREATE TABLE SurveyTopic (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, SurveyTopicName VARCHAR(200)
);

CREATE TABLE FinishingPageTemplate (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, TemplateContent TEXT, TemplateType INT, MarketID INT,
    LanguageID INT
);

CREATE TABLE RateCard (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, IR INT, LOI INT, Speciality INT, Rate INT,
    RateCardName VARCHAR(200)
);

CREATE TABLE User (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, Email VARCHAR(200)
);

CREATE TABLE SelectionCriteria (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, SampleId INT, ProjectID INT, CombinedFinalExpression TEXT,
    SendOutPEId INT
);

CREATE TABLE SelectionCriteriaOthers (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, SampleId INT, ProjectId INT, CriteriaType INT,
    CombinedFinalExpression TEXT, ReminderID INT, ProjectQuotaName VARCHAR(200)
);

CREATE TABLE Currency (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, CurrencyName VARCHAR(100)
);

CREATE TABLE Complexity (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, ComplexityName VARCHAR(100)
);

CREATE TABLE AgeGroup (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, StartNumber TINYINT, EndNumber TINYINT, Text VARCHAR(100)
);

CREATE TABLE Status (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN
);

CREATE TABLE ModuleGroup (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN
);

CREATE TABLE Audience (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, AudienceName VARCHAR(200), GroupID INT
);

CREATE TABLE Settings (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, `Key` VARCHAR(200), Value TEXT
);

CREATE TABLE Errorlog (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, Logger VARCHAR(255), Message TEXT
);

CREATE TABLE ProjectDynamicLink (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, ProjectId INT, DynamicLink VARCHAR(1000),
    IDsLinkByClient VARCHAR(255), IsUsed BOOLEAN
);

CREATE TABLE PSStaticContent (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN
);

CREATE TABLE StaticPages (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, MarketID INT, LanguageId TINYINT, MenuLocation INT, ParentID INT,
    PageName VARCHAR(200), PageContent TEXT, SupportingFiles TEXT, SequenceOrder VARCHAR(20),
    IsLandingPage BOOLEAN, IsMarketFooter BOOLEAN
);

CREATE TABLE PSStyle (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, MarketID INT, HeaderFilePath VARCHAR(500),
    FooterFilePath VARCHAR(500)
);

CREATE TABLE TermsandConditions (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN
);

CREATE TABLE FAQ (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, FAQCategoryId SMALLINT, MarketId SMALLINT, LanguageId SMALLINT,
    Question TEXT, Answer TEXT
);

CREATE TABLE FAQCategory (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, Category VARCHAR(200), LanguageId SMALLINT
);

CREATE TABLE PlaceHolder (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN
);

CREATE TABLE DocumentsLibrary (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, DocumentsLink VARCHAR(1000)
);

CREATE TABLE BidAudience (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, BidID INT, AudienceID INT
);

CREATE TABLE BidStandardTemplate (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, BidID INT, MarketID INT, AudienceId INT,
    AudienceSegment VARCHAR(200), IR VARCHAR(50), CompletesRequired VARCHAR(50), Feasibility VARCHAR(50),
    LOIinminutes VARCHAR(50), CPI VARCHAR(50), RC VARCHAR(50), IC VARCHAR(50), PMfee VARCHAR(50),
    IsOtherPhysician BOOLEAN, TotalCosts VARCHAR(50), FieldTime VARCHAR(50), TableName VARCHAR(200),
    TableID INT, IsIncluded BOOLEAN
);

CREATE TABLE BidVendorCost (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, BidID INT, MarketID INT, VendorID INT,
    CompletesRequired VARCHAR(50), CompletesFeasible VARCHAR(50), CurrencyID INT, CPI VARCHAR(50),
    TotalCost DECIMAL(18,2), LOI VARCHAR(50), CPI_BA VARCHAR(50), MethodologyId INT, Ir VARCHAR(50),
    AudienceId INT, Margin TINYINT, TotalCostVendor DECIMAL(18,2), VendorCompletesFeasible VARCHAR(50),
    AudienceSegment VARCHAR(200)
);

CREATE TABLE BidOtherCost (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, BidID INT, CostID INT, NumberOfMarkets INT, NumberOfWords INT,
    CostPerMarket DECIMAL(18,2), ToolID INT, ComplexityID INT, CostTypeID INT, TranslationText TEXT,
    NoOfCompletes INT, PerCompleteCost DECIMAL(18,2), NoOfOpenEnds INT,
    CostPerCodeOrOpenEnd DECIMAL(18,2), NoOfBanners INT, CostPerBanner DECIMAL(18,2),
    TotalCost DECIMAL(18,2), FieldTime VARCHAR(50)
);

CREATE TABLE BidDocumentLibrary (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, BidID INT, DocumentsLinkID INT
);

CREATE TABLE BidRolesAndResponsibilities (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, BidID INT, RolesAndResponsibilitiesID INT, IsBArole BOOLEAN
);

CREATE TABLE RateCardCPI (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, RateCardID INT, MarketName VARCHAR(200), AudienceId INT,
    IRFrom INT, IRTo INT, CompletesFrom INT, CompletesTo INT, LoiFrom INT, LoiTo INT, CPI DECIMAL(18,2)
);

CREATE TABLE RateCardImage (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, Image LONGTEXT
);

CREATE TABLE ProjectClosure (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, Pid INT, Invnum VARCHAR(100), InvDate DATETIME, Invamt DOUBLE,
    InvCurr VARCHAR(20), Completes INT, LOI DOUBLE, Notes TEXT, Tcost DOUBLE, TCurr VARCHAR(20),
    Pcost DOUBLE, PCurr VARCHAR(20), Hcost DOUBLE, HCurr VARCHAR(20), Dcost DOUBLE, DCurr VARCHAR(20),
    Ocost DOUBLE, OCurr VARCHAR(20)
);

CREATE TABLE ProjectVendorCost (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, PCid INT, Pid INT, Vid INT, CPI DOUBLE, CPIcurr VARCHAR(20),
    Completes INT, Cost DOUBLE
);

CREATE TABLE Emails_SYMELOR (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN
);

CREATE TABLE EmailFailed (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, ReferenceID INT, MailSubject VARCHAR(500), Content LONGTEXT,
    TextContent LONGTEXT, ToMail VARCHAR(500), Sender VARCHAR(200), EmailTypeId TINYINT,
    SendOccurrence SMALLINT, StatusId TINYINT
);

CREATE TABLE EmailCommunique (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, MarketId INT
);

CREATE TABLE EmailCommuniquePanelist (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, EmailCommuniqueID INT, PanelistID INT
);

CREATE TABLE RecruitmentEmail (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, Email VARCHAR(200), PanelistCampaignID INT, Issent BOOLEAN,
    Errormessage TEXT
);

CREATE TABLE Emailslog (
    Id INT AUTO_INCREMENT PRIMARY KEY, Createddate DATETIME, Panelistid INT, Templateid INT,
    Templatetype INT
);

CREATE TABLE Emailstatus (
    Id INT AUTO_INCREMENT PRIMARY KEY, Updatedtime DATETIME, Sourceid INT, Uniqueid VARCHAR(100),
    Status INT
);

CREATE TABLE EmailDecode (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, Email VARCHAR(200), EncodedMail LONGTEXT,
    ThirtyDaysRetention BOOLEAN, SixtyDaysRetention BOOLEAN, NinetyDaysRetention BOOLEAN
);

CREATE TABLE SQS (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, Name VARCHAR(200), URL VARCHAR(500), ARN VARCHAR(500),
    Region VARCHAR(100)
);

CREATE TABLE EmailBounce (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, MessageId VARCHAR(200)
);

CREATE TABLE PanelistSession (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, PanelistId INT, PSessionId VARCHAR(100), DeviceId VARCHAR(200),
    IP VARCHAR(50), SessionStart DATETIME, SessionEnd DATETIME, LogoutMessage VARCHAR(200)
);

CREATE TABLE PanelistTPSAppDeviceIds (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, PanelistId INT, AppDeviceTypeID INT, AppDeviceID VARCHAR(300)
);

CREATE TABLE PanelistMapping (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN
);

CREATE TABLE PanelistSuspect (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, PanelistId INT, Remark VARCHAR(500), SuspectedBy VARCHAR(200),
    IsMailSent BOOLEAN
);

CREATE TABLE PanelistSurveyReminder (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, PanelistId INT, ProjectId INT
);

CREATE TABLE ReminderPanelist (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, PanelistId INT, ProjectId INT, SampleId INT
);

CREATE TABLE PanelistEmailCommunique (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, PanelistId INT, ProjectId INT
);

CREATE TABLE MobileAppSettings (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, CountryId INT, ISDCode VARCHAR(10), CountryCode VARCHAR(10),
    TandCLink VARCHAR(500), PPLink VARCHAR(500), FBLink VARCHAR(500), MobileNumberMaxLength INT,
    HelpDeskEmailId VARCHAR(200)
);

CREATE TABLE RewardPartner (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, CountryId INT, PartnerName VARCHAR(200)
);

CREATE TABLE PanelistUnsubscribeReason (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, PanelistId INT, ReasonId INT, Reason VARCHAR(500)
);

CREATE TABLE PanelistStatusLog (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, PanelistId INT, Status VARCHAR(50)
);

CREATE TABLE MobileVerificationTracking (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, PanelistId INT, CodeGenerated INT, Verified INT
);

CREATE TABLE Specialty (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, SpecialtyName VARCHAR(200)
);

CREATE TABLE SubSpecialty (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, SpecialtyId INT, SubSpecialtyName VARCHAR(200)
);

CREATE TABLE City (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, CountryId INT, CityName VARCHAR(100)
);

CREATE TABLE Operator (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, OperatorText VARCHAR(100), QuestionTypeID INT
);

CREATE TABLE InternalFields (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, QuestionTypeId TINYINT, FieldName VARCHAR(100),
    ColumnName VARCHAR(100)
);

CREATE TABLE Buckets (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, BucketName VARCHAR(200), Priority SMALLINT, IsIncluded BOOLEAN,
    Criteria TEXT, BucketGroupID INT
);

CREATE TABLE HybrideQuestion (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, QuestionText TEXT, ExpressionIdText TEXT
);

CREATE TABLE HybrideCriteriaExpressionElements (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, HybrideQuestionId INT, SelectedCriteriaExpression TEXT,
    Category INT, AnswerChoiceId INT, QuestionId INT, OperatorText VARCHAR(50)
);

CREATE TABLE SelectionCriteriaExpressionElement (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, SelectionCriteriaId INT, SelectedCriteriaExpression TEXT,
    Category INT, AnswerChoiceId INT, QuestionId INT, OperatorText VARCHAR(50)
);

CREATE TABLE SelectionCriteriaOthersExpressionElements (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, SelectionCriteriaOthersID INT,
    SelectedCriteriaOthersExpression TEXT, Category INT, AnswerChoiceId INT, QuestionId INT,
    OperatorText VARCHAR(50)
);

CREATE TABLE SelectionCriteriaExternalSample (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, SampleID INT, AnswerChoiceText TEXT, AnswerChoiceId INT,
    QuestionId INT, OperatorText VARCHAR(50), QuotaPercentage DECIMAL(18,2)
);

CREATE TABLE BucketGroup (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, GroupName VARCHAR(200)
);

CREATE TABLE SelectionCriteriaQuotaDistribution (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, SampleID INT, QuestionID INT, AnswerChoiceID INT,
    AnswerChoiceText VARCHAR(500), Quota DECIMAL(18,2), Counts INT
);

CREATE TABLE SelectionCriteriaNestedQuotaDistribution (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, SampleID INT, QuestionID VARCHAR(500), Criteria TEXT,
    AnswerChoiceID VARCHAR(500), Options TEXT, Quota DECIMAL(18,2), AnswerChoiceText TEXT,
    QlevelCount INT, IsOpenEnded BOOLEAN
);

CREATE TABLE SendOutReminderPanelist (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, PanelistId INT, CampaignId INT, SendOutId INT
);

CREATE TABLE RoutingPanelist (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, PanelistId INT, SampleId INT
);

CREATE TABLE PanelistNotifications (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, PanelistId INT, DeviceToken VARCHAR(300), Message TEXT,
    SampleId INT
);

CREATE TABLE SurveyStatus (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, StatusName VARCHAR(50)
);

CREATE TABLE SurveyPageLoadHistory (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, Mode TINYINT, CampaignId INT, PanelistCampaignId INT,
    IPAddress VARCHAR(50)
);

CREATE TABLE Language (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, LanguageName VARCHAR(100), LanguageCulture VARCHAR(20)
);

CREATE TABLE CampaignTheme (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, Type TINYINT, LanguageId INT, ThemeURL VARCHAR(500),
    ThemeName VARCHAR(200), IsDefault BOOLEAN, HeaderHTML TEXT, RightbarHTML TEXT, LefttbarHTML TEXT,
    FooterHTML TEXT
);

CREATE TABLE SendOutPECampaign (
    ID INT AUTO_INCREMENT PRIMARY KEY, CreatedDate DATETIME, ModifiedDate DATETIME, CreatedBy INT,
    ModifiedBy INT, IsActive BOOLEAN, PECampaignID INT, PanelistWhoFilledCampaign BOOLEAN,
    DateOfJoiningStart DATETIME, DateOfJoiningEnd DATETIME, MaxNumberOfRemindersSent INT
);

INSERT IGNORE INTO DrawFrequency (ID, Frequency, IsActive) VALUES (1, 'Weekly', 1), (2, 'Monthly', 1), (3, 'Quarterly', 1);
INSERT IGNORE INTO Operator (ID, OperatorText, QuestionTypeID) VALUES (1,'=',1),(2,'=',2),(3,'=',3),(4,'=',4),(5,'=',5),(6,'=',6),(7,'=',7),(8,'=',8);
INSERT IGNORE INTO QuestionCategory (ID, CategoryName) VALUES (1,'Geography'),(2,'Geo'),(3,'Secondary'),(4,'Internal Fields'),(5,'Child'),(6,'External');
INSERT IGNORE INTO SurveyStatus (ID, StatusName, IsActive) VALUES (1, 'Complete', 1), (2, 'Terminate', 1), (3, 'Quota full', 1), (4, 'Quality fail', 1), (5, 'Duplicate', 1);

-- A BOOLEAN column of a table-valued parameter, read as text (SqlHelper sends text as it is and a bool as a JSON
-- boolean): true/false in any case, or a number, as SQL Server converts text into a bit column.
CREATE FUNCTION TextBit(v VARCHAR(10)) RETURNS BOOLEAN DETERMINISTIC
    RETURN CASE WHEN LOWER(TRIM(v)) IN ('true', 'false') THEN LOWER(TRIM(v)) = 'true' ELSE TRIM(v) NOT IN ('', '0') END;
