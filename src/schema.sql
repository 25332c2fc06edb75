-- Tables, view and roles of the application; run on every start after Identity's tables exist.
create table if not exists Beruf (
    ID int auto_increment primary key,
    bezeichnung varchar(255), lehrjahre int, anmerkung varchar(1000), beschreibung varchar(4000), klasseNr int,
    aktiv tinyint(1), erstellt_am datetime(6), mutiert_am datetime(6), mutierer varchar(255), mandantnr int);

create table if not exists Klassentyp (
    ID int auto_increment primary key,
    bezeichnung varchar(255),
    aktiv tinyint(1), erstellt_am datetime(6), mutiert_am datetime(6), mutierer varchar(255), mandantID int);

create table if not exists Optionen (
    ID int auto_increment primary key,
    Bezeichnung varchar(255), inhalt varchar(4000),
    aktiv tinyint(1), erstellt_am datetime(6), mutiert_am datetime(6), mutierer varchar(255), mandantnr int);

create table if not exists Schulhaus (
    ID int auto_increment primary key,
    bezeichnung varchar(255), strasse varchar(255), plz varchar(20), ort varchar(255), telefon varchar(50), sort int,
    aktiv tinyint(1), erstellt_am datetime(6), mutiert_am datetime(6), mutierer varchar(255), mandantnr int);

create table if not exists Zeiten (
    ID int auto_increment primary key,
    bezeichnung varchar(255), beschreibung varchar(1000), reihenfolge int, oeffentlich tinyint(1),
    aktiv tinyint(1), erstellt_am datetime(6), mutiert_am datetime(6), mutierer varchar(255), mandantnr int);

create table if not exists `User` (
    ID int auto_increment primary key,
    usertype int not null default 1, username varchar(255), passwort varchar(255), email varchar(255),
    aktiv tinyint(1), mutiert_am datetime(6));

create table if not exists Firma (
    ID int auto_increment primary key,
    userid varchar(255),
    nameZ1 varchar(255), nameZ2 varchar(255), strasse varchar(255), plz varchar(20), ort varchar(255),
    tel varchar(50), mail varchar(255), web varchar(255), bemerkung varchar(4000),
    anrede int, ansprechperson_name varchar(255), ansprechperon_vorname varchar(255), briefanrede varchar(255),
    handy varchar(50), ausbildungsstandort varchar(4000), ausbildungsbemerkung varchar(4000),
    aktiv tinyint(1), erstellt_am datetime(6), mutiert_am datetime(6), mutierer varchar(255));

create table if not exists Ansprechpartner (
    ID int auto_increment primary key,
    FirmaID int, name varchar(255), vorname varchar(255), anrede varchar(50), tel varchar(50), email varchar(255),
    aktiv tinyint(1), erstellt_am datetime(6), mutiert_am datetime(6), mutierer varchar(255));

create table if not exists Firmaberuf (
    ID int auto_increment primary key,
    firmaID int, berufID int, ansprechpartnerID int, zeitID int, klassetypID int, anzahl int,
    bemerkung varchar(4000), schuelerbemerkung varchar(4000), standortbemerkung varchar(4000), minzuteilung int,
    aktiv tinyint(1), erstellt_am datetime(6), mutiert_am datetime(6), mutierer varchar(255));

create or replace view AspNetUserRolle as
    select u.*, r.RoleId from AspNetUsers u left join AspNetUserRoles r on r.UserId = u.Id;

insert ignore into AspNetRoles (Id, Name, NormalizedName, ConcurrencyStamp) values
    (uuid(), 'Administrators', 'ADMINISTRATORS', uuid()),
    (uuid(), 'Firma', 'FIRMA', uuid()),
    (uuid(), 'Lehrer', 'LEHRER', uuid());
