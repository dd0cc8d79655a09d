CREATE TABLE kehu (id bigint PRIMARY KEY, name nvarchar(50), mima nvarchar(50), email nvarchar(50), logUseEmail nvarchar(50));
CREATE TABLE versionBRALALOR (id int PRIMARY KEY, version nvarchar(50));
