-- RensaVan master file (STCMasterFile.stcmf): the colour codes that PopulateDefaultsToFile copies into each new project.
CREATE TABLE ColorCode (ColorCodeID INTEGER PRIMARY KEY, Description TEXT DEFAULT '', RedValue INTEGER NOT NULL DEFAULT 0, GreenValue INTEGER NOT NULL DEFAULT 0,
 BlueValue INTEGER NOT NULL DEFAULT 0, AlphaValue INTEGER NOT NULL DEFAULT 255);
INSERT INTO ColorCode (ColorCodeID, Description, RedValue, GreenValue, BlueValue, AlphaValue) VALUES (1, 'Major Turns', 255, 0, 0, 255);
