DELIMITER //
-- QuestionGet serves QuestionManager (filters, mapped question, grid sub-questions with @GroupId:
-- two result sets), XQuestionManager.GetQuestions and BaseParentChildEntity.QlibquestionGET
-- (called as Questionget: procedure names are case-insensitive here).
CREATE PROCEDURE QuestionGet(ID INT, OldFeatureID INT, QuestionCategoryId INT, QuestionTypeId INT,
    QuestionName VARCHAR(255), QuestionText TEXT, IsMappedQuestion INT, GroupId INT, LanguageId INT)
BEGIN
    IF GroupId IS NOT NULL THEN
        SELECT q.ID, q.QuestionName, COALESCE(qt.QuestionText, q.QuestionText) AS QuestionText,
               COALESCE(qt.Instructions, q.Instructions) AS Instructions, q.QuestionCategoryId, q.QuestionTypeId,
               q.IsRandom, q.IsHtmlType, q.IsGridType, q.GroupId, q.IsActive
        FROM Question q
        LEFT JOIN QuestionTranslation qt ON qt.QuestionId = q.ID AND qt.LanguageId = LanguageId
        WHERE q.GroupId = GroupId AND COALESCE(q.IsActive, 1) = 1
        ORDER BY q.ID;
        SELECT ac.ID, ac.QuestionId AS QId, COALESCE(act.AnswerChoiceText, ac.AnswerChoiceText) AS AnswerChoiceText,
               ac.AnswerChoiceSequence, ac.IsThisDefaultAnswer, ac.IsNoneoftheAbove, ac.ParentAnswerChoice,
               ac.KeepPosition, ac.BeforeAnswerText, ac.IsActive
        FROM AnswerChoice ac
        JOIN Question q ON q.ID = ac.QuestionId
        LEFT JOIN AnswerChoiceTranslation act ON act.AnswerChoiceId = ac.ID AND act.LanguageId = LanguageId
        WHERE q.GroupId = GroupId AND COALESCE(q.IsActive, 1) = 1
        ORDER BY ac.QuestionId, ac.AnswerChoiceSequence, ac.ID;
    ELSE
        SELECT q.ID, q.QuestionName, q.QuestionText, q.Instructions,
               COALESCE(q.QuestionCategoryId, 0) AS QuestionCategoryId, COALESCE(q.QuestionTypeId, 0) AS QuestionTypeId,
               q.OldFeatureID, q.IsRandom, q.IsHtmlType, q.IsGridType, q.GroupId, q.GridTypeSchema,
               q.TextBeforeAnswer, q.TextAfterAnswer, q.CreatedDate, q.CreatedBy, q.ModifiedDate, q.ModifiedBy, q.IsActive,
               c.CategoryName AS QuestionCategory, t.Name AS QuestionType
        FROM Question q
        LEFT JOIN QuestionCategory c ON c.ID = q.QuestionCategoryId
        LEFT JOIN QuestionType t ON t.ID = q.QuestionTypeId
        WHERE (ID IS NULL OR ID = 0 OR q.ID = ID)
          AND (OldFeatureID IS NULL OR OldFeatureID = 0 OR q.OldFeatureID = OldFeatureID)
          AND (QuestionCategoryId IS NULL OR QuestionCategoryId = 0 OR q.QuestionCategoryId = QuestionCategoryId)
          AND (QuestionTypeId IS NULL OR QuestionTypeId = 0 OR q.QuestionTypeId = QuestionTypeId)
          AND (QuestionName IS NULL OR QuestionName = '' OR q.QuestionName LIKE CONCAT('%', QuestionName, '%'))
          AND (QuestionText IS NULL OR QuestionText = '' OR q.QuestionText LIKE CONCAT('%', QuestionText, '%'))
        ORDER BY q.ID;
    END IF;
END //

CREATE PROCEDURE GetQuestion(ID INT, OldFeatureID INT, QuestionCategoryId INT, QuestionTypeId INT,
    QuestionName VARCHAR(255), QuestionText TEXT, IsMappedQuestion INT)
BEGIN
    CALL QuestionGet(ID, OldFeatureID, QuestionCategoryId, QuestionTypeId, QuestionName, QuestionText, IsMappedQuestion, NULL, NULL);
