-- config.db: the gear ConfigStore reads (racquets, shoes, clothes) and its id/value config table.
-- Colours are 0xRRGGBB as decimal integers (STCommon.DecimalToColor). "standard", "stickBasic" and "M_F_standard" are
-- the defaults the game falls back to (MatchConfigurator, PlayerConfig, Defaults.avatarSettings).
CREATE TABLE config (
	id TEXT PRIMARY KEY,
	value NUMERIC
);

CREATE TABLE racquets (
	id TEXT PRIMARY KEY,
	highlightColour INTEGER,
	lowlightColour INTEGER,
	serveOptimalReach REAL,
	optimalReach REAL,
	maximumReach REAL,
	optimalWindow REAL,
	maximumWindow REAL,
	powerFactor REAL,
	accuracyFactor REAL,
	displayPower REAL,
	displayAccuracy REAL,
	displayOrder INTEGER
);

-- "standard" carries the values of Racquet's own defaults.
INSERT INTO racquets VALUES ('standard', 16711680, 10099226, 0.05, 1.0, 3.0, 4.0, 16.0, 1.0, 1.0, 2.0, 2.0, 1);
INSERT INTO racquets VALUES ('sI135', 4286945, 2046611, 0.05, 1.1, 3.2, 4.5, 16.0, 1.05, 1.05, 3.0, 3.0, 2);
INSERT INTO racquets VALUES ('cheetah', 16747520, 6697881, 0.06, 1.2, 3.4, 5.0, 17.0, 1.1, 1.1, 4.0, 4.0, 3);
INSERT INTO racquets VALUES ('proPower', 13369344, 0, 0.05, 1.0, 3.0, 4.0, 16.0, 1.2, 1.0, 6.0, 3.0, 4);

CREATE TABLE shoes (
	id TEXT PRIMARY KEY,
	color1 INTEGER,
	color2 INTEGER,
	reactionTimeMale REAL,
	reactionTimeFemale REAL,
	runningSpeedMale REAL,
	runningSpeedFemale REAL,
	displayReactionTimeMale REAL,
	displayReactionTimeFemale REAL,
	displayRunningSpeedMale REAL,
	displayRunningSpeedFemale REAL,
	displayOrder INTEGER
);

-- "stickBasic" carries the values of Shoe's own defaults.
INSERT INTO shoes VALUES ('stickBasic', 16711680, 10099226, 0.15, 0.19, 19.0, 18.6, 0.15, 0.19, 19.0, 18.6, 1);
INSERT INTO shoes VALUES ('stickReact', 4286945, 2046611, 0.13, 0.17, 19.0, 18.6, 0.13, 0.17, 19.0, 18.6, 2);
INSERT INTO shoes VALUES ('stickSpeed', 16765774, 16747520, 0.15, 0.19, 20.0, 19.6, 0.15, 0.19, 20.0, 19.6, 3);

-- Ids hold M and/or F: retrieveAllClothes lists the ids containing the account's gender letter.
CREATE TABLE clothes (
	id TEXT PRIMARY KEY,
	kitColour INTEGER,
	kitSecondaryColour INTEGER,
	position INTEGER
);

INSERT INTO clothes VALUES ('M_F_standard', 16777215, 12337745, 0);
INSERT INTO clothes VALUES ('M_3', 2046611, 16777215, 1);
INSERT INTO clothes VALUES ('M_2', 13369344, 0, 2);
INSERT INTO clothes VALUES ('F_3', 16761035, 6697881, 1);
INSERT INTO clothes VALUES ('F_2', 41136, 16777215, 2);
