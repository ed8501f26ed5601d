-- Tables of database ep5BAStest that 001_TaskScheduler reads and writes.
create table ControlEvent (
    recipeID int not null,
    channelNmbr int not null,
    doDayOfWeek tinyint not null,
    earlyBound time not null,
    laterBound time not null,
    digitalValue tinyint not null,
    notes nvarchar(200) not null,
    status tinyint not null
);
create table Alarm (
    alarmTime datetime not null,
    alarmText nvarchar(400) not null,
    recipeID int not null,
    channelNmbr int not null
);