END //

CREATE PROCEDURE AnswerChoiceGet(QuestionId INT)
BEGIN
    SELECT ac.ID, ac.AnswerChoiceSequence, ac.AnswerChoiceText, COALESCE(ac.IsThisDefaultAnswer, 0) AS IsThisDefaultAnswer,
           COALESCE(ac.IsNoneoftheAbove, 0) AS IsNoneoftheAbove, COALESCE(ac.KeepPosition, 0) AS KeepPosition,
           ac.ParentAnswerChoice, ac.BeforeAnswerText, ac.CreatedDate, ac.CreatedBy, ac.ModifiedDate, ac.ModifiedBy, ac.IsActive
    FROM AnswerChoice ac
    WHERE ac.QuestionId = QuestionId
    ORDER BY ac.AnswerChoiceSequence, ac.ID;
END //

CREATE PROCEDURE GetAnswerChoice(QuestionId INT)
BEGIN
    CALL AnswerChoiceGet(QuestionId);
END //

CREATE PROCEDURE QuestionSearchByIdandTextGet(SearchText VARCHAR(255), Category INT)
BEGIN
    SELECT q.ID, q.QuestionName
    FROM Question q
    WHERE (SearchText IS NULL OR SearchText = '' OR CAST(q.ID AS CHAR) = SearchText
           OR q.QuestionName LIKE CONCAT('%', SearchText, '%') OR q.QuestionText LIKE CONCAT('%', SearchText, '%'))
      AND (Category IS NULL OR Category = 0 OR q.QuestionCategoryId = Category)
    ORDER BY q.ID;
END //

CREATE PROCEDURE QuestionQueryBuilderGet(ID INT, QuestionName VARCHAR(255), QuestionText TEXT, QuestionCategoryId INT)
BEGIN
    SELECT q.ID, q.QuestionName
    FROM Question q
    WHERE COALESCE(q.IsActive, 1) = 1
      AND (ID IS NULL OR ID = 0 OR q.ID = ID)
      AND (QuestionName IS NULL OR QuestionName = '' OR q.QuestionName LIKE CONCAT('%', QuestionName, '%'))
      AND (QuestionText IS NULL OR QuestionText = '' OR q.QuestionText LIKE CONCAT('%', QuestionText, '%'))
      AND (QuestionCategoryId IS NULL OR QuestionCategoryId = 0 OR q.QuestionCategoryId = QuestionCategoryId)
    ORDER BY q.ID;
END //

CREATE PROCEDURE GetAllQuestionsWithCategory()
BEGIN
    SELECT q.ID, q.QuestionName, q.QuestionText, q.QuestionCategoryId, c.CategoryName AS QuestionCategory, q.QuestionTypeId
    FROM Question q
    LEFT JOIN QuestionCategory c ON c.ID = q.QuestionCategoryId
    WHERE COALESCE(q.IsActive, 1) = 1
    ORDER BY c.CategoryName, q.ID;
END //

-- Internal fields (category 4) are not asked of an external sample.
CREATE PROCEDURE GetAllQuestionsForExternalSampleWithCategory()
BEGIN
    SELECT q.ID, q.QuestionName, q.QuestionText, q.QuestionCategoryId, c.CategoryName AS QuestionCategory, q.QuestionTypeId
    FROM Question q
    LEFT JOIN QuestionCategory c ON c.ID = q.QuestionCategoryId
    WHERE COALESCE(q.IsActive, 1) = 1 AND COALESCE(q.QuestionCategoryId, 0) <> 4
    ORDER BY c.CategoryName, q.ID;
END //

-- Saves the question, then its answer choices from the @AnswerChoice rows (ID 0: new), and
-- returns the question's ID.
CREATE PROCEDURE QuestionSave(ID INT, QuestionCategoryId INT, QuestionTypeId INT, QuestionName VARCHAR(255),
    QuestionText TEXT, Instructions TEXT, CreatedDate DATETIME, CreatedBy INT, ModifiedDate DATETIME, ModifiedBy INT,
    IsActive BOOLEAN, AnswerChoice LONGTEXT, IsRandom BOOLEAN, IsGridType BOOLEAN, GroupId INT, IsHtmlType BOOLEAN,
    TextBeforeAnswer TEXT, TextAfterAnswer TEXT)
