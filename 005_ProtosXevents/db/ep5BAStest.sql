-- Table of database ep5BAStest that 005_ProtosXevents reads.
create table ControlEventWeekly (
    recipeID int not null,
    channelNmbr int not null,
    doDayOfWeek tinyint not null,
    doAtTime time not null,
    digitalValue tinyint not null,
    notes nvarchar(200) not null,
    status tinyint not null
);
