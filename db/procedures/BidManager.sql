DELIMITER //
-- Shared by the bid wizard stages: saves the first row of @Bidtable when BidFlag is set (BidID 0
-- inserts, else updates), keeps the bid's revision (1 when none is given) and hands back the bid id.
CREATE PROCEDURE BidTableSave(IN Bidtable LONGTEXT, IN BidFlag BOOLEAN, INOUT RevisionId INT, OUT vBid INT)
BEGIN
    SET vBid = NULLIF(JSON_VALUE(Bidtable, '$[0].BidID'), 0);
    IF BidFlag AND JSON_LENGTH(Bidtable) > 0 THEN
        INSERT INTO Bid (BidID, AccountEntityID, BidExecutiveID, OppurtunityName, MethodologyID, TypeOfStudyID, RFPDescription,
            CurrencyID, CostingTemplateID, RateCardID, CreatedBy, CreatedDate, ModifiedBy, ModifiedDate, TermsandConditionsID,
            UniqueId, BidStatusID, IsActive, Comments, AllowAccessTo, ShowGrandTotal, ShowCompositeCPI, OfficeLocation, ClientName,
            ShowDataCollectionCosts, ClientFileName, OtherActivitiesComments, CurrencyConversioRate, RatecardGenpop, RatecardB2B,
            SalesOwner, StudyForm, TargetList, ProfitMargin)
        SELECT vBid, j.AccountEntityID, j.BidExecutiveID, j.OppurtunityName, j.MethodologyID, j.TypeOfStudyID, j.RFPDescription,
            j.CurrencyID, j.CostingTemplateID, j.RateCardID, j.CreatedBy, j.CreatedDate, j.ModifiedBy, j.ModifiedDate, j.TermsandConditionsID,
            COALESCE(NULLIF(j.UniqueId, '00000000-0000-0000-0000-000000000000'), UUID()), j.BIDStatusID, TextBit(j.IsActive), j.Comments, j.AllowAccessTo,
            TextBit(j.ShowGrandTotal), TextBit(j.ShowCompositeCPI), j.OfficeLocation, j.ClientName, TextBit(j.ShowDataCollectionCosts), j.ClientFileName,
            j.OtherActivitiesComments, j.CurrencyConversioRate, j.RatecardGenpop, j.RatecardB2B, j.SalesOwner, j.StudyForm, TextBit(j.TargetList), j.ProfitMargin
        FROM JSON_TABLE(Bidtable, '$[0]' COLUMNS(
            AccountEntityID INT PATH '$.AccountEntityID', BidExecutiveID INT PATH '$.BidExecutiveID',
            OppurtunityName VARCHAR(500) PATH '$.OppurtunityName', MethodologyID VARCHAR(100) PATH '$.MethodologyID',
            TypeOfStudyID INT PATH '$.TypeOfStudyID', RFPDescription TEXT PATH '$.RFPDescription', CurrencyID INT PATH '$.CurrencyID',
            CostingTemplateID INT PATH '$.CostingTemplateID', RateCardID INT PATH '$.RateCardID', CreatedBy INT PATH '$.CreatedBy',
            CreatedDate DATETIME PATH '$.CreatedDate', ModifiedBy INT PATH '$.ModifiedBy', ModifiedDate DATETIME PATH '$.ModifiedDate',
            TermsandConditionsID INT PATH '$.TermsandConditionsID', UniqueId VARCHAR(50) PATH '$.UniqueId', BIDStatusID INT PATH '$.BIDStatusID',
            IsActive VARCHAR(10) PATH '$.IsActive', Comments TEXT PATH '$.Comments', AllowAccessTo TEXT PATH '$.AllowAccessTo',
            ShowGrandTotal VARCHAR(10) PATH '$.ShowGrandTotal', ShowCompositeCPI VARCHAR(10) PATH '$.ShowCompositeCPI', OfficeLocation INT PATH '$.OfficeLocation',
            ClientName VARCHAR(500) PATH '$.ClientName', ShowDataCollectionCosts VARCHAR(10) PATH '$.ShowDataCollectionCosts',
            ClientFileName VARCHAR(500) PATH '$.ClientFileName', OtherActivitiesComments TEXT PATH '$.OtherActivitiesComments',
            CurrencyConversioRate DECIMAL(18,2) PATH '$.CurrencyConversioRate', RatecardGenpop INT PATH '$.RatecardGenpop',
            RatecardB2B INT PATH '$.RatecardB2B', SalesOwner INT PATH '$.SalesOwner', StudyForm INT PATH '$.StudyForm',
            TargetList VARCHAR(10) PATH '$.TargetList', ProfitMargin INT PATH '$.ProfitMargin')) j
        ON DUPLICATE KEY UPDATE Bid.AccountEntityID = VALUES(AccountEntityID), Bid.BidExecutiveID = VALUES(BidExecutiveID),
            Bid.OppurtunityName = VALUES(OppurtunityName), Bid.MethodologyID = VALUES(MethodologyID), Bid.TypeOfStudyID = VALUES(TypeOfStudyID),
            Bid.RFPDescription = VALUES(RFPDescription), Bid.CurrencyID = VALUES(CurrencyID), Bid.CostingTemplateID = VALUES(CostingTemplateID),
            Bid.RateCardID = VALUES(RateCardID), Bid.ModifiedBy = VALUES(ModifiedBy), Bid.ModifiedDate = VALUES(ModifiedDate),
            Bid.TermsandConditionsID = VALUES(TermsandConditionsID), Bid.BidStatusID = VALUES(BidStatusID), Bid.IsActive = VALUES(IsActive),
            Bid.Comments = VALUES(Comments), Bid.AllowAccessTo = VALUES(AllowAccessTo), Bid.ShowGrandTotal = VALUES(ShowGrandTotal),
            Bid.ShowCompositeCPI = VALUES(ShowCompositeCPI), Bid.OfficeLocation = VALUES(OfficeLocation), Bid.ClientName = VALUES(ClientName),
            Bid.ShowDataCollectionCosts = VALUES(ShowDataCollectionCosts), Bid.ClientFileName = VALUES(ClientFileName),
            Bid.OtherActivitiesComments = VALUES(OtherActivitiesComments), Bid.CurrencyConversioRate = VALUES(CurrencyConversioRate),
            Bid.RatecardGenpop = COALESCE(VALUES(RatecardGenpop), Bid.RatecardGenpop), Bid.RatecardB2B = COALESCE(VALUES(RatecardB2B), Bid.RatecardB2B),
            Bid.SalesOwner = COALESCE(VALUES(SalesOwner), Bid.SalesOwner), Bid.StudyForm = COALESCE(VALUES(StudyForm), Bid.StudyForm),
            Bid.TargetList = COALESCE(VALUES(TargetList), Bid.TargetList), Bid.ProfitMargin = COALESCE(VALUES(ProfitMargin), Bid.ProfitMargin);
        IF vBid IS NULL THEN
            SET vBid = LAST_INSERT_ID();
        END IF;
    END IF;
    UPDATE Bid b SET b.RevisionId = COALESCE(NULLIF(RevisionId, 0), b.RevisionId, 1) WHERE b.BidID = vBid;
    SELECT COALESCE(MAX(b.RevisionId), RevisionId) INTO RevisionId FROM Bid b WHERE b.BidID = vBid;
