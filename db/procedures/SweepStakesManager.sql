DELIMITER //
-- Draw status: 1 open (tickets on sale), 2 drawn. Ticket status: 1 sold, 2 won.
CREATE PROCEDURE SweepStakesGet(IN DrawId INT, IN ParentDrawId INT, IN DrawStatusId INT, IN MarketId INT)
BEGIN
    SELECT s.*, s.DrawID AS ID, f.Frequency AS DrawFrequency,
        CASE s.DrawStatusId WHEN 1 THEN 'Open' WHEN 2 THEN 'Drawn' END AS DrawStatusName
    FROM SweepStakes s LEFT JOIN DrawFrequency f ON f.ID = s.DrawFrequencyId
    WHERE (DrawId IS NULL OR s.DrawID = DrawId) AND (ParentDrawId IS NULL OR s.ParentDrawID = ParentDrawId)
      AND (DrawStatusId IS NULL OR s.DrawStatusId = DrawStatusId)
      AND (MarketId IS NULL OR EXISTS (SELECT 1 FROM DrawMarketGroup g WHERE g.DrawID = s.DrawID AND g.MarketID = MarketId))
    ORDER BY s.DrawID;
END //
CREATE PROCEDURE SweepStakesSave(IN ID INT, IN CreatedDate DATETIME, IN ModifiedDate DATETIME, IN CreatedBy INT,
    IN ModifiedBy INT, IN DrawName VARCHAR(200), IN DrawFrequencyId SMALLINT, IN Prizes SMALLINT, IN ThresholdCount INT,
    IN DrawStatusId SMALLINT, IN StepID INT, IN DrawDate DATETIME, IN DrawImage VARCHAR(500))
BEGIN
    DECLARE v_id INT DEFAULT ID;
    IF IFNULL(v_id, 0) = 0 THEN
        INSERT INTO SweepStakes (ParentDrawID, DrawName, DrawFrequencyId, Prizes, ThresholdCount, DrawStatusId, StepID,
            DrawDate, DrawImage, CreatedBy, CreatedDate, IsActive)
        VALUES (0, DrawName, IFNULL(DrawFrequencyId, 0), IFNULL(Prizes, 0), IFNULL(ThresholdCount, 0),
            IFNULL(NULLIF(DrawStatusId, 0), 1), IFNULL(StepID, 0), DrawDate, DrawImage, CreatedBy, IFNULL(CreatedDate, NOW()), 1);
        SET v_id = LAST_INSERT_ID();
    ELSE
        UPDATE SweepStakes s SET s.DrawName = DrawName, s.DrawFrequencyId = IFNULL(DrawFrequencyId, 0),
            s.Prizes = IFNULL(Prizes, 0), s.ThresholdCount = IFNULL(ThresholdCount, 0),
            s.DrawStatusId = IFNULL(NULLIF(DrawStatusId, 0), s.DrawStatusId), s.StepID = IFNULL(StepID, 0),
            s.DrawDate = DrawDate, s.DrawImage = DrawImage, s.ModifiedBy = ModifiedBy, s.ModifiedDate = IFNULL(ModifiedDate, NOW())
        WHERE s.DrawID = v_id;
    END IF;
    CALL SweepStakesGet(v_id, NULL, NULL, NULL);
