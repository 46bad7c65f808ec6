DELIMITER //
CREATE PROCEDURE GetQuestionTranslation(QuestionID INT, ID INT)
BEGIN
    SELECT qt.ID, qt.QuestionId, qt.QuestionText, qt.Instructions, qt.LanguageId, qt.TextBeforeAnswer, qt.TextAfterAnswer,
           q.QuestionText AS QuestionTextEnglish, qt.CreatedDate, qt.CreatedBy, qt.ModifiedDate, qt.ModifiedBy, qt.IsActive
    FROM QuestionTranslation qt
    JOIN Question q ON q.ID = qt.QuestionId
    WHERE (QuestionID IS NULL OR qt.QuestionId = QuestionID) AND (ID IS NULL OR qt.ID = ID)
    ORDER BY qt.LanguageId, qt.ID;
END //

-- Every answer choice of the question, with its text in the given translation where there is one.
CREATE PROCEDURE AnswerChoiceTranslationGet(QuestionId INT, QuestionTranslationId INT)
BEGIN
    SELECT COALESCE(act.ID, 0) AS ID, ac.ID AS AnswerChoiceId, act.AnswerChoiceText, ac.AnswerChoiceText AS AnswerChoiceTextEnglish,
           act.LanguageId, act.BeforeAnswerText, act.QuestionTranslationId AS QtId, act.IsActive
    FROM AnswerChoice ac
    LEFT JOIN AnswerChoiceTranslation act ON act.AnswerChoiceId = ac.ID AND act.QuestionTranslationId = QuestionTranslationId
    WHERE ac.QuestionId = QuestionId AND COALESCE(ac.IsActive, 1) = 1
    ORDER BY ac.AnswerChoiceSequence, ac.ID;
END //

CREATE PROCEDURE QuestionTranslationSave(ID INT, QuestionId INT, QuestionText TEXT, Instructions TEXT, CreatedDate DATETIME,
    CreatedBy INT, ModifiedDate DATETIME, ModifiedBy INT, IsActive BOOLEAN, LanguageId INT, AnswerChoiceTranslation LONGTEXT,
    TextBeforeAnswer TEXT, TextAfterAnswer TEXT)
BEGIN
    DECLARE vId INT DEFAULT ID;
    IF vId IS NULL OR vId = 0 THEN
        INSERT INTO QuestionTranslation (QuestionId, QuestionText, Instructions, LanguageId, TextBeforeAnswer, TextAfterAnswer,
            CreatedDate, CreatedBy, IsActive)
        VALUES (QuestionId, QuestionText, Instructions, LanguageId, TextBeforeAnswer, TextAfterAnswer,
            COALESCE(CreatedDate, NOW()), CreatedBy, COALESCE(IsActive, 1));
        SET vId = LAST_INSERT_ID();
    ELSE
        UPDATE QuestionTranslation qt SET qt.QuestionId = QuestionId, qt.QuestionText = QuestionText, qt.Instructions = Instructions,
            qt.LanguageId = LanguageId, qt.TextBeforeAnswer = TextBeforeAnswer, qt.TextAfterAnswer = TextAfterAnswer,
            qt.ModifiedDate = COALESCE(ModifiedDate, NOW()), qt.ModifiedBy = ModifiedBy, qt.IsActive = COALESCE(IsActive, qt.IsActive)
        WHERE qt.ID = vId;
    END IF;
    UPDATE AnswerChoiceTranslation act
    JOIN JSON_TABLE(COALESCE(AnswerChoiceTranslation, '[]'), '$[*]' COLUMNS (ID INT PATH '$.ID', AcId INT PATH '$.AnswerChoiceId',
        Txt TEXT PATH '$.AnswerChoiceText', Lang INT PATH '$.LanguageId', MBy INT PATH '$.ModifiedBy',
        MDate DATETIME PATH '$.ModifiedDate', Active VARCHAR(10) PATH '$.IsActive', BeforeTxt TEXT PATH '$.BeforeAnswerText')) j
        ON j.ID = act.ID
    SET act.AnswerChoiceId = j.AcId, act.AnswerChoiceText = j.Txt, act.LanguageId = j.Lang, act.ModifiedBy = j.MBy,
        act.ModifiedDate = COALESCE(j.MDate, NOW()), act.IsActive = COALESCE(TextBit(j.Active), act.IsActive), act.BeforeAnswerText = j.BeforeTxt
    WHERE act.QuestionTranslationId = vId;
    INSERT INTO AnswerChoiceTranslation (QuestionTranslationId, AnswerChoiceId, AnswerChoiceText, LanguageId, CreatedBy, CreatedDate,
        IsActive, BeforeAnswerText)
    SELECT vId, j.AcId, j.Txt, COALESCE(j.Lang, LanguageId), j.CBy, COALESCE(j.CDate, NOW()), COALESCE(TextBit(j.Active), 1), j.BeforeTxt
    FROM JSON_TABLE(COALESCE(AnswerChoiceTranslation, '[]'), '$[*]' COLUMNS (ID INT PATH '$.ID', AcId INT PATH '$.AnswerChoiceId',
        Txt TEXT PATH '$.AnswerChoiceText', Lang INT PATH '$.LanguageId', CBy INT PATH '$.CreatedBy',
        CDate DATETIME PATH '$.CreatedDate', Active VARCHAR(10) PATH '$.IsActive', BeforeTxt TEXT PATH '$.BeforeAnswerText')) j
    WHERE COALESCE(j.ID, 0) = 0;
    SELECT vId AS ID;
END //

-- The translations of a grid's sub-questions in one language, then their answer choices (QtId).
CREATE PROCEDURE QuestionTranslationGet(GroupId INT, LanguageID INT)
BEGIN
    SELECT qt.ID, qt.QuestionId, qt.QuestionText, q.QuestionText AS QuestionTextEnglish, qt.Instructions, qt.LanguageId,
           qt.TextBeforeAnswer, qt.TextAfterAnswer, qt.IsActive
    FROM Question q
    JOIN QuestionTranslation qt ON qt.QuestionId = q.ID AND qt.LanguageId = LanguageID
    WHERE q.GroupId = GroupId AND COALESCE(q.IsActive, 1) = 1
    ORDER BY q.ID;
    SELECT act.ID, act.AnswerChoiceId, act.AnswerChoiceText, ac.AnswerChoiceText AS AnswerChoiceTextEnglish, act.LanguageId,
           act.BeforeAnswerText, act.QuestionTranslationId AS QtId, act.IsActive
    FROM Question q
    JOIN QuestionTranslation qt ON qt.QuestionId = q.ID AND qt.LanguageId = LanguageID
    JOIN AnswerChoiceTranslation act ON act.QuestionTranslationId = qt.ID
    JOIN AnswerChoice ac ON ac.ID = act.AnswerChoiceId
    WHERE q.GroupId = GroupId AND COALESCE(q.IsActive, 1) = 1
    ORDER BY act.QuestionTranslationId, ac.AnswerChoiceSequence, act.ID;
END //
DELIMITER ;
