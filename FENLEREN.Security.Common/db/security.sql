-- Schema of the security database (PostgreSQL) read by the login.
-- Passwords are stored as md5(password): 32 lower-case hex digits.
CREATE TABLE users (
    id        bigserial PRIMARY KEY,
    name      varchar(100) NOT NULL UNIQUE,
    password  char(32) NOT NULL,
    isactive  boolean NOT NULL DEFAULT true,
    firstname varchar(100),
    lastname  varchar(100),
    email     varchar(200)
);

CREATE TABLE userrole (
    id          bigserial PRIMARY KEY,
    userid      bigint NOT NULL REFERENCES users(id) ON DELETE CASCADE,
    rolename    varchar(100) NOT NULL,
    rolecaption varchar(200)
);

CREATE TABLE userpermission (
    id             bigserial PRIMARY KEY,
    userid         bigint NOT NULL REFERENCES users(id) ON DELETE CASCADE,
    permissionname varchar(200) NOT NULL,
    isgranted      boolean NOT NULL DEFAULT true,
    caption        varchar(200),
    expression     text,
    exprlanguage   varchar(50)
);