END //
-- NewDrawId > 0: the markets of DrawID are copied to the new draw, which becomes a child of DrawID's chain.
CREATE PROCEDURE DrawMarketGroupSave(IN MarketID INT, IN DrawID INT, IN NewDrawId INT)
BEGIN
    IF IFNULL(NewDrawId, 0) > 0 THEN
        INSERT INTO DrawMarketGroup (DrawID, MarketID, CreatedDate)
        SELECT NewDrawId, g.MarketID, NOW() FROM DrawMarketGroup g
        WHERE g.DrawID = DrawID AND NOT EXISTS (SELECT 1 FROM DrawMarketGroup n WHERE n.DrawID = NewDrawId AND n.MarketID = g.MarketID);
        UPDATE SweepStakes s JOIN SweepStakes o ON o.DrawID = DrawID
        SET s.ParentDrawID = IF(o.ParentDrawID > 0, o.ParentDrawID, o.DrawID) WHERE s.DrawID = NewDrawId;
    ELSEIF NOT EXISTS (SELECT 1 FROM DrawMarketGroup g WHERE g.DrawID = DrawID AND g.MarketID = MarketID) THEN
        INSERT INTO DrawMarketGroup (DrawID, MarketID, CreatedDate) VALUES (DrawID, MarketID, NOW());
    END IF;
    SELECT g.* FROM DrawMarketGroup g WHERE g.DrawID = IF(IFNULL(NewDrawId, 0) > 0, NewDrawId, DrawID) ORDER BY g.ID;
END //
CREATE PROCEDURE DrawPrizeGroupSave(IN DrawID INT, IN NewDrawID INT, IN PrizeID INT, IN PrizeTypeID INT)
BEGIN
    IF IFNULL(NewDrawID, 0) > 0 THEN
        INSERT INTO DrawPrizeGroup (DrawID, PrizeID, PrizeTypeID, CreatedDate)
        SELECT NewDrawID, p.PrizeID, p.PrizeTypeID, NOW() FROM DrawPrizeGroup p WHERE p.DrawID = DrawID ORDER BY p.ID;
    ELSE
        INSERT INTO DrawPrizeGroup (DrawID, PrizeID, PrizeTypeID, CreatedDate) VALUES (DrawID, PrizeID, PrizeTypeID, NOW());
    END IF;
    SELECT p.* FROM DrawPrizeGroup p WHERE p.DrawID = IF(IFNULL(NewDrawID, 0) > 0, NewDrawID, DrawID) ORDER BY p.ID;
END //
CREATE PROCEDURE SweepStakesmarketsSave(IN MarketId INT, IN IsEnabled INT, IN Points INT)
BEGIN
    IF EXISTS (SELECT 1 FROM SweepStakesMarkets m WHERE m.MarketId = MarketId) THEN
        UPDATE SweepStakesMarkets m SET m.IsEnabled = IsEnabled, m.Points = Points, m.ModifiedDate = NOW() WHERE m.MarketId = MarketId;
    ELSE
        INSERT INTO SweepStakesMarkets (MarketId, IsEnabled, Points, CreatedDate) VALUES (MarketId, IsEnabled, Points, NOW());
    END IF;
    CALL SweepStakesMarketsGet(MarketId);
END //
CREATE PROCEDURE SweepStakesMarketsGet(IN MarketId INT)
BEGIN
    SELECT m.ID AS MarketId, m.MarketName, IFNULL(s.IsEnabled, 0) AS IsEnabled, IFNULL(s.Points, 0) AS Points
    FROM Market m LEFT JOIN SweepStakesMarkets s ON s.MarketId = m.ID
    WHERE (MarketId IS NULL OR m.ID = MarketId) ORDER BY m.ID;
END //
-- The step of the admin page is not needed to list the markets: every market with its settings.
CREATE PROCEDURE SweepstakesMarketStatus(IN step INT)
BEGIN
    CALL SweepStakesMarketsGet(NULL);
END //
-- The markets a draw can be offered in: those with sweepstakes enabled.
CREATE PROCEDURE GetSweepStakesMarkets(IN Step INT)
BEGIN
    SELECT m.ID AS MarketId, m.MarketName, s.Points
    FROM Market m JOIN SweepStakesMarkets s ON s.MarketId = m.ID WHERE s.IsEnabled = 1 ORDER BY m.ID;
END //
CREATE PROCEDURE SweepStakesMarketsupdate(IN MarketId INT)
BEGIN
    UPDATE SweepStakesMarkets s SET s.IsEnabled = 0, s.ModifiedDate = NOW() WHERE s.MarketId = MarketId;
