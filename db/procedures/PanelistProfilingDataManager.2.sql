DELIMITER //
-- CriteriaPanelistSql, CriteriaPanelistInScopeGet and PanelistByCriteriaGet: in PanelistProfilingDataManager.sql.
-- A send-out reminder goes to the matching panelists the send-out went to (SampleId as in PanelistByCriteriaGet).
CREATE PROCEDURE SendOutReminderPanelistByCriteriaGet(QuesionId INT, Answer TEXT, Category INT, SampleId INT, CampaignId INT, EmailCommuniqueId INT, SendOutID INT)
BEGIN
    CALL CriteriaPanelistInScopeGet(QuesionId, Answer, Category, 0, 0, CampaignId, EmailCommuniqueId, SendOutID);
END //

-- A reminder goes to the matching panelists who were sent the survey: of the project when
-- IsAProjectLevelReminder is 1, else of the sample (within the project, when one is given).
CREATE PROCEDURE ReminderPanelistByCriteriaGet(QuesionId INT, Answer TEXT, Category INT, SampleId INT, CampaignId INT, EmailCommuniqueId INT, ProjectID INT, IsAProjectLevelReminder INT)
BEGIN
    CALL CriteriaPanelistInScopeGet(QuesionId, Answer, Category, IF(IsAProjectLevelReminder = 1, 0, SampleId), ProjectID, CampaignId, EmailCommuniqueId, 0);
END //

-- A quota is watched over the reminder's audience (the hybrid path sends a project quota, session ProjectQuotaType,
-- to the reminder search too): the matching panelists of the project or the sample.
CREATE PROCEDURE QuotaMonitorPanelistByCriteriaGet(QuesionId INT, Answer TEXT, Category INT, SampleId INT, CampaignId INT, EmailCommuniqueId INT, ProjectID INT, IsAProjectLevelReminder INT)
BEGIN
    CALL ReminderPanelistByCriteriaGet(QuesionId, Answer, Category, SampleId, CampaignId, EmailCommuniqueId, ProjectID, IsAProjectLevelReminder);
END //

-- Report counts: the matching panelists of the market (every market when MarketId is 0 or NULL).
CREATE PROCEDURE PanelistCountByCriteriaGet(QuesionId INT, Answer TEXT, Category INT, MarketId INT)
BEGIN
    SET @crit_sql = CONCAT('SELECT DISTINCT m.PanelistId FROM (', CriteriaPanelistSql(QuesionId, Answer, Category),
        ') m JOIN Panelist p ON p.ID = m.PanelistId WHERE ? = 0 OR p.MarketId = ? ORDER BY m.PanelistId');
    SET @crit_q = QuesionId, @crit_market = COALESCE(MarketId, 0);
    PREPARE crit FROM @crit_sql;
    EXECUTE crit USING @crit_q, @crit_market, @crit_market;
    DEALLOCATE PREPARE crit;
END //

-- The same, then the base: the number of panelists of the market.
CREATE PROCEDURE PanelistCountByCriteriaGet_Overloaded(QuesionId INT, Answer TEXT, Category INT, MarketId INT)
BEGIN
    CALL PanelistCountByCriteriaGet(QuesionId, Answer, Category, MarketId);
    SELECT COUNT(*) AS TotalBaseCount FROM Panelist p WHERE COALESCE(MarketId, 0) = 0 OR p.MarketId = MarketId;
END //
DELIMITER ;