BEGIN
    DECLARE vId INT DEFAULT ID;
    IF vId IS NULL OR vId = 0 THEN
        INSERT INTO Question (QuestionCategoryId, QuestionTypeId, QuestionName, QuestionText, Instructions, CreatedDate,
            CreatedBy, IsActive, IsRandom, IsGridType, GroupId, IsHtmlType, TextBeforeAnswer, TextAfterAnswer)
        VALUES (QuestionCategoryId, QuestionTypeId, QuestionName, QuestionText, Instructions, COALESCE(CreatedDate, NOW()),
            CreatedBy, COALESCE(IsActive, 1), IsRandom, IsGridType, GroupId, IsHtmlType, TextBeforeAnswer, TextAfterAnswer);
        SET vId = LAST_INSERT_ID();
    ELSE
        UPDATE Question q SET q.QuestionCategoryId = QuestionCategoryId, q.QuestionTypeId = QuestionTypeId,
            q.QuestionName = QuestionName, q.QuestionText = QuestionText, q.Instructions = Instructions,
            q.ModifiedDate = COALESCE(ModifiedDate, NOW()), q.ModifiedBy = ModifiedBy, q.IsActive = COALESCE(IsActive, q.IsActive),
            q.IsRandom = IsRandom, q.IsGridType = IsGridType, q.GroupId = GroupId, q.IsHtmlType = IsHtmlType,
            q.TextBeforeAnswer = TextBeforeAnswer, q.TextAfterAnswer = TextAfterAnswer
        WHERE q.ID = vId;
    END IF;
    UPDATE AnswerChoice ac
    JOIN JSON_TABLE(COALESCE(AnswerChoice, '[]'), '$[*]' COLUMNS (ID INT PATH '$.ID', Seq SMALLINT PATH '$.AnswerChoiceSequence',
        Txt TEXT PATH '$.AnswerChoiceText', IsDefault VARCHAR(10) PATH '$.IsThisDefaultAnswer', MBy INT PATH '$.ModifiedBy',
        MDate DATETIME PATH '$.ModifiedDate', Active VARCHAR(10) PATH '$.IsActive', NoneAbove VARCHAR(10) PATH '$.IsNoneoftheAbove',
        Parent INT PATH '$.ParentAnswerChoice', Keep VARCHAR(10) PATH '$.KeepPosition', BeforeTxt TEXT PATH '$.BeforeAnswerText')) j
        ON j.ID = ac.ID
    SET ac.AnswerChoiceSequence = j.Seq, ac.AnswerChoiceText = j.Txt, ac.IsThisDefaultAnswer = TextBit(j.IsDefault),
        ac.ModifiedBy = j.MBy, ac.ModifiedDate = COALESCE(j.MDate, NOW()), ac.IsActive = COALESCE(TextBit(j.Active), ac.IsActive),
        ac.IsNoneoftheAbove = TextBit(j.NoneAbove), ac.ParentAnswerChoice = j.Parent, ac.KeepPosition = TextBit(j.Keep), ac.BeforeAnswerText = j.BeforeTxt
    WHERE ac.QuestionId = vId;
    INSERT INTO AnswerChoice (QuestionId, AnswerChoiceSequence, AnswerChoiceText, IsThisDefaultAnswer, CreatedBy, CreatedDate,
        IsActive, IsNoneoftheAbove, ParentAnswerChoice, KeepPosition, BeforeAnswerText)
    SELECT vId, j.Seq, j.Txt, TextBit(j.IsDefault), j.CBy, COALESCE(j.CDate, NOW()), COALESCE(TextBit(j.Active), 1), TextBit(j.NoneAbove), j.Parent, TextBit(j.Keep), j.BeforeTxt
    FROM JSON_TABLE(COALESCE(AnswerChoice, '[]'), '$[*]' COLUMNS (ID INT PATH '$.ID', Seq SMALLINT PATH '$.AnswerChoiceSequence',
        Txt TEXT PATH '$.AnswerChoiceText', IsDefault VARCHAR(10) PATH '$.IsThisDefaultAnswer', CBy INT PATH '$.CreatedBy',
        CDate DATETIME PATH '$.CreatedDate', Active VARCHAR(10) PATH '$.IsActive', NoneAbove VARCHAR(10) PATH '$.IsNoneoftheAbove',
        Parent INT PATH '$.ParentAnswerChoice', Keep VARCHAR(10) PATH '$.KeepPosition', BeforeTxt TEXT PATH '$.BeforeAnswerText')) j
    WHERE COALESCE(j.ID, 0) = 0;
    SELECT vId AS ID;
