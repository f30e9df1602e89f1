-- players.db: the players and the practice/tutorial matches PlayersStore reads (retrievePlayer, retrieveMatch,
-- retrieveModePlayer). Colours are 0xRRGGBB as decimal integers (STCommon.DecimalToColor); BOOLEAN columns hold 0/1.
CREATE TABLE players (
	id TEXT PRIMARY KEY,
	shortName TEXT,
	fullName TEXT,
	female BOOLEAN,
	leftHanded BOOLEAN,
	twoHandedBackhand BOOLEAN,
	runSpeed REAL,
	serveSpeed REAL,
	smashSpeed REAL,
	forehandSpeed REAL,
	backhandSpeed REAL,
	followThroughTime REAL,
	reactionTime REAL,
	accuracy INTEGER,
	netApproachProbability REAL,
	shotPlacement REAL,
	timingAccuracy INTEGER,
	hairStyle TEXT,
	headGear TEXT,
	skinColour INTEGER,
	hairColour INTEGER,
	hatColour INTEGER,
	kitColour INTEGER,
	kitSecondaryColour INTEGER,
	grunt TEXT,
	uniqueName TEXT
);

-- The user's own player (PlayerAccount.toPlayerConfig) and the opponents of the matches below.
INSERT INTO players VALUES ('youMale', 'You', 'You', 0, 0, 1, 19.0, 220.0, 200.0, 160.0, 150.0, 0.3, 0.15, 5, 0.1, 0.5, 3, 'medium', 'none', 16036981, 10777141, 16777215, 16777215, 12337745, 'short', 'youMale');
INSERT INTO players VALUES ('youFemale', 'You', 'You', 1, 0, 1, 18.6, 210.0, 190.0, 155.0, 145.0, 0.3, 0.19, 5, 0.1, 0.5, 3, 'ponytail', 'none', 16036981, 10777141, 16777215, 16777215, 12337745, 'short', 'youFemale');
INSERT INTO players VALUES ('tutorial', 'Coach', 'Tutorial Coach', 0, 0, 1, 17.0, 180.0, 170.0, 130.0, 120.0, 0.35, 0.2, 3, 0.0, 0.3, 2, 'short', 'cap', 14721136, 3875858, 2046611, 2046611, 16777215, 'none', 'tutorial');
INSERT INTO players VALUES ('tutorialFemale', 'Coach', 'Tutorial Coach', 1, 0, 1, 16.6, 175.0, 165.0, 125.0, 115.0, 0.35, 0.22, 3, 0.0, 0.3, 2, 'bun', 'visor', 14721136, 3875858, 2046611, 2046611, 16777215, 'none', 'tutorialFemale');
INSERT INTO players VALUES ('trainerMale', 'Trainer', 'Practice Trainer', 0, 0, 1, 18.0, 200.0, 180.0, 150.0, 140.0, 0.3, 0.17, 4, 0.0, 0.4, 3, 'spiky', 'band', 13010498, 2236962, 3050327, 3050327, 16777215, 'short', 'trainerMale');
INSERT INTO players VALUES ('trainerFemale', 'Trainer', 'Practice Trainer', 1, 0, 1, 17.6, 195.0, 175.0, 145.0, 135.0, 0.3, 0.2, 4, 0.0, 0.4, 3, 'short', 'band', 13010498, 2236962, 3050327, 3050327, 16777215, 'short', 'trainerFemale');
-- The ball machine of the machine drills (BallMachineGame): its reactionTime is the wait before a ball after the
-- player's return, its followThroughTime the wait before the next ball when none comes back.
INSERT INTO players VALUES ('ballMachine', 'Machine', 'Ball Machine', 0, 0, 1, 0.0, 100.0, 0.0, 0.0, 0.0, 2.0, 1.0, 4, 0.0, 0.0, 3, 'none', 'none', 0, 0, 0, 0, 0, 'none', 'ballMachine');
INSERT INTO players VALUES ('bossNoviceMale', 'Boss', 'Novice Boss', 0, 1, 0, 19.5, 240.0, 210.0, 175.0, 165.0, 0.28, 0.14, 7, 0.2, 0.6, 5, 'mullet', 'none', 9262372, 0, 13369344, 13369344, 0, 'long', 'bossNoviceMale');
INSERT INTO players VALUES ('bossNoviceFemale', 'Boss', 'Novice Boss', 1, 1, 0, 19.0, 230.0, 200.0, 170.0, 160.0, 0.28, 0.17, 7, 0.2, 0.6, 5, 'plait', 'none', 9262372, 0, 13369344, 13369344, 0, 'long', 'bossNoviceFemale');

-- Matches: level is the drill's place in the practice menu and the level GameModes.getFlurryLevelFor and
-- FinishBossTrainingSystem use (1-3 novice timing/placement/service, 4-6 novice 2, 7 the novice boss).
CREATE TABLE matches (
	id TEXT PRIMARY KEY,
	gameMode TEXT,
	level INTEGER,
	venueId TEXT,
	playerId TEXT,
	opponentId TEXT,
	numberOfSets INTEGER
);

INSERT INTO matches VALUES ('tutorial1', 'tutorial', 0, 'training', 'youMale', 'tutorial', 1);
INSERT INTO matches VALUES ('tutorial2', 'tutorial', 0, 'training', 'youFemale', 'tutorialFemale', 1);

INSERT INTO matches VALUES ('practiceM1', 'practice', 1, 'training', 'youMale', 'ballMachine', 1);
INSERT INTO matches VALUES ('practiceM2', 'practice', 2, 'training', 'youMale', 'ballMachine', 1);
INSERT INTO matches VALUES ('practiceM3', 'practice', 3, 'training', 'youMale', 'trainerMale', 1);
INSERT INTO matches VALUES ('practiceM13', 'practice', 4, 'training', 'youMale', 'trainerMale', 1);
INSERT INTO matches VALUES ('practiceM14', 'practice', 5, 'training', 'youMale', 'ballMachine', 1);
INSERT INTO matches VALUES ('practiceM15', 'practice', 6, 'training', 'youMale', 'trainerMale', 1);
INSERT INTO matches VALUES ('club2', 'practice', 7, 'park', 'youMale', 'bossNoviceMale', 1);

INSERT INTO matches VALUES ('practiceF1', 'practice', 1, 'training', 'youFemale', 'ballMachine', 1);
INSERT INTO matches VALUES ('practiceF2', 'practice', 2, 'training', 'youFemale', 'ballMachine', 1);
INSERT INTO matches VALUES ('practiceF3', 'practice', 3, 'training', 'youFemale', 'trainerFemale', 1);
INSERT INTO matches VALUES ('practiceF13', 'practice', 4, 'training', 'youFemale', 'trainerFemale', 1);
INSERT INTO matches VALUES ('practiceF14', 'practice', 5, 'training', 'youFemale', 'ballMachine', 1);
INSERT INTO matches VALUES ('practiceF15', 'practice', 6, 'training', 'youFemale', 'trainerFemale', 1);
INSERT INTO matches VALUES ('club1', 'practice', 7, 'park', 'youFemale', 'bossNoviceFemale', 1);
