-- Stand-in for the TV server's database: only the tables and columns that ChannelController
-- uses, with a few sample channels. Loading it again resets the database.
DROP DATABASE IF EXISTS mptvdb;
CREATE DATABASE mptvdb CHARACTER SET utf8mb4;
USE mptvdb;

CREATE TABLE card (
  idCard INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(200) NOT NULL DEFAULT ''
);

CREATE TABLE channel (
  idChannel INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  isRadio INT NOT NULL DEFAULT 0,
  isTv INT NOT NULL DEFAULT 0,
  timesWatched INT NOT NULL DEFAULT 0,
  totalTimeWatched DATETIME NOT NULL DEFAULT '2000-01-01 00:00:00',
  grabEpg INT NOT NULL DEFAULT 1,
  lastGrabTime DATETIME NOT NULL DEFAULT '2000-01-01 00:00:00',
  sortOrder INT NOT NULL DEFAULT 0,
  visibleInGuide INT NOT NULL DEFAULT 1,
  externalId VARCHAR(200) NOT NULL DEFAULT '',
  displayName VARCHAR(200) NOT NULL DEFAULT '',
  epgHasGaps INT NOT NULL DEFAULT 0
);

CREATE TABLE tuningdetail (
  idTuning INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  idChannel INT NOT NULL DEFAULT 0,
  name VARCHAR(200) NOT NULL DEFAULT '',
  provider VARCHAR(200) NOT NULL DEFAULT '',
  channelType INT NOT NULL DEFAULT 0,
  channelNumber INT NOT NULL DEFAULT 0,
  frequency BIGINT NOT NULL DEFAULT 0,
  countryId INT NOT NULL DEFAULT 0,
  isRadio INT NOT NULL DEFAULT 0,
  isTv INT NOT NULL DEFAULT 0,
  networkId INT NOT NULL DEFAULT 0,
  transportId INT NOT NULL DEFAULT 0,
  serviceId INT NOT NULL DEFAULT 0,
  pmtPid INT NOT NULL DEFAULT 0,
  freeToAir INT NOT NULL DEFAULT 0,
  modulation INT NOT NULL DEFAULT 0,
  polarisation INT NOT NULL DEFAULT 0,
  symbolrate INT NOT NULL DEFAULT 0,
  diseqc INT NOT NULL DEFAULT 0,
  switchingFrequency INT NOT NULL DEFAULT 0,
  bandwidth INT NOT NULL DEFAULT 0,
  majorChannel INT NOT NULL DEFAULT 0,
  minorChannel INT NOT NULL DEFAULT 0,
  videoSource INT NOT NULL DEFAULT 0,
  tuningSource INT NOT NULL DEFAULT 0,
  band INT NOT NULL DEFAULT 0,
  satIndex INT NOT NULL DEFAULT 0,
  innerFecRate INT NOT NULL DEFAULT 0,
  pilot INT NOT NULL DEFAULT 0,
  rollOff INT NOT NULL DEFAULT 0,
  url VARCHAR(200) NOT NULL DEFAULT '',
  bitrate INT NOT NULL DEFAULT 0,
  audioSource INT NOT NULL DEFAULT 0,
  isVCRSignal INT NOT NULL DEFAULT 0
);

CREATE TABLE channelmap (
  idChannelMap INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  idChannel INT NOT NULL DEFAULT 0,
  idCard INT NOT NULL DEFAULT 0,
  epgOnly INT NOT NULL DEFAULT 0
);

CREATE TABLE channelgroup (
  idGroup INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  groupName VARCHAR(200) NOT NULL DEFAULT '',
  sortOrder INT NOT NULL DEFAULT 0
);

CREATE TABLE groupmap (
  idMap INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  idGroup INT NOT NULL DEFAULT 0,
  idChannel INT NOT NULL DEFAULT 0,
  SortOrder INT NOT NULL DEFAULT 0
);

INSERT INTO card (idCard, name) VALUES (1, 'DVB-S Karte'), (2, 'DVB-T Karte');

-- Display names differ from the tuning names; channel 3 is in no group but 'All Channels'.
INSERT INTO channel (idChannel, isRadio, isTv, sortOrder, displayName) VALUES
  (1, 0, 1, 1, 'Erstes'), (2, 0, 1, 2, 'Zweites'), (3, 1, 0, 3, 'Radio');

INSERT INTO tuningdetail (idTuning, idChannel, name, provider, channelType, channelNumber,
  frequency, isRadio, isTv, networkId, transportId, serviceId, pmtPid, freeToAir,
  polarisation, symbolrate) VALUES
  (1, 1, 'Das Erste HD', 'ARD', 3, 1, 11494000, 0, 1, 1, 1019, 10301, 5100, 1, 1, 22000),
  (2, 2, 'ZDF HD', 'ZDF', 3, 2, 11362000, 0, 1, 1, 1011, 11110, 6100, 1, 1, 22000),
  (3, 3, 'Bayern 3', 'ARD', 3, 3, 12265000, 1, 0, 1, 1093, 28402, 2100, 1, 0, 27500);

INSERT INTO channelmap (idChannelMap, idChannel, idCard) VALUES (1, 1, 1), (2, 2, 1), (3, 3, 1);

INSERT INTO channelgroup (idGroup, groupName, sortOrder) VALUES
  (1, 'All Channels', 0), (2, 'Nachrichten', 1), (3, 'Favoriten', 2);

INSERT INTO groupmap (idGroup, idChannel, SortOrder) VALUES
  (1, 1, 0), (1, 2, 1), (1, 3, 2), (2, 2, 0), (2, 1, 1), (3, 1, 0);