END //

CREATE PROCEDURE BidOtherCostSave(IN vBid INT, IN othercoststable LONGTEXT)
BEGIN
    DELETE FROM BidOtherCost WHERE BidOtherCost.BidID = vBid;
    INSERT INTO BidOtherCost (BidID, CostID, NumberOfMarkets, NumberOfWords, CostPerMarket, ToolID, ComplexityID, CostTypeID,
        TranslationText, NoOfCompletes, PerCompleteCost, NoOfOpenEnds, CostPerCodeOrOpenEnd, NoOfBanners, CostPerBanner, TotalCost, FieldTime)
    SELECT vBid, j.CostID, j.NumberOfMarkets, j.NumberOfWords, j.CostPerMarket, j.ToolID, j.ComplexityID, j.CostTypeID, j.TranslationText,
        j.NoOfCompletes, j.PerCompleteCost, j.NoOfOpenEnds, j.CostPerCodeOrOpenEnd, j.NoOfBanners, j.CostPerBanner, j.TotalCost, j.FieldTime
    FROM JSON_TABLE(othercoststable, '$[*]' COLUMNS(CostID INT PATH '$.CostID', NumberOfMarkets INT PATH '$.NumberOfMarkets',
        NumberOfWords INT PATH '$.NumberOfWords', CostPerMarket DECIMAL(18,2) PATH '$.CostPerMarket', ToolID INT PATH '$.ToolID',
        ComplexityID INT PATH '$.ComplexityID', CostTypeID INT PATH '$.CostTypeID', TranslationText TEXT PATH '$.TranslationText',
        NoOfCompletes INT PATH '$.NoOfCompletes', PerCompleteCost DECIMAL(18,2) PATH '$.PerCompleteCost', NoOfOpenEnds INT PATH '$.NoOfOpenEnds',
        CostPerCodeOrOpenEnd DECIMAL(18,2) PATH '$.CostPerCodeOrOpenEnd', NoOfBanners INT PATH '$.NoOfBanners',
        CostPerBanner DECIMAL(18,2) PATH '$.CostPerBanner', TotalCost DECIMAL(18,2) PATH '$.TotalCost', FieldTime VARCHAR(50) PATH '$.FieldTime')) j;
