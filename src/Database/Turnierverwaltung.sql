-- Turnierverwaltung: the database that the program reads and calls (MySQL 8 or MariaDB 10.5 and later).
-- Load it with: mysql -u root -p < src/Database/Turnierverwaltung.sql
-- The master data at the end (season, tournament types, ranking points) is an example: replace it with the league's own.

CREATE DATABASE IF NOT EXISTS tournament_main CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;
USE tournament_main;

-- ---------------------------------------------------------------- tables

CREATE TABLE Seasons (
    id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    Season VARCHAR(20) NOT NULL,
    Uident CHAR(36) NOT NULL UNIQUE
);

CREATE TABLE Months (
    id INT NOT NULL PRIMARY KEY,
    Month VARCHAR(20) NOT NULL
);

CREATE TABLE TournamentTypes (
    ID VARCHAR(10) NOT NULL PRIMARY KEY,
    TournamentType VARCHAR(50) NOT NULL
);

CREATE TABLE RankingPoints (
    id INT NOT NULL PRIMARY KEY,
    Points INT NOT NULL
);

CREATE TABLE Associations (
    id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    Name VARCHAR(100) NOT NULL,
    City VARCHAR(100) NOT NULL,
    AssociationNumber INT NOT NULL,
    Comment VARCHAR(500) NOT NULL,
    Uident CHAR(36) NOT NULL UNIQUE,
    Logo LONGBLOB NULL
);

CREATE TABLE Players (
    id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    FirstName VARCHAR(100) NOT NULL,
    LastName VARCHAR(100) NOT NULL,
    Association INT NULL,
    Female TINYINT(1) NOT NULL,
    PCNumber INT NULL,
    Comment VARCHAR(500) NOT NULL,
    Uident CHAR(36) NOT NULL UNIQUE,
    Picture LONGBLOB NULL
);

CREATE TABLE Tournaments (
    id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    SeasonID INT NOT NULL,
    MonthID INT NOT NULL,
    TournamentTypeID VARCHAR(10) NOT NULL,
    Tournament VARCHAR(100) NOT NULL,
    Date DATETIME NOT NULL,
    Count TINYINT(1) NOT NULL,
    Comment VARCHAR(500) NOT NULL,
    UID CHAR(36) NOT NULL UNIQUE,
    IsFinalized TINYINT(1) NOT NULL,
    FinalizedDate DATETIME NULL,
    AnzahlSpieler INT NOT NULL,
    StartGeld DECIMAL(10,3) NOT NULL,
    Auszahlung DECIMAL(10,3) NOT NULL,
    RenvaRio DECIMAL(10,3) NOT NULL,
    First DECIMAL(10,3) NOT NULL,
    Second DECIMAL(10,3) NOT NULL,
    Third DECIMAL(10,3) NOT NULL,
    ExcelFilePath VARCHAR(500) NULL,
    ExcelData LONGBLOB NULL
);

CREATE TABLE Registrations (
    id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    TournamentUID CHAR(36) NOT NULL,
    PlayerUID CHAR(36) NOT NULL,
    Ranking INT NOT NULL,
    Points INT NOT NULL,
    Entryfee TINYINT(1) NOT NULL,
    EntryfeePD TINYINT(1) NOT NULL,
    Uident CHAR(36) NOT NULL UNIQUE
);

-- ---------------------------------------------------------------- views

CREATE VIEW V_TV_Seasons AS SELECT id, Season, Uident FROM Seasons;
CREATE VIEW V_TV_Months AS SELECT id, Month FROM Months;
CREATE VIEW V_TV_TournamentTypes AS SELECT ID, TournamentType FROM TournamentTypes;
CREATE VIEW V_TV_RankingPoints AS SELECT id, Points FROM RankingPoints;

CREATE VIEW V_TV_Associations AS
    SELECT id, Name, City, AssociationNumber, Comment, Uident FROM Associations;

CREATE VIEW V_TV_AssociationLogo AS
    SELECT Uident AS AssociationUID, Logo AS AssociationLogo FROM Associations WHERE Logo IS NOT NULL;

CREATE VIEW V_TV_Players AS
    SELECT p.FirstName, p.LastName, p.Association, COALESCE(a.Name, '') AS AssociationName,
           p.Female, p.PCNumber, p.Comment, p.Uident
    FROM Players p LEFT JOIN Associations a ON a.id = p.Association;

CREATE VIEW V_TV_PlayerPictures AS
    SELECT Uident AS PlayerUID, Picture AS PlayerPicture FROM Players WHERE Picture IS NOT NULL;

CREATE VIEW V_TV_PlayerPerAssociation AS
    SELECT p.FirstName, p.LastName, p.Female AS female, COALESCE(p.PCNumber, 0) AS PCNumber, a.Uident
    FROM Players p JOIN Associations a ON a.id = p.Association;

CREATE VIEW V_TV_All_Tournaments AS
    SELECT t.id, t.SeasonID, s.Season, t.MonthID, m.Month, t.TournamentTypeID, tt.TournamentType,
           t.Tournament, t.Date, t.Count, t.Comment, t.UID, t.IsFinalized, t.FinalizedDate
    FROM Tournaments t
    JOIN Seasons s ON s.id = t.SeasonID
    JOIN Months m ON m.id = t.MonthID
    JOIN TournamentTypes tt ON tt.ID = t.TournamentTypeID;

