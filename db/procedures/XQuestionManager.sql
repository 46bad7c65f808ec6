DELIMITER //
-- The questions whose IDs are in the comma list Ids, in that order, in language LanguageID where a
-- translation exists: questions, their answer choices (QId), grid sub-questions, their choices.
CREATE PROCEDURE QuestionSetGet(Ids TEXT, LanguageID INT)
BEGIN
    SELECT q.ID, q.QuestionName, COALESCE(qt.QuestionText, q.QuestionText) AS QuestionText,
           COALESCE(qt.Instructions, q.Instructions) AS Instructions, q.QuestionCategoryId, q.QuestionTypeId,
           q.IsRandom, q.IsHtmlType, q.IsGridType, q.GroupId, q.GridTypeSchema,
           COALESCE(qt.TextBeforeAnswer, q.TextBeforeAnswer) AS TextBeforeAnswer,
           COALESCE(qt.TextAfterAnswer, q.TextAfterAnswer) AS TextAfterAnswer,
           FIND_IN_SET(q.ID, Ids) AS Sequence, LanguageID AS LanguageId
    FROM Question q
    LEFT JOIN QuestionTranslation qt ON qt.QuestionId = q.ID AND qt.LanguageId = LanguageID
    WHERE FIND_IN_SET(q.ID, Ids) > 0
    ORDER BY FIND_IN_SET(q.ID, Ids);
    SELECT ac.ID, ac.QuestionId AS QId, COALESCE(act.AnswerChoiceText, ac.AnswerChoiceText) AS AnswerChoiceText,
           ac.AnswerChoiceSequence, ac.IsThisDefaultAnswer, ac.IsNoneoftheAbove, ac.ParentAnswerChoice, ac.KeepPosition,
           COALESCE(act.BeforeAnswerText, ac.BeforeAnswerText) AS BeforeAnswerText, ac.IsActive
    FROM AnswerChoice ac
    LEFT JOIN AnswerChoiceTranslation act ON act.AnswerChoiceId = ac.ID AND act.LanguageId = LanguageID
    WHERE FIND_IN_SET(ac.QuestionId, Ids) > 0 AND COALESCE(ac.IsActive, 1) = 1
    ORDER BY ac.QuestionId, ac.AnswerChoiceSequence, ac.ID;
    SELECT q.ID, q.QuestionName, q.QuestionText, q.GroupId, q.QuestionTypeId
    FROM Question q
    WHERE FIND_IN_SET(q.GroupId, Ids) > 0 AND COALESCE(q.IsActive, 1) = 1
    ORDER BY q.GroupId, q.ID;
    SELECT ac.ID, ac.QuestionId AS QId, ac.AnswerChoiceText, ac.AnswerChoiceSequence, ac.ParentAnswerChoice
    FROM AnswerChoice ac
    JOIN Question q ON q.ID = ac.QuestionId
    WHERE FIND_IN_SET(q.GroupId, Ids) > 0 AND COALESCE(q.IsActive, 1) = 1
    ORDER BY ac.QuestionId, ac.AnswerChoiceSequence, ac.ID;
END //

-- isAllTranslationAvailable: with a market or campaign, the question and each of its active answer choices are
-- translated into that market's (or campaign's) language; with neither, the question has any translation.
CREATE PROCEDURE QuestionGetWithTranslationCheck(MarketId INT, CampaignId INT, ID INT)
BEGIN
    DECLARE vLanguageId INT;
    IF CampaignId IS NOT NULL THEN
        SET vLanguageId = (SELECT COALESCE(c.LanguageId, m.LanguageId) FROM Campaign c LEFT JOIN Market m ON m.ID = c.MarketId
                           WHERE c.ID = CampaignId);
    ELSEIF MarketId IS NOT NULL THEN
        SET vLanguageId = (SELECT m.LanguageId FROM Market m WHERE m.ID = MarketId);
    END IF;
    SELECT q.ID, q.QuestionName, q.QuestionText, q.Instructions, COALESCE(q.QuestionCategoryId, 0) AS QuestionCategoryId,
           COALESCE(q.QuestionTypeId, 0) AS QuestionTypeId, q.OldFeatureID, q.IsRandom, q.IsHtmlType, q.IsGridType,
           q.GroupId, q.GridTypeSchema, q.TextBeforeAnswer, q.TextAfterAnswer, q.IsActive,
           IF(MarketId IS NULL AND CampaignId IS NULL,
              EXISTS (SELECT 1 FROM QuestionTranslation qt WHERE qt.QuestionId = q.ID),
              EXISTS (SELECT 1 FROM QuestionTranslation qt WHERE qt.QuestionId = q.ID AND qt.LanguageId = vLanguageId)
              AND NOT EXISTS (SELECT 1 FROM AnswerChoice ac WHERE ac.QuestionId = q.ID AND COALESCE(ac.IsActive, 1) = 1
                  AND NOT EXISTS (SELECT 1 FROM AnswerChoiceTranslation act
                                  WHERE act.AnswerChoiceId = ac.ID AND act.LanguageId = vLanguageId))) AS isAllTranslationAvailable
    FROM Question q
    WHERE ID IS NULL OR q.ID = ID
    ORDER BY q.ID;