END //

CREATE PROCEDURE BidDocumentsSave(IN vBid INT, IN BidDocumentsLibrarytable LONGTEXT)
BEGIN
    DELETE FROM BidDocumentLibrary WHERE BidDocumentLibrary.BidID = vBid;
    INSERT INTO BidDocumentLibrary (BidID, DocumentsLinkID)
    SELECT vBid, j.DocumentsLinkID FROM JSON_TABLE(BidDocumentsLibrarytable, '$[*]' COLUMNS(DocumentsLinkID INT PATH '$.DocumentsLinkID')) j;
END //

-- The people to notify about a finalised bid: each address in its AllowAccessTo list.
CREATE PROCEDURE BidNotifyEmails(IN vBid INT)
BEGIN
    SELECT TRIM(j.email) AS email
    FROM Bid b, JSON_TABLE(CONCAT('["', REPLACE(REPLACE(COALESCE(b.AllowAccessTo, ''), '"', ''), ',', '","'), '"]'), '$[*]' COLUMNS(email VARCHAR(200) PATH '$')) j
    WHERE b.BidID = vBid AND TRIM(j.email) <> '';
END //

CREATE PROCEDURE getUniqueId(IN BidId INT)
BEGIN
    SELECT b.UniqueId FROM Bid b WHERE b.BidID = BidId;
END //

CREATE PROCEDURE spDeleteBid(IN BidId INT)
BEGIN
    DELETE FROM BidAudience WHERE BidAudience.BidID = BidId;
    DELETE FROM BidStandardTemplate WHERE BidStandardTemplate.BidID = BidId;
    DELETE FROM BidVendorCost WHERE BidVendorCost.BidID = BidId;
    DELETE FROM BidOtherCost WHERE BidOtherCost.BidID = BidId;
    DELETE FROM BidDocumentLibrary WHERE BidDocumentLibrary.BidID = BidId;
    DELETE FROM BidRolesAndResponsibilities WHERE BidRolesAndResponsibilities.BidID = BidId;
    DELETE FROM Bid WHERE Bid.BidID = BidId;
END //

-- Opening a bid moves a new one (status 1 or none) on to status 2, in progress.
CREATE PROCEDURE spchangebidstatus(IN BidId INT)
BEGIN
    UPDATE Bid b SET b.BidStatusID = 2, b.ModifiedDate = NOW() WHERE b.BidID = BidId AND COALESCE(b.BidStatusID, 1) <= 1;
END //

CREATE PROCEDURE getRfpDetails(IN UniqueId VARCHAR(100))
BEGIN
    SELECT b.* FROM Bid b WHERE b.UniqueId = UniqueId;
END //

CREATE PROCEDURE spGetBid(IN Bidid INT)
BEGIN
    SELECT b.* FROM Bid b WHERE b.BidID = Bidid;
    SELECT a.* FROM BidAudience a WHERE a.BidID = Bidid;
    SELECT s.* FROM BidStandardTemplate s WHERE s.BidID = Bidid;
    SELECT v.* FROM BidVendorCost v WHERE v.BidID = Bidid;
    SELECT o.* FROM BidOtherCost o WHERE o.BidID = Bidid;
    SELECT d.* FROM BidDocumentLibrary d WHERE d.BidID = Bidid;
    SELECT r.* FROM BidRolesAndResponsibilities r WHERE r.BidID = Bidid;
END //

-- The active bids the user created or whose AllowAccessTo list holds the user's e-mail address.
CREATE PROCEDURE spChkUsrAccessToBid(IN UserID INT)
BEGIN
    SELECT b.BidID, b.AccountEntityID, b.BidExecutiveID, b.OppurtunityName, b.MethodologyID, b.TypeOfStudyID, b.BidStatusID,
        b.AllowAccessTo, b.ClientName, b.CreatedBy, b.CreatedDate, b.IsActive
    FROM Bid b WHERE COALESCE(b.IsActive, 1) <> 0 AND (b.CreatedBy = UserID OR EXISTS (SELECT 1 FROM User u
        WHERE u.ID = UserID AND FIND_IN_SET(u.Email, REPLACE(COALESCE(b.AllowAccessTo, ''), ' ', '')) > 0))
    ORDER BY b.BidID;