END //
CREATE PROCEDURE SweepstakesMarketpoints(IN DrawId INT)
BEGIN
    SELECT g.ID AS DrawMarketGroupID, g.MarketID, m.MarketName, IFNULL(s.Points, 0) AS Points
    FROM DrawMarketGroup g LEFT JOIN Market m ON m.ID = g.MarketID LEFT JOIN SweepStakesMarkets s ON s.MarketId = g.MarketID
    WHERE g.DrawID = DrawId ORDER BY g.ID;
END //
CREATE PROCEDURE Sweepstakescheck(IN MarketId INT, IN Frequency INT)
BEGIN
    SELECT s.DrawID, s.DrawName, s.DrawDate FROM SweepStakes s JOIN DrawMarketGroup g ON g.DrawID = s.DrawID
    WHERE g.MarketID = MarketId AND s.DrawFrequencyId = Frequency AND s.DrawStatusId = 1;
END //
CREATE PROCEDURE PrizeGet()
BEGIN
    SELECT p.ID, p.PrizeName FROM Prize p ORDER BY p.ID;
END //
CREATE PROCEDURE DrawFrequencyGet()
BEGIN
    SELECT f.ID, f.Frequency FROM DrawFrequency f ORDER BY f.ID;
END //
CREATE PROCEDURE SweepStakesupdate(IN DrawId INT, IN DrawName VARCHAR(200), IN Threshold INT, IN Prizes INT, IN DrawImage VARCHAR(500))
BEGIN
    UPDATE SweepStakes s SET s.DrawName = DrawName, s.ThresholdCount = Threshold, s.Prizes = Prizes,
        s.DrawImage = DrawImage, s.ModifiedDate = NOW()
    WHERE s.DrawID = DrawId;
END //
CREATE PROCEDURE PostponeDraw(IN DrawId INT, IN DrawDate DATETIME, IN DrawFrequency INT)
BEGIN
    UPDATE SweepStakes s SET s.DrawDate = DrawDate, s.DrawFrequencyId = DrawFrequency, s.ModifiedDate = NOW()
    WHERE s.DrawID = DrawId;
END //
CREATE PROCEDURE DrawDelete(IN ID INT)
BEGIN
    DELETE p FROM DrawPrizeGroup p WHERE p.DrawID = ID;
    DELETE g FROM DrawMarketGroup g WHERE g.DrawID = ID;
    DELETE s FROM SweepStakes s WHERE s.DrawID = ID;
END //
CREATE PROCEDURE AvailableDrawsGet(IN MarketId INT, IN DrawId INT)
BEGIN
    SELECT g.ID AS DrawMarketGroupID, g.MarketID, s.DrawID, s.DrawName, s.DrawDate, s.DrawImage
    FROM DrawMarketGroup g JOIN SweepStakes s ON s.DrawID = g.DrawID
    WHERE s.DrawStatusId = 1 AND (IFNULL(MarketId, 0) = 0 OR g.MarketID = MarketId) AND (IFNULL(DrawId, 0) = 0 OR s.DrawID = DrawId)
    ORDER BY s.DrawDate, g.ID;
END //
CREATE PROCEDURE CurrentDrawGet(IN DrawId INT)
BEGIN
    SELECT s.*, f.Frequency AS DrawFrequency,
        (SELECT COUNT(*) FROM SweepStakesTickets t JOIN DrawMarketGroup g ON g.ID = t.DrawMarketGroupID WHERE g.DrawID = s.DrawID) AS TicketsSold
    FROM SweepStakes s LEFT JOIN DrawFrequency f ON f.ID = s.DrawFrequencyId
    WHERE s.DrawID = DrawId AND s.DrawStatusId = 1;
END //
-- The drawn draws of a chain: the parent draw and the draws made from it.
CREATE PROCEDURE PastDrawGet(IN ParentDrawId INT)
BEGIN
    SELECT s.DrawID, s.DrawName, s.DrawDate, s.Prizes FROM SweepStakes s
    WHERE (s.ParentDrawID = ParentDrawId OR s.DrawID = ParentDrawId) AND s.DrawStatusId = 2 ORDER BY s.DrawDate DESC;
