-- Stands in for the identity server's configuration database (PostgreSQL) that the data channels
-- (PF ConnectController, DataChannelController, WebSocketInfoController) write their OAuth
-- clients to: only the tables and columns their statements use. Run by .ci/run on Debian's
-- PostgreSQL (database norneza_oauth, role norneza); safe to run again.
CREATE TABLE IF NOT EXISTS public."Clients" (
    "Id" serial PRIMARY KEY,
    "Enabled" boolean NOT NULL,
    "ClientId" varchar(200) NOT NULL,
    "ClientName" varchar(200),
    "ProtocolType" varchar(200),
    "RequireClientSecret" boolean,
    "AllowRememberConsent" boolean,
    "AlwaysIncludeUserClaimsInIdToken" boolean,
    "RequirePkce" boolean,
    "AllowPlainTextPkce" boolean,
    "AllowAccessTokensViaBrowser" boolean,
    "BackChannelLogoutSessionRequired" boolean,
    "AllowOfflineAccess" boolean,
    "IdentityTokenLifetime" integer,
    "AccessTokenLifetime" integer,
    "AuthorizationCodeLifetime" integer,
    "ConsentLifetime" integer,
    "AbsoluteRefreshTokenLifetime" integer,
    "SlidingRefreshTokenLifetime" integer,
    "RefreshTokenUsage" integer,
    "UpdateAccessTokenClaimsOnRefresh" boolean,
    "RefreshTokenExpiration" integer,
    "AccessTokenType" integer,
    "EnableLocalLogin" boolean,
    "IncludeJwtId" boolean,
    "AlwaysSendClientClaims" boolean,
    "ClientClaimsPrefix" varchar(200),
    "PairWiseSubjectSalt" varchar(200),
    "DeviceCodeLifetime" integer,
    "NonEditable" boolean,
    "RequireConsent" boolean,
    "FrontChannelLogoutSessionRequired" boolean,
    "Created" timestamp
);
CREATE TABLE IF NOT EXISTS public."ClientScopes" (
    "Id" serial PRIMARY KEY,
    "ClientId" integer NOT NULL,
    "Scope" varchar(200)
);
CREATE TABLE IF NOT EXISTS public."ClientSecrets" (
    "Id" serial PRIMARY KEY,
    "ClientId" integer NOT NULL,
    "Value" varchar(4000),
    "Type" varchar(250),
    "Created" timestamp
);
CREATE TABLE IF NOT EXISTS public."ClientGrantTypes" (
    "Id" serial PRIMARY KEY,
    "ClientId" integer NOT NULL,
    "GrantType" varchar(250)
);