END //

CREATE PROCEDURE spSaveBidBasicDetails_test(IN Bidtable LONGTEXT, IN BidAudience LONGTEXT, IN BidFlag BOOLEAN, IN BidAudienceFlag BOOLEAN,
    OUT BIDID INT, INOUT RevisionId INT)
BEGIN
    CALL BidTableSave(Bidtable, BidFlag, RevisionId, BIDID);
    IF BidAudienceFlag AND BIDID IS NOT NULL THEN
        DELETE FROM BidAudience WHERE BidAudience.BidID = BIDID;
        INSERT INTO BidAudience (BidID, AudienceID)
        SELECT BIDID, j.AudienceID FROM JSON_TABLE(BidAudience, '$[*]' COLUMNS(AudienceID INT PATH '$.AudienceID')) j;
    END IF;
END //

CREATE PROCEDURE spSaveBidVendorDataCollectionCosts_test(IN Bidtable LONGTEXT, IN StandardTemplatetable LONGTEXT, IN BidVendorCost LONGTEXT,
    IN BidFlag BOOLEAN, IN StandardtmpFlag BOOLEAN, IN vendorFlag BOOLEAN, OUT BIDID INT, INOUT RevisionId INT)
BEGIN
    CALL BidTableSave(Bidtable, BidFlag, RevisionId, BIDID);
    IF StandardtmpFlag THEN
        DELETE FROM BidStandardTemplate WHERE BidStandardTemplate.BidID = BIDID;
        INSERT INTO BidStandardTemplate (BidID, MarketID, AudienceId, AudienceSegment, IR, CompletesRequired, Feasibility, LOIinminutes, CPI, TotalCosts, FieldTime, TableName)
        SELECT COALESCE(BIDID, j.BidID), j.MarketID, j.AudienceId, j.AudienceSegment, j.IR, j.CompletesRequired, j.Feasibility, j.LOIinminutes, j.CPI, j.TotalCosts, j.FieldTime, j.TableName
        FROM JSON_TABLE(StandardTemplatetable, '$[*]' COLUMNS(BidID INT PATH '$.BidID', MarketID INT PATH '$.MarketID', AudienceId INT PATH '$.AudienceId',
            AudienceSegment VARCHAR(200) PATH '$.AudienceSegment', IR VARCHAR(50) PATH '$.IR', CompletesRequired VARCHAR(50) PATH '$.CompletesRequired',
            Feasibility VARCHAR(50) PATH '$.Feasibility', LOIinminutes VARCHAR(50) PATH '$.LOIinminutes', CPI VARCHAR(50) PATH '$.CPI',
            TotalCosts VARCHAR(50) PATH '$.TotalCosts', FieldTime VARCHAR(50) PATH '$.FieldTime', TableName VARCHAR(200) PATH '$.TableName')) j;
    END IF;
    IF vendorFlag THEN
        DELETE FROM BidVendorCost WHERE BidVendorCost.BidID = BIDID;
        INSERT INTO BidVendorCost (BidID, MarketID, VendorID, CompletesRequired, CompletesFeasible, CurrencyID, CPI, TotalCost, LOI, CPI_BA,
            MethodologyId, Ir, AudienceId, Margin, TotalCostVendor, VendorCompletesFeasible, AudienceSegment)
        SELECT COALESCE(BIDID, NULLIF(j.BIDID, 0)), j.MarketID, j.VendorID, j.CompletesRequired, j.CompletesFeasible, j.CurrencyID, j.CPI, j.TotalCost, j.LOI, j.CPI_BA,
            j.MethodologyId, j.ir, j.AudienceId, j.Margin, j.TotalCostVendor, j.vendorCompletesFeasible, j.AudienceSegment
        FROM JSON_TABLE(BidVendorCost, '$[*]' COLUMNS(MarketID INT PATH '$.MarketID', VendorID INT PATH '$.VendorID',
            CompletesRequired VARCHAR(50) PATH '$.CompletesRequired', CompletesFeasible VARCHAR(50) PATH '$.CompletesFeasible',
            CurrencyID INT PATH '$.CurrencyID', CPI VARCHAR(50) PATH '$.CPI', TotalCost DECIMAL(18,2) PATH '$.TotalCost', BIDID INT PATH '$.BIDID',
            LOI VARCHAR(50) PATH '$.LOI', CPI_BA VARCHAR(50) PATH '$.CPI_BA', MethodologyId INT PATH '$.MethodologyId', ir VARCHAR(50) PATH '$.ir',
            AudienceId INT PATH '$.AudienceId', Margin TINYINT PATH '$.Margin', TotalCostVendor DECIMAL(18,2) PATH '$.TotalCostVendor',
            vendorCompletesFeasible VARCHAR(50) PATH '$.vendorCompletesFeasible', AudienceSegment VARCHAR(200) PATH '$.AudienceSegment')) j;
    END IF;
