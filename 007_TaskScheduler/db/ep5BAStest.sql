-- Table of database ep5BAStest that 007_TaskScheduler reads.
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