END //
CREATE PROCEDURE SweepStakesTicketsSave(IN Ticket VARCHAR(50), IN DrawMarketGroupID INT, IN PanellistIncentiveID INT, IN TicketStatusID INT)
BEGIN
    INSERT INTO SweepStakesTickets (Ticket, DrawMarketGroupID, PanellistIncentiveID, TicketStatusID, CreatedDate)
    VALUES (Ticket, DrawMarketGroupID, PanellistIncentiveID, IFNULL(NULLIF(TicketStatusID, 0), 1), NOW());
    SELECT t.* FROM SweepStakesTickets t WHERE t.ID = LAST_INSERT_ID();
END //
CREATE PROCEDURE SweepStakesTicketsGet(IN DrawId INT, IN Panelistid INT, IN Tickets VARCHAR(4000))
BEGIN
    SELECT t.ID, t.Ticket, t.TicketStatusID, g.DrawID, g.MarketID, i.PanelistId
    FROM SweepStakesTickets t JOIN DrawMarketGroup g ON g.ID = t.DrawMarketGroupID
    LEFT JOIN PanelistIncentive i ON i.ID = t.PanellistIncentiveID
    WHERE (IFNULL(DrawId, 0) = 0 OR g.DrawID = DrawId) AND (IFNULL(Panelistid, 0) = 0 OR i.PanelistId = Panelistid)
      AND (IFNULL(Tickets, '') = '' OR FIND_IN_SET(t.Ticket, REPLACE(Tickets, ' ', '')) > 0)
    ORDER BY t.ID;
END //
CREATE PROCEDURE TicketsSoldGet(IN DrawId INT)
BEGIN
    SELECT g.MarketID, m.MarketName, COUNT(t.ID) AS TicketsSold
    FROM DrawMarketGroup g LEFT JOIN Market m ON m.ID = g.MarketID LEFT JOIN SweepStakesTickets t ON t.DrawMarketGroupID = g.ID
    WHERE g.DrawID = DrawId GROUP BY g.MarketID, m.MarketName ORDER BY g.MarketID;
END //
-- Draws an open draw once its threshold of tickets is sold: Prizes tickets at random become winners.
CREATE PROCEDURE SweepStakesDrawRun(IN p_DrawId INT)
BEGIN
    DECLARE v_prizes INT; DECLARE v_threshold INT; DECLARE v_sold INT; DECLARE v_ticket INT;
    DECLARE CONTINUE HANDLER FOR NOT FOUND BEGIN END;
    SELECT s.Prizes, s.ThresholdCount INTO v_prizes, v_threshold FROM SweepStakes s WHERE s.DrawID = p_DrawId AND s.DrawStatusId = 1;
    SELECT COUNT(*) INTO v_sold FROM SweepStakesTickets t JOIN DrawMarketGroup g ON g.ID = t.DrawMarketGroupID WHERE g.DrawID = p_DrawId;
    IF v_prizes IS NOT NULL AND v_sold >= v_threshold THEN
        WHILE v_prizes > 0 DO
            SET v_ticket = NULL;
            SELECT t.ID INTO v_ticket FROM SweepStakesTickets t JOIN DrawMarketGroup g ON g.ID = t.DrawMarketGroupID
            WHERE g.DrawID = p_DrawId AND t.TicketStatusID = 1 ORDER BY RAND() LIMIT 1;
            IF v_ticket IS NULL THEN SET v_prizes = 0;
            ELSE
                UPDATE SweepStakesTickets t SET t.TicketStatusID = 2, t.ModifiedDate = NOW() WHERE t.ID = v_ticket;
                SET v_prizes = v_prizes - 1;
            END IF;
        END WHILE;
        UPDATE SweepStakes s SET s.DrawStatusId = 2, s.ModifiedDate = NOW() WHERE s.DrawID = p_DrawId;
    END IF;