CREATE VIEW V_TV_TournamentMoneyStats AS
    SELECT UID AS TUID, AnzahlSpieler, StartGeld, Auszahlung, First, Second, Third, UID AS UIdent FROM Tournaments;

CREATE VIEW V_TV_DartuosoExcelData AS
    SELECT UID AS TournamentUID, ExcelData FROM Tournaments WHERE ExcelData IS NOT NULL;

CREATE VIEW V_TV_Registrations AS
    SELECT r.TournamentUID AS TUID, r.PlayerUID AS PUID, p.FirstName, p.LastName, COALESCE(a.Name, '') AS Name,
           r.Ranking, r.Points, r.Entryfee, r.EntryfeePD, r.Uident
    FROM Registrations r
    JOIN Players p ON p.Uident = r.PlayerUID
    LEFT JOIN Associations a ON a.id = p.Association;

CREATE VIEW V_TV_PlayerStatistics AS
    SELECT r.PlayerUID AS PUID, s.Season, m.Month, tt.TournamentType, r.Points, r.Ranking,
           SUM(r.Points) OVER (PARTITION BY r.PlayerUID, t.SeasonID ORDER BY t.MonthID, t.Date, r.id) AS cumulative_sum,
           t.SeasonID AS seasonId, t.MonthID
    FROM Registrations r
    JOIN Tournaments t ON t.UID = r.TournamentUID
    JOIN Seasons s ON s.id = t.SeasonID
    JOIN Months m ON m.id = t.MonthID
    JOIN TournamentTypes tt ON tt.ID = t.TournamentTypeID
    ORDER BY t.SeasonID, t.MonthID, t.Date, r.id;

CREATE VIEW V_TV_Rankings AS
    SELECT p.LastName, p.FirstName, p.Uident, SUM(r.Points) AS SummevonPunkte,
           COUNT(*) AS GespielteTurniere, p.Female, t.SeasonID
    FROM Registrations r
    JOIN Tournaments t ON t.UID = r.TournamentUID
    JOIN Players p ON p.Uident = r.PlayerUID
    WHERE t.Count = 1
    GROUP BY p.id, t.SeasonID
    ORDER BY SummevonPunkte DESC, p.LastName, p.FirstName;

-- ---------------------------------------------------------------- procedures

DELIMITER //

CREATE PROCEDURE spTV_INS_UPD_Tournament(
    IN P_SeasonId INT, IN P_MonthId INT, IN P_TournamentTypeId VARCHAR(10), IN P_TournamentName VARCHAR(100),
    IN P_Date DATETIME, IN P_Count TINYINT(1), IN P_Comment VARCHAR(500), IN P_Uident CHAR(36),
    IN P_AnzahlSpieler INT, IN P_IsFinalized TINYINT(1), IN P_FinalizedDate DATETIME,
    IN P_Startgeld DECIMAL(10,3), IN P_Auszahlung DECIMAL(10,3), IN P_RenvaRio DECIMAL(10,3),
    IN P_First DECIMAL(10,3), IN P_Second DECIMAL(10,3), IN P_Third DECIMAL(10,3), OUT P_Result VARCHAR(20))
BEGIN
    IF EXISTS (SELECT 1 FROM Tournaments WHERE UID = P_Uident) THEN
        UPDATE Tournaments SET SeasonID = P_SeasonId, MonthID = P_MonthId, TournamentTypeID = P_TournamentTypeId,
            Tournament = P_TournamentName, Date = P_Date, Count = P_Count, Comment = COALESCE(P_Comment, ''),
            AnzahlSpieler = P_AnzahlSpieler, IsFinalized = P_IsFinalized, FinalizedDate = P_FinalizedDate,
            StartGeld = P_Startgeld, Auszahlung = P_Auszahlung, RenvaRio = P_RenvaRio,
            First = P_First, Second = P_Second, Third = P_Third
        WHERE UID = P_Uident;
        SET P_Result = 'updated';
    ELSE
        INSERT INTO Tournaments (SeasonID, MonthID, TournamentTypeID, Tournament, Date, Count, Comment, UID,
            IsFinalized, FinalizedDate, AnzahlSpieler, StartGeld, Auszahlung, RenvaRio, First, Second, Third)
        VALUES (P_SeasonId, P_MonthId, P_TournamentTypeId, P_TournamentName, P_Date, P_Count, COALESCE(P_Comment, ''),
            P_Uident, P_IsFinalized, P_FinalizedDate, P_AnzahlSpieler, P_Startgeld, P_Auszahlung, P_RenvaRio,
            P_First, P_Second, P_Third);
        SET P_Result = 'inserted';
    END IF;
END //

CREATE PROCEDURE spTV_DEL_Tournament(IN P_Uident CHAR(36))
BEGIN
    DELETE FROM Registrations WHERE TournamentUID = P_Uident;
    DELETE FROM Tournaments WHERE UID = P_Uident;