END //

CREATE PROCEDURE QuestionDelete(QuestionID INT, ModifiedBy INT, ModifiedDate DATETIME, IsActive BOOLEAN)
BEGIN
    UPDATE Question q SET q.IsActive = COALESCE(IsActive, 0), q.ModifiedBy = ModifiedBy, q.ModifiedDate = COALESCE(ModifiedDate, NOW())
    WHERE q.ID = QuestionID;
END //

CREATE PROCEDURE QuestionGridTypeDelete(QuestionID INT, ModifiedBy INT)
BEGIN
    UPDATE Question q SET q.IsActive = 0, q.ModifiedBy = ModifiedBy, q.ModifiedDate = NOW() WHERE q.ID = QuestionID;
END //

CREATE PROCEDURE AnswerChoiceDelete(AnswerChoiceID INT, QuestionID INT, ModifiedBy INT)
BEGIN
    DELETE ac FROM AnswerChoice ac WHERE ac.ID = AnswerChoiceID AND ac.QuestionId = QuestionID;
END //

-- A grid column: the parent choice and the sub-questions' choices made from it.
CREATE PROCEDURE AnswerChoiceGridTypeDelete(ParentAnswerChoiceID INT, ModifiedBy INT)
BEGIN
    DELETE ac FROM AnswerChoice ac WHERE ac.ID = ParentAnswerChoiceID OR ac.ParentAnswerChoice = ParentAnswerChoiceID;
END //

CREATE PROCEDURE QuestionGridTypeSchemaSave(GroupId INT, GridTypeSchema TEXT)
BEGIN
    UPDATE Question q SET q.GridTypeSchema = GridTypeSchema WHERE q.ID = GroupId;
END //

-- The Is*PanelistAssociated checks count panelist answers (PanelistProfilingData; a multiple
-- answer is a comma list of answer choice IDs).
CREATE PROCEDURE IsQuestionPanelistAssociated(QuestionID INT)
BEGIN
    SELECT COUNT(*) FROM PanelistProfilingData p WHERE p.QuestionId = QuestionID;
END //

CREATE PROCEDURE IsAnswerChoicePanelistAssociated(AnswerChoiceID INT, QuestionID INT)
BEGIN
    SELECT COUNT(*) FROM PanelistProfilingData p
    WHERE p.QuestionId = QuestionID AND FIND_IN_SET(AnswerChoiceID, REPLACE(p.Answer, ' ', '')) > 0;
END //

CREATE PROCEDURE IsQuestionPanelistAssociatedGridType(QuestionID INT)
BEGIN
    SELECT COUNT(*) FROM PanelistProfilingData p
    WHERE p.QuestionId = QuestionID OR p.QuestionId IN (SELECT q.ID FROM Question q WHERE q.GroupId = QuestionID);
END //

CREATE PROCEDURE IsAnswerChoicePanelistAssociatedForGridType(ParentAnswerChoiceID INT, GroupQuestionID INT)
BEGIN
    SELECT COUNT(*) FROM PanelistProfilingData p
    JOIN Question q ON q.ID = p.QuestionId AND q.GroupId = GroupQuestionID
    JOIN AnswerChoice ac ON ac.QuestionId = q.ID AND (ac.ParentAnswerChoice = ParentAnswerChoiceID OR ac.ID = ParentAnswerChoiceID)
    WHERE FIND_IN_SET(ac.ID, REPLACE(p.Answer, ' ', '')) > 0;
END //
DELIMITER ;