END //
CREATE PROCEDURE SweepStakesWinnersOf(IN p_DrawIds VARCHAR(4000))
BEGIN
    SELECT s.DrawID, s.DrawName, t.Ticket, g.MarketID, i.PanelistId, p.FirstName, p.LastName, p.Email, p.LanguagePreference
    FROM SweepStakesTickets t JOIN DrawMarketGroup g ON g.ID = t.DrawMarketGroupID JOIN SweepStakes s ON s.DrawID = g.DrawID
    LEFT JOIN PanelistIncentive i ON i.ID = t.PanellistIncentiveID LEFT JOIN Panelist p ON p.ID = i.PanelistId
    WHERE FIND_IN_SET(s.DrawID, p_DrawIds) > 0 AND t.TicketStatusID = 2 ORDER BY s.DrawID, t.ID;
END //
CREATE PROCEDURE SweepStakesWinners(IN DrawId INT)
BEGIN
    CALL SweepStakesDrawRun(DrawId);
    CALL SweepStakesWinnersOf(DrawId);
END //
-- The draw's prizes in order, each with the winning ticket of the same rank.
CREATE PROCEDURE PrizeDraw(IN DrawId INT)
BEGIN
    SELECT p.PrizeID, z.PrizeName, p.PrizeTypeID, w.Ticket, w.PanelistId
    FROM (SELECT pg.*, ROW_NUMBER() OVER (ORDER BY pg.ID) AS rn FROM DrawPrizeGroup pg WHERE pg.DrawID = DrawId) p
    LEFT JOIN Prize z ON z.ID = p.PrizeID
    LEFT JOIN (SELECT t.Ticket, i.PanelistId, ROW_NUMBER() OVER (ORDER BY t.ID) AS rn
               FROM SweepStakesTickets t JOIN DrawMarketGroup g ON g.ID = t.DrawMarketGroupID
               LEFT JOIN PanelistIncentive i ON i.ID = t.PanellistIncentiveID
               WHERE g.DrawID = DrawId AND t.TicketStatusID = 2) w ON w.rn = p.rn
    ORDER BY p.rn;
END //
-- Runs every open draw that is due in the markets of a region ('Global': the markets of no other region).
CREATE PROCEDURE AutoDrawRegion(IN p_Region VARCHAR(50))
BEGIN
    DECLARE v_done INT DEFAULT 0; DECLARE v_draw INT; DECLARE v_ids VARCHAR(4000) DEFAULT '';
    DECLARE c CURSOR FOR SELECT DISTINCT s.DrawID FROM SweepStakes s JOIN DrawMarketGroup g ON g.DrawID = s.DrawID
        JOIN Market m ON m.ID = g.MarketID
        WHERE s.DrawStatusId = 1 AND s.DrawDate <= NOW()
          AND (m.MarketName = p_Region OR (p_Region = 'Global' AND IFNULL(m.MarketName, '') NOT IN ('India', 'China', 'Brazil', 'Mexico')));
    DECLARE CONTINUE HANDLER FOR NOT FOUND SET v_done = 1;
    OPEN c;
    l: LOOP
        FETCH c INTO v_draw;
        IF v_done = 1 THEN LEAVE l; END IF;
        CALL SweepStakesDrawRun(v_draw);
        SET v_ids = CONCAT(v_ids, ',', v_draw);
    END LOOP;
    CLOSE c;
    CALL SweepStakesWinnersOf(v_ids);
