DELIMITER //
-- The profiler's bulk answer save: rows whose PanelistId is 0 belong to PanelistId, or else to the panelist of
-- PanelistCampaignId. Result: the number of rows sent.
CREATE PROCEDURE PanelistProfilingDataSaveMode3(PanelistId INT, PanelistCampaignId INT, PanelistProfilingData LONGTEXT, OUT Result INT)
BEGIN
    DECLARE vPanelist INT DEFAULT COALESCE(NULLIF(PanelistId, 0), (SELECT pc.PanelistId FROM PanelistCampaign pc WHERE pc.ID = PanelistCampaignId));
    CALL PanelistProfilingDataSave(NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, vPanelist, NULL, COALESCE(PanelistProfilingData, '[]'));
    SET Result = JSON_LENGTH(COALESCE(PanelistProfilingData, '[]'));
END //

CREATE PROCEDURE PopUpProfilerPanelistProfilingDataSaveMode3(PanelistId INT, PanelistCampaignId INT, PanelistProfilingData LONGTEXT, OUT Result INT)
BEGIN
    CALL PanelistProfilingDataSaveMode3(PanelistId, PanelistCampaignId, PanelistProfilingData, Result);
END //
DELIMITER ;