END //

CREATE PROCEDURE spTV_UPD_Tournament_Excel_Data(IN P_Uident CHAR(36), IN P_FilePath VARCHAR(500), IN P_FileData LONGBLOB)
BEGIN
    UPDATE Tournaments SET ExcelFilePath = P_FilePath, ExcelData = P_FileData, IsFinalized = 1, FinalizedDate = NOW()
    WHERE UID = P_Uident;
END //

CREATE PROCEDURE spTV_INS_Registration(IN P_TournamentUID CHAR(36), IN P_PlayerUID CHAR(36))
BEGIN
    INSERT INTO Registrations (TournamentUID, PlayerUID, Ranking, Points, Entryfee, EntryfeePD, Uident)
    VALUES (P_TournamentUID, P_PlayerUID, 0, 0, 0, 0, UUID());
END //

CREATE PROCEDURE spTV_DEL_Registration(IN P_Uident CHAR(36))
BEGIN
    DELETE FROM Registrations WHERE Uident = P_Uident;
END //

CREATE PROCEDURE spTV_UPD_Registration(IN P_Uident CHAR(36), IN P_Ranking INT, IN P_Points INT,
    IN P_Entryfee TINYINT(1), IN P_EntryfeePD TINYINT(1))
BEGIN
    UPDATE Registrations SET Ranking = P_Ranking, Points = P_Points, Entryfee = P_Entryfee, EntryfeePD = P_EntryfeePD
    WHERE Uident = P_Uident;
END //

CREATE PROCEDURE spTV_INS_UPD_RegistrationsRankingPoints(IN P_Uident CHAR(36), IN P_Result INT, IN P_Points INT)
BEGIN
    UPDATE Registrations SET Ranking = P_Result, Points = P_Points WHERE Uident = P_Uident;
END //

CREATE PROCEDURE spTV_INS_UPD_Player(IN P_FirstName VARCHAR(100), IN P_LastName VARCHAR(100), IN P_AssociationId INT,
    IN P_Female TINYINT(1), IN P_PCNumber INT, IN P_Comment VARCHAR(500), IN P_Uident CHAR(36))
BEGIN
    INSERT INTO Players (FirstName, LastName, Association, Female, PCNumber, Comment, Uident)
    VALUES (P_FirstName, P_LastName, NULLIF(P_AssociationId, 0), P_Female, P_PCNumber, P_Comment, P_Uident)
    ON DUPLICATE KEY UPDATE FirstName = P_FirstName, LastName = P_LastName, Association = NULLIF(P_AssociationId, 0),
        Female = P_Female, PCNumber = P_PCNumber, Comment = P_Comment;
END //

CREATE PROCEDURE spTV_INS_UPD_Association(IN P_Name VARCHAR(100), IN P_City VARCHAR(100), IN P_AssociationNumber INT,
    IN P_Comment VARCHAR(500), IN P_Uident CHAR(36))
BEGIN
    INSERT INTO Associations (Name, City, AssociationNumber, Comment, Uident)
    VALUES (P_Name, P_City, P_AssociationNumber, P_Comment, P_Uident)
    ON DUPLICATE KEY UPDATE Name = P_Name, City = P_City, AssociationNumber = P_AssociationNumber, Comment = P_Comment;
END //

CREATE PROCEDURE spTV_INS_UPD_PlayerImage(IN P_Uident CHAR(36), IN P_ImageData LONGBLOB)
BEGIN
    UPDATE Players SET Picture = P_ImageData WHERE Uident = P_Uident;
END //

CREATE PROCEDURE spTV_DEL_PlayerImage(IN P_Uident CHAR(36))
BEGIN
    UPDATE Players SET Picture = NULL WHERE Uident = P_Uident;
END //

CREATE PROCEDURE spTV_INS_UPD_AssociationLogo(IN P_Uident CHAR(36), IN P_ImageData LONGBLOB)
BEGIN
    UPDATE Associations SET Logo = P_ImageData WHERE Uident = P_Uident;
END //

CREATE PROCEDURE spTV_DEL_AssociationLogo(IN P_Uident CHAR(36))
BEGIN
    UPDATE Associations SET Logo = NULL WHERE Uident = P_Uident;
END //

DELIMITER ;

-- ---------------------------------------------------------------- master data

-- The program counts the months from September (1) to August (12).
INSERT INTO Months (id, Month) VALUES
    (1, 'September'), (2, 'Oktober'), (3, 'November'), (4, 'Dezember'), (5, 'Januar'), (6, 'Februar'),
    (7, 'März'), (8, 'April'), (9, 'Mai'), (10, 'Juni'), (11, 'Juli'), (12, 'August');

INSERT INTO Seasons (Season, Uident) VALUES ('2025/2026', UUID());

INSERT INTO TournamentTypes (ID, TournamentType) VALUES ('E', 'Einzel'), ('D', 'Doppel');

INSERT INTO RankingPoints (id, Points) VALUES
    (1, 25), (2, 20), (3, 16), (4, 13), (5, 11), (6, 10), (7, 9), (8, 8);
