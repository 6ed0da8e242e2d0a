-- EnviarEmail schema for SQL Server: the same tables and columns as oracle.sql.
-- Dates are datetime; the trigger hours HORAINICIORECORRENCIA/HORAFIMRECORRENCIA are 'HH:MM' text.

-- When a schedule fires: IDTIPODISPARO 1 once, 2 every RECORRENCIA days + hours + minutes,
-- 3 on the DIASEMANA01..07 (Monday..Sunday) flagged 1, 4 on the MESnn x DIAnn flagged 1.
CREATE TABLE BIAGENDAMENTOSXDISPAROS (
    IDDISPARO int PRIMARY KEY,
    IDTIPODISPARO tinyint NOT NULL,
    ATIVO tinyint DEFAULT 1,
    COMANDOCONDICAO varchar(4000),
    DATAINICIAL datetime,
    DATAFINAL datetime,
    HORAINICIORECORRENCIA varchar(5),
    HORAFIMRECORRENCIA varchar(5),
    RECORRENCIA int DEFAULT 0,
    RECORRENCIAHORA int DEFAULT 0,
    RECORRENCIAMINUTO int DEFAULT 0,
    DIASEMANA01 tinyint DEFAULT 0,
    DIASEMANA02 tinyint DEFAULT 0,
    DIASEMANA03 tinyint DEFAULT 0,
    DIASEMANA04 tinyint DEFAULT 0,
    DIASEMANA05 tinyint DEFAULT 0,
    DIASEMANA06 tinyint DEFAULT 0,
    DIASEMANA07 tinyint DEFAULT 0,
    MES01 tinyint DEFAULT 0,
    MES02 tinyint DEFAULT 0,
    MES03 tinyint DEFAULT 0,
    MES04 tinyint DEFAULT 0,
    MES05 tinyint DEFAULT 0,
    MES06 tinyint DEFAULT 0,
    MES07 tinyint DEFAULT 0,
    MES08 tinyint DEFAULT 0,
    MES09 tinyint DEFAULT 0,
    MES10 tinyint DEFAULT 0,
    MES11 tinyint DEFAULT 0,
    MES12 tinyint DEFAULT 0,
    DIA01 tinyint DEFAULT 0,
    DIA02 tinyint DEFAULT 0,
    DIA03 tinyint DEFAULT 0,
    DIA04 tinyint DEFAULT 0,
    DIA05 tinyint DEFAULT 0,
    DIA06 tinyint DEFAULT 0,
    DIA07 tinyint DEFAULT 0,
    DIA08 tinyint DEFAULT 0,
    DIA09 tinyint DEFAULT 0,
    DIA10 tinyint DEFAULT 0,
    DIA11 tinyint DEFAULT 0,
    DIA12 tinyint DEFAULT 0,
    DIA13 tinyint DEFAULT 0,
    DIA14 tinyint DEFAULT 0,
    DIA15 tinyint DEFAULT 0,
    DIA16 tinyint DEFAULT 0,
    DIA17 tinyint DEFAULT 0,
    DIA18 tinyint DEFAULT 0,
    DIA19 tinyint DEFAULT 0,
    DIA20 tinyint DEFAULT 0,
    DIA21 tinyint DEFAULT 0,
    DIA22 tinyint DEFAULT 0,
    DIA23 tinyint DEFAULT 0,
    DIA24 tinyint DEFAULT 0,
    DIA25 tinyint DEFAULT 0,
    DIA26 tinyint DEFAULT 0,
    DIA27 tinyint DEFAULT 0,
    DIA28 tinyint DEFAULT 0,
    DIA29 tinyint DEFAULT 0,
    DIA30 tinyint DEFAULT 0,
    DIA31 tinyint DEFAULT 0
);

-- A job: IDTIPOACAO 1 e-mail with dashboards, 2 command, 3 mail merge, 4 spreadsheet import.
CREATE TABLE BIAGENDAMENTOS (
    IDAGENDAMENTO int PRIMARY KEY,
    IDDISPARO int NOT NULL,
    DESCRICAOTITULO varchar(200),
    DESCRICAOINFORMACAO varchar(4000),
    IDTIPOACAO tinyint NOT NULL
);

-- The e-mail of actions 1 and 3; addresses are ';'-separated.
CREATE TABLE BIAGENDAMENTOACAOEMAIL (
    IDAGENDAMENTOACAOEMAIL int PRIMARY KEY,
    IDAGENDAMENTO int NOT NULL,
    EMAILPARA varchar(4000),
    EMAILCC varchar(4000),
    EMAILCCO varchar(4000),
    EMAILASSUNTO varchar(4000),
    EMAILCORPO varchar(8000)
);

-- The command of actions 2, 3 and 4; for action 4, OBSERVACOES names the worksheet and table.
CREATE TABLE BIAGENDAMENTOACAOPROCESSO (
    IDAGENDAMENTO int PRIMARY KEY,
    COMANDO varchar(8000),
    OBSERVACOES varchar(4000)
);

-- Stored dashboard definitions (XML).
CREATE TABLE BIDASHBOARDS (
    IDDASHBOARD int PRIMARY KEY,
    ARQUIVO varchar(8000)
);

-- The dashboards attached to an e-mail; ITEMPORANEXO 1 sends one PDF per item.
CREATE TABLE BIANEXOSXDASHBOARDS (
    IDANEXODASHBOARD int PRIMARY KEY,
    IDAGENDAMENTOACAOEMAIL int NOT NULL,
    IDDASHBOARD int NOT NULL,
    ITEMPORANEXO tinyint DEFAULT 0
);

-- Parameter values for an attached dashboard; '#PARAMETROn#' takes action 3's row value.
CREATE TABLE BIDASHBOARDSXPARAMETROS (
    IDANEXODASHBOARD int NOT NULL,
    NOMEPARAMETRO varchar(200),
    CONTEUDOPARAMETRO varchar(4000)
);

-- One row per outcome, filled by position: id, job, 0, start, end, SUCESSO/FALHA, 1, message.
CREATE TABLE BIAGENDAMENTOSLOGS (
    IDLOGAGENDAMENTO int PRIMARY KEY,
    IDAGENDAMENTO int NOT NULL,
    TIPOLOG tinyint,
    DATAINICIO datetime,
    DATAFIM datetime,
    MENSAGEMSTATUS varchar(20),
    ATIVO tinyint,
    MENSAGEM varchar(4000)
);