END //
CREATE PROCEDURE AutoDrawIndia() BEGIN CALL AutoDrawRegion('India'); END //
CREATE PROCEDURE AutoDrawGlobal() BEGIN CALL AutoDrawRegion('Global'); END //
CREATE PROCEDURE AutoDrawChina() BEGIN CALL AutoDrawRegion('China'); END //
CREATE PROCEDURE AutoDrawBrazil() BEGIN CALL AutoDrawRegion('Brazil'); END //
CREATE PROCEDURE AutoDrawMexico() BEGIN CALL AutoDrawRegion('Mexico'); END //
-- The panelist app: the open draw of the panelist's market, or an ErrorMessage row.
CREATE PROCEDURE GetPanelistSweepsTakesDetails(IN PanelistID INT)
BEGIN
    DECLARE v_market INT;
    SELECT p.MarketID INTO v_market FROM Panelist p WHERE p.ID = PanelistID;
    IF v_market IS NULL THEN
        SELECT 'Panelist not found.' AS ErrorMessage;
    ELSEIF NOT EXISTS (SELECT 1 FROM SweepStakesMarkets m WHERE m.MarketId = v_market AND m.IsEnabled = 1) THEN
        SELECT 'Sweepstakes are not enabled in your market.' AS ErrorMessage;
    ELSE
        SELECT g.ID AS DrawMarketGroupID, s.DrawName, m.Points AS TicketValue, PanelistPointsAvailable(PanelistID) AS AvailablePoints
        FROM DrawMarketGroup g JOIN SweepStakes s ON s.DrawID = g.DrawID JOIN SweepStakesMarkets m ON m.MarketId = g.MarketID
        WHERE g.MarketID = v_market AND s.DrawStatusId = 1 ORDER BY s.DrawDate, s.DrawID LIMIT 1;
    END IF;
END //
-- Buys tickets with points: one incentive row of -(tickets x ticket value), one ticket row per ticket.
CREATE PROCEDURE PanelistSweepstakesTicketSave(IN PanelistID INT, IN NumberOfTickets INT, IN DrawMarketGroupID INT)
BEGIN
    DECLARE v_value INT; DECLARE v_draw INT; DECLARE v_incentive INT; DECLARE v_n INT DEFAULT 0;
    SELECT m.Points, s.DrawID INTO v_value, v_draw
    FROM DrawMarketGroup g JOIN SweepStakes s ON s.DrawID = g.DrawID JOIN SweepStakesMarkets m ON m.MarketId = g.MarketID
    JOIN Panelist p ON p.ID = PanelistID AND p.MarketID = g.MarketID
    WHERE g.ID = DrawMarketGroupID AND s.DrawStatusId = 1 AND m.IsEnabled = 1;
    IF v_draw IS NULL THEN
        SELECT 'This sweepstake is not available.' AS ErrorMessage;
    ELSEIF IFNULL(NumberOfTickets, 0) <= 0 THEN
        SELECT 'Number of tickets must be at least 1.' AS ErrorMessage;
    ELSEIF NumberOfTickets * v_value > PanelistPointsAvailable(PanelistID) THEN
        SELECT 'Insufficient points.' AS ErrorMessage;
    ELSE
        INSERT INTO PanelistIncentive (PanelistId, Points, TransactionDate, CreatedBy, CreatedDate)
        VALUES (PanelistID, -NumberOfTickets * v_value, NOW(), PanelistID, NOW());
        SET v_incentive = LAST_INSERT_ID();
        WHILE v_n < NumberOfTickets DO
            INSERT INTO SweepStakesTickets (DrawMarketGroupID, PanellistIncentiveID, TicketStatusID, CreatedDate)
            VALUES (DrawMarketGroupID, v_incentive, 1, NOW());
            UPDATE SweepStakesTickets t SET t.Ticket = CONCAT(v_draw, '-', LPAD(t.ID, 6, '0')) WHERE t.ID = LAST_INSERT_ID();
            SET v_n = v_n + 1;
        END WHILE;
        SELECT GROUP_CONCAT(t.Ticket ORDER BY t.ID) AS Tickets, v_value AS TicketValue, p.FirstName, p.LastName,
            p.LanguagePreference, p.Email, s.DrawID AS DrawId, s.DrawName
        FROM SweepStakesTickets t JOIN Panelist p ON p.ID = PanelistID JOIN SweepStakes s ON s.DrawID = v_draw
        WHERE t.PanellistIncentiveID = v_incentive
        GROUP BY p.FirstName, p.LastName, p.LanguagePreference, p.Email, s.DrawID, s.DrawName;
    END IF;
END //
DELIMITER ;