END //

CREATE PROCEDURE spSaveBidOtherCosts_test(IN Bidtable LONGTEXT, IN othercoststable LONGTEXT, IN BidFlag BOOLEAN, IN OthercostFlag BOOLEAN,
    OUT BIDID INT, INOUT RevisionId INT)
BEGIN
    CALL BidTableSave(Bidtable, BidFlag, RevisionId, BIDID);
    IF OthercostFlag AND BIDID IS NOT NULL THEN
        CALL BidOtherCostSave(BIDID, othercoststable);
    END IF;
END //

CREATE PROCEDURE spSaveFullServiceBidFinalDetails_test(IN Bidtable LONGTEXT, IN othercoststable LONGTEXT, IN BidDocumentsLibrarytable LONGTEXT,
    IN Bidroleandresponsibility LONGTEXT, IN BidFlag BOOLEAN, IN BidDocFlag BOOLEAN, IN othrcstFlag BOOLEAN, IN BidRRFlag BOOLEAN,
    OUT BIDID INT, INOUT RevisionId INT)
BEGIN
    CALL BidTableSave(Bidtable, BidFlag, RevisionId, BIDID);
    IF othrcstFlag AND BIDID IS NOT NULL THEN
        CALL BidOtherCostSave(BIDID, othercoststable);
    END IF;
    IF BidDocFlag AND BIDID IS NOT NULL THEN
        CALL BidDocumentsSave(BIDID, BidDocumentsLibrarytable);
    END IF;
    IF BidRRFlag AND BIDID IS NOT NULL THEN
        DELETE FROM BidRolesAndResponsibilities WHERE BidRolesAndResponsibilities.BidID = BIDID;
        INSERT INTO BidRolesAndResponsibilities (BidID, RolesAndResponsibilitiesID, IsBArole)
        SELECT BIDID, j.RolesAndResponsbilitiesID, TextBit(j.IsBArole) FROM JSON_TABLE(Bidroleandresponsibility, '$[*]' COLUMNS(
            RolesAndResponsbilitiesID INT PATH '$.RolesAndResponsbilitiesID', IsBArole VARCHAR(10) PATH '$.IsBArole')) j;
    END IF;
    CALL BidNotifyEmails(BIDID);
END //

CREATE PROCEDURE spSaveSampleOnlyBidFinalDetails_test(IN Bidtable LONGTEXT, IN BidDocumentsLibrarytable LONGTEXT, IN BidFlag BOOLEAN,
    IN BidDocFlag BOOLEAN, OUT BIDID INT, INOUT RevisionId INT)
BEGIN
    CALL BidTableSave(Bidtable, BidFlag, RevisionId, BIDID);
    IF BidDocFlag AND BIDID IS NOT NULL THEN
        CALL BidDocumentsSave(BIDID, BidDocumentsLibrarytable);
    END IF;
    CALL BidNotifyEmails(BIDID);
END //

CREATE PROCEDURE spUpdateAllowAccessForBid(IN UID INT, IN Allowaccessto TEXT)
BEGIN
    UPDATE Bid b SET b.AllowAccessTo = Allowaccessto WHERE b.BidID = UID;
END //

CREATE PROCEDURE spGetBidAccessDetails(IN UID INT)
BEGIN
    SELECT b.AllowAccessTo FROM Bid b WHERE b.BidID = UID;
END //

-- Imports HealthSight RFPs: one new bid per @Bidtable row, HsBidID keeping the row's BidID, which
-- the child rows carry to name their bid.
CREATE PROCEDURE SaveHealthSightRfp(IN Bidtable LONGTEXT, IN StandardTemplatetable LONGTEXT, IN BidAudience LONGTEXT, IN BidVendorCost LONGTEXT,
    IN BidDocumentLibrary LONGTEXT, IN OtherCost LONGTEXT, IN RolesandResponsibilities LONGTEXT)
