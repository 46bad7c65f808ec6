DELIMITER //
-- A save replaces the quota rows of every sample named in the table.
CREATE PROCEDURE SelectionCriteriaQuotaDistributionSave(SelectionCriteriaQuotaDistributionTbl LONGTEXT)
BEGIN
    DELETE q FROM SelectionCriteriaQuotaDistribution q
    WHERE q.SampleID IN (SELECT j.SampleID FROM JSON_TABLE(SelectionCriteriaQuotaDistributionTbl, '$[*]' COLUMNS(SampleID INT PATH '$.SampleID')) j);
    INSERT INTO SelectionCriteriaQuotaDistribution (CreatedDate, IsActive, SampleID, QuestionID, AnswerChoiceID, AnswerChoiceText, Quota, Counts)
    SELECT NOW(), 1, j.SampleID, j.QuestionID, j.AnswerChoiceID, j.AnswerChoiceText, j.Quota, j.Counts
    FROM JSON_TABLE(SelectionCriteriaQuotaDistributionTbl, '$[*]' COLUMNS(SampleID INT PATH '$.SampleID', QuestionID INT PATH '$.QuestionID',
        AnswerChoiceID INT PATH '$.AnswerChoiceID', AnswerChoiceText VARCHAR(500) PATH '$.AnswerChoiceText', Quota DECIMAL(18,2) PATH '$.Quota',
        Counts INT PATH '$.Counts')) j;
END //

CREATE PROCEDURE SelectionCriteriaNestedQuotaDistributionSave(SelectionCriteriaNestedQuotaDistributionTbl LONGTEXT)
BEGIN
    DELETE q FROM SelectionCriteriaNestedQuotaDistribution q
    WHERE q.SampleID IN (SELECT j.SampleID FROM JSON_TABLE(SelectionCriteriaNestedQuotaDistributionTbl, '$[*]' COLUMNS(SampleID INT PATH '$.SampleID')) j);
    INSERT INTO SelectionCriteriaNestedQuotaDistribution (CreatedDate, IsActive, SampleID, QuestionID, Criteria, AnswerChoiceID, Options, Quota, AnswerChoiceText, QlevelCount, IsOpenEnded)
    SELECT NOW(), 1, j.SampleID, j.QuestionID, j.Criteria, j.AnswerChoiceID, j.Options, j.Quota, j.AnswerChoiceText, j.QlevelCount, TextBit(j.IsOpenEnded)
    FROM JSON_TABLE(SelectionCriteriaNestedQuotaDistributionTbl, '$[*]' COLUMNS(SampleID INT PATH '$.SampleID', QuestionID VARCHAR(500) PATH '$.QuestionID',
        Criteria TEXT PATH '$.Criteria', AnswerChoiceID VARCHAR(500) PATH '$.AnswerChoiceID', Options TEXT PATH '$.Options', Quota DECIMAL(18,2) PATH '$.Quota',
        AnswerChoiceText TEXT PATH '$.AnswerChoiceText', QlevelCount INT PATH '$.QlevelCount', IsOpenEnded VARCHAR(10) PATH '$.IsOpenEnded')) j;
END //

CREATE PROCEDURE SelectionQuotaGet(SampleID INT)
BEGIN
    SELECT q.* FROM SelectionCriteriaQuotaDistribution q WHERE q.SampleID = SampleID ORDER BY q.ID;
END //

CREATE PROCEDURE SelectionNestedQuotaGet(SampleID INT)
BEGIN
    SELECT q.* FROM SelectionCriteriaNestedQuotaDistribution q WHERE q.SampleID = SampleID ORDER BY q.ID;
END //

-- IncludeSampleSave (also called by ProjectSampleManager): in ProjectSampleManager.sql.

-- The projects named in the project's DeDupeProjects (comma list), then their samples.
CREATE PROCEDURE ProjectDeDupeProjectsGet(ProjectID INT)
BEGIN
    SELECT p.* FROM Project me JOIN Project p ON FIND_IN_SET(p.ID, REPLACE(me.DeDupeProjects, ' ', '')) WHERE me.ID = ProjectID ORDER BY p.ID;
    SELECT s.* FROM Project me JOIN ProjectSample s ON FIND_IN_SET(s.ProjectId, REPLACE(me.DeDupeProjects, ' ', '')) WHERE me.ID = ProjectID ORDER BY s.ID;
END //
DELIMITER ;
