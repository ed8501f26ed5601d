-- Table of database ep5BAStest that 006_SelvaZa reads.
create table ControlEvent (
    recipeID int not null,
    doAt datetime not null,
    channelNmbr int not null,
    digitalValue bit not null,
    status tinyint not null
);