BEGIN
    DECLARE vFirst INT;
    DROP TEMPORARY TABLE IF EXISTS HsBid;
    SELECT COALESCE(MAX(b.BidID), 0) INTO vFirst FROM Bid b;
    INSERT INTO Bid (HsBidID, AccountEntityID, BidExecutiveID, OppurtunityName, MethodologyID, TypeOfStudyID, RFPDescription, CurrencyID,
        CostingTemplateID, RateCardID, HsCreatedBy, CreatedDate, ModifiedBy, ModifiedDate, TermsandConditionsID, UniqueId, BidStatusID, IsActive,
        Comments, AllowAccessTo, ShowGrandTotal, ShowCompositeCPI, OfficeLocation, ClientName, ShowDataCollectionCosts, ClientFileName,
        OtherActivitiesComments, CurrencyConversioRate, RatecardGenpop, RatecardB2B, SalesOwner, StudyForm, TargetList, ProfitMargin, BidUniqueId, EmailId, RevisionId)
    SELECT j.BidID, j.AccountEntityID, j.BidExecutiveID, j.OppurtunityName, j.MethodologyID, j.TypeOfStudyID, j.RFPDescription, j.CurrencyID,
        j.CostingTemplateID, j.RateCardID, j.CreatedBy, j.CreatedDate, j.ModifiedBy, j.ModifiedDate, j.TermsandConditionsID, j.UniqueId, j.BIDStatusID, TextBit(j.IsActive),
        j.Comments, j.AllowAccessTo, TextBit(j.ShowGrandTotal), TextBit(j.ShowCompositeCPI), j.OfficeLocation, j.ClientName, TextBit(j.ShowDataCollectionCosts), j.ClientFileName,
        j.OtherActivitiesComments, j.CurrencyConversioRate, j.RatecardGenpop, j.RatecardB2B, j.SalesOwner, j.StudyForm, TextBit(j.TargetList), j.ProfitMargin, j.BidUniqueId, j.EmailId, 1
    FROM JSON_TABLE(Bidtable, '$[*]' COLUMNS(BidID INT PATH '$.BidID',
        AccountEntityID INT PATH '$.AccountEntityID', BidExecutiveID INT PATH '$.BidExecutiveID',
        OppurtunityName VARCHAR(500) PATH '$.OppurtunityName', MethodologyID VARCHAR(100) PATH '$.MethodologyID',
        TypeOfStudyID INT PATH '$.TypeOfStudyID', RFPDescription TEXT PATH '$.RFPDescription', CurrencyID INT PATH '$.CurrencyID',
        CostingTemplateID INT PATH '$.CostingTemplateID', RateCardID INT PATH '$.RateCardID', CreatedBy VARCHAR(200) PATH '$.CreatedBy',
        CreatedDate DATETIME PATH '$.CreatedDate', ModifiedBy INT PATH '$.ModifiedBy', ModifiedDate DATETIME PATH '$.ModifiedDate',
        TermsandConditionsID INT PATH '$.TermsandConditionsID', UniqueId VARCHAR(50) PATH '$.UniqueId', BIDStatusID INT PATH '$.BIDStatusID',
        IsActive VARCHAR(10) PATH '$.IsActive', Comments TEXT PATH '$.Comments', AllowAccessTo TEXT PATH '$.AllowAccessTo',
        ShowGrandTotal VARCHAR(10) PATH '$.ShowGrandTotal', ShowCompositeCPI VARCHAR(10) PATH '$.ShowCompositeCPI', OfficeLocation INT PATH '$.OfficeLocation',
        ClientName VARCHAR(500) PATH '$.ClientName', ShowDataCollectionCosts VARCHAR(10) PATH '$.ShowDataCollectionCosts',
        ClientFileName VARCHAR(500) PATH '$.ClientFileName', OtherActivitiesComments TEXT PATH '$.OtherActivitiesComments',
        CurrencyConversioRate DECIMAL(18,2) PATH '$.CurrencyConversioRate', RatecardGenpop INT PATH '$.RatecardGenpop',
        RatecardB2B INT PATH '$.RatecardB2B', SalesOwner INT PATH '$.SalesOwner', StudyForm INT PATH '$.StudyForm',
        TargetList VARCHAR(10) PATH '$.TargetList', ProfitMargin INT PATH '$.ProfitMargin', BidUniqueId VARCHAR(100) PATH '$.BidUniqueId',
        EmailId VARCHAR(200) PATH '$.EmailId')) j;
    CREATE TEMPORARY TABLE HsBid AS SELECT b.BidID, b.HsBidID FROM Bid b WHERE b.BidID > vFirst AND b.HsBidID IS NOT NULL;
    INSERT INTO BidAudience (BidID, AudienceID)
    SELECT h.BidID, j.AudienceID FROM JSON_TABLE(BidAudience, '$[*]' COLUMNS(BidID INT PATH '$.BidID', AudienceID INT PATH '$.AudienceID')) j
    JOIN HsBid h ON h.HsBidID = j.BidID;
    INSERT INTO BidStandardTemplate (BidID, MarketID, AudienceId, AudienceSegment, IR, CompletesRequired, Feasibility, LOIinminutes, CPI, RC, IC, PMfee,
        IsOtherPhysician, TotalCosts, FieldTime, TableName, TableID, IsIncluded)
    SELECT h.BidID, j.MarketID, j.AudienceId, j.AudienceSegment, j.IR, j.CompletesRequired, j.Feasibility, j.LOIinminutes, j.CPI, j.RC, j.IC, j.PMfee,
        TextBit(j.IsOtherPhysician), j.TotalCosts, j.FieldTime, j.TableName, j.TableId, TextBit(j.IsIncluded)
    FROM JSON_TABLE(StandardTemplatetable, '$[*]' COLUMNS(BidID INT PATH '$.BidID', MarketID INT PATH '$.MarketID', AudienceId INT PATH '$.AudienceId',
        AudienceSegment VARCHAR(200) PATH '$.AudienceSegment', IR VARCHAR(50) PATH '$.IR', CompletesRequired VARCHAR(50) PATH '$.CompletesRequired',
        Feasibility VARCHAR(50) PATH '$.Feasibility', LOIinminutes VARCHAR(50) PATH '$.LOIinminutes', CPI VARCHAR(50) PATH '$.CPI',
        RC VARCHAR(50) PATH '$.RC', IC VARCHAR(50) PATH '$.IC', PMfee VARCHAR(50) PATH '$.PMfee', IsOtherPhysician VARCHAR(10) PATH '$.IsOtherPhysician',
        TotalCosts VARCHAR(50) PATH '$.TotalCosts', FieldTime VARCHAR(50) PATH '$.FieldTime', TableName VARCHAR(200) PATH '$.TableName',
        TableId INT PATH '$.TableId', IsIncluded VARCHAR(10) PATH '$.IsIncluded')) j
    JOIN HsBid h ON h.HsBidID = j.BidID;
    INSERT INTO BidVendorCost (BidID, MarketID, VendorID, CompletesRequired, CompletesFeasible, CurrencyID, CPI, TotalCost, LOI, CPI_BA,
        MethodologyId, Ir, AudienceId, Margin, TotalCostVendor, VendorCompletesFeasible, AudienceSegment)
    SELECT h.BidID, j.MarketID, j.VendorID, j.CompletesRequired, j.CompletesFeasible, j.CurrencyID, j.CPI, j.TotalCost, j.LOI, j.CPI_BA,
        j.MethodologyId, j.ir, j.AudienceId, j.Margin, j.TotalCostVendor, j.vendorCompletesFeasible, j.AudienceSegment
    FROM JSON_TABLE(BidVendorCost, '$[*]' COLUMNS(MarketID INT PATH '$.MarketID', VendorID INT PATH '$.VendorID',
        CompletesRequired VARCHAR(50) PATH '$.CompletesRequired', CompletesFeasible VARCHAR(50) PATH '$.CompletesFeasible',
        CurrencyID INT PATH '$.CurrencyID', CPI VARCHAR(50) PATH '$.CPI', TotalCost DECIMAL(18,2) PATH '$.TotalCost', BIDID INT PATH '$.BIDID',
        LOI VARCHAR(50) PATH '$.LOI', CPI_BA VARCHAR(50) PATH '$.CPI_BA', MethodologyId INT PATH '$.MethodologyId', ir VARCHAR(50) PATH '$.ir',
        AudienceId INT PATH '$.AudienceId', Margin TINYINT PATH '$.Margin', TotalCostVendor DECIMAL(18,2) PATH '$.TotalCostVendor',
        vendorCompletesFeasible VARCHAR(50) PATH '$.vendorCompletesFeasible', AudienceSegment VARCHAR(200) PATH '$.AudienceSegment')) j
    JOIN HsBid h ON h.HsBidID = j.BIDID;
    INSERT INTO BidOtherCost (BidID, CostID, NumberOfMarkets, NumberOfWords, CostPerMarket, ToolID, ComplexityID, CostTypeID,
        TranslationText, NoOfCompletes, PerCompleteCost, NoOfOpenEnds, CostPerCodeOrOpenEnd, NoOfBanners, CostPerBanner, TotalCost, FieldTime)
    SELECT h.BidID, j.CostID, j.NumberOfMarkets, j.NumberOfWords, j.CostPerMarket, j.ToolID, j.ComplexityID, j.CostTypeID, j.TranslationText,
        j.NoOfCompletes, j.PerCompleteCost, j.NoOfOpenEnds, j.CostPerCodeOrOpenEnd, j.NoOfBanners, j.CostPerBanner, j.TotalCost, j.FieldTime
    FROM JSON_TABLE(OtherCost, '$[*]' COLUMNS(BidID INT PATH '$.BidID', CostID INT PATH '$.CostID', NumberOfMarkets INT PATH '$.NumberOfMarkets',
        NumberOfWords INT PATH '$.NumberOfWords', CostPerMarket DECIMAL(18,2) PATH '$.CostPerMarket', ToolID INT PATH '$.ToolID',
        ComplexityID INT PATH '$.ComplexityID', CostTypeID INT PATH '$.CostTypeID', TranslationText TEXT PATH '$.TranslationText',
        NoOfCompletes INT PATH '$.NoOfCompletes', PerCompleteCost DECIMAL(18,2) PATH '$.PerCompleteCost', NoOfOpenEnds INT PATH '$.NoOfOpenEnds',
        CostPerCodeOrOpenEnd DECIMAL(18,2) PATH '$.CostPerCodeOrOpenEnd', NoOfBanners INT PATH '$.NoOfBanners',
        CostPerBanner DECIMAL(18,2) PATH '$.CostPerBanner', TotalCost DECIMAL(18,2) PATH '$.TotalCost', FieldTime VARCHAR(50) PATH '$.FieldTime')) j
    JOIN HsBid h ON h.HsBidID = j.BidID;
    INSERT INTO BidDocumentLibrary (BidID, DocumentsLinkID)
    SELECT h.BidID, j.DocumentsLinkID FROM JSON_TABLE(BidDocumentLibrary, '$[*]' COLUMNS(BidID INT PATH '$.BidID', DocumentsLinkID INT PATH '$.DocumentsLinkID')) j
    JOIN HsBid h ON h.HsBidID = j.BidID;
    INSERT INTO BidRolesAndResponsibilities (BidID, RolesAndResponsibilitiesID, IsBArole)
    SELECT h.BidID, j.RolesAndResponsbilitiesID, TextBit(j.IsBArole) FROM JSON_TABLE(RolesandResponsibilities, '$[*]' COLUMNS(ID INT PATH '$.ID',
        RolesAndResponsbilitiesID INT PATH '$.RolesAndResponsbilitiesID', IsBArole VARCHAR(10) PATH '$.IsBArole')) j
    JOIN HsBid h ON h.HsBidID = j.ID;
    SELECT h.BidID, h.HsBidID FROM HsBid h;
    DROP TEMPORARY TABLE HsBid;
END //

CREATE PROCEDURE GetHsRfpCreatedBy(IN hsBidid INT)
BEGIN
    SELECT b.EmailId FROM Bid b WHERE b.HsBidID = hsBidid ORDER BY b.BidID DESC LIMIT 1;
END //

CREATE PROCEDURE spSaveBidFile(IN BIDID INT, IN fileName VARCHAR(500))
BEGIN
    UPDATE Bid b SET b.ClientFileName = fileName WHERE b.BidID = BIDID;
END //

CREATE PROCEDURE spUpdateHSbidStatus(IN HsBIDID INT, IN BidStatus INT)
BEGIN
    UPDATE Bid b SET b.BidStatusID = BidStatus WHERE b.HsBidID = HsBIDID;
END //

CREATE PROCEDURE spUpdateBidFollowUp(IN BidId INT, IN FollowupStatus INT, IN Remarks TEXT)
BEGIN
    UPDATE Bid b SET b.FollowupStatus = FollowupStatus, b.Remarks = Remarks WHERE b.BidID = BidId;
END //
DELIMITER ;