END //

-- With no language given, the market's language.
CREATE PROCEDURE QuestionGetByLanguage(ID INT, MarketId INT, LanguageID INT)
BEGIN
    CALL QuestionSetGet(CAST(ID AS CHAR), COALESCE(LanguageID, (SELECT m.LanguageId FROM Market m WHERE m.ID = MarketId)));
END //

CREATE PROCEDURE QuestionGet_Dependency()
BEGIN
    SELECT q.ID, q.ModifiedDate FROM Question q;
END //

CREATE PROCEDURE QuestionGetByCampign(CampaignId INT, LanguageID INT)
BEGIN
    DECLARE vIds TEXT;
    SELECT GROUP_CONCAT(cq.QuestionId ORDER BY cq.PageNumber, cq.Sequence, cq.ID) INTO vIds
    FROM CampaignQuestionnaire cq WHERE cq.CampaignId = CampaignId AND COALESCE(cq.IsActive, 1) = 1;
    CALL QuestionSetGet(COALESCE(vIds, ''), LanguageID);
END //

-- A pre-screener's questions are the XQuestion IDs in its saved XML.
CREATE PROCEDURE QuestionGetByPrescreener(PrescreenerId INT, LanguageID INT)
BEGIN
    DECLARE vIds TEXT;
    SELECT REPLACE(TRIM(ExtractValue(p.PrescreenerXML, '//XQuestion/ID')), ' ', ',') INTO vIds
    FROM PreScreener p WHERE p.PreScreenerID = PrescreenerId;
    CALL QuestionSetGet(COALESCE(vIds, ''), LanguageID);
END //

CREATE PROCEDURE QuestionGetByPanelistCampign(PanelistCampaignID INT, OUT xml TEXT, OUT ErrorMessage VARCHAR(8000), OUT PanelistID INT)
BEGIN
    DECLARE vCampaignId INT;
    DECLARE vIds TEXT;
    DECLARE vLanguageId INT;
    SELECT pc.PanelistId, pc.CampaignId, c.CampaignXML, COALESCE(p.LanguagePreference, c.LanguageId)
    INTO PanelistID, vCampaignId, xml, vLanguageId
    FROM PanelistCampaign pc LEFT JOIN Campaign c ON c.ID = pc.CampaignId LEFT JOIN Panelist p ON p.ID = pc.PanelistId
    WHERE pc.ID = PanelistCampaignID LIMIT 1;
    IF vCampaignId IS NULL THEN
        SET ErrorMessage = 'Panelist campaign not found';
    ELSE
        SET ErrorMessage = '';
        SELECT GROUP_CONCAT(cq.QuestionId ORDER BY cq.PageNumber, cq.Sequence, cq.ID) INTO vIds
        FROM CampaignQuestionnaire cq WHERE cq.CampaignId = vCampaignId AND COALESCE(cq.IsActive, 1) = 1;
        CALL QuestionSetGet(COALESCE(vIds, ''), vLanguageId);
    END IF;
END //

-- The market's active polling questions that the panelist has not answered yet, in the language of the culture.
CREATE PROCEDURE spGetPollingQuestionByMarket(PanelistID INT, MarketID INT, LanguageCulture VARCHAR(20))
BEGIN
    DECLARE vIds TEXT;
    DECLARE vLanguageId INT DEFAULT (SELECT l.ID FROM Language l WHERE l.LanguageCulture = LanguageCulture ORDER BY l.ID LIMIT 1);
    SELECT GROUP_CONCAT(pq.QuestionId ORDER BY pq.ID) INTO vIds
    FROM PollingQuestion pq
    WHERE pq.MarketId = MarketID AND COALESCE(pq.IsActive, 1) = 1
      AND NOT EXISTS (SELECT 1 FROM PanelistProfilingData p WHERE p.PanelistId = PanelistID AND p.QuestionId = pq.QuestionId);
    CALL QuestionSetGet(COALESCE(vIds, ''), vLanguageId);
END //

CREATE PROCEDURE spInsertPollingData(PanelistProfilingData LONGTEXT)
BEGIN
    INSERT INTO PanelistProfilingData (PanelistId, QuestionId, Answer, CreatedDate, IsActive)
    SELECT j.PanelistId, j.QuestionId, j.Answer, NOW(), 1
    FROM JSON_TABLE(COALESCE(PanelistProfilingData, '[]'), '$[*]' COLUMNS (PanelistId INT PATH '$.PanelistId',
        QuestionId INT PATH '$.QuestionId', Answer TEXT PATH '$.Answer')) j;
END //

-- An answer is a comma list of answer choice IDs: their questions and texts.
CREATE PROCEDURE Getmappedanswers(Answer TEXT)
BEGIN
    SELECT ac.QuestionId, ac.ID AS AnswerChoiceId, ac.AnswerChoiceText
    FROM AnswerChoice ac
    WHERE FIND_IN_SET(ac.ID, REPLACE(Answer, ' ', '')) > 0
    ORDER BY ac.QuestionId, ac.ID;
END //
DELIMITER ;
