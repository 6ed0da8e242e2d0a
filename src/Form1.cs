/*
 * Runs one pass over scheduled BI jobs. It reads the jobs due now from a scheduling database,
 * which is Oracle through either client library or SQL Server, as chosen by the DataBase setting.
 * It then tests each job's optional condition query and carries out its action: action 1 mails the
 * job's dashboards as PDF attachments, action 2 runs a stored command, action 3 sends one
 * filled-in email per row of a query, and action 4 copies a worksheet into a database table.
 * Outcomes are written as SUCESSO or FALHA rows in BIAGENDAMENTOSLOGS, and the due-job queries
 * read those rows to decide when a job runs again. Dashboard parameters travel through ten
 * name/value field pairs, which are filled before each LoadDashboard so that the CustomParameters
 * handler can apply them.
 */
using DevExpress.DataAccess.Excel;
using DevExpress.XtraEditors;
using Oracle.DataAccess.Client;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Windows.Forms;
using System.IO;
using DevExpress.DashboardCommon;
using DevExpress.Spreadsheet;
using System.Linq;
using System.Net.Mail;
using System.Drawing.Printing;
using System.Drawing;

namespace EnviarEmail
{
    public partial class Form1 : DevExpress.XtraEditors.XtraForm
    {
        #region Declarações

        /// <summary>
        /// Position of the parameter row being copied for the current dashboard. It is reset to 0
        /// and raised before each row, so the first row lands in slot 1 and the tenth in slot 10.
        /// An eleventh row pushes it to 11, which no branch matches, so that row and any after it
        /// are dropped.
        /// </summary>
        private int conta = 0;
        /// <summary>
        /// Export counter for the whole pass. It is raised before every PDF export and never reset,
        /// so each file name ends in a number not used before in this run. Two exports of the same
        /// dashboard, such as action 3 sending it to two recipients, therefore write to different
        /// files, for example names ending in 4.pdf and 5.pdf.
        /// </summary>
        private int chave = 0;

        #region Parâmetros

        /// <summary>
        /// First of ten name slots. Each slot holds a dashboard parameter name read from
        /// BIDASHBOARDSXPARAMETROS for the dashboard about to load. The CustomParameters handler
        /// looks up a parameter by this exact name.
        /// </summary>
        string NomeParametro1 = "";
        string NomeParametro2 = "";
        string NomeParametro3 = "";
        string NomeParametro4 = "";
        string NomeParametro5 = "";
        string NomeParametro6 = "";
        string NomeParametro7 = "";
        string NomeParametro8 = "";
        string NomeParametro9 = "";
        /// <summary>
        /// Tenth and last name slot. When a dashboard has more than ten parameter rows, the rest
        /// have nowhere to go.
        /// </summary>
        string NomeParametro10 = "";

        /// <summary>
        /// First of ten value slots, paired by number with the name slots, and assigned by the
        /// handler as a string. In action 3, a value equal to #PARAMETRO1# (ignoring case) is
        /// replaced by the recipient row's PARAMETRO1 column before the dashboard loads.
        /// </summary>
        string ConteudoParametro1 = "";
        string ConteudoParametro2 = "";
        string ConteudoParametro3 = "";
        string ConteudoParametro4 = "";
        string ConteudoParametro5 = "";
        string ConteudoParametro6 = "";
        string ConteudoParametro7 = "";
        string ConteudoParametro8 = "";
        string ConteudoParametro9 = "";
        /// <summary>
        /// Tenth value slot. Its action 3 marker is #PARAMETRO10#, read from column PARAMETRO10.
        /// </summary>
        string ConteudoParametro10 = "";
        #endregion Parâmetros
        #endregion Declarações


        #region Dashboard

        /// <summary>
        /// Text form of the current job's condition result. It is rewritten for every job row,
        /// either from the condition query or with "1" when there is no condition. The job's action
        /// runs only when the text equals "1" exactly.
        /// </summary>
        string Condicao = "1";


        #region ORACLE QUERY //////////////////////////////////////////////////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Due-job query for Oracle: a UNION of four SELECTs with the same fourteen columns and
        /// joins, one per A.IDTIPODISPARO value from 1 to 4. All four need A.ATIVO = 1 and
        /// A.DATAINICIAL already reached. Blocks 2 to 4 also need SYSDATE up to A.DATAFINAL and the
        /// clock as 'HH24:MI' between HORAINICIORECORRENCIA and HORAFIMRECORRENCIA, compared as
        /// text; for example, '09:30' lies between '08:00' and '18:00'. UNION drops rows that come
        /// out identical from two blocks.
        /// </summary>
        string queryoracle =

 " SELECT "+ 
  "     B.DESCRICAOTITULO, "+
  "     B.DESCRICAOINFORMACAO, "+
  "     B.IDTIPOACAO, "+
  "     B.IDAGENDAMENTO, "+
  "     A.COMANDOCONDICAO, "+
  "     D.IDAGENDAMENTOACAOEMAIL, "+
  "     LISTAGG(E.IDDASHBOARD, ';')WITHIN GROUP(ORDER BY E.IDDASHBOARD) IDDASHBOARD, "+
  "     CASE WHEN B.IDTIPOACAO IN (1,3) THEN D.EMAILPARA ELSE '' END AS EMAILPARA, "+
  "     CASE WHEN B.IDTIPOACAO IN (1,3) THEN D.EMAILCC ELSE '' END AS EMAILCC, "+
  "     CASE WHEN B.IDTIPOACAO IN (1,3) THEN D.EMAILCCO ELSE '' END AS EMAILCCO, "+
  "     CASE WHEN B.IDTIPOACAO IN (1,3) THEN D.EMAILASSUNTO ELSE '' END AS EMAILASSUNTO, "+
  "     CASE WHEN B.IDTIPOACAO IN (1,3) THEN D.EMAILCORPO ELSE '' END AS EMAILCORPO, "+
  "     CASE WHEN B.IDTIPOACAO in (2,3,4) THEN F.COMANDO ELSE '' END AS COMANDO, "+
  "     F.OBSERVACOES AS OBSERVACOESS "+
  "     FROM BIAGENDAMENTOSXDISPAROS A  "+
  "     INNER JOIN BIAGENDAMENTOS B ON B.IDDISPARO = A.IDDISPARO "+
  "     LEFT JOIN BIAGENDAMENTOACAOEMAIL D ON D.IDAGENDAMENTO = B.IDAGENDAMENTO "+
  "     LEFT JOIN BIANEXOSXDASHBOARDS E ON E.IDAGENDAMENTOACAOEMAIL = D.IDAGENDAMENTOACAOEMAIL "+
  "     LEFT JOIN BIAGENDAMENTOACAOPROCESSO F ON F.IDAGENDAMENTO = B.IDAGENDAMENTO "+
  "     WHERE  "+
  "     A.DATAINICIAL <= SYSDATE AND  "+
  "     A.ATIVO = 1 AND "+
  "     A.IDTIPODISPARO = 1 AND "+
  "     B.IDAGENDAMENTO NOT IN "+
  "         ( "+
  "         SELECT C.IDAGENDAMENTO FROM BIAGENDAMENTOSLOGS C WHERE C.MENSAGEMSTATUS = 'SUCESSO' "+
  "         ) "+
  "     GROUP BY "+
  "     B.DESCRICAOTITULO, "+
  "     B.DESCRICAOINFORMACAO, "+
  "     B.IDTIPOACAO, "+
  "     B.IDAGENDAMENTO, "+
  "     A.COMANDOCONDICAO, "+
  "     D.IDAGENDAMENTOACAOEMAIL, "+
  "     EMAILPARA, "+
  "     EMAILCC, "+
  "     EMAILCCO, "+
  "     EMAILASSUNTO, "+
  "     EMAILCORPO, "+
  "     COMANDO, "+
  "     F.OBSERVACOES "+
  "     UNION "+
  "     SELECT "+
  "         B.DESCRICAOTITULO, "+
  "         B.DESCRICAOINFORMACAO, "+
  "         B.IDTIPOACAO, "+
  "         B.IDAGENDAMENTO, "+
  "         A.COMANDOCONDICAO, "+
  "         D.IDAGENDAMENTOACAOEMAIL, "+
  "         LISTAGG(E.IDDASHBOARD, ';')WITHIN GROUP(ORDER BY E.IDDASHBOARD) IDDASHBOARD, "+
  "         CASE WHEN B.IDTIPOACAO IN (1,3) THEN D.EMAILPARA ELSE '' END AS EMAILPARA, "+
  "         CASE WHEN B.IDTIPOACAO IN (1,3) THEN D.EMAILCC ELSE '' END AS EMAILCC, "+
  "         CASE WHEN B.IDTIPOACAO IN (1,3) THEN D.EMAILCCO ELSE '' END AS EMAILCCO, "+
  "         CASE WHEN B.IDTIPOACAO IN (1,3) THEN D.EMAILASSUNTO ELSE '' END AS EMAILASSUNTO, "+
  "         CASE WHEN B.IDTIPOACAO IN (1,3) THEN D.EMAILCORPO ELSE '' END AS EMAILCORPO, "+
  "         CASE WHEN B.IDTIPOACAO in (2,3,4) THEN F.COMANDO ELSE '' END AS COMANDO, "+
  "         F.OBSERVACOES AS OBSERVACOESS "+
  "         FROM BIAGENDAMENTOSXDISPAROS A  "+
  "         INNER JOIN BIAGENDAMENTOS B ON B.IDDISPARO = A.IDDISPARO "+
  "         LEFT JOIN BIAGENDAMENTOACAOEMAIL D ON D.IDAGENDAMENTO = B.IDAGENDAMENTO "+
  "         LEFT JOIN BIANEXOSXDASHBOARDS E ON E.IDAGENDAMENTOACAOEMAIL = D.IDAGENDAMENTOACAOEMAIL "+
  "         LEFT JOIN BIAGENDAMENTOACAOPROCESSO F ON F.IDAGENDAMENTO = B.IDAGENDAMENTO "+
  "         WHERE  "+
  "         A.DATAINICIAL <= SYSDATE AND "+
  "         A.DATAFINAL  >= SYSDATE AND "+
  "         TO_CHAR(SYSDATE, 'HH24:MI') BETWEEN A.HORAINICIORECORRENCIA AND A.HORAFIMRECORRENCIA AND "+
  "         A.ATIVO = 1 AND  "+
  "         A.IDTIPODISPARO = 2 AND "+
  "         B.IDAGENDAMENTO NOT IN "+
  "             ( "+
  "             SELECT C.IDAGENDAMENTO "+
  "             FROM BIAGENDAMENTOSLOGS C "+
  "             WHERE C.MENSAGEMSTATUS = 'SUCESSO' "+
  "      AND SYSDATE < (C.DATAINICIO+(A.RECORRENCIA)+(A.RECORRENCIAHORA/24)+(A.RECORRENCIAMINUTO/24/60)) "+
  "             ) "+
  "             GROUP BY "+
  "             B.DESCRICAOTITULO, "+
  "             B.DESCRICAOINFORMACAO, "+
  "             B.IDTIPOACAO, "+
  "             B.IDAGENDAMENTO, "+
  "             A.COMANDOCONDICAO, "+
  "             D.IDAGENDAMENTOACAOEMAIL, "+
  "             EMAILPARA, "+
  "             EMAILCC, "+
  "             EMAILCCO, "+
  "             EMAILASSUNTO, "+
  "             EMAILCORPO, "+
  "             COMANDO, "+
  "             F.OBSERVACOES "+
  "             UNION "+
  "             SELECT "+
  "                 B.DESCRICAOTITULO, "+
  "                 B.DESCRICAOINFORMACAO, "+
  "                 B.IDTIPOACAO, "+
  "                 B.IDAGENDAMENTO, "+
  "                 A.COMANDOCONDICAO, "+
  "                 D.IDAGENDAMENTOACAOEMAIL, "+
  "                 LISTAGG(E.IDDASHBOARD, ';')WITHIN GROUP(ORDER BY E.IDDASHBOARD) IDDASHBOARD, "+
  "                 CASE WHEN B.IDTIPOACAO IN (1,3) THEN D.EMAILPARA ELSE '' END AS EMAILPARA, "+
  "                 CASE WHEN B.IDTIPOACAO IN (1,3) THEN D.EMAILCC ELSE '' END AS EMAILCC, "+
  "                 CASE WHEN B.IDTIPOACAO IN (1,3) THEN D.EMAILCCO ELSE '' END AS EMAILCCO, "+
  "                 CASE WHEN B.IDTIPOACAO IN (1,3) THEN D.EMAILASSUNTO ELSE '' END AS EMAILASSUNTO, "+
  "                 CASE WHEN B.IDTIPOACAO IN (1,3) THEN D.EMAILCORPO ELSE '' END AS EMAILCORPO, "+
  "                 CASE WHEN B.IDTIPOACAO in (2,3,4) THEN F.COMANDO ELSE '' END AS COMANDO, "+
  "                 F.OBSERVACOES AS OBSERVACOESS "+
  "                 FROM BIAGENDAMENTOSXDISPAROS A  "+
  "                 INNER JOIN BIAGENDAMENTOS B ON B.IDDISPARO = A.IDDISPARO "+
  "                 LEFT JOIN BIAGENDAMENTOACAOEMAIL D ON D.IDAGENDAMENTO = B.IDAGENDAMENTO "+
  "                 LEFT JOIN BIANEXOSXDASHBOARDS E ON E.IDAGENDAMENTOACAOEMAIL = D.IDAGENDAMENTOACAOEMAIL "+
  "                 LEFT JOIN BIAGENDAMENTOACAOPROCESSO F ON F.IDAGENDAMENTO = B.IDAGENDAMENTO "+
  "                 WHERE "+
  "                 A.DATAINICIAL <= SYSDATE AND "+
  "                 A.DATAFINAL >= SYSDATE AND "+
  "                 TO_CHAR(SYSDATE, 'HH24:MI') BETWEEN A.HORAINICIORECORRENCIA AND A.HORAFIMRECORRENCIA AND "+
  "                 A.ATIVO = 1 AND  "+
  "                 A.IDTIPODISPARO = 3 AND "+
  "                 B.IDAGENDAMENTO NOT IN "+
  "                     ( "+
  "                     SELECT C.IDAGENDAMENTO "+
  "                     FROM BIAGENDAMENTOSLOGS C "+
  "                     WHERE C.MENSAGEMSTATUS = 'SUCESSO' AND TRUNC (SYSDATE) = TRUNC (C.DATAINICIO) "+
  "                     ) "+
  "                 AND ( "+
  "                     ((SELECT TO_CHAR(SYSDATE, 'D') FROM DUAL)='2' AND A.DIASEMANA01 = 1) OR "+
  "                     ((SELECT TO_CHAR(SYSDATE, 'D') FROM DUAL) ='3' AND A.DIASEMANA02 = 1) OR "+
  "                     ((SELECT TO_CHAR(SYSDATE, 'D') FROM DUAL) ='4' AND A.DIASEMANA03 = 1) OR "+
  "                     ((SELECT TO_CHAR(SYSDATE, 'D') FROM DUAL) ='5' AND A.DIASEMANA04 = 1) OR "+
  "                     ((SELECT TO_CHAR(SYSDATE, 'D') FROM DUAL) ='6' AND A.DIASEMANA05 = 1) OR "+
  "                     ((SELECT TO_CHAR(SYSDATE, 'D') FROM DUAL) ='7' AND A.DIASEMANA06 = 1) OR "+
  "                     ((SELECT TO_CHAR(SYSDATE, 'D') FROM DUAL) ='1' AND A.DIASEMANA07 = 1)  "+
  "                 )   "+
  "                 GROUP BY "+
  "                 B.DESCRICAOTITULO, "+
  "                 B.DESCRICAOINFORMACAO, "+
  "                 B.IDTIPOACAO, "+
  "                 B.IDAGENDAMENTO, "+
  "                 A.COMANDOCONDICAO, "+
  "                 D.IDAGENDAMENTOACAOEMAIL, "+
  "                 EMAILPARA, "+
  "                 EMAILCC, "+
  "                 EMAILCCO, "+
  "                 EMAILASSUNTO, "+
  "                 EMAILCORPO, "+
  "                 COMANDO, "+
  "                 F.OBSERVACOES "+
  "                 UNION "+
  "                 SELECT "+
  "                     B.DESCRICAOTITULO, "+
  "                     B.DESCRICAOINFORMACAO, "+
  "                     B.IDTIPOACAO, "+
  "                     B.IDAGENDAMENTO, "+
  "                     A.COMANDOCONDICAO, "+
  "                     D.IDAGENDAMENTOACAOEMAIL, "+
  "                     LISTAGG(E.IDDASHBOARD, ';')WITHIN GROUP(ORDER BY E.IDDASHBOARD) IDDASHBOARD, "+
  "                     CASE WHEN B.IDTIPOACAO IN (1,3) THEN D.EMAILPARA ELSE '' END AS EMAILPARA, "+
  "                     CASE WHEN B.IDTIPOACAO IN (1,3) THEN D.EMAILCC ELSE '' END AS EMAILCC, "+
  "                     CASE WHEN B.IDTIPOACAO IN (1,3) THEN D.EMAILCCO ELSE '' END AS EMAILCCO, "+
  "                     CASE WHEN B.IDTIPOACAO IN (1,3) THEN D.EMAILASSUNTO ELSE '' END AS EMAILASSUNTO, "+
  "                     CASE WHEN B.IDTIPOACAO IN (1,3) THEN D.EMAILCORPO ELSE '' END AS EMAILCORPO, "+
  "                     CASE WHEN B.IDTIPOACAO in (2,3,4) THEN F.COMANDO ELSE '' END AS COMANDO, "+
  "                     F.OBSERVACOES AS OBSERVACOESS "+
  "                     FROM BIAGENDAMENTOSXDISPAROS A "+
  "                     INNER JOIN BIAGENDAMENTOS B ON B.IDDISPARO = A.IDDISPARO "+
  "                     LEFT JOIN BIAGENDAMENTOACAOEMAIL D ON D.IDAGENDAMENTO = B.IDAGENDAMENTO "+
  "                     LEFT JOIN BIANEXOSXDASHBOARDS E ON E.IDAGENDAMENTOACAOEMAIL = D.IDAGENDAMENTOACAOEMAIL "+
  "                     LEFT JOIN BIAGENDAMENTOACAOPROCESSO F ON F.IDAGENDAMENTO = B.IDAGENDAMENTO "+
  "                     WHERE "+
  "                     A.DATAINICIAL <= SYSDATE AND "+
  "                     A.DATAFINAL >= SYSDATE AND "+
  "                     TO_CHAR(SYSDATE, 'HH24:MI') BETWEEN A.HORAINICIORECORRENCIA AND A.HORAFIMRECORRENCIA AND "+
  "                     A.ATIVO = 1 AND "+ 
  "                     A.IDTIPODISPARO = 4 AND "+
  "                     B.IDAGENDAMENTO NOT IN "+
  "                         ( "+
  "                         SELECT C.IDAGENDAMENTO "+
  "                         FROM BIAGENDAMENTOSLOGS C "+
  "                         WHERE C.MENSAGEMSTATUS = 'SUCESSO' "+
  "                         AND TO_CHAR(SYSDATE, 'MONTH') = TO_CHAR(C.DATAINICIO, 'MONTH') "+
  "                         AND TO_CHAR(SYSDATE, 'DD') = TO_CHAR(C.DATAINICIO, 'DD')  "+
  "                         AND TO_CHAR(SYSDATE, 'YYYY') = TO_CHAR(C.DATAINICIO, 'YYYY') "+
  "                         ) "+
  "                     AND "+
  "                     ( "+
  "                         (TRIM((SELECT TO_CHAR(SYSDATE, 'MM') FROM DUAL)) = '01' AND A.MES01 = 1) OR "+
  "                         (TRIM((SELECT TO_CHAR(SYSDATE, 'MM') FROM DUAL)) = '02' AND A.MES02 = 1) OR "+
  "                         (TRIM((SELECT TO_CHAR(SYSDATE, 'MM') FROM DUAL)) = '03' AND A.MES03 = 1) OR "+
  "                         (TRIM((SELECT TO_CHAR(SYSDATE, 'MM') FROM DUAL)) = '04' AND A.MES04 = 1) OR "+
  "                         (TRIM((SELECT TO_CHAR(SYSDATE, 'MM') FROM DUAL)) = '05' AND A.MES05 = 1) OR "+
  "                         (TRIM((SELECT TO_CHAR(SYSDATE, 'MM') FROM DUAL)) = '06' AND A.MES06 = 1) OR "+
  "                         (TRIM((SELECT TO_CHAR(SYSDATE, 'MM') FROM DUAL)) = '07' AND A.MES07 = 1) OR "+
  "                         (TRIM((SELECT TO_CHAR(SYSDATE, 'MM') FROM DUAL)) = '08' AND A.MES08 = 1) OR "+
  "                         (TRIM((SELECT TO_CHAR(SYSDATE, 'MM') FROM DUAL)) = '09' AND A.MES09 = 1) OR "+
  "                         (TRIM((SELECT TO_CHAR(SYSDATE, 'MM') FROM DUAL)) = '10' AND A.MES10 = 1) OR "+
  "                         (TRIM((SELECT TO_CHAR(SYSDATE, 'MM') FROM DUAL)) = '11' AND A.MES11 = 1) OR "+
  "                         (TRIM((SELECT TO_CHAR(SYSDATE, 'MM') FROM DUAL)) = '12' AND A.MES12 = 1) "+
  "                     ) "+
  "                     AND "+
  "                     ( "+
  "                         ((SELECT TO_CHAR(SYSDATE, 'DD') FROM DUAL) = '01' AND A.DIA01 = 1) OR "+
  "                         ((SELECT TO_CHAR(SYSDATE, 'DD') FROM DUAL) = '02' AND A.DIA02 = 1) OR "+
  "                         ((SELECT TO_CHAR(SYSDATE, 'DD') FROM DUAL) = '03' AND A.DIA03 = 1) OR "+
  "                         ((SELECT TO_CHAR(SYSDATE, 'DD') FROM DUAL) = '04' AND A.DIA04 = 1) OR "+
  "                         ((SELECT TO_CHAR(SYSDATE, 'DD') FROM DUAL) = '05' AND A.DIA05 = 1) OR "+
  "                         ((SELECT TO_CHAR(SYSDATE, 'DD') FROM DUAL) = '06' AND A.DIA06 = 1) OR "+
  "                         ((SELECT TO_CHAR(SYSDATE, 'DD') FROM DUAL) = '07' AND A.DIA07 = 1) OR "+
  "                         ((SELECT TO_CHAR(SYSDATE, 'DD') FROM DUAL) = '08' AND A.DIA08 = 1) OR "+
  "                         ((SELECT TO_CHAR(SYSDATE, 'DD') FROM DUAL) = '09' AND A.DIA09 = 1) OR "+
  "                         ((SELECT TO_CHAR(SYSDATE, 'DD') FROM DUAL) = '10' AND A.DIA10 = 1) OR "+
  "                         ((SELECT TO_CHAR(SYSDATE, 'DD') FROM DUAL) = '11' AND A.DIA11 = 1) OR "+
  "                         ((SELECT TO_CHAR(SYSDATE, 'DD') FROM DUAL) = '12' AND A.DIA12 = 1) OR "+
  "                         ((SELECT TO_CHAR(SYSDATE, 'DD') FROM DUAL) = '13' AND A.DIA13 = 1) OR "+
  "                         ((SELECT TO_CHAR(SYSDATE, 'DD') FROM DUAL) = '14' AND A.DIA14 = 1) OR "+
  "                         ((SELECT TO_CHAR(SYSDATE, 'DD') FROM DUAL) = '15' AND A.DIA15 = 1) OR "+
  "                         ((SELECT TO_CHAR(SYSDATE, 'DD') FROM DUAL) = '16' AND A.DIA16 = 1) OR "+
  "                         ((SELECT TO_CHAR(SYSDATE, 'DD') FROM DUAL) = '17' AND A.DIA17 = 1) OR "+
  "                         ((SELECT TO_CHAR(SYSDATE, 'DD') FROM DUAL) = '18' AND A.DIA18 = 1) OR "+
  "                         ((SELECT TO_CHAR(SYSDATE, 'DD') FROM DUAL) = '19' AND A.DIA19 = 1) OR "+
  "                         ((SELECT TO_CHAR(SYSDATE, 'DD') FROM DUAL) = '20' AND A.DIA20 = 1) OR "+
  "                         ((SELECT TO_CHAR(SYSDATE, 'DD') FROM DUAL) = '21' AND A.DIA21 = 1) OR "+
  "                         ((SELECT TO_CHAR(SYSDATE, 'DD') FROM DUAL) = '22' AND A.DIA22 = 1) OR "+
  "                         ((SELECT TO_CHAR(SYSDATE, 'DD') FROM DUAL) = '23' AND A.DIA23 = 1) OR "+
  "                         ((SELECT TO_CHAR(SYSDATE, 'DD') FROM DUAL) = '24' AND A.DIA24 = 1) OR "+
  "                         ((SELECT TO_CHAR(SYSDATE, 'DD') FROM DUAL) = '25' AND A.DIA25 = 1) OR "+
  "                         ((SELECT TO_CHAR(SYSDATE, 'DD') FROM DUAL) = '26' AND A.DIA26 = 1) OR "+
  "                         ((SELECT TO_CHAR(SYSDATE, 'DD') FROM DUAL) = '27' AND A.DIA27 = 1) OR "+
  "                         ((SELECT TO_CHAR(SYSDATE, 'DD') FROM DUAL) = '28' AND A.DIA28 = 1) OR "+
  "                         ((SELECT TO_CHAR(SYSDATE, 'DD') FROM DUAL) = '29' AND A.DIA29 = 1) OR "+
  "                         ((SELECT TO_CHAR(SYSDATE, 'DD') FROM DUAL) = '30' AND A.DIA30 = 1) OR "+
  "                         ((SELECT TO_CHAR(SYSDATE, 'DD') FROM DUAL) = '31' AND A.DIA31 = 1) "+
  "                     ) "+
  "                     GROUP BY "+
  "                     B.DESCRICAOTITULO,  "+ 
  "                     B.DESCRICAOINFORMACAO, "+
  "                     B.IDTIPOACAO, "+
  "                     B.IDAGENDAMENTO, "+
  "                     A.COMANDOCONDICAO, "+
  "                     D.IDAGENDAMENTOACAOEMAIL, "+
  "                     EMAILPARA, "+
  "                     EMAILCC, "+
  "                     EMAILCCO, "+
  "                     EMAILASSUNTO, "+
  "                     EMAILCORPO, "+
  "                     COMANDO, "+ 
  "                     F.OBSERVACOES ";     
          #endregion ORACLE QUERY //////////////////////////////////////////////////////////////////////////////////////////////////////////////////


        #region SQL QUERY //////////////////////////////////////////////////////////////////////////////////////////////////////////////////

        /// <summary>
        /// SQL Server form of the due-job query. It has the same four blocks and the same fourteen
        /// columns in the same order, as the index comments mark. IDDASHBOARD is built with FOR XML
        /// PATH, which writes ';' after every id (for example '3;7;'), and COALESCE turns an empty
        /// list into ''. mandabala cuts the last character for this database only. The id column
        /// here comes from the annex table e, not from d.
        /// </summary>
        string querysql =

"select " +
"    b.descricaotitulo, " +  //0
"    b.descricaoinformacao,  " + //1
"    b.idtipoacao,  " + //2
"    b.idagendamento,  " + //3
"    a.comandocondicao,  " + //4
"    e.idagendamentoacaoemail,  " + //5
"    coalesce  " +   //6
"        (( " +
"	        select cast(o.iddashboard as varchar(10)) + ';' as [text()] " +
"	        from bianexosxdashboards as o where o.idagendamentoacaoemail = e.idagendamentoacaoemail " +
"	        order by o.iddashboard " +
"	        for xml path(''), type " +
"        ).value('.[1]', 'varchar(max)'),  '' " +
"    ) as iddashboard, " +
"    case when b.idtipoacao IN (1,3) then d.emailpara else '' end as emailpara,  " + //7
"    case when b.idtipoacao IN (1,3) then d.emailcc  else '' end as emailcc,  " + //8
"    case when b.idtipoacao IN (1,3) then d.emailcco else '' end as emailcco,  " + //9
"    case when b.idtipoacao IN (1,3) then d.emailassunto else '' end as emailassunto,  " + //10
"    case when b.idtipoacao IN (1,3) then d.emailcorpo else '' end as emailcorpo, " + //11
"    case when b.idtipoacao in (2,3,4) then f.comando else ''end as comando, " + //12
"    f.observacoes as observacoess  " + //13
"    from biagendamentosxdisparos a   " +
"    inner join biagendamentos b on b.iddisparo = a.iddisparo " +
"    left join biagendamentoacaoemail d on d.idagendamento = b.idagendamento " +
"    left join bianexosxdashboards e on e.idagendamentoacaoemail = d.idagendamentoacaoemail " +
"    left join biagendamentoacaoprocesso f on f.idagendamento = b.idagendamento " +
"    where  " +
"    a.datainicial <= getdate() and   " +
"    a.ativo = 1 and  " +
"    a.idtipodisparo = 1 and  " +
"    b.idagendamento not in " +
"        ( " +
"        select c.idagendamento from biagendamentoslogs c where c.mensagemstatus = 'sucesso' " +
"        ) " +
"    group by " +
"    b.descricaotitulo, " +  //0
"    b.descricaoinformacao,  " + //1
"    b.idtipoacao,  " + //2
"    b.idagendamento,  " + //3
"    a.comandocondicao,  " + //4
"    e.idagendamentoacaoemail,  " + //5
"    emailpara, " +
"    emailcc, " +
"    emailcco, " +
"    emailassunto, " +
"    emailcorpo, " +
"    comando, " +//12
"	f.observacoes " +
"    union " +
" select " +
"    b.descricaotitulo, " +  //0
"    b.descricaoinformacao,  " + //1
"    b.idtipoacao,  " + //2
"    b.idagendamento,  " + //3
"    a.comandocondicao,  " + //4
"    e.idagendamentoacaoemail,  " + //5
"    coalesce  " +
"        (( " +
"	        select cast(o.iddashboard as varchar(10)) + ';' as [text()] " +
"	        from bianexosxdashboards as o where o.idagendamentoacaoemail = e.idagendamentoacaoemail " +
"	        order by o.iddashboard " +
"	        for xml path(''), type " +
"        ).value('.[1]', 'varchar(max)'),  '' " +
"    ) as iddashboard, " +  //6
"    case when b.idtipoacao IN (1,3) then d.emailpara else '' end as emailpara,  " + //7
"    case when b.idtipoacao IN (1,3) then d.emailcc  else '' end as emailcc,  " + //8
"    case when b.idtipoacao IN (1,3) then d.emailcco else '' end as emailcco,  " + //9
"    case when b.idtipoacao IN (1,3) then d.emailassunto else '' end as emailassunto,  " + //10
"    case when b.idtipoacao IN (1,3) then d.emailcorpo else '' end as emailcorpo, " + //11
"    case when b.idtipoacao in (2,3,4) then f.comando else ''end as comando, " + //12
"    f.observacoes as observacoess  " + //13
"    from biagendamentosxdisparos a   " +
"    inner join biagendamentos b on b.iddisparo = a.iddisparo " +
"    left join biagendamentoacaoemail d on d.idagendamento = b.idagendamento " +
"    left join bianexosxdashboards e on e.idagendamentoacaoemail = d.idagendamentoacaoemail " +
"    left join biagendamentoacaoprocesso f on f.idagendamento = b.idagendamento " +
"    where " +
"    a.datainicial <= getdate() and " +
"    a.datafinal  >= getdate() and " +
"    substring(convert(varchar,sysdatetime()),12,5)between a.horainiciorecorrencia and horafimrecorrencia and " +
"    a.ativo = 1 and " +
"    a.idtipodisparo = 2 and " +
"    b.idagendamento not in " +
"		( " +
"		select c.idagendamento " +
"		from biagendamentoslogs c " +
"		where c.mensagemstatus = 'sucesso' "+
" and getdate() < (dateadd(day, a.recorrencia, dateadd(hour, a.recorrenciahora, dateadd(minute, a.recorrenciaminuto, c.datainicio)))) "+
"		) " +
"    group by " +
"    b.descricaotitulo, " +  //0
"    b.descricaoinformacao,  " + //1
"    b.idtipoacao,  " + //2
"    b.idagendamento,  " + //3
"    a.comandocondicao,  " + //4
"    e.idagendamentoacaoemail,  " + //5
"    emailpara, " +
"    emailcc, " +
"    emailcco, " +
"    emailassunto, " +
"    emailcorpo, " +
"    comando, " + //12
"    f.observacoes " +
"	union " +
" select " +
"    b.descricaotitulo, " +  //0
"    b.descricaoinformacao,  " + //1
"    b.idtipoacao,  " + //2
"    b.idagendamento,  " + //3
"    a.comandocondicao,  " + //4
"    e.idagendamentoacaoemail,  " + //5
"    coalesce  " +
"        (( " +
"	        select cast(o.iddashboard as varchar(10)) + ';' as [text()] " +
"	        from bianexosxdashboards as o where o.idagendamentoacaoemail = e.idagendamentoacaoemail " +
"	        order by o.iddashboard " +
"	        for xml path(''), type " +
"        ).value('.[1]', 'varchar(max)'),  '' " +
"    ) as iddashboard, " +  //6
"    case when b.idtipoacao IN (1,3) then d.emailpara else '' end as emailpara,  " + //7
"    case when b.idtipoacao IN (1,3) then d.emailcc  else '' end as emailcc,  " + //8
"    case when b.idtipoacao IN (1,3) then d.emailcco else '' end as emailcco,  " + //9
"    case when b.idtipoacao IN (1,3) then d.emailassunto else '' end as emailassunto,  " + //10
"    case when b.idtipoacao IN (1,3) then d.emailcorpo else '' end as emailcorpo, " + //11
"    case when b.idtipoacao in (2,3,4) then f.comando else ''end as comando, " + //12
"    f.observacoes as observacoess  " + //13
"    from biagendamentosxdisparos a   " +
"    inner join biagendamentos b on b.iddisparo = a.iddisparo " +
"    left join biagendamentoacaoemail d on d.idagendamento = b.idagendamento " +
"    left join bianexosxdashboards e on e.idagendamentoacaoemail = d.idagendamentoacaoemail " +
"    left join biagendamentoacaoprocesso f on f.idagendamento = b.idagendamento " +
"	where " +
"	a.datainicial <= getdate() and " +
"	a.datafinal >= getdate() and " +
"   substring(convert(varchar,sysdatetime()),12,5)between a.horainiciorecorrencia and horafimrecorrencia and " +
"	a.ativo = 1 and  " +
"	a.idtipodisparo = 3 and " +
"	b.idagendamento not in " +
"		( " +
"		select c.idagendamento " +
"		from biagendamentoslogs c " +
"		where c.mensagemstatus = 'sucesso' and cast(getdate() As Date) = cast(c.datainicio  As Date) " +
"		) " +
"	and " +
"	( " +
"		((select datepart(weekday, getdate())) = 2 and a.diasemana01 = 1) OR " +
"		((select datepart(weekday, getdate())) = 3 and a.diasemana02 = 1) OR " +
"		((select datepart(weekday, getdate())) = 4 and a.diasemana03 = 1) OR " +
"		((select datepart(weekday, getdate())) = 5 and a.diasemana04 = 1) OR " +
"		((select datepart(weekday, getdate())) = 6 and a.diasemana05 = 1) OR " +
"		((select datepart(weekday, getdate())) = 7 and a.diasemana06 = 1) OR " +
"		((select datepart(weekday, getdate())) = 1 and a.diasemana07 = 1) " +
"	)   " +
"    group by " +
"    b.descricaotitulo, " +  //0
"    b.descricaoinformacao,  " + //1
"    b.idtipoacao,  " + //2
"    b.idagendamento,  " + //3
"    a.comandocondicao,  " + //4
"    e.idagendamentoacaoemail,  " + //5
"    emailpara, " +
"    emailcc, " +
"    emailcco, " +
"    emailassunto, " +
"    emailcorpo, " +
"    comando, " + //12
"    f.observacoes " +
"	union " +
" select " +
"    b.descricaotitulo, " +  //0
"    b.descricaoinformacao,  " + //1
"    b.idtipoacao,  " + //2
"    b.idagendamento,  " + //3
"    a.comandocondicao,  " + //4
"    e.idagendamentoacaoemail,  " + //5
"    coalesce  " +
"        (( " +
"	        select cast(o.iddashboard as varchar(10)) + ';' as [text()] " +
"	        from bianexosxdashboards as o where o.idagendamentoacaoemail = e.idagendamentoacaoemail " +
"	        order by o.iddashboard " +
"	        for xml path(''), type " +
"        ).value('.[1]', 'varchar(max)'),  '' " +
"    ) as iddashboard, " +  //6
"    case when b.idtipoacao IN (1,3) then d.emailpara else '' end as emailpara,  " + //7
"    case when b.idtipoacao IN (1,3) then d.emailcc  else '' end as emailcc,  " + //8
"    case when b.idtipoacao IN (1,3) then d.emailcco else '' end as emailcco,  " + //9
"    case when b.idtipoacao IN (1,3) then d.emailassunto else '' end as emailassunto,  " + //10
"    case when b.idtipoacao IN (1,3) then d.emailcorpo else '' end as emailcorpo, " + //11
"    case when b.idtipoacao in (2,3,4) then f.comando else ''end as comando, " + //12
"    f.observacoes as observacoess  " + //13
"    from biagendamentosxdisparos a   " +
"    inner join biagendamentos b on b.iddisparo = a.iddisparo " +
"    left join biagendamentoacaoemail d on d.idagendamento = b.idagendamento " +
"    left join bianexosxdashboards e on e.idagendamentoacaoemail = d.idagendamentoacaoemail " +
"    left join biagendamentoacaoprocesso f on f.idagendamento = b.idagendamento " +
"	where " +
"	a.datainicial <= getdate() and " +
"	a.datafinal >= getdate() and " +
"   substring(convert(varchar,sysdatetime()),12,5)between a.horainiciorecorrencia and horafimrecorrencia and " +
"	a.ativo = 1 and  " +
"	a.idtipodisparo = 4 and " +
"	b.idagendamento not in " +
"		( " +
"		select c.idagendamento " +
"		from biagendamentoslogs c " +
"		where c.mensagemstatus = 'sucesso' " +
"       and    datepart(month, GetDate())=datepart(month, c.datainicio) "+
"       and    datepart(day, GetDate())=datepart(day, c.datainicio) "+
"       and    datepart(year, GetDate())=datepart(year, c.datainicio) "+
"		) " +
"	and " +
"	( " +
"		((select datepart(month, getdate())) = 01 and a.mes01 = 1) OR " +
"		((select datepart(month, getdate())) = 02 and a.mes02 = 1) OR " +
"		((select datepart(month, getdate())) = 03 and a.mes03 = 1) OR " +
"		((select datepart(month, getdate())) = 04 and a.mes04 = 1) OR " +
"		((select datepart(month, getdate())) = 05 and a.mes05 = 1) OR " +
"		((select datepart(month, getdate())) = 06 and a.mes06 = 1) OR " +
"		((select datepart(month, getdate())) = 07 and a.mes07 = 1) OR " +
"		((select datepart(month, getdate())) = 08 and a.mes08 = 1) OR " +
"		((select datepart(month, getdate())) = 09 and a.mes09 = 1) OR " +
"		((select datepart(month, getdate())) = 10 and a.mes10 = 1) OR " +
"		((select datepart(month, getdate())) = 11 and a.mes11 = 1) OR " +
"		((select datepart(month, getdate())) = 12 and a.mes12 = 1) " +
"	) " +
"	and " +
"	( " +
"		((select datepart(day, getdate())) = 01 and a.dia01 = 1) OR " +
"		((select datepart(day, getdate())) = 02 and a.dia02 = 1) OR " +
"		((select datepart(day, getdate())) = 03 and a.dia03 = 1) OR " +
"		((select datepart(day, getdate())) = 04 and a.dia04 = 1) OR " +
"		((select datepart(day, getdate())) = 05 and a.dia05 = 1) OR " +
"		((select datepart(day, getdate())) = 06 and a.dia06 = 1) OR " +
"		((select datepart(day, getdate())) = 07 and a.dia07 = 1) OR " +
"		((select datepart(day, getdate())) = 08 and a.dia08 = 1) OR " +
"		((select datepart(day, getdate())) = 09 and a.dia09 = 1) OR " +
"		((select datepart(day, getdate())) = 10 and a.dia10 = 1) OR " +
"		((select datepart(day, getdate())) = 11 and a.dia11 = 1) OR " +
"		((select datepart(day, getdate())) = 12 and a.dia12 = 1) OR " +
"		((select datepart(day, getdate())) = 13 and a.dia13 = 1) OR " +
"		((select datepart(day, getdate())) = 14 and a.dia14 = 1) OR " +
"		((select datepart(day, getdate())) = 15 and a.dia15 = 1) OR " +
"		((select datepart(day, getdate())) = 16 and a.dia16 = 1) OR " +
"		((select datepart(day, getdate())) = 17 and a.dia17 = 1) OR " +
"		((select datepart(day, getdate())) = 18 and a.dia18 = 1) OR " +
"		((select datepart(day, getdate())) = 19 and a.dia19 = 1) OR " +
"		((select datepart(day, getdate())) = 20 and a.dia20 = 1) OR " +
"		((select datepart(day, getdate())) = 21 and a.dia21 = 1) OR " +
"		((select datepart(day, getdate())) = 22 and a.dia22 = 1) OR " +
"		((select datepart(day, getdate())) = 23 and a.dia23 = 1) OR " +
"		((select datepart(day, getdate())) = 24 and a.dia24 = 1) OR " +
"		((select datepart(day, getdate())) = 25 and a.dia25 = 1) OR " +
"		((select datepart(day, getdate())) = 26 and a.dia26 = 1) OR " +
"		((select datepart(day, getdate())) = 27 and a.dia27 = 1) OR " +
"		((select datepart(day, getdate())) = 28 and a.dia28 = 1) OR " +
"		((select datepart(day, getdate())) = 29 and a.dia29 = 1) OR " +
"		((select datepart(day, getdate())) = 30 and a.dia30 = 1) OR " +
"		((select datepart(day, getdate())) = 31 and a.dia31 = 1) " +
"	) " +
"    group by " +
"    b.descricaotitulo, " +  //0
"    b.descricaoinformacao,  " + //1
"    b.idtipoacao,  " + //2
"    b.idagendamento,  " + //3
"    a.comandocondicao,  " + //4
"    e.idagendamentoacaoemail,  " + //5
"    emailpara, " +
"    emailcc, " +
"    emailcco, " +
"    emailassunto, " +
"    emailcorpo, " +
"    comando, " + //12
"    f.observacoes";//13


        #endregion SQL QUERY /////////////////////////////////////////////////////////////////////////////////////////////////////////////////

        #endregion

        /// <summary>
        /// Does all the work during construction. It builds the controls, removes the previous
        /// run's PDF exports, then lets mandabala process every due job and close the form. Nothing
        /// here waits for the form to be shown.
        /// </summary>
        public Form1()
        {
            // Must come first: it creates dashboardViewer1 and dataGridView1, which the exports
            // and the spreadsheet import use. It also wires the CustomParameters handler that
            // applies the parameter slots.
            InitializeComponent();

            // The designer sets this too, and Form1_Load sets it again.
            this.WindowState = FormWindowState.Maximized;
            // "./" is the process's current working directory. The exports write their PDFs there
            // too, since they are given bare file names.
            DirectoryInfo diretorio = new DirectoryInfo("./");
            // Clears the PDFs left by the last run. Each file has its own try, so a file that
            // cannot be deleted (for example, one held open by another process) is skipped and the
            // rest are still removed.
            foreach (FileInfo arquivo in diretorio.GetFiles()){
                try
                {
                // Upper-casing the extension lets .pdf, .Pdf and .PDF all match.
                if (arquivo.Extension.ToUpper() == ".PDF")
                    {
                        arquivo.Delete();
                    }
                }
                catch (Exception)
                {
                 
                }
            }
            // Runs every due job, then closes the form when done or on an uncaught error.
            mandabala();
        }

        /// <summary>
        /// Raised when the form first loads; it only re-applies the maximized state.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Maximized;  
        }

        /// <summary>
        /// Reads the DataBase setting to pick a driver and connection string, then loads the due
        /// jobs into dtbl. It handles each row in turn: it tests the job's condition, then runs the
        /// branch for IDTIPOACAO 1 to 4. Each branch opens its own short-lived connections and ends
        /// by writing a SUCESSO or FALHA log row, which the due-job query consults on the next
        /// pass. The method ends by closing the form.
        /// </summary>
        private void mandabala()
        {

            // Outer guard for the whole pass. It catches what the action branches do not: a
            // missing setting, a failing due-job or condition query, or a log insert that throws
            // inside one of the branches' own catch blocks. Any of these stops the loop, so later
            // jobs in dtbl are not handled in this pass.
            try
            {
                // Stays empty when DataBase holds none of the three recognised values. In that
                // case no query branch runs, dtbl stays empty, and the pass ends with nothing
                // done.
                string ConnectionString = "";
                // The tests below compare exactly and case-sensitively: only "ORACLE",
                // "ORACLEMANAGED" and "SQL" select a branch.
                string DataBase = System.Configuration.ConfigurationManager.AppSettings["DataBase"];
                if (DataBase == "ORACLE")
                {
                    // Both Oracle modes share the ConexaoOracle string. They differ only in client
                    // library: Oracle.DataAccess here, and Oracle.ManagedDataAccess for
                    // ORACLEMANAGED.
                    ConnectionString = System.Configuration.ConfigurationManager.ConnectionStrings["ConexaoOracle"].ConnectionString;
                }
                else if (DataBase == "ORACLEMANAGED")
                {
                    // Same string, later opened through the managed Oracle driver.
                    ConnectionString = System.Configuration.ConfigurationManager.ConnectionStrings["ConexaoOracle"].ConnectionString;
                }
                else if (DataBase == "SQL")
                {
                    // SQL Server connection string, used with SqlClient.
                    ConnectionString = System.Configuration.ConfigurationManager.ConnectionStrings["ConexaoSQL"].ConnectionString;
                }

                // Holds the due jobs, one DataRow per job, with the fourteen columns of the
                // due-job query.
                DataTable dtbl = new DataTable();
                // Shared scratch table for each dashboard's parameter rows. DataAdapter.Fill
                // appends, so the table is cleared after each dashboard; without that, the next
                // dashboard would also see the previous one's rows.
                DataTable dtbl1 = new DataTable();

           ///////////////////////////////////////////////////////////// ORACLE /////////////////////////////////////////////////////////////////////
               if (DataBase == "ORACLE")
                {   // QUANDO FOR BANCO ORACLE
       
                       // Connection used for the due-job query only; each later step opens its
                       // own.
                       using (OracleConnection sqlConnection = new OracleConnection(ConnectionString))
                        {
                        sqlConnection.Open();
                        OracleCommand cmd = new OracleCommand(queryoracle, sqlConnection);
                            cmd.ExecuteReader();
                            OracleDataAdapter da = new OracleDataAdapter(cmd);
                            // Fill runs the command and adds its rows to dtbl. Oracle returns
                            // unquoted aliases in upper case, which match the keys used below,
                            // such as COMANDOCONDICAO and IDTIPOACAO.
                            da.Fill(dtbl);
                           sqlConnection.Close();
                           sqlConnection.Dispose();
                           

                       }
                }

                    ///////////////////////////////////////////////////////////// ORACLEMANAGED /////////////////////////////////////////////////////////////////////
               if (DataBase == "ORACLEMANAGED")
                {   // QUANDO FOR BANCO ORACLE

                       // Same load through the managed driver, with the same query text.
                       using (Oracle.ManagedDataAccess.Client.OracleConnection sqlConnection = new Oracle.ManagedDataAccess.Client.OracleConnection(ConnectionString))
                        {
                        sqlConnection.Open();
                        Oracle.ManagedDataAccess.Client.OracleCommand cmd = new Oracle.ManagedDataAccess.Client.OracleCommand(queryoracle, sqlConnection);
                            cmd.ExecuteReader();
                            Oracle.ManagedDataAccess.Client.OracleDataAdapter da = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(cmd);
                            // Fill again adds one row per due job to dtbl.
                            da.Fill(dtbl);
                           sqlConnection.Close();
                           sqlConnection.Dispose();
                           

                       }
                }


           ///////////////////////////////////////////////////////////// SQL /////////////////////////////////////////////////////////////////////

               if (DataBase == "SQL")
                {   // QUANDO FOR BANCO SQL
                       // SQL Server load of the due jobs with querysql.
                       using (SqlConnection sqlConnection = new SqlConnection(ConnectionString))
                       {
                           // Abre a conexão com o banco
                           sqlConnection.Open();

                           SqlCommand cmd = new SqlCommand(querysql, sqlConnection);
                           cmd.ExecuteScalar();
                           SqlDataAdapter da = new SqlDataAdapter(cmd);
                           // The SQL Server aliases are lower case. Lookups such as
                           // row1["COMANDOCONDICAO"] still find them, because a DataTable column
                           // lookup falls back to a case-insensitive match.
                           da.Fill(dtbl);

                           sqlConnection.Close();
                           sqlConnection.Dispose();
                       }
                }//Fim Caso SQL

               /////////////////////////////////////////////////////////////////////////////////////////////////////////////

                foreach (DataRow row1 in dtbl.Rows)
                {

                    // A blank COMANDOCONDICAO means no condition. Anything else runs as a scalar
                    // query, and the first column of its first row decides whether the job runs
                    // now.
                    if (row1["COMANDOCONDICAO"].ToString().Trim() != "")
                    {


                        ///////////////////////////////////////////////////////////// ORACLE /////////////////////////////////////////////////////////////////////
                        if (DataBase == "ORACLE")
                        {

                            using (OracleConnection sqlConnection = new OracleConnection(ConnectionString))
                            {
                                sqlConnection.Open();
                                // The condition text runs exactly as stored, on a connection
                                // opened just for it.
                                OracleCommand cmd = new OracleCommand(row1["COMANDOCONDICAO"].ToString(), sqlConnection);
                                // With no rows, ExecuteScalar returns null, which Convert.ToString
                                // turns into '', so the job is skipped like any other result.
                                Condicao = Convert.ToString(cmd.ExecuteScalar());
                                sqlConnection.Close();
                                sqlConnection.Dispose();

                            }
                        }

                ///////////////////////////////////////////////////////////// ORACLEMANAGED /////////////////////////////////////////////////////////////////////
                        if (DataBase == "ORACLEMANAGED")
                        {

                            using (Oracle.ManagedDataAccess.Client.OracleConnection sqlConnection = new Oracle.ManagedDataAccess.Client.OracleConnection(ConnectionString))
                            {
                                sqlConnection.Open();
                                // Managed-driver version of the same check.
                                Oracle.ManagedDataAccess.Client.OracleCommand cmd = new Oracle.ManagedDataAccess.Client.OracleCommand(row1["COMANDOCONDICAO"].ToString(), sqlConnection);
                                // Same condition test through the managed driver, with no rows
                                // giving '' in the same way.
                                Condicao = Convert.ToString(cmd.ExecuteScalar());
                                sqlConnection.Close();
                                sqlConnection.Dispose();

                            }
                        }


           ///////////////////////////////////////////////////////////// SQL /////////////////////////////////////////////////////////////////////

                        if (DataBase == "SQL")
                        {   // QUANDO FOR BANCO SQL

                            // SQL Server condition check on its own connection.
                            using (SqlConnection sqlConnection = new SqlConnection(ConnectionString))
                            {
                                sqlConnection.Open();
                                SqlCommand cmd = new SqlCommand(row1["COMANDOCONDICAO"].ToString(), sqlConnection);
                                // Convert.ToString decides what counts. An int 1 from SELECT
                                // COUNT(*) becomes "1" and passes. A bit true becomes "True", and
                                // a NULL or no row becomes ""; both skip the job.
                                Condicao = Convert.ToString(cmd.ExecuteScalar());
                                sqlConnection.Close();
                                sqlConnection.Dispose();
                            }
                        }//Fim Caso SQL

                        /////////////////////////////////////////////////////////////////////////////////////////////////////////////

                    }//Fim Comparação Vazia
                    else {
                        // No condition, so the job runs. This also overwrites the previous job's
                        // result, which Condicao would otherwise still hold.
                        Condicao = "1";
                    }




                    // Only the exact text "1" lets the job run; "0", " 1" or "True" skip it. A
                    // skipped job writes no log row, so it stays due and its condition is checked
                    // again on the next pass.
                    if (Condicao == "1")
                        {

                            // Start time of the job, formatted day first for the log inserts. In a
                            // .NET custom format, '/' stands for the current culture's date
                            // separator, so the text follows the machine's culture.
                            DateTime data = DateTime.Now;
                            string horda = data.ToString("dd/MM/yyyy HH:mm:ss");
                            // End time, filled just before each log insert.
                            string hordafim = "";

                #region Tipo Ação 1

                // Action 1: exports the job's dashboards to PDF and mails them to the recipients
                // stored on the job row.
                if (row1["IDTIPOACAO"].ToString() == "1")
                {


                    // One try covers the exports, the send and the SUCESSO log, so a failure at
                    // any of these steps ends in one FALHA row instead of the SUCESSO row. If only
                    // the SUCESSO insert fails, the email has already gone out.
                    try
                    {
                        //// MANDA EMAIL ////

                        #region tentativa de email

                        MailMessage email = new MailMessage();

                        // Neste caso é obrigatório mais de um anexo por isso preenchi o segundo
                        string[] IDDashboards = ",".Split(',');
                        // A blank value ('' or ' ') means no dashboards, and nothing is attached.
                        // Any other value goes on to be split.
                        if (row1["IDDASHBOARD"].ToString().Trim() != "")
                        {
                            if (DataBase == "ORACLE")
                            {
                                // LISTAGG output has no trailing separator, so a plain split
                                // yields the ids; for example, '3;7' becomes 3 and 7.
                                IDDashboards = row1["IDDASHBOARD"].ToString().Split(';');
                            }
                            else if (DataBase == "ORACLEMANAGED")
                            {
                                // The managed driver returns the same LISTAGG text.
                                IDDashboards = row1["IDDASHBOARD"].ToString().Split(';');
                            }
                            else if (DataBase == "SQL")
                            {
                                // The FOR XML text ends in ';', so the last character is cut
                                // before splitting: '3;7;' becomes '3;7', then 3 and 7. A single
                                // id '5;' becomes '5'.
                                IDDashboards = row1["IDDASHBOARD"].ToString().Remove(row1["IDDASHBOARD"].ToString().Length - 1).Split(';');
                            } 
                           
                            // Each id is exported and attached in turn, all to the same message.
                            foreach (var IDDashboard in IDDashboards.ToList())
                            {
                                // Empty entries, such as those from the placeholder array or from
                                // two ';' in a row, are passed over.
                                if (IDDashboard != "")
                                {
                                    //////////////////////////////////////////////////// .xml (serviço/Desktop) //////////////////////////////////////////////
                                    
                                    
                                    if (DataBase == "ORACLE")
                                    {
                                            // One connection per dashboard, used for its
                                            // definition, export mode and parameter queries.
                                            using (OracleConnection sqlConnection8 = new OracleConnection(ConnectionString))
                                            {

                                                sqlConnection8.Open();
                                                data = DateTime.Now;
                                                // The start time is retaken for each dashboard, so
                                                // the logged start is that of the last dashboard
                                                // exported.
                                                horda = data.ToString("dd/MM/yyyy HH:mm:ss");

                                                // ARQUIVO holds the dashboard definition as text;
                                                // the id is placed directly into the SQL text.
                                                OracleCommand command1 = new OracleCommand("SELECT ARQUIVO FROM BIDASHBOARDS WHERE IDDASHBOARD = " + IDDashboard, sqlConnection8);
                                                OracleDataReader reader1 = command1.ExecuteReader();
                                                reader1.Read();
                                                // Read moves to the first row. GetString throws when
                                                // there is no row or the value is NULL, which ends
                                                // this job in FALHA. Otherwise the text becomes
                                                // UTF-8 bytes in a stream for LoadDashboard.
                                                MemoryStream memDashboard = new MemoryStream(Encoding.UTF8.GetBytes(reader1.GetString(0)));

                                                // Reads ITEMPORANEXO for this dashboard on this
                                                // email action; the same dashboard can be set
                                                // differently on another action.
                                                command1.CommandText = " SELECT B.ITEMPORANEXO FROM BIDASHBOARDS A INNER JOIN BIANEXOSXDASHBOARDS B ON A.IDDASHBOARD = B.IDDASHBOARD AND B.IDAGENDAMENTOACAOEMAIL = " + row1["IDAGENDAMENTOACAOEMAIL"].ToString() + " WHERE A.IDDASHBOARD = " + IDDashboard;
                                                bool ExportarDashboard = false;
                                                OracleDataReader reader2 = command1.ExecuteReader();
                                                reader2.Read();
                                                // A value of 1 exports each dashboard item to its
                                                // own PDF; any other number exports the whole
                                                // dashboard as one PDF. No row or a NULL makes
                                                // GetDecimal throw, and the job is logged as FALHA.
                                                if (Convert.ToInt32(reader2.GetDecimal(0)) == 1)
                                                {
                                                    ExportarDashboard = true;
                                                }

                                                // Name/value pairs linked to this dashboard through
                                                // its annex row on this email action. There is no
                                                // ORDER BY, so slots follow the order the database
                                                // returns.
                                                command1.CommandText = " SELECT " +
                                                                    " C.NOMEPARAMETRO, " +
                                                                    " C.CONTEUDOPARAMETRO " +
                                                                    " FROM BIDASHBOARDS A " +
                                                                    " INNER JOIN BIANEXOSXDASHBOARDS B " +
                                                                    " ON B.IDDASHBOARD = A.IDDASHBOARD " +
                                                                    " AND B.IDAGENDAMENTOACAOEMAIL = " + row1["IDAGENDAMENTOACAOEMAIL"].ToString() +
                                                                    " INNER JOIN BIDASHBOARDSXPARAMETROS C " +
                                                                    " ON C.IDANEXODASHBOARD = B.IDANEXODASHBOARD " +
                                                                    " WHERE A.IDDASHBOARD = " + IDDashboard;

                                                OracleDataAdapter ad1 = new OracleDataAdapter(command1);
                                                // Appends the pairs to dtbl1, which starts empty
                                                // because it is cleared after each dashboard.
                                                ad1.Fill(dtbl1);
                                                // Empties the slots, so that a dashboard with fewer
                                                // pairs keeps none from the one before.
                                                LimparParametros();
                                                // With no pairs, all slots stay empty and the
                                                // handler changes no parameter.
                                                if (dtbl1.Rows.Count > 0)
                                                {
                                                    // Restarts the slot position for this dashboard.
                                                    conta = 0;
                                                    foreach (DataRow row2 in dtbl1.Rows)
                                                    {
                                                        conta++;
                                                        if (conta == 1)
                                                        {
                                                            // Example: rows (Regiao, Sul) then (Loja, 12) put
                                                            // Regiao and Sul in slot 1, and Loja and 12 in slot
                                                            // 2.
                                                            NomeParametro1 = row2["NOMEPARAMETRO"].ToString();
                                                            ConteudoParametro1 = row2["CONTEUDOPARAMETRO"].ToString();
                                                        }
                                                        else if (conta == 2)
                                                        {
                                                            NomeParametro2 = row2["NOMEPARAMETRO"].ToString();
                                                            ConteudoParametro2 = row2["CONTEUDOPARAMETRO"].ToString();
                                                        }
                                                        else if (conta == 3)
                                                        {
                                                            NomeParametro3 = row2["NOMEPARAMETRO"].ToString();
                                                            ConteudoParametro3 = row2["CONTEUDOPARAMETRO"].ToString();
                                                        }
                                                        else if (conta == 4)
                                                        {
                                                            NomeParametro4 = row2["NOMEPARAMETRO"].ToString();
                                                            ConteudoParametro4 = row2["CONTEUDOPARAMETRO"].ToString();
                                                        }
                                                        else if (conta == 5)
                                                        {
                                                            NomeParametro5 = row2["NOMEPARAMETRO"].ToString();
                                                            ConteudoParametro5 = row2["CONTEUDOPARAMETRO"].ToString();
                                                        }
                                                        else if (conta == 6)
                                                        {
                                                            NomeParametro6 = row2["NOMEPARAMETRO"].ToString();
                                                            ConteudoParametro6 = row2["CONTEUDOPARAMETRO"].ToString();
                                                        }
                                                        else if (conta == 7)
                                                        {
                                                            NomeParametro7 = row2["NOMEPARAMETRO"].ToString();
                                                            ConteudoParametro7 = row2["CONTEUDOPARAMETRO"].ToString();
                                                        }
                                                        else if (conta == 8)
                                                        {
                                                            NomeParametro8 = row2["NOMEPARAMETRO"].ToString();
                                                            ConteudoParametro8 = row2["CONTEUDOPARAMETRO"].ToString();
                                                        }
                                                        else if (conta == 9)
                                                        {
                                                            NomeParametro9 = row2["NOMEPARAMETRO"].ToString();
                                                            ConteudoParametro9 = row2["CONTEUDOPARAMETRO"].ToString();
                                                        }
                                                        else if (conta == 10)
                                                        {
                                                            NomeParametro10 = row2["NOMEPARAMETRO"].ToString();
                                                            // Tenth pair; any later rows are read but stored
                                                            // nowhere.
                                                            ConteudoParametro10 = row2["CONTEUDOPARAMETRO"].ToString();
                                                        }

                                                    }
                                                }

                                                // Emptied here so that the next dashboard's Fill
                                                // does not see these rows again.
                                                dtbl1.Clear();
                                              
                                                // The handler wired to CustomParameters reads the
                                                // slots filled above, so they are set before the
                                                // dashboard loads rather than after.
                                                dashboardViewer1.LoadDashboard(memDashboard);

                                                // Chosen from ITEMPORANEXO above.
                                                if (ExportarDashboard)
                                                {
                                                    // Every item of the loaded dashboard gets its own
                                                    // PDF and its own attachment.
                                                    foreach (DevExpress.DashboardCommon.DashboardItem item in dashboardViewer1.Dashboard.Items.ToList())
                                                    {
                                                        // Enum.Parse is case-sensitive. It throws on a name
                                                        // outside DashboardExportPageLayout or on a missing
                                                        // setting, which becomes FALHA for the job.
                                                        DevExpress.DashboardCommon.DashboardExportPageLayout pageLayout = (DevExpress.DashboardCommon.DashboardExportPageLayout)Enum.Parse(typeof(DevExpress.DashboardCommon.DashboardExportPageLayout), System.Configuration.ConfigurationManager.AppSettings["PageLayout"]);
                                                        // Same rule for PaperKind: the setting must be a
                                                        // PaperKind member name, such as A4.
                                                        PaperKind paperKind = (PaperKind)Enum.Parse(typeof(PaperKind), System.Configuration.ConfigurationManager.AppSettings["PaperKind"]);
                                                        // Convert.ToInt32 turns a missing Width or Height
                                                        // into 0 here. The whole-dashboard branch calls
                                                        // ToString first, so a missing setting throws there
                                                        // instead.
                                                        int width = Convert.ToInt32(ConfigurationManager.AppSettings["Width"]);
                                                        int height = Convert.ToInt32(ConfigurationManager.AppSettings["Height"]);
                                                        // Only the exact lower-case "auto" takes the primary
                                                        // screen's size. A missing Dimensao setting throws
                                                        // on ToString.
                                                        if (System.Configuration.ConfigurationManager.AppSettings["Dimensao"].ToString() == "auto")
                                                        {
                                                            width = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
                                                            height = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
                                                        }
                                                        // Raised before naming the file, so the first export
                                                        // of the pass ends in 1.
                                                        chave = chave + 1;
                                                        // The viewer is docked to fill the form, so it
                                                        // follows the new size before the export runs.
                                                        this.Size = new System.Drawing.Size(width, height);
                                                        // Writes the item to a PDF named from the title, ' -
                                                        // ', the item name and the counter. For example,
                                                        // title Vendas, item gridDashboardItem1 and counter
                                                        // 5 give 'Vendas - gridDashboardItem15.pdf' in the
                                                        // working directory.
                                                        dashboardViewer1.ExportDashboardItemToPdf(item.ComponentName, dashboardViewer1.Dashboard.Title.Text + " - " + item.ComponentName + chave.ToString() + ".pdf", new DevExpress.DashboardCommon.DashboardPdfExportOptions { PageLayout = pageLayout, PaperKind = paperKind });
                                                        // The attachment opens the file just written, by the
                                                        // same relative name. The file stays open until the
                                                        // message is disposed after sending.
                                                        email.Attachments.Add(new Attachment(dashboardViewer1.Dashboard.Title.Text + " - " + item.ComponentName + chave.ToString() + ".pdf"));

                                                    }

                                                    sqlConnection8.Close();
                                                    sqlConnection8.Dispose();
                                                }
                                                else
                                                {
                                                    // Whole-dashboard export, using the same settings as
                                                    // the per-item branch.
                                                    DevExpress.DashboardCommon.DashboardExportPageLayout pageLayout = (DevExpress.DashboardCommon.DashboardExportPageLayout)Enum.Parse(typeof(DevExpress.DashboardCommon.DashboardExportPageLayout), System.Configuration.ConfigurationManager.AppSettings["PageLayout"]);
                                                    PaperKind paperKind = (PaperKind)Enum.Parse(typeof(PaperKind), System.Configuration.ConfigurationManager.AppSettings["PaperKind"]);
                                                    // Here ToString on a missing Width or Height throws,
                                                    // which logs the job as FALHA.
                                                    int width = Convert.ToInt32(ConfigurationManager.AppSettings["Width"].ToString());
                                                    int height = Convert.ToInt32(ConfigurationManager.AppSettings["Height"].ToString());
                                                    if (System.Configuration.ConfigurationManager.AppSettings["Dimensao"].ToString() == "auto")
                                                    {
                                                        width = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
                                                        height = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
                                                    }
                                                    // Counter raised once for the single file.
                                                    chave = chave + 1;
                                                    this.Size = new System.Drawing.Size(width, height);
                                                    // One PDF for the whole dashboard, named from the
                                                    // title, '(', the id, ')' and the counter, for
                                                    // example 'Vendas(7)6.pdf'.
                                                    dashboardViewer1.ExportToPdf(dashboardViewer1.Dashboard.Title.Text + "(" + IDDashboard + ")" + chave.ToString() + ".pdf", new DevExpress.DashboardCommon.DashboardPdfExportOptions { PageLayout = pageLayout, PaperKind = paperKind });
                                                    // Attached under that same name.
                                                    email.Attachments.Add(new Attachment(dashboardViewer1.Dashboard.Title.Text + "(" + IDDashboard + ")" + chave.ToString() + ".pdf"));

                                                    sqlConnection8.Close();
                                                    sqlConnection8.Dispose();
                                                }


                                            }//Fim Banco Oracle
                                    }

                                    // This is a separate if, not an else-if. For ORACLE it is
                                    // false and so is the SQL test below, so only one branch runs
                                    // per id.
                                    if (DataBase == "ORACLEMANAGED")
                                    {
                                        using (Oracle.ManagedDataAccess.Client.OracleConnection sqlConnection8 = new Oracle.ManagedDataAccess.Client.OracleConnection(ConnectionString))
                                        {

                                            sqlConnection8.Open();
                                            data = DateTime.Now;
                                            horda = data.ToString("dd/MM/yyyy HH:mm:ss");
                                            // Managed-driver read of the dashboard definition for
                                            // this id.
                                            Oracle.ManagedDataAccess.Client.OracleCommand command1 = new Oracle.ManagedDataAccess.Client.OracleCommand("SELECT ARQUIVO FROM BIDASHBOARDS WHERE IDDASHBOARD = " + IDDashboard, sqlConnection8);
                                            Oracle.ManagedDataAccess.Client.OracleDataReader reader1 = command1.ExecuteReader();
                                            reader1.Read();
                                            // No row or a NULL makes GetString throw; otherwise
                                            // the text is handed to LoadDashboard as UTF-8 bytes.
                                            MemoryStream memDashboard = new MemoryStream(Encoding.UTF8.GetBytes(reader1.GetString(0)));

                                            // Export mode for this dashboard on this email action.
                                            command1.CommandText = " SELECT B.ITEMPORANEXO FROM BIDASHBOARDS A INNER JOIN BIANEXOSXDASHBOARDS B ON A.IDDASHBOARD = B.IDDASHBOARD AND B.IDAGENDAMENTOACAOEMAIL = " + row1["IDAGENDAMENTOACAOEMAIL"].ToString() + " WHERE A.IDDASHBOARD = " + IDDashboard;
                                            bool ExportarDashboard = false;
                                            Oracle.ManagedDataAccess.Client.OracleDataReader reader2 = command1.ExecuteReader();
                                            reader2.Read();
                                            // A value of 1 means one PDF per item. No row or a
                                            // NULL throws and ends the job in FALHA.
                                            if (Convert.ToInt32(reader2.GetDecimal(0)) == 1)
                                            {
                                                ExportarDashboard = true;
                                            }

                                            // Parameter pairs for this annex, in the order the
                                            // database returns them.
                                            command1.CommandText = " SELECT " +
                                                                " C.NOMEPARAMETRO, " +
                                                                " C.CONTEUDOPARAMETRO " +
                                                                " FROM BIDASHBOARDS A " +
                                                                " INNER JOIN BIANEXOSXDASHBOARDS B " +
                                                                " ON B.IDDASHBOARD = A.IDDASHBOARD " +
                                                                " AND B.IDAGENDAMENTOACAOEMAIL = " + row1["IDAGENDAMENTOACAOEMAIL"].ToString() +
                                                                " INNER JOIN BIDASHBOARDSXPARAMETROS C " +
                                                                " ON C.IDANEXODASHBOARD = B.IDANEXODASHBOARD " +
                                                                " WHERE A.IDDASHBOARD = " + IDDashboard;

                                            Oracle.ManagedDataAccess.Client.OracleDataAdapter ad1 = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(command1);
                                            // Adds the pairs to the emptied dtbl1.
                                            ad1.Fill(dtbl1);
                                            // Slots are emptied before being refilled for this
                                            // dashboard.
                                            LimparParametros();
                                            if (dtbl1.Rows.Count > 0)
                                            {
                                                conta = 0;
                                                // Slots take the rows in order; only the first ten
                                                // are kept.
                                                foreach (DataRow row2 in dtbl1.Rows)
                                                {
                                                    conta++;
                                                    if (conta == 1)
                                                    {
                                                        NomeParametro1 = row2["NOMEPARAMETRO"].ToString();
                                                        ConteudoParametro1 = row2["CONTEUDOPARAMETRO"].ToString();
                                                    }
                                                    else if (conta == 2)
                                                    {
                                                        NomeParametro2 = row2["NOMEPARAMETRO"].ToString();
                                                        ConteudoParametro2 = row2["CONTEUDOPARAMETRO"].ToString();
                                                    }
                                                    else if (conta == 3)
                                                    {
                                                        NomeParametro3 = row2["NOMEPARAMETRO"].ToString();
                                                        ConteudoParametro3 = row2["CONTEUDOPARAMETRO"].ToString();
                                                    }
                                                    else if (conta == 4)
                                                    {
                                                        NomeParametro4 = row2["NOMEPARAMETRO"].ToString();
                                                        ConteudoParametro4 = row2["CONTEUDOPARAMETRO"].ToString();
                                                    }
                                                    else if (conta == 5)
                                                    {
                                                        NomeParametro5 = row2["NOMEPARAMETRO"].ToString();
                                                        ConteudoParametro5 = row2["CONTEUDOPARAMETRO"].ToString();
                                                    }
                                                    else if (conta == 6)
                                                    {
                                                        NomeParametro6 = row2["NOMEPARAMETRO"].ToString();
                                                        ConteudoParametro6 = row2["CONTEUDOPARAMETRO"].ToString();
                                                    }
                                                    else if (conta == 7)
                                                    {
                                                        NomeParametro7 = row2["NOMEPARAMETRO"].ToString();
                                                        ConteudoParametro7 = row2["CONTEUDOPARAMETRO"].ToString();
                                                    }
                                                    else if (conta == 8)
                                                    {
                                                        NomeParametro8 = row2["NOMEPARAMETRO"].ToString();
                                                        ConteudoParametro8 = row2["CONTEUDOPARAMETRO"].ToString();
                                                    }
                                                    else if (conta == 9)
                                                    {
                                                        NomeParametro9 = row2["NOMEPARAMETRO"].ToString();
                                                        ConteudoParametro9 = row2["CONTEUDOPARAMETRO"].ToString();
                                                    }
                                                    else if (conta == 10)
                                                    {
                                                        NomeParametro10 = row2["NOMEPARAMETRO"].ToString();
                                                        ConteudoParametro10 = row2["CONTEUDOPARAMETRO"].ToString();
                                                    }

                                                }
                                            }

                                            // Cleared before the next dashboard's Fill.
                                            dtbl1.Clear();

                                           // Loaded after the slots are filled, so the
                                           // CustomParameters handler sees this dashboard's
                                           // values.
                                           dashboardViewer1.LoadDashboard(memDashboard);

                                            if (ExportarDashboard)
                                            {
                                                // Per-item export: one PDF and one attachment per
                                                // dashboard item.
                                                foreach (DevExpress.DashboardCommon.DashboardItem item in dashboardViewer1.Dashboard.Items.ToList())
                                                {
                                                    // A PageLayout or PaperKind setting that is not an
                                                    // enum member name throws, and the job is logged as
                                                    // FALHA.
                                                    DevExpress.DashboardCommon.DashboardExportPageLayout pageLayout = (DevExpress.DashboardCommon.DashboardExportPageLayout)Enum.Parse(typeof(DevExpress.DashboardCommon.DashboardExportPageLayout), System.Configuration.ConfigurationManager.AppSettings["PageLayout"]);
                                                    PaperKind paperKind = (PaperKind)Enum.Parse(typeof(PaperKind), System.Configuration.ConfigurationManager.AppSettings["PaperKind"]);
                                                    int width = Convert.ToInt32(ConfigurationManager.AppSettings["Width"]);
                                                    int height = Convert.ToInt32(ConfigurationManager.AppSettings["Height"]);
                                                    if (System.Configuration.ConfigurationManager.AppSettings["Dimensao"].ToString() == "auto")
                                                    {
                                                        width = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
                                                        height = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
                                                    }
                                                    // The counter keeps every file name in the pass
                                                    // distinct.
                                                    chave = chave + 1;
                                                    this.Size = new System.Drawing.Size(width, height);
                                                    // Item PDF named from the title, ' - ', the item
                                                    // name and the counter.
                                                    dashboardViewer1.ExportDashboardItemToPdf(item.ComponentName, dashboardViewer1.Dashboard.Title.Text + " - " + item.ComponentName + chave.ToString() + ".pdf", new DevExpress.DashboardCommon.DashboardPdfExportOptions { PageLayout = pageLayout, PaperKind = paperKind });
                                                    email.Attachments.Add(new Attachment(dashboardViewer1.Dashboard.Title.Text + " - " + item.ComponentName + chave.ToString() + ".pdf"));

                                                }

                                                sqlConnection8.Close();
                                                sqlConnection8.Dispose();
                                            }
                                            else
                                            {
                                                // Whole-dashboard export with the same layout and
                                                // paper settings.
                                                DevExpress.DashboardCommon.DashboardExportPageLayout pageLayout = (DevExpress.DashboardCommon.DashboardExportPageLayout)Enum.Parse(typeof(DevExpress.DashboardCommon.DashboardExportPageLayout), System.Configuration.ConfigurationManager.AppSettings["PageLayout"]);
                                                PaperKind paperKind = (PaperKind)Enum.Parse(typeof(PaperKind), System.Configuration.ConfigurationManager.AppSettings["PaperKind"]);
                                                int width = Convert.ToInt32(ConfigurationManager.AppSettings["Width"].ToString());
                                                int height = Convert.ToInt32(ConfigurationManager.AppSettings["Height"].ToString());
                                                if (System.Configuration.ConfigurationManager.AppSettings["Dimensao"].ToString() == "auto")
                                                {
                                                    width = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
                                                    height = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
                                                }
                                                chave = chave + 1;
                                                this.Size = new System.Drawing.Size(width, height);
                                                // One PDF for the dashboard, for example
                                                // 'Vendas(7)6.pdf' for id 7 at counter 6.
                                                dashboardViewer1.ExportToPdf(dashboardViewer1.Dashboard.Title.Text + "(" + IDDashboard + ")" + chave.ToString() + ".pdf", new DevExpress.DashboardCommon.DashboardPdfExportOptions { PageLayout = pageLayout, PaperKind = paperKind });
                                                email.Attachments.Add(new Attachment(dashboardViewer1.Dashboard.Title.Text + "(" + IDDashboard + ")" + chave.ToString() + ".pdf"));

                                                sqlConnection8.Close();
                                                sqlConnection8.Dispose();
                                            }


                                        }//Fim Banco Oracle
                                    }
                                    else if (DataBase == "SQL")
                                    {
                                        // SQL Server version of the per-dashboard export.
                                        using (SqlConnection sqlConnection8 = new SqlConnection(ConnectionString))
                                        {

                                            sqlConnection8.Open();
                                            data = DateTime.Now;
                                            horda = data.ToString("dd/MM/yyyy HH:mm:ss");
                                            SqlCommand command1 = new SqlCommand("SELECT ARQUIVO FROM BIDASHBOARDS WHERE IDDASHBOARD = " + IDDashboard, sqlConnection8);
                                            // ExecuteScalar returns the first column of the first
                                            // row. With no row it returns null and ToString
                                            // throws, which ends the job in FALHA.
                                            MemoryStream memDashboard = new MemoryStream(Encoding.UTF8.GetBytes(command1.ExecuteScalar().ToString()));

                                            // Export mode for this dashboard on this email action.
                                            command1.CommandText = " SELECT B.ITEMPORANEXO FROM BIDASHBOARDS A INNER JOIN BIANEXOSXDASHBOARDS B ON A.IDDASHBOARD = B.IDDASHBOARD AND B.IDAGENDAMENTOACAOEMAIL = " + row1["IDAGENDAMENTOACAOEMAIL"].ToString() + " WHERE A.IDDASHBOARD = " + IDDashboard;
                                            bool ExportarDashboard = false;
                                            // The value passes through text to Convert.ToInt32. A
                                            // value of 1 means per-item export and any other
                                            // number means the whole dashboard; a NULL gives ''
                                            // and throws a FormatException.
                                            if (Convert.ToInt32(command1.ExecuteScalar().ToString()) == 1)
                                                {
                                                    ExportarDashboard = true;
                                                }

                                                // Name/value pairs for this annex, written as a
                                                // single line of SQL.
                                                command1.CommandText = " SELECT C.NOMEPARAMETRO, C.CONTEUDOPARAMETRO FROM BIDASHBOARDS A INNER JOIN BIANEXOSXDASHBOARDS B ON B.IDDASHBOARD = A.IDDASHBOARD AND B.IDAGENDAMENTOACAOEMAIL = " + row1["IDAGENDAMENTOACAOEMAIL"].ToString() + " INNER JOIN BIDASHBOARDSXPARAMETROS C ON C.IDANEXODASHBOARD = B.IDANEXODASHBOARD WHERE A.IDDASHBOARD = " + IDDashboard;
                                                command1.ExecuteScalar();
                                                SqlDataAdapter ad1 = new SqlDataAdapter(command1);
                                                // Adapter fill into dtbl1, which was emptied after
                                                // the previous dashboard.
                                                ad1.Fill(dtbl1);
                                                // Empties all slots before filling them for this
                                                // dashboard.
                                                LimparParametros();
                                            if (dtbl1.Rows.Count > 0)
                                            {
                                                conta = 0;
                                                // Same slot mapping: row n goes to slot n, for n up
                                                // to 10.
                                                foreach (DataRow row2 in dtbl1.Rows)
                                                {
                                                    conta++;
                                                    if (conta == 1)
                                                    {
                                                        NomeParametro1 = row2["NOMEPARAMETRO"].ToString();
                                                        ConteudoParametro1 = row2["CONTEUDOPARAMETRO"].ToString();
                                                    }
                                                    else if (conta == 2)
                                                    {
                                                        NomeParametro2 = row2["NOMEPARAMETRO"].ToString();
                                                        ConteudoParametro2 = row2["CONTEUDOPARAMETRO"].ToString();
                                                    }
                                                    else if (conta == 3)
                                                    {
                                                        NomeParametro3 = row2["NOMEPARAMETRO"].ToString();
                                                        ConteudoParametro3 = row2["CONTEUDOPARAMETRO"].ToString();
                                                    }
                                                    else if (conta == 4)
                                                    {
                                                        NomeParametro4 = row2["NOMEPARAMETRO"].ToString();
                                                        ConteudoParametro4 = row2["CONTEUDOPARAMETRO"].ToString();
                                                    }
                                                    else if (conta == 5)
                                                    {
                                                        NomeParametro5 = row2["NOMEPARAMETRO"].ToString();
                                                        ConteudoParametro5 = row2["CONTEUDOPARAMETRO"].ToString();
                                                    }
                                                    else if (conta == 6)
                                                    {
                                                        NomeParametro6 = row2["NOMEPARAMETRO"].ToString();
                                                        ConteudoParametro6 = row2["CONTEUDOPARAMETRO"].ToString();
                                                    }
                                                    else if (conta == 7)
                                                    {
                                                        NomeParametro7 = row2["NOMEPARAMETRO"].ToString();
                                                        ConteudoParametro7 = row2["CONTEUDOPARAMETRO"].ToString();
                                                    }
                                                    else if (conta == 8)
                                                    {
                                                        NomeParametro8 = row2["NOMEPARAMETRO"].ToString();
                                                        ConteudoParametro8 = row2["CONTEUDOPARAMETRO"].ToString();
                                                    }
                                                    else if (conta == 9)
                                                    {
                                                        NomeParametro9 = row2["NOMEPARAMETRO"].ToString();
                                                        ConteudoParametro9 = row2["CONTEUDOPARAMETRO"].ToString();
                                                    }
                                                    else if (conta == 10)
                                                    {
                                                        NomeParametro10 = row2["NOMEPARAMETRO"].ToString();
                                                        ConteudoParametro10 = row2["CONTEUDOPARAMETRO"].ToString();
                                                    }

                                                }
                                            }

                                            // Cleared for the next dashboard.
                                            dtbl1.Clear();

                                           // Loaded with the slots just set.
                                           dashboardViewer1.LoadDashboard(memDashboard);

                                            if (ExportarDashboard)
                                            {
                                                // One PDF and one attachment per dashboard item.
                                                foreach (DevExpress.DashboardCommon.DashboardItem item in dashboardViewer1.Dashboard.Items.ToList())
                                                {
                                                    DevExpress.DashboardCommon.DashboardExportPageLayout pageLayout = (DevExpress.DashboardCommon.DashboardExportPageLayout)Enum.Parse(typeof(DevExpress.DashboardCommon.DashboardExportPageLayout), System.Configuration.ConfigurationManager.AppSettings["PageLayout"]);
                                                    PaperKind paperKind = (PaperKind)Enum.Parse(typeof(PaperKind), System.Configuration.ConfigurationManager.AppSettings["PaperKind"]);
                                                    int width = Convert.ToInt32(ConfigurationManager.AppSettings["Width"]);
                                                    int height = Convert.ToInt32(ConfigurationManager.AppSettings["Height"]);
                                                    if (System.Configuration.ConfigurationManager.AppSettings["Dimensao"].ToString() == "auto")
                                                    {
                                                        width = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
                                                        height = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
                                                    }
                                                    chave = chave + 1;
                                                    this.Size = new System.Drawing.Size(width, height);
                                                    // Item export, named as in the Oracle branches.
                                                    dashboardViewer1.ExportDashboardItemToPdf(item.ComponentName, dashboardViewer1.Dashboard.Title.Text + " - " + item.ComponentName + chave.ToString() + ".pdf", new DevExpress.DashboardCommon.DashboardPdfExportOptions { PageLayout = pageLayout, PaperKind = paperKind });
                                                    email.Attachments.Add(new Attachment(dashboardViewer1.Dashboard.Title.Text + " - " + item.ComponentName + chave.ToString() + ".pdf"));

                                                }

                                                sqlConnection8.Close();
                                                sqlConnection8.Dispose();
                                            }
                                            else
                                            {
                                                DevExpress.DashboardCommon.DashboardExportPageLayout pageLayout = (DevExpress.DashboardCommon.DashboardExportPageLayout)Enum.Parse(typeof(DevExpress.DashboardCommon.DashboardExportPageLayout), System.Configuration.ConfigurationManager.AppSettings["PageLayout"]);
                                                PaperKind paperKind = (PaperKind)Enum.Parse(typeof(PaperKind), System.Configuration.ConfigurationManager.AppSettings["PaperKind"]);
                                                int width = Convert.ToInt32(ConfigurationManager.AppSettings["Width"].ToString());
                                                int height = Convert.ToInt32(ConfigurationManager.AppSettings["Height"].ToString());
                                                if (System.Configuration.ConfigurationManager.AppSettings["Dimensao"].ToString() == "auto")
                                                {
                                                    width = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
                                                    height = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
                                                }
                                                chave = chave + 1;
                                                this.Size = new System.Drawing.Size(width, height);
                                                // Whole-dashboard export, named from the title and
                                                // (id) plus the counter.
                                                dashboardViewer1.ExportToPdf(dashboardViewer1.Dashboard.Title.Text + "(" + IDDashboard + ")" + chave.ToString() + ".pdf", new DevExpress.DashboardCommon.DashboardPdfExportOptions { PageLayout = pageLayout, PaperKind = paperKind });
                                                email.Attachments.Add(new Attachment(dashboardViewer1.Dashboard.Title.Text + "(" + IDDashboard + ")" + chave.ToString() + ".pdf"));

                                                sqlConnection8.Close();
                                                sqlConnection8.Dispose();
                                            }


                                        }//Fim Banco SQL
                                    }

                                    //////////////////////////////////////////////////// .xml (serviço/Desktop) //////////////////////////////////////////////
                                }
                            }
                        }

                        // The sender is the Email setting, the same account used below for the
                        // SMTP login.
                        email.From = new MailAddress(ConfigurationManager.AppSettings["Email"]);
                        // Unlike CC and BCC, To entries are neither trimmed nor filtered. A
                        // trailing ';' leaves an empty entry, MailAddressCollection.Add rejects it
                        // with an exception, and the job is logged as FALHA. An entry containing
                        // commas is read as several addresses.
                        foreach (var item in row1["EMAILPARA"].ToString().Split(';').ToList())
                        {
                            email.To.Add(item);
                        }

                        // Subject and body are used as stored; the body is sent as HTML.
                        email.Subject = row1["EMAILASSUNTO"].ToString();
                        email.Body = row1["EMAILCORPO"].ToString();
                        email.IsBodyHtml = true;
                        email.BodyEncoding = Encoding.UTF8;

                        // Split on ';'; blank pieces are filtered out in the loops below.
                        string[] Emailscc = row1["EMAILCC"].ToString().Split(';');
                        string[] Emailscco = row1["EMAILCCO"].ToString().Split(';');

                        // configuração do email
                        foreach (var item in Emailscc.ToList())
                        {
                            // Blank entries are skipped, as in action 3, so an unused EMAILCC or
                            // EMAILCCO may hold ' ', '' or NULL.
                            if (item.Trim() != "")
                            {
                                // MailAddress throws on text that is not a valid address, which
                                // logs the whole job as FALHA.
                                MailAddress copy = new MailAddress(item);
                                email.CC.Add(copy);
                            }
                        }

                        foreach (var item in Emailscco.ToList())
                        {
                            if (item.Trim() != "")
                            {
                                // Blind copies follow the same rule as CC.
                                MailAddress copy = new MailAddress(item);
                                email.Bcc.Add(copy);
                            }
                        }


                        // The host and the settings below come from the application configuration.
                        using (SmtpClient smtp = new SmtpClient(ConfigurationManager.AppSettings["Host"].ToString()))
                        {
                            // Convert.ToBoolean accepts 'true' or 'false' in any case; other text
                            // throws, as does a missing setting on ToString.
                            smtp.EnableSsl = Convert.ToBoolean(ConfigurationManager.AppSettings["SSL"].ToString());
                            // A missing Port becomes 0 through Convert.ToInt32, and SmtpClient
                            // rejects a port of 0 or less.
                            smtp.Port = Convert.ToInt32(ConfigurationManager.AppSettings["Port"]);
                            smtp.DeliveryMethod = SmtpDeliveryMethod.Network;
                            smtp.UseDefaultCredentials = false;
                            // Logs in with the Email and Emailsenha settings instead of the
                            // Windows account.
                            smtp.Credentials = new System.Net.NetworkCredential(ConfigurationManager.AppSettings["Email"], ConfigurationManager.AppSettings["Emailsenha"]);
                            // Send is synchronous: it returns once the server accepts the message,
                            // or throws (for example an SmtpException), which is caught below.
                            smtp.Send(email);
                            // Releases the attachments' open PDF files.
                            email.Dispose();

                            smtp.SendCompleted += (s, e) =>
                            {
                                smtp.Dispose();
                            };
                        }

                        // Reached only after a successful send. This SUCESSO row is what keeps the
                        // job out of the due-job query for its trigger type.
                        if (DataBase == "ORACLE")
                        {
                            using (OracleConnection sqlConnection = new OracleConnection(ConnectionString))
                            {
                                sqlConnection.Open();
                                data = DateTime.Now;
                                hordafim = data.ToString("dd/MM/yyyy HH:mm:ss");
                                // Values are positional, so they follow the table's column order:
                                // next id, job id, 0, start, end, status, 1 and a single space.
                                // The next id is the highest so far plus one (41 gives 42), and
                                // NVL makes it 1 on an empty table.
                                OracleCommand cmd = new OracleCommand(" INSERT INTO BIAGENDAMENTOSLOGS VALUES ( NVL((SELECT MAX(IDLOGAGENDAMENTO) FROM BIAGENDAMENTOSLOGS),0)+1 ," + row1["IDAGENDAMENTO"].ToString() + ",  0,  TO_DATE('" + horda + "','dd/mm/yyyy hh24:mi:ss'), TO_DATE('" + hordafim + "','dd/mm/yyyy hh24:mi:ss'), 'SUCESSO',  1,  ' ')", sqlConnection);
                                cmd.ExecuteNonQuery();
                                sqlConnection.Close();
                                sqlConnection.Dispose();
                            }
                        }
                        else if (DataBase == "ORACLEMANAGED")
                        {
                            using (Oracle.ManagedDataAccess.Client.OracleConnection sqlConnection = new Oracle.ManagedDataAccess.Client.OracleConnection(ConnectionString))
                            {
                                sqlConnection.Open();
                                data = DateTime.Now;
                                hordafim = data.ToString("dd/MM/yyyy HH:mm:ss");
                                // Same SUCESSO row, through the managed driver.
                                Oracle.ManagedDataAccess.Client.OracleCommand cmd = new Oracle.ManagedDataAccess.Client.OracleCommand(" INSERT INTO BIAGENDAMENTOSLOGS VALUES ( NVL((SELECT MAX(IDLOGAGENDAMENTO) FROM BIAGENDAMENTOSLOGS),0)+1 ," + row1["IDAGENDAMENTO"].ToString() + ",  0,  TO_DATE('" + horda + "','dd/mm/yyyy hh24:mi:ss'), TO_DATE('" + hordafim + "','dd/mm/yyyy hh24:mi:ss'), 'SUCESSO',  1,  ' ')", sqlConnection);
                                cmd.ExecuteNonQuery();
                                sqlConnection.Close();
                                sqlConnection.Dispose();
                            }
                        }
                            else if (DataBase == "SQL")
                        {
                                // QUANDO FOR BANCO SQL
                                // Same SUCESSO row on SQL Server; ISNULL plays the part of NVL, so
                                // the first id is again 1.
                                using (SqlConnection sqlConnection = new SqlConnection(ConnectionString))
                                {
                                    // Abre a conexão com o banco
                                    sqlConnection.Open();
                                    data = DateTime.Now;
                                    hordafim = data.ToString("dd/MM/yyyy HH:mm:ss");
                                    // Style 104 reads the date day first, matching the layout of
                                    // horda and hordafim.
                                    SqlCommand cmd = new SqlCommand(" INSERT INTO BIAGENDAMENTOSLOGS VALUES ( ISNULL((SELECT MAX(IDLOGAGENDAMENTO) FROM BIAGENDAMENTOSLOGS),0)+1 ," + row1["IDAGENDAMENTO"].ToString() + ",  0,  CONVERT(DATETIME, '" + horda + "', 104), CONVERT(DATETIME, '" + hordafim + "', 104), 'SUCESSO',  1,  ' ')", sqlConnection);
                                    cmd.ExecuteNonQuery();
                                    sqlConnection.Close();
                                    sqlConnection.Dispose();
                                }
                            }//Fim Caso SQL
                
                        #endregion fim tentativa email

                    }

                    catch (Exception eme)
                    {

                        #region CatchEmail

                                // FALHA row for the job, with the exception text. If this insert
                                // itself throws, the error leaves the branch and reaches
                                // mandabala's outer catch, which stops the pass.
                                if (DataBase == "ORACLE")
                                {
                                    using (OracleConnection sqlConnection = new OracleConnection(ConnectionString))
                                    {
                                        sqlConnection.Open();
                                        data = DateTime.Now;
                                        hordafim = data.ToString("dd/MM/yyyy HH:mm:ss");
                                        // Single quotes in the message are doubled to keep the SQL
                                        // string intact; for example, can't becomes can''t.
                                        OracleCommand cmd = new OracleCommand(" INSERT INTO BIAGENDAMENTOSLOGS VALUES ( NVL((SELECT MAX(IDLOGAGENDAMENTO) FROM BIAGENDAMENTOSLOGS),0)+1 ," + row1["IDAGENDAMENTO"].ToString() + ",  0,  TO_DATE('" + horda + "','dd/mm/yyyy hh24:mi:ss'), TO_DATE('" + hordafim + "','dd/mm/yyyy hh24:mi:ss'), 'FALHA',  1,  '" + eme.Message.Replace("'", "''") + "')", sqlConnection);
                                        cmd.ExecuteNonQuery();
                                        sqlConnection.Close();
                                        sqlConnection.Dispose();
                                    }
                                }
                                else if (DataBase == "ORACLEMANAGED")
                                {
                                    using (Oracle.ManagedDataAccess.Client.OracleConnection sqlConnection = new Oracle.ManagedDataAccess.Client.OracleConnection(ConnectionString))
                                    {
                                        sqlConnection.Open();
                                        data = DateTime.Now;
                                        hordafim = data.ToString("dd/MM/yyyy HH:mm:ss");
                                        // Managed-driver FALHA row, with the same quote doubling.
                                        Oracle.ManagedDataAccess.Client.OracleCommand cmd = new Oracle.ManagedDataAccess.Client.OracleCommand(" INSERT INTO BIAGENDAMENTOSLOGS VALUES ( NVL((SELECT MAX(IDLOGAGENDAMENTO) FROM BIAGENDAMENTOSLOGS),0)+1 ," + row1["IDAGENDAMENTO"].ToString() + ",  0,  TO_DATE('" + horda + "','dd/mm/yyyy hh24:mi:ss'), TO_DATE('" + hordafim + "','dd/mm/yyyy hh24:mi:ss'), 'FALHA',  1,  '" + eme.Message.Replace("'", "''") + "')", sqlConnection);
                                        cmd.ExecuteNonQuery();
                                        sqlConnection.Close();
                                        sqlConnection.Dispose();
                                    }
                                }
                                else if (DataBase == "SQL")
                                {
                                    // QUANDO FOR BANCO SQL
                                    using (SqlConnection sqlConnection = new SqlConnection(ConnectionString))
                                    {
                                        // Abre a conexão com o banco
                                        sqlConnection.Open();
                                        data = DateTime.Now;
                                        hordafim = data.ToString("dd/MM/yyyy HH:mm:ss");
                                        // SQL Server FALHA row; ISNULL gives id 1 on an empty
                                        // table.
                                        SqlCommand cmd = new SqlCommand(" INSERT INTO BIAGENDAMENTOSLOGS VALUES ( ISNULL((SELECT MAX(IDLOGAGENDAMENTO) FROM BIAGENDAMENTOSLOGS),0)+1 ," + row1["IDAGENDAMENTO"].ToString() + ",  0,  CONVERT(DATETIME, '" + horda + "', 104), CONVERT(DATETIME, '" + hordafim + "', 104), 'FALHA',  1,  '" + eme.Message.Replace("'", "''") + "')", sqlConnection);
                                        cmd.ExecuteNonQuery();
                                        sqlConnection.Close();
                                        sqlConnection.Dispose();
                                    }
                                }//Fim Caso SQL

                        #endregion CatchEmail

                    }//Fim Catch Envio de Email
                        } //Fim tipoação 1  

                #endregion

                #region Tipo Ação 2
                // Action 2: runs the stored COMANDO as a statement and logs the outcome. No email
                // is involved.
                if (row1["IDTIPOACAO"].ToString() == "2")
                        {

                            if (DataBase == "ORACLE")
                            {
                                // Covers the command and its SUCESSO log; if either fails, a FALHA
                                // row is written.
                                try
                                {
                                
                                    using (OracleConnection sqlConnection = new OracleConnection(ConnectionString))
                                    {
                                        #region Comando Ação

                                        sqlConnection.Open();
                                        data = DateTime.Now;
                                        // Start time taken just before the command, so the log
                                        // spans its run.
                                        horda = data.ToString("dd/MM/yyyy HH:mm:ss");
                                        // COMANDO is sent exactly as stored, as one command text.
                                        OracleCommand cmd1 = new OracleCommand(row1["COMANDO"].ToString(), sqlConnection);
                                    // Allows 10800 seconds (three hours) before the command times
                                    // out.
                                    cmd1.CommandTimeout = 10800;
                                    // The affected-row count is not used.
                                    cmd1.ExecuteNonQuery();
                                    #endregion Comando

                                    #region inserir log
                                    data = DateTime.Now;
                                    hordafim = data.ToString("dd/MM/yyyy HH:mm:ss");
                                    // The same command and connection then write the SUCESSO row.
                                    cmd1.CommandText = " INSERT INTO BIAGENDAMENTOSLOGS VALUES ( NVL((SELECT MAX(IDLOGAGENDAMENTO) FROM BIAGENDAMENTOSLOGS),0)+1 ," + row1["IDAGENDAMENTO"].ToString() + ",  0,  TO_DATE('" + horda + "','dd/mm/yyyy hh24:mi:ss'), TO_DATE('" + hordafim + "','dd/mm/yyyy hh24:mi:ss'), 'SUCESSO',  1,  ' ')";
                                    cmd1.ExecuteNonQuery();
                                    #endregion inserir log

                                    sqlConnection.Close();
                                    sqlConnection.Dispose();
                                }
                            }
                                catch (Exception eim)
                                {
                                    
                                    // New connection for the FALHA row. horda holds the latest
                                    // start time taken, normally the one just before the command.
                                    using (OracleConnection sqlConnection = new OracleConnection(ConnectionString))
                                    {
                                        sqlConnection.Open();
                                        data = DateTime.Now;
                                        hordafim = data.ToString("dd/MM/yyyy HH:mm:ss");
                                        // The end time marks when the failure was recorded.
                                        OracleCommand cmd = new OracleCommand(" INSERT INTO BIAGENDAMENTOSLOGS VALUES ( NVL((SELECT MAX(IDLOGAGENDAMENTO) FROM BIAGENDAMENTOSLOGS),0)+1 ," + row1["IDAGENDAMENTO"].ToString() + ",  0,  TO_DATE('" + horda + "','dd/mm/yyyy hh24:mi:ss'), TO_DATE('" + hordafim + "','dd/mm/yyyy hh24:mi:ss'), 'FALHA',  1,  '" + eim.Message.Replace("'", "''") + "')", sqlConnection);
                                        cmd.ExecuteNonQuery();
                                        sqlConnection.Close();
                                        sqlConnection.Dispose();
                                    }

                            }


                    }
                            else if (DataBase == "ORACLEMANAGED")
                            {

                                try
                                {

                                    using (Oracle.ManagedDataAccess.Client.OracleConnection sqlConnection = new Oracle.ManagedDataAccess.Client.OracleConnection(ConnectionString))
                                    {
                                        #region Comando Ação

                                        sqlConnection.Open();
                                        data = DateTime.Now;
                                        horda = data.ToString("dd/MM/yyyy HH:mm:ss");
                                        // Managed-driver run of COMANDO, with the same three-hour
                                        // timeout.
                                        Oracle.ManagedDataAccess.Client.OracleCommand cmd1 = new Oracle.ManagedDataAccess.Client.OracleCommand(row1["COMANDO"].ToString(), sqlConnection);
                                        cmd1.CommandTimeout = 10800;
                                        cmd1.ExecuteNonQuery();
                                        #endregion Comando

                                        #region inserir log
                                        data = DateTime.Now;
                                        hordafim = data.ToString("dd/MM/yyyy HH:mm:ss");
                                        // SUCESSO log on the same command object.
                                        cmd1.CommandText = " INSERT INTO BIAGENDAMENTOSLOGS VALUES ( NVL((SELECT MAX(IDLOGAGENDAMENTO) FROM BIAGENDAMENTOSLOGS),0)+1 ," + row1["IDAGENDAMENTO"].ToString() + ",  0,  TO_DATE('" + horda + "','dd/mm/yyyy hh24:mi:ss'), TO_DATE('" + hordafim + "','dd/mm/yyyy hh24:mi:ss'), 'SUCESSO',  1,  ' ')";
                                        cmd1.ExecuteNonQuery();
                                        #endregion inserir log

                                        sqlConnection.Close();
                                        sqlConnection.Dispose();
                                    }
                                }
                                catch (Exception eim)
                                {

                                    using (Oracle.ManagedDataAccess.Client.OracleConnection sqlConnection = new Oracle.ManagedDataAccess.Client.OracleConnection(ConnectionString))
                                    {
                                        sqlConnection.Open();
                                        data = DateTime.Now;
                                        hordafim = data.ToString("dd/MM/yyyy HH:mm:ss");
                                        // FALHA row through the managed driver.
                                        Oracle.ManagedDataAccess.Client.OracleCommand cmd = new Oracle.ManagedDataAccess.Client.OracleCommand(" INSERT INTO BIAGENDAMENTOSLOGS VALUES ( NVL((SELECT MAX(IDLOGAGENDAMENTO) FROM BIAGENDAMENTOSLOGS),0)+1 ," + row1["IDAGENDAMENTO"].ToString() + ",  0,  TO_DATE('" + horda + "','dd/mm/yyyy hh24:mi:ss'), TO_DATE('" + hordafim + "','dd/mm/yyyy hh24:mi:ss'), 'FALHA',  1,  '" + eim.Message.Replace("'", "''") + "')", sqlConnection);
                                        cmd.ExecuteNonQuery();
                                        sqlConnection.Close();
                                        sqlConnection.Dispose();
                                    }

                                }


                            }
                            else if (DataBase == "SQL")
                            {

                                // QUANDO FOR BANCO SQL

                                try
                                {

                                    using (SqlConnection sqlConnection = new SqlConnection(ConnectionString))
                                    {
                                        #region Comando Ação
                                        // Abre a conexão com o banco
                                        sqlConnection.Open();
                                        data = DateTime.Now;
                                        horda = data.ToString("dd/MM/yyyy HH:mm:ss");
                                        // SQL Server run of COMANDO.
                                        SqlCommand cmd1 = new SqlCommand(row1["COMANDO"].ToString(), sqlConnection);
                                        // Three-hour timeout, as in the Oracle branches.
                                        cmd1.CommandTimeout = 10800;
                                        cmd1.ExecuteNonQuery();
                                        #endregion Comando

                                        #region inserir log
                                        data = DateTime.Now;
                                        hordafim = data.ToString("dd/MM/yyyy HH:mm:ss");
                                        // SUCESSO row written on the same connection once the
                                        // command returns.
                                        cmd1.CommandText = " INSERT INTO BIAGENDAMENTOSLOGS VALUES ( ISNULL((SELECT MAX(IDLOGAGENDAMENTO) FROM BIAGENDAMENTOSLOGS),0)+1 ," + row1["IDAGENDAMENTO"].ToString() + ",  0,  CONVERT(DATETIME, '" + horda + "', 104), CONVERT(DATETIME, '" + hordafim + "', 104), 'SUCESSO',  1,  ' ')";
                                        cmd1.ExecuteNonQuery();
                                        #endregion inserir log

                                        sqlConnection.Close();
                                        sqlConnection.Dispose();
                                    }
                                }
                                catch (Exception egim)
                                {


                                    using (SqlConnection sqlConnection = new SqlConnection(ConnectionString))
                                    {
                                        sqlConnection.Open();
                                        data = DateTime.Now;
                                        hordafim = data.ToString("dd/MM/yyyy HH:mm:ss");
                                        // FALHA row on SQL Server, with the quoted message.
                                        SqlCommand cmd = new SqlCommand(" INSERT INTO BIAGENDAMENTOSLOGS VALUES ( ISNULL((SELECT MAX(IDLOGAGENDAMENTO) FROM BIAGENDAMENTOSLOGS),0)+1 ," + row1["IDAGENDAMENTO"].ToString() + ",  0,  CONVERT(DATETIME, '" + horda + "', 104), CONVERT(DATETIME, '" + hordafim + "', 104), 'FALHA',  1,  '" + egim.Message.Replace("'", "''") + "')", sqlConnection);
                                        cmd.ExecuteNonQuery();
                                        sqlConnection.Close();
                                        sqlConnection.Dispose();
                                    }

                                }

                            }//Fim Caso SQL



                        }  //Fim tipoação 2

                #endregion


                #region Tipo Ação 3

                // Action 3: COMANDO is a query whose rows are the recipients. Each row gets its
                // own email, with the dashboards exported again using that row's values for the
                // placeholders.
                if (row1["IDTIPOACAO"].ToString() == "3")
                        {

                            // Outer try for this job. Failures outside the per-row attempts, such
                            // as COMANDO failing, land in its catch.
                            try
                            {
                                // Recipient rows. Columns read by name include EMAIL, ASSUNTO, CC,
                                // CCO and PARAMETRO1 to PARAMETRO10 when the matching marker is
                                // used. Any column can fill a #name# marker in the body.
                                DataTable dtbl2 = new DataTable();



                                if (DataBase == "ORACLE")
                                {

                                    using (OracleConnection sqlConnection1 = new OracleConnection(ConnectionString))
                                    {
                                        sqlConnection1.Open();

                                        // Runs the recipient query through the unmanaged Oracle
                                        // driver.
                                        OracleCommand cmd2 = new OracleCommand(row1["COMANDO"].ToString(), sqlConnection1);
                                        cmd2.ExecuteReader();
                                        OracleDataAdapter da2 = new OracleDataAdapter(cmd2);
                                        // Fill loads the recipient rows into dtbl2.
                                        da2.Fill(dtbl2);

                                        sqlConnection1.Close();
                                        sqlConnection1.Dispose();
                                    }

                            }
                                else if (DataBase == "ORACLEMANAGED")
                                {

                                    using (Oracle.ManagedDataAccess.Client.OracleConnection sqlConnection1 = new Oracle.ManagedDataAccess.Client.OracleConnection(ConnectionString))
                                    {
                                        sqlConnection1.Open();

                                        // Same query through the managed driver.
                                        Oracle.ManagedDataAccess.Client.OracleCommand cmd2 = new Oracle.ManagedDataAccess.Client.OracleCommand(row1["COMANDO"].ToString(), sqlConnection1);
                                        cmd2.ExecuteReader();
                                        Oracle.ManagedDataAccess.Client.OracleDataAdapter da2 = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(cmd2);
                                        // Loads the recipient rows.
                                        da2.Fill(dtbl2);

                                        sqlConnection1.Close();
                                        sqlConnection1.Dispose();
                                    }

                            }
                                else if (DataBase == "SQL")
                                {   // QUANDO FOR BANCO SQL
                                    using (SqlConnection sqlConnection1 = new SqlConnection(ConnectionString))
                                    {
                                        // Abre a conexão com o banco
                                        sqlConnection1.Open();

                                        // SQL Server recipient query.
                                        SqlCommand cmd2 = new SqlCommand(row1["COMANDO"].ToString(), sqlConnection1);
                                        cmd2.ExecuteScalar();
                                        SqlDataAdapter da2 = new SqlDataAdapter(cmd2);
                                        // Loads the recipient rows into dtbl2.
                                        da2.Fill(dtbl2);

                                        sqlConnection1.Close();
                                        sqlConnection1.Dispose();
                                    }
                                }//Fim Caso SQL


                                // One email per recipient row. With no rows, nothing is sent and
                                // no log row is written, so the job stays due and is tried again
                                // on the next pass.
                                foreach (DataRow row5 in dtbl2.Rows)
                                {

                                    // Per-row try: a failure for one recipient writes a FALHA row,
                                    // and the loop moves on to the next recipient.
                                    try
                                    {
                                        //// MANDA EMAIL ////

                                        #region tentativa de email

                                        MailMessage email = new MailMessage();

                                        // Neste caso é obrigatório mais de um anexo por isso preenchi o segundo
                                        string[] IDDashboards = ",".Split(',');

                                        // As in action 1, Trim treats both '' and ' ' as meaning
                                        // no dashboards.
                                        if (row1["IDDASHBOARD"].ToString().Trim() != "")
                                        {
                                            if (DataBase == "ORACLE")

                                            {
                                                 // Oracle LISTAGG ids need only a split.
                                                 IDDashboards = row1["IDDASHBOARD"].ToString().Split(';');
                                            } else if (DataBase == "ORACLEMANAGED")

                                            {
                                                IDDashboards = row1["IDDASHBOARD"].ToString().Split(';');
                                            }
                                            else if (DataBase == "SQL")
                                            { 
                                        // The trailing ';' from FOR XML is removed before
                                        // splitting, as in action 1.
                                        IDDashboards = row1["IDDASHBOARD"].ToString().Remove(row1["IDDASHBOARD"].ToString().Length - 1).Split(';');
                                    }

                                            // Each dashboard is exported again for this recipient,
                                            // since its markers may resolve differently for each
                                            // row.
                                            foreach (var IDDashboard in IDDashboards.ToList())
                                            {
                                        if (IDDashboard != "")
                                        {


                                            //////////////////////////////////////////////////// .xml (serviço/Desktop) //////////////////////////////////////////////

                                            if (DataBase == "ORACLE")
                                            {
                                                using (OracleConnection sqlConnection8 = new OracleConnection(ConnectionString))
                                                {

                                                    sqlConnection8.Open();
                                                    data = DateTime.Now;
                                                    horda = data.ToString("dd/MM/yyyy HH:mm:ss");

                                                    // Definition of the dashboard for this id.
                                                    OracleCommand command1 = new OracleCommand("SELECT ARQUIVO FROM BIDASHBOARDS WHERE IDDASHBOARD = " + IDDashboard, sqlConnection8);
                                                    OracleDataReader reader1 = command1.ExecuteReader();
                                                    reader1.Read();
                                                    // Throws on no row or a NULL, which sends this
                                                    // recipient to FALHA.
                                                    MemoryStream memDashboard = new MemoryStream(Encoding.UTF8.GetBytes(reader1.GetString(0)));

                                                    // Export mode for this dashboard on this email
                                                    // action.
                                                    command1.CommandText = " SELECT B.ITEMPORANEXO FROM BIDASHBOARDS A INNER JOIN BIANEXOSXDASHBOARDS B ON A.IDDASHBOARD = B.IDDASHBOARD AND B.IDAGENDAMENTOACAOEMAIL = " + row1["IDAGENDAMENTOACAOEMAIL"].ToString() + " WHERE A.IDDASHBOARD = " + IDDashboard;
                                                    bool ExportarDashboard = false;
                                                    OracleDataReader reader2 = command1.ExecuteReader();
                                                    reader2.Read();
                                                    // A value of 1 means one PDF per item; otherwise the
                                                    // whole dashboard.
                                                    if (Convert.ToInt32(reader2.GetDecimal(0)) == 1)
                                                    {
                                                        ExportarDashboard = true;
                                                    }

                                                    // Parameter pairs for this annex.
                                                    command1.CommandText = " SELECT " +
                                                                        " C.NOMEPARAMETRO, " +
                                                                        " C.CONTEUDOPARAMETRO " +
                                                                        " FROM BIDASHBOARDS A " +
                                                                        " INNER JOIN BIANEXOSXDASHBOARDS B " +
                                                                        " ON B.IDDASHBOARD = A.IDDASHBOARD " +
                                                                        " AND B.IDAGENDAMENTOACAOEMAIL = " + row1["IDAGENDAMENTOACAOEMAIL"].ToString() +
                                                                        " INNER JOIN BIDASHBOARDSXPARAMETROS C " +
                                                                        " ON C.IDANEXODASHBOARD = B.IDANEXODASHBOARD " +
                                                                        " WHERE A.IDDASHBOARD = " + IDDashboard;


                                                    OracleDataAdapter ad1 = new OracleDataAdapter(command1);
                                                    // Appends to the emptied dtbl1.
                                                    ad1.Fill(dtbl1);
                                                    // Slots are cleared so this recipient gets no values
                                                    // left over from the previous dashboard or
                                                    // recipient.
                                                    LimparParametros();
                                                    if (dtbl1.Rows.Count > 0)
                                                    {
                                                        // Slot position restarted.
                                                        conta = 0;
                                                        foreach (DataRow row2 in dtbl1.Rows)
                                                        {
                                                            conta++;
                                                            if (conta == 1)
                                                            {
                                                                NomeParametro1 = row2["NOMEPARAMETRO"].ToString();
                                                                ConteudoParametro1 = row2["CONTEUDOPARAMETRO"].ToString();
                                                            }
                                                            else if (conta == 2)
                                                            {
                                                                NomeParametro2 = row2["NOMEPARAMETRO"].ToString();
                                                                ConteudoParametro2 = row2["CONTEUDOPARAMETRO"].ToString();
                                                            }
                                                            else if (conta == 3)
                                                            {
                                                                NomeParametro3 = row2["NOMEPARAMETRO"].ToString();
                                                                ConteudoParametro3 = row2["CONTEUDOPARAMETRO"].ToString();
                                                            }
                                                            else if (conta == 4)
                                                            {
                                                                NomeParametro4 = row2["NOMEPARAMETRO"].ToString();
                                                                ConteudoParametro4 = row2["CONTEUDOPARAMETRO"].ToString();
                                                            }
                                                            else if (conta == 5)
                                                            {
                                                                NomeParametro5 = row2["NOMEPARAMETRO"].ToString();
                                                                ConteudoParametro5 = row2["CONTEUDOPARAMETRO"].ToString();
                                                            }
                                                            else if (conta == 6)
                                                            {
                                                                NomeParametro6 = row2["NOMEPARAMETRO"].ToString();
                                                                ConteudoParametro6 = row2["CONTEUDOPARAMETRO"].ToString();
                                                            }
                                                            else if (conta == 7)
                                                            {
                                                                NomeParametro7 = row2["NOMEPARAMETRO"].ToString();
                                                                ConteudoParametro7 = row2["CONTEUDOPARAMETRO"].ToString();
                                                            }
                                                            else if (conta == 8)
                                                            {
                                                                NomeParametro8 = row2["NOMEPARAMETRO"].ToString();
                                                                ConteudoParametro8 = row2["CONTEUDOPARAMETRO"].ToString();
                                                            }
                                                            else if (conta == 9)
                                                            {
                                                                NomeParametro9 = row2["NOMEPARAMETRO"].ToString();
                                                                ConteudoParametro9 = row2["CONTEUDOPARAMETRO"].ToString();
                                                            }
                                                            else if (conta == 10)
                                                            {
                                                                NomeParametro10 = row2["NOMEPARAMETRO"].ToString();
                                                                ConteudoParametro10 = row2["CONTEUDOPARAMETRO"].ToString();
                                                            }

                                                            // Se os parametros vierem com o nome de coluna substituir

                                                            if (ConteudoParametro1.ToUpper() == "#PARAMETRO1#")
                                                            {
                                                                // A slot value equal to #PARAMETRO1# (ignoring case)
                                                                // takes this recipient's PARAMETRO1; for example,
                                                                // '#parametro1#' with PARAMETRO1 = 12 becomes '12'.
                                                                // The whole value must be the marker, since
                                                                // surrounding text is not replaced. If dtbl2 has no
                                                                // such column, the lookup throws and this recipient
                                                                // is logged as FALHA.
                                                                ConteudoParametro1 = row5["PARAMETRO1"].ToString();
                                                            }
                                                            // These checks run after every parameter row. Once
                                                            // replaced, a value no longer equals its marker, so
                                                            // later passes leave it alone.
                                                            if (ConteudoParametro2.ToUpper() == "#PARAMETRO2#")
                                                            {
                                                                ConteudoParametro2 = row5["PARAMETRO2"].ToString();
                                                            }
                                                            if (ConteudoParametro3.ToUpper() == "#PARAMETRO3#")
                                                            {
                                                                ConteudoParametro3 = row5["PARAMETRO3"].ToString();
                                                            }
                                                            if (ConteudoParametro4.ToUpper() == "#PARAMETRO4#")
                                                            {
                                                                ConteudoParametro4 = row5["PARAMETRO4"].ToString();
                                                            }
                                                            if (ConteudoParametro5.ToUpper() == "#PARAMETRO5#")
                                                            {
                                                                ConteudoParametro5 = row5["PARAMETRO5"].ToString();
                                                            }
                                                            if (ConteudoParametro6.ToUpper() == "#PARAMETRO6#")
                                                            {
                                                                ConteudoParametro6 = row5["PARAMETRO6"].ToString();
                                                            }
                                                            if (ConteudoParametro7.ToUpper() == "#PARAMETRO7#")
                                                            {
                                                                ConteudoParametro7 = row5["PARAMETRO7"].ToString();
                                                            }
                                                            if (ConteudoParametro8.ToUpper() == "#PARAMETRO8#")
                                                            {
                                                                ConteudoParametro8 = row5["PARAMETRO8"].ToString();
                                                            }
                                                            if (ConteudoParametro9.ToUpper() == "#PARAMETRO9#")
                                                            {
                                                                ConteudoParametro9 = row5["PARAMETRO9"].ToString();
                                                            }
                                                            if (ConteudoParametro10.ToUpper() == "#PARAMETRO10#")
                                                            {
                                                                // Last marker, #PARAMETRO10#.
                                                                ConteudoParametro10 = row5["PARAMETRO10"].ToString();
                                                            }

                                                        }
                                                    }

                                                    // dtbl1 emptied for the next dashboard.
                                                    dtbl1.Clear();

                                                    // Loaded with the substituted values in place.
                                                    dashboardViewer1.LoadDashboard(memDashboard);


                                                    if (ExportarDashboard)
                                                    {
                                                        // Per-item export for this recipient.
                                                        foreach (DevExpress.DashboardCommon.DashboardItem item in dashboardViewer1.Dashboard.Items.ToList())
                                                        {
                                                            DevExpress.DashboardCommon.DashboardExportPageLayout pageLayout = (DevExpress.DashboardCommon.DashboardExportPageLayout)Enum.Parse(typeof(DevExpress.DashboardCommon.DashboardExportPageLayout), System.Configuration.ConfigurationManager.AppSettings["PageLayout"]);
                                                            PaperKind paperKind = (PaperKind)Enum.Parse(typeof(PaperKind), System.Configuration.ConfigurationManager.AppSettings["PaperKind"]);
                                                            int width = Convert.ToInt32(ConfigurationManager.AppSettings["Width"]);
                                                            int height = Convert.ToInt32(ConfigurationManager.AppSettings["Height"]);
                                                            if (System.Configuration.ConfigurationManager.AppSettings["Dimensao"].ToString() == "auto")
                                                            {
                                                                width = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
                                                                height = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
                                                            }
                                                            chave = chave + 1;
                                                            this.Size = new System.Drawing.Size(width, height);
                                                            // The counter keeps this file separate from the same
                                                            // item exported for another recipient.
                                                            dashboardViewer1.ExportDashboardItemToPdf(item.ComponentName, dashboardViewer1.Dashboard.Title.Text + " - " + item.ComponentName + chave.ToString() + ".pdf", new DevExpress.DashboardCommon.DashboardPdfExportOptions { PageLayout = pageLayout, PaperKind = paperKind });
                                                            email.Attachments.Add(new Attachment(dashboardViewer1.Dashboard.Title.Text + " - " + item.ComponentName + chave.ToString() + ".pdf"));

                                                        }

                                                        sqlConnection8.Close();
                                                        sqlConnection8.Dispose();
                                                    }
                                                    else
                                                    {
                                                        DevExpress.DashboardCommon.DashboardExportPageLayout pageLayout = (DevExpress.DashboardCommon.DashboardExportPageLayout)Enum.Parse(typeof(DevExpress.DashboardCommon.DashboardExportPageLayout), System.Configuration.ConfigurationManager.AppSettings["PageLayout"]);
                                                        PaperKind paperKind = (PaperKind)Enum.Parse(typeof(PaperKind), System.Configuration.ConfigurationManager.AppSettings["PaperKind"]);
                                                        int width = Convert.ToInt32(ConfigurationManager.AppSettings["Width"].ToString());
                                                        int height = Convert.ToInt32(ConfigurationManager.AppSettings["Height"].ToString());
                                                        if (System.Configuration.ConfigurationManager.AppSettings["Dimensao"].ToString() == "auto")
                                                        {
                                                            width = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
                                                            height = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
                                                        }
                                                        chave = chave + 1;
                                                        this.Size = new System.Drawing.Size(width, height);
                                                        // Whole-dashboard PDF for this recipient.
                                                        dashboardViewer1.ExportToPdf(dashboardViewer1.Dashboard.Title.Text + "(" + IDDashboard + ")" + chave.ToString() + ".pdf", new DevExpress.DashboardCommon.DashboardPdfExportOptions { PageLayout = pageLayout, PaperKind = paperKind });
                                                        // Attached to this recipient's message only.
                                                        email.Attachments.Add(new Attachment(dashboardViewer1.Dashboard.Title.Text + "(" + IDDashboard + ")" + chave.ToString() + ".pdf"));

                                                        sqlConnection8.Close();
                                                        sqlConnection8.Dispose();
                                                    }


                                                }//Fim Banco Oracle
                                            }


                                            if (DataBase == "ORACLEMANAGED")
                                            {
                                                using (Oracle.ManagedDataAccess.Client.OracleConnection sqlConnection8 = new Oracle.ManagedDataAccess.Client.OracleConnection(ConnectionString))
                                                {

                                                    sqlConnection8.Open();
                                                    data = DateTime.Now;
                                                    horda = data.ToString("dd/MM/yyyy HH:mm:ss");
                                                    // Managed-driver read of the dashboard definition.
                                                    Oracle.ManagedDataAccess.Client.OracleCommand command1 = new Oracle.ManagedDataAccess.Client.OracleCommand("SELECT ARQUIVO FROM BIDASHBOARDS WHERE IDDASHBOARD = " + IDDashboard, sqlConnection8);
                                                    Oracle.ManagedDataAccess.Client.OracleDataReader reader1 = command1.ExecuteReader();
                                                    reader1.Read();
                                                    MemoryStream memDashboard = new MemoryStream(Encoding.UTF8.GetBytes(reader1.GetString(0)));

                                                    // Export mode for this dashboard on this email
                                                    // action, written across several lines.
                                                    command1.CommandText = " SELECT " +
                                                                        " B.ITEMPORANEXO " +
                                                                        " FROM BIDASHBOARDS A " +
                                                                        " INNER JOIN BIANEXOSXDASHBOARDS B " +
                                                                        " ON A.IDDASHBOARD = B.IDDASHBOARD " +
                                                                        " AND B.IDAGENDAMENTOACAOEMAIL = " + row1["IDAGENDAMENTOACAOEMAIL"].ToString() +
                                                                        " WHERE A.IDDASHBOARD = " + IDDashboard;
                                                    bool ExportarDashboard = false;
                                                    Oracle.ManagedDataAccess.Client.OracleDataReader reader2 = command1.ExecuteReader();
                                                    reader2.Read();
                                                    // A value of 1 means per-item export; no row or a
                                                    // NULL throws.
                                                    if (Convert.ToInt32(reader2.GetDecimal(0)) == 1)
                                                    {
                                                        ExportarDashboard = true;
                                                    }

                                                    command1.CommandText = " SELECT " +
                                                                        " C.NOMEPARAMETRO, " +
                                                                        " C.CONTEUDOPARAMETRO " +
                                                                        " FROM BIDASHBOARDS A " +
                                                                        " INNER JOIN BIANEXOSXDASHBOARDS B " +
                                                                        " ON B.IDDASHBOARD = A.IDDASHBOARD " +
                                                                        " AND B.IDAGENDAMENTOACAOEMAIL = " + row1["IDAGENDAMENTOACAOEMAIL"].ToString() +
                                                                        " INNER JOIN BIDASHBOARDSXPARAMETROS C " +
                                                                        " ON C.IDANEXODASHBOARD = B.IDANEXODASHBOARD " +
                                                                        " WHERE A.IDDASHBOARD = " + IDDashboard;

                                                    Oracle.ManagedDataAccess.Client.OracleDataAdapter ad1 = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(command1);
                                                    // Pairs appended to the emptied dtbl1.
                                                    ad1.Fill(dtbl1);
                                                    // Slots cleared before refilling.
                                                    LimparParametros();
                                                    if (dtbl1.Rows.Count > 0)
                                                    {
                                                        conta = 0;
                                                        foreach (DataRow row2 in dtbl1.Rows)
                                                        {
                                                            conta++;
                                                            if (conta == 1)
                                                            {
                                                                NomeParametro1 = row2["NOMEPARAMETRO"].ToString();
                                                                ConteudoParametro1 = row2["CONTEUDOPARAMETRO"].ToString();
                                                            }
                                                            else if (conta == 2)
                                                            {
                                                                NomeParametro2 = row2["NOMEPARAMETRO"].ToString();
                                                                ConteudoParametro2 = row2["CONTEUDOPARAMETRO"].ToString();
                                                            }
                                                            else if (conta == 3)
                                                            {
                                                                NomeParametro3 = row2["NOMEPARAMETRO"].ToString();
                                                                ConteudoParametro3 = row2["CONTEUDOPARAMETRO"].ToString();
                                                            }
                                                            else if (conta == 4)
                                                            {
                                                                NomeParametro4 = row2["NOMEPARAMETRO"].ToString();
                                                                ConteudoParametro4 = row2["CONTEUDOPARAMETRO"].ToString();
                                                            }
                                                            else if (conta == 5)
                                                            {
                                                                NomeParametro5 = row2["NOMEPARAMETRO"].ToString();
                                                                ConteudoParametro5 = row2["CONTEUDOPARAMETRO"].ToString();
                                                            }
                                                            else if (conta == 6)
                                                            {
                                                                NomeParametro6 = row2["NOMEPARAMETRO"].ToString();
                                                                ConteudoParametro6 = row2["CONTEUDOPARAMETRO"].ToString();
                                                            }
                                                            else if (conta == 7)
                                                            {
                                                                NomeParametro7 = row2["NOMEPARAMETRO"].ToString();
                                                                ConteudoParametro7 = row2["CONTEUDOPARAMETRO"].ToString();
                                                            }
                                                            else if (conta == 8)
                                                            {
                                                                NomeParametro8 = row2["NOMEPARAMETRO"].ToString();
                                                                ConteudoParametro8 = row2["CONTEUDOPARAMETRO"].ToString();
                                                            }
                                                            else if (conta == 9)
                                                            {
                                                                NomeParametro9 = row2["NOMEPARAMETRO"].ToString();
                                                                ConteudoParametro9 = row2["CONTEUDOPARAMETRO"].ToString();
                                                            }
                                                            else if (conta == 10)
                                                            {
                                                                NomeParametro10 = row2["NOMEPARAMETRO"].ToString();
                                                                ConteudoParametro10 = row2["CONTEUDOPARAMETRO"].ToString();
                                                            }

                                                            // Marker substitution, the same as in the unmanaged
                                                            // branch.
                                                            if (ConteudoParametro1.ToUpper() == "#PARAMETRO1#")
                                                            {
                                                                ConteudoParametro1 = row5["PARAMETRO1"].ToString();
                                                            }
                                                            if (ConteudoParametro2.ToUpper() == "#PARAMETRO2#")
                                                            {
                                                                ConteudoParametro2 = row5["PARAMETRO2"].ToString();
                                                            }
                                                            if (ConteudoParametro3.ToUpper() == "#PARAMETRO3#")
                                                            {
                                                                ConteudoParametro3 = row5["PARAMETRO3"].ToString();
                                                            }
                                                            if (ConteudoParametro4.ToUpper() == "#PARAMETRO4#")
                                                            {
                                                                ConteudoParametro4 = row5["PARAMETRO4"].ToString();
                                                            }
                                                            if (ConteudoParametro5.ToUpper() == "#PARAMETRO5#")
                                                            {
                                                                ConteudoParametro5 = row5["PARAMETRO5"].ToString();
                                                            }
                                                            if (ConteudoParametro6.ToUpper() == "#PARAMETRO6#")
                                                            {
                                                                ConteudoParametro6 = row5["PARAMETRO6"].ToString();
                                                            }
                                                            if (ConteudoParametro7.ToUpper() == "#PARAMETRO7#")
                                                            {
                                                                ConteudoParametro7 = row5["PARAMETRO7"].ToString();
                                                            }
                                                            if (ConteudoParametro8.ToUpper() == "#PARAMETRO8#")
                                                            {
                                                                ConteudoParametro8 = row5["PARAMETRO8"].ToString();
                                                            }
                                                            if (ConteudoParametro9.ToUpper() == "#PARAMETRO9#")
                                                            {
                                                                ConteudoParametro9 = row5["PARAMETRO9"].ToString();
                                                            }
                                                            if (ConteudoParametro10.ToUpper() == "#PARAMETRO10#")
                                                            {
                                                                ConteudoParametro10 = row5["PARAMETRO10"].ToString();
                                                            }


                                                        }
                                                    }

                                                    // Cleared for the next dashboard.
                                                    dtbl1.Clear();

                                                    // Dashboard loaded with this recipient's values.
                                                    dashboardViewer1.LoadDashboard(memDashboard);

                                                    if (ExportarDashboard)
                                                    {
                                                        foreach (DevExpress.DashboardCommon.DashboardItem item in dashboardViewer1.Dashboard.Items.ToList())
                                                        {
                                                            DevExpress.DashboardCommon.DashboardExportPageLayout pageLayout = (DevExpress.DashboardCommon.DashboardExportPageLayout)Enum.Parse(typeof(DevExpress.DashboardCommon.DashboardExportPageLayout), System.Configuration.ConfigurationManager.AppSettings["PageLayout"]);
                                                            PaperKind paperKind = (PaperKind)Enum.Parse(typeof(PaperKind), System.Configuration.ConfigurationManager.AppSettings["PaperKind"]);
                                                            int width = Convert.ToInt32(ConfigurationManager.AppSettings["Width"]);
                                                            int height = Convert.ToInt32(ConfigurationManager.AppSettings["Height"]);
                                                            if (System.Configuration.ConfigurationManager.AppSettings["Dimensao"].ToString() == "auto")
                                                            {
                                                                width = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
                                                                height = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
                                                            }
                                                            chave = chave + 1;
                                                            this.Size = new System.Drawing.Size(width, height);
                                                            // Per-item PDF, named from the title, ' - ', the
                                                            // item name and the counter.
                                                            dashboardViewer1.ExportDashboardItemToPdf(item.ComponentName, dashboardViewer1.Dashboard.Title.Text + " - " + item.ComponentName + chave.ToString() + ".pdf", new DevExpress.DashboardCommon.DashboardPdfExportOptions { PageLayout = pageLayout, PaperKind = paperKind });
                                                            email.Attachments.Add(new Attachment(dashboardViewer1.Dashboard.Title.Text + " - " + item.ComponentName + chave.ToString() + ".pdf"));

                                                        }

                                                        sqlConnection8.Close();
                                                        sqlConnection8.Dispose();
                                                    }
                                                    else
                                                    {
                                                        DevExpress.DashboardCommon.DashboardExportPageLayout pageLayout = (DevExpress.DashboardCommon.DashboardExportPageLayout)Enum.Parse(typeof(DevExpress.DashboardCommon.DashboardExportPageLayout), System.Configuration.ConfigurationManager.AppSettings["PageLayout"]);
                                                        PaperKind paperKind = (PaperKind)Enum.Parse(typeof(PaperKind), System.Configuration.ConfigurationManager.AppSettings["PaperKind"]);
                                                        int width = Convert.ToInt32(ConfigurationManager.AppSettings["Width"].ToString());
                                                        int height = Convert.ToInt32(ConfigurationManager.AppSettings["Height"].ToString());
                                                        if (System.Configuration.ConfigurationManager.AppSettings["Dimensao"].ToString() == "auto")
                                                        {
                                                            width = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
                                                            height = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
                                                        }
                                                        chave = chave + 1;
                                                        this.Size = new System.Drawing.Size(width, height);
                                                        // Whole-dashboard PDF for this recipient, for
                                                        // example 'Vendas(7)9.pdf'.
                                                        dashboardViewer1.ExportToPdf(dashboardViewer1.Dashboard.Title.Text + "(" + IDDashboard + ")" + chave.ToString() + ".pdf", new DevExpress.DashboardCommon.DashboardPdfExportOptions { PageLayout = pageLayout, PaperKind = paperKind });
                                                        email.Attachments.Add(new Attachment(dashboardViewer1.Dashboard.Title.Text + "(" + IDDashboard + ")" + chave.ToString() + ".pdf"));

                                                        sqlConnection8.Close();
                                                        sqlConnection8.Dispose();
                                                    }


                                                }//Fim Banco Oracle
                                            }
                                            else if (DataBase == "SQL")
                                            {
                                                using (SqlConnection sqlConnection8 = new SqlConnection(ConnectionString))
                                                {

                                                    sqlConnection8.Open();
                                                    data = DateTime.Now;
                                                    horda = data.ToString("dd/MM/yyyy HH:mm:ss");
                                                    // SQL Server read of the dashboard definition.
                                                    SqlCommand command1 = new SqlCommand("SELECT ARQUIVO FROM BIDASHBOARDS WHERE IDDASHBOARD = " + IDDashboard, sqlConnection8);
                                                    // No row gives null and ToString throws; this
                                                    // recipient is then logged as FALHA.
                                                    MemoryStream memDashboard = new MemoryStream(Encoding.UTF8.GetBytes(command1.ExecuteScalar().ToString()));

                                                    command1.CommandText = " SELECT " +
                                                                        " B.ITEMPORANEXO " +
                                                                        " FROM BIDASHBOARDS A " +
                                                                        " INNER JOIN BIANEXOSXDASHBOARDS B " +
                                                                        " ON A.IDDASHBOARD = B.IDDASHBOARD " +
                                                                        " AND B.IDAGENDAMENTOACAOEMAIL = " + row1["IDAGENDAMENTOACAOEMAIL"].ToString() +
                                                                        " WHERE A.IDDASHBOARD = " + IDDashboard;
                                                    bool ExportarDashboard = false;
                                                    // A NULL gives '' and Convert.ToInt32 throws; a
                                                    // value of 1 selects per-item export.
                                                    if (Convert.ToInt32(command1.ExecuteScalar().ToString()) == 1)
                                                    {
                                                        ExportarDashboard = true;
                                                    }

                                                    command1.CommandText = " SELECT " +
                                                                        " C.NOMEPARAMETRO, " +
                                                                        " C.CONTEUDOPARAMETRO " +
                                                                        " FROM BIDASHBOARDS A " +
                                                                        " INNER JOIN BIANEXOSXDASHBOARDS B " +
                                                                        " ON B.IDDASHBOARD = A.IDDASHBOARD " +
                                                                        " AND B.IDAGENDAMENTOACAOEMAIL = " + row1["IDAGENDAMENTOACAOEMAIL"].ToString() +
                                                                        " INNER JOIN BIDASHBOARDSXPARAMETROS C " +
                                                                        " ON C.IDANEXODASHBOARD = B.IDANEXODASHBOARD " +
                                                                        " WHERE A.IDDASHBOARD = " + IDDashboard;
                                                    command1.ExecuteScalar();
                                                    SqlDataAdapter ad1 = new SqlDataAdapter(command1);
                                                    // Pairs loaded into dtbl1.
                                                    ad1.Fill(dtbl1);
                                                    // Slots emptied before refilling.
                                                    LimparParametros();
                                                    if (dtbl1.Rows.Count > 0)
                                                    {
                                                        conta = 0;
                                                        foreach (DataRow row2 in dtbl1.Rows)
                                                        {
                                                            conta++;
                                                            if (conta == 1)
                                                            {
                                                                NomeParametro1 = row2["NOMEPARAMETRO"].ToString();
                                                                ConteudoParametro1 = row2["CONTEUDOPARAMETRO"].ToString();
                                                            }
                                                            else if (conta == 2)
                                                            {
                                                                NomeParametro2 = row2["NOMEPARAMETRO"].ToString();
                                                                ConteudoParametro2 = row2["CONTEUDOPARAMETRO"].ToString();
                                                            }
                                                            else if (conta == 3)
                                                            {
                                                                NomeParametro3 = row2["NOMEPARAMETRO"].ToString();
                                                                ConteudoParametro3 = row2["CONTEUDOPARAMETRO"].ToString();
                                                            }
                                                            else if (conta == 4)
                                                            {
                                                                NomeParametro4 = row2["NOMEPARAMETRO"].ToString();
                                                                ConteudoParametro4 = row2["CONTEUDOPARAMETRO"].ToString();
                                                            }
                                                            else if (conta == 5)
                                                            {
                                                                NomeParametro5 = row2["NOMEPARAMETRO"].ToString();
                                                                ConteudoParametro5 = row2["CONTEUDOPARAMETRO"].ToString();
                                                            }
                                                            else if (conta == 6)
                                                            {
                                                                NomeParametro6 = row2["NOMEPARAMETRO"].ToString();
                                                                ConteudoParametro6 = row2["CONTEUDOPARAMETRO"].ToString();
                                                            }
                                                            else if (conta == 7)
                                                            {
                                                                NomeParametro7 = row2["NOMEPARAMETRO"].ToString();
                                                                ConteudoParametro7 = row2["CONTEUDOPARAMETRO"].ToString();
                                                            }
                                                            else if (conta == 8)
                                                            {
                                                                NomeParametro8 = row2["NOMEPARAMETRO"].ToString();
                                                                ConteudoParametro8 = row2["CONTEUDOPARAMETRO"].ToString();
                                                            }
                                                            else if (conta == 9)
                                                            {
                                                                NomeParametro9 = row2["NOMEPARAMETRO"].ToString();
                                                                ConteudoParametro9 = row2["CONTEUDOPARAMETRO"].ToString();
                                                            }
                                                            else if (conta == 10)
                                                            {
                                                                NomeParametro10 = row2["NOMEPARAMETRO"].ToString();
                                                                ConteudoParametro10 = row2["CONTEUDOPARAMETRO"].ToString();
                                                            }

                                                            // Same marker substitution for SQL Server.
                                                            if (ConteudoParametro1.ToUpper() == "#PARAMETRO1#")
                                                            {
                                                                ConteudoParametro1 = row5["PARAMETRO1"].ToString();
                                                            }
                                                            if (ConteudoParametro2.ToUpper() == "#PARAMETRO2#")
                                                            {
                                                                ConteudoParametro2 = row5["PARAMETRO2"].ToString();
                                                            }
                                                            if (ConteudoParametro3.ToUpper() == "#PARAMETRO3#")
                                                            {
                                                                ConteudoParametro3 = row5["PARAMETRO3"].ToString();
                                                            }
                                                            if (ConteudoParametro4.ToUpper() == "#PARAMETRO4#")
                                                            {
                                                                ConteudoParametro4 = row5["PARAMETRO4"].ToString();
                                                            }
                                                            if (ConteudoParametro5.ToUpper() == "#PARAMETRO5#")
                                                            {
                                                                ConteudoParametro5 = row5["PARAMETRO5"].ToString();
                                                            }
                                                            if (ConteudoParametro6.ToUpper() == "#PARAMETRO6#")
                                                            {
                                                                ConteudoParametro6 = row5["PARAMETRO6"].ToString();
                                                            }
                                                            if (ConteudoParametro7.ToUpper() == "#PARAMETRO7#")
                                                            {
                                                                ConteudoParametro7 = row5["PARAMETRO7"].ToString();
                                                            }
                                                            if (ConteudoParametro8.ToUpper() == "#PARAMETRO8#")
                                                            {
                                                                ConteudoParametro8 = row5["PARAMETRO8"].ToString();
                                                            }
                                                            if (ConteudoParametro9.ToUpper() == "#PARAMETRO9#")
                                                            {
                                                                ConteudoParametro9 = row5["PARAMETRO9"].ToString();
                                                            }
                                                            if (ConteudoParametro10.ToUpper() == "#PARAMETRO10#")
                                                            {
                                                                ConteudoParametro10 = row5["PARAMETRO10"].ToString();
                                                            }
                                                        }
                                                    }

                                                    dtbl1.Clear();

                                                    // Loaded with the substituted values.
                                                    dashboardViewer1.LoadDashboard(memDashboard);

                                                    if (ExportarDashboard)
                                                    {
                                                        foreach (DevExpress.DashboardCommon.DashboardItem item in dashboardViewer1.Dashboard.Items.ToList())
                                                        {
                                                            DevExpress.DashboardCommon.DashboardExportPageLayout pageLayout = (DevExpress.DashboardCommon.DashboardExportPageLayout)Enum.Parse(typeof(DevExpress.DashboardCommon.DashboardExportPageLayout), System.Configuration.ConfigurationManager.AppSettings["PageLayout"]);
                                                            PaperKind paperKind = (PaperKind)Enum.Parse(typeof(PaperKind), System.Configuration.ConfigurationManager.AppSettings["PaperKind"]);
                                                            int width = Convert.ToInt32(ConfigurationManager.AppSettings["Width"]);
                                                            int height = Convert.ToInt32(ConfigurationManager.AppSettings["Height"]);
                                                            if (System.Configuration.ConfigurationManager.AppSettings["Dimensao"].ToString() == "auto")
                                                            {
                                                                width = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
                                                                height = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
                                                            }
                                                            chave = chave + 1;
                                                            this.Size = new System.Drawing.Size(width, height);
                                                            // Per-item export for this recipient.
                                                            dashboardViewer1.ExportDashboardItemToPdf(item.ComponentName, dashboardViewer1.Dashboard.Title.Text + " - " + item.ComponentName + chave.ToString() + ".pdf", new DevExpress.DashboardCommon.DashboardPdfExportOptions { PageLayout = pageLayout, PaperKind = paperKind });
                                                            email.Attachments.Add(new Attachment(dashboardViewer1.Dashboard.Title.Text + " - " + item.ComponentName + chave.ToString() + ".pdf"));

                                                        }

                                                        sqlConnection8.Close();
                                                        sqlConnection8.Dispose();
                                                    }
                                                    else
                                                    {
                                                        DevExpress.DashboardCommon.DashboardExportPageLayout pageLayout = (DevExpress.DashboardCommon.DashboardExportPageLayout)Enum.Parse(typeof(DevExpress.DashboardCommon.DashboardExportPageLayout), System.Configuration.ConfigurationManager.AppSettings["PageLayout"]);
                                                        PaperKind paperKind = (PaperKind)Enum.Parse(typeof(PaperKind), System.Configuration.ConfigurationManager.AppSettings["PaperKind"]);
                                                        int width = Convert.ToInt32(ConfigurationManager.AppSettings["Width"].ToString());
                                                        int height = Convert.ToInt32(ConfigurationManager.AppSettings["Height"].ToString());
                                                        if (System.Configuration.ConfigurationManager.AppSettings["Dimensao"].ToString() == "auto")
                                                        {
                                                            width = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
                                                            height = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
                                                        }
                                                        chave = chave + 1;
                                                        this.Size = new System.Drawing.Size(width, height);
                                                        // Whole-dashboard export for this recipient.
                                                        dashboardViewer1.ExportToPdf(dashboardViewer1.Dashboard.Title.Text + "(" + IDDashboard + ")" + chave.ToString() + ".pdf", new DevExpress.DashboardCommon.DashboardPdfExportOptions { PageLayout = pageLayout, PaperKind = paperKind });
                                                        email.Attachments.Add(new Attachment(dashboardViewer1.Dashboard.Title.Text + "(" + IDDashboard + ")" + chave.ToString() + ".pdf"));

                                                        sqlConnection8.Close();
                                                        sqlConnection8.Dispose();
                                                    }


                                                }//Fim Banco SQL
                                            }

                                            //////////////////////////////////////////////////// .xml (serviço/Desktop) //////////////////////////////////////////////
                                        }



                                    }//Fim loop dashboards
                                                }

                                            // The sender is the Email setting.
                                            email.From = new MailAddress(ConfigurationManager.AppSettings["Email"]);

                                        // #EMAIL# in EMAILPARA (ignoring case) takes the addresses
                                        // from this recipient's EMAIL column; otherwise the fixed
                                        // EMAILPARA list is used. The array that held the
                                        // dashboard ids now holds the addresses.
                                        if (row1["EMAILPARA"].ToString().ToUpper() == "#EMAIL#")
                                        {
                                            IDDashboards = row5["EMAIL"].ToString().Split(';');
                                        }
                                        else
                                        {
                                            IDDashboards = row1["EMAILPARA"].ToString().Split(';');
                                        }


                                        // To entries are neither trimmed nor filtered. An empty
                                        // one, such as from a trailing ';', makes Add throw, and
                                        // this recipient is logged as FALHA.
                                        foreach (var item in IDDashboards.ToList())
                                            {
                                                email.To.Add(item);
                                            }

                                        // #ASSUNTO# takes the subject from the ASSUNTO column; any
                                        // other text is used as the subject for every recipient.
                                        if (row1["EMAILASSUNTO"].ToString().ToUpper() == "#ASSUNTO#")
                                        {
                                            email.Subject = row5["ASSUNTO"].ToString();
                                        }
                                        else
                                        {
                                            email.Subject = row1["EMAILASSUNTO"].ToString();
                                        }

                                            // The body template; markers are filled in below.
                                            email.Body = row1["EMAILCORPO"].ToString();
                                        try
                                        {
                                            // Every recipient column fills its #caption# marker,
                                            // matched case-sensitively; for example, 'Total:
                                            // #TOTAL#' with TOTAL = 42 becomes 'Total: 42'. A NULL
                                            // value becomes empty text, and markers that name no
                                            // column stay as they are.
                                            foreach (DataColumn col in dtbl2.Columns)
                                            {
                                                try
                                                {
                                                    // An error for one column is ignored, and the next
                                                    // column is tried.
                                                    email.Body = email.Body.Replace("#" + col.Caption + "#", row5[col.Caption].ToString());
                                                }
                                                catch (Exception)
                                                {
                                                }
                                            }
                                        }
                                        catch (Exception)
                                        {
                                        }



                                        // The filled-in body is sent as HTML in UTF-8.
                                        email.IsBodyHtml = true;
                                            email.BodyEncoding = Encoding.UTF8;
                                        string[] Emailscc;
                                        string[] Emailscco;

                                    // #CC# takes the copy list from this recipient's CC column;
                                    // otherwise EMAILCC is used.
                                    if (row1["EMAILCC"].ToString().ToUpper() == "#CC#")
                                    {
                                        Emailscc = row5["CC"].ToString().Split(';');
                                    }
                                    else
                                    {
                                        Emailscc = row1["EMAILCC"].ToString().Split(';');
                                    }
                                    // #CCO# takes the blind copies from the CCO column; otherwise
                                    // EMAILCCO is used.
                                    if (row1["EMAILCCO"].ToString().ToUpper() == "#CCO#")
                                    {
                                        Emailscco = row5["CCO"].ToString().Split(';');
                                    }
                                    else
                                    {
                                        Emailscco = row1["EMAILCCO"].ToString().Split(';');
                                    }
                                    // configuração do email
                                    foreach (var item in Emailscc.ToList())
                                            {
                                                // Blank pieces are skipped; an invalid address
                                                // throws and fails this recipient.
                                                if (item.Trim() != "")
                                                {
                                                    MailAddress copy = new MailAddress(item);
                                                    email.CC.Add(copy);
                                                }
                                            }

                                            foreach (var item in Emailscco.ToList())
                                            {
                                                // Same filter for blind copies.
                                                if (item.Trim() != "")
                                                {
                                                    MailAddress copy = new MailAddress(item);
                                                    email.Bcc.Add(copy);
                                                }
                                            }

                                        // The SMTP client is set up from the configuration for
                                        // each recipient.
                                        using (SmtpClient smtp = new SmtpClient(ConfigurationManager.AppSettings["Host"].ToString()))
                                        {
                                            smtp.EnableSsl = Convert.ToBoolean(ConfigurationManager.AppSettings["SSL"].ToString());
                                            smtp.Port = Convert.ToInt32(ConfigurationManager.AppSettings["Port"]);
                                            smtp.DeliveryMethod = SmtpDeliveryMethod.Network;
                                            smtp.UseDefaultCredentials = false;
                                            smtp.Credentials = new System.Net.NetworkCredential(ConfigurationManager.AppSettings["Email"], ConfigurationManager.AppSettings["Emailsenha"]);
                                            // Synchronous send of this recipient's message.
                                            smtp.Send(email);
                                            email.Dispose();
                                            smtp.SendCompleted += (s, e) =>
                                            {
                                                smtp.Dispose();
                                            };

                            }

                                        // One SUCESSO row per recipient sent, so a query returning
                                        // three rows leaves three rows for the same job.
                                        if (DataBase == "ORACLE")
                                        {
                                            using (OracleConnection sqlConnection = new OracleConnection(ConnectionString))
                                            {
                                                sqlConnection.Open();
                                                data = DateTime.Now;
                                                hordafim = data.ToString("dd/MM/yyyy HH:mm:ss");
                                                // horda is retaken only when a dashboard loads. With
                                                // no dashboards, every recipient's row shares the
                                                // start time taken before the loop.
                                                OracleCommand cmd = new OracleCommand(" INSERT INTO BIAGENDAMENTOSLOGS VALUES ( NVL((SELECT MAX(IDLOGAGENDAMENTO) FROM BIAGENDAMENTOSLOGS),0)+1 ," + row1["IDAGENDAMENTO"].ToString() + ",  0,  TO_DATE('" + horda + "','dd/mm/yyyy hh24:mi:ss'), TO_DATE('" + hordafim + "','dd/mm/yyyy hh24:mi:ss'), 'SUCESSO',  1,  ' ')", sqlConnection);
                                                cmd.ExecuteNonQuery();
                                                sqlConnection.Close();
                                                sqlConnection.Dispose();
                                            }
                                        }
                                        else if (DataBase == "ORACLEMANAGED")
                                        {
                                            using (Oracle.ManagedDataAccess.Client.OracleConnection sqlConnection = new Oracle.ManagedDataAccess.Client.OracleConnection(ConnectionString))
                                            {
                                                sqlConnection.Open();
                                                data = DateTime.Now;
                                                hordafim = data.ToString("dd/MM/yyyy HH:mm:ss");
                                                // Managed-driver SUCESSO row for this recipient.
                                                Oracle.ManagedDataAccess.Client.OracleCommand cmd = new Oracle.ManagedDataAccess.Client.OracleCommand(" INSERT INTO BIAGENDAMENTOSLOGS VALUES ( NVL((SELECT MAX(IDLOGAGENDAMENTO) FROM BIAGENDAMENTOSLOGS),0)+1 ," + row1["IDAGENDAMENTO"].ToString() + ",  0,  TO_DATE('" + horda + "','dd/mm/yyyy hh24:mi:ss'), TO_DATE('" + hordafim + "','dd/mm/yyyy hh24:mi:ss'), 'SUCESSO',  1,  ' ')", sqlConnection);
                                                cmd.ExecuteNonQuery();
                                                sqlConnection.Close();
                                                sqlConnection.Dispose();
                                            }
                                        }
                                        else if (DataBase == "SQL")
                                        {
                                            // QUANDO FOR BANCO SQL
                                            using (SqlConnection sqlConnection = new SqlConnection(ConnectionString))
                                            {
                                                // Abre a conexão com o banco
                                                sqlConnection.Open();
                                                data = DateTime.Now;
                                                hordafim = data.ToString("dd/MM/yyyy HH:mm:ss");
                                                // SQL Server SUCESSO row for this recipient, with
                                                // dates read day first by style 104.
                                                SqlCommand cmd = new SqlCommand(" INSERT INTO BIAGENDAMENTOSLOGS VALUES ( ISNULL((SELECT MAX(IDLOGAGENDAMENTO) FROM BIAGENDAMENTOSLOGS),0)+1 ," + row1["IDAGENDAMENTO"].ToString() + ",  0,  CONVERT(DATETIME, '" + horda + "', 104), CONVERT(DATETIME, '" + hordafim + "', 104), 'SUCESSO',  1,  ' ')", sqlConnection);
                                                cmd.ExecuteNonQuery();
                                                sqlConnection.Close();
                                                sqlConnection.Dispose();
                                            }
                                        }//Fim Caso SQL

                                        #endregion fim tentativa email


                                    }//Fim Tentativa Email

                                    catch (Exception erromail)
                                    {
                                        // The numbered markers go to the debug output, which
                                        // shows which catch was reached without waiting for a
                                        // click, so an unattended run goes on to the next row.
                                        System.Diagnostics.Debug.WriteLine("=====> 1 <===== " + erromail.Message);
                                    #region CatchEmail

                                    // The failure row goes through a fresh connection.
                                    if (DataBase == "ORACLE")
                                    {
                                        System.Diagnostics.Debug.WriteLine("=====> 2 <===== " + erromail.Message);
                                        using (OracleConnection sqlConnection = new OracleConnection(ConnectionString))
                                        {
                                            sqlConnection.Open();
                                            data = DateTime.Now;
                                            hordafim = data.ToString("dd/MM/yyyy HH:mm:ss");
                                            // FALHA row for this recipient, with quotes in the
                                            // message doubled.
                                            OracleCommand cmd = new OracleCommand(" INSERT INTO BIAGENDAMENTOSLOGS VALUES ( NVL((SELECT MAX(IDLOGAGENDAMENTO) FROM BIAGENDAMENTOSLOGS),0)+1 ," + row1["IDAGENDAMENTO"].ToString() + ",  0,  TO_DATE('" + horda + "','dd/mm/yyyy hh24:mi:ss'), TO_DATE('" + hordafim + "','dd/mm/yyyy hh24:mi:ss'), 'FALHA',  1,  '" + erromail.Message.Replace("'", "''") + "')", sqlConnection);
                                        // Writes the exact INSERT text before it runs.
                                        System.Diagnostics.Debug.WriteLine("=====> 2.1 <=====  INSERT INTO BIAGENDAMENTOSLOGS VALUES ( NVL((SELECT MAX(IDLOGAGENDAMENTO) FROM BIAGENDAMENTOSLOGS),0)+1 ," + row1["IDAGENDAMENTO"].ToString() + ",  0,  TO_DATE('" + horda + "','dd/mm/yyyy hh24:mi:ss'), TO_DATE('" + hordafim + "','dd/mm/yyyy hh24:mi:ss'), 'FALHA',  1,  '" + erromail.Message.Replace("'", "''") + "')");
                                        cmd.ExecuteNonQuery();
                                            sqlConnection.Close();
                                            sqlConnection.Dispose();
                                        }
                                    }
                                    else if (DataBase == "ORACLEMANAGED")
                                    {
                                        // Marker 3 identifies the managed-driver branch of this
                                        // catch.
                                        System.Diagnostics.Debug.WriteLine("=====> 3 <===== " + erromail.Message);
                                        using (Oracle.ManagedDataAccess.Client.OracleConnection sqlConnection = new Oracle.ManagedDataAccess.Client.OracleConnection(ConnectionString))
                                        {
                                            sqlConnection.Open();
                                            data = DateTime.Now;
                                            hordafim = data.ToString("dd/MM/yyyy HH:mm:ss");
                                            // Managed FALHA row; its text is echoed as marker 3.1.
                                            Oracle.ManagedDataAccess.Client.OracleCommand cmd = new Oracle.ManagedDataAccess.Client.OracleCommand(" INSERT INTO BIAGENDAMENTOSLOGS VALUES ( NVL((SELECT MAX(IDLOGAGENDAMENTO) FROM BIAGENDAMENTOSLOGS),0)+1 ," + row1["IDAGENDAMENTO"].ToString() + ",  0,  TO_DATE('" + horda + "','dd/mm/yyyy hh24:mi:ss'), TO_DATE('" + hordafim + "','dd/mm/yyyy hh24:mi:ss'), 'FALHA',  1,  '" + erromail.Message.Replace("'", "''") + "')", sqlConnection);
                                            System.Diagnostics.Debug.WriteLine("=====> 3.1 <=====  INSERT INTO BIAGENDAMENTOSLOGS VALUES ( NVL((SELECT MAX(IDLOGAGENDAMENTO) FROM BIAGENDAMENTOSLOGS),0)+1 ," + row1["IDAGENDAMENTO"].ToString() + ",  0,  TO_DATE('" + horda + "','dd/mm/yyyy hh24:mi:ss'), TO_DATE('" + hordafim + "','dd/mm/yyyy hh24:mi:ss'), 'FALHA',  1,  '" + erromail.Message.Replace("'", "''") + "')");
                                            cmd.ExecuteNonQuery();
                                            sqlConnection.Close();
                                            sqlConnection.Dispose();
                                        }
                                    }
                                    else if (DataBase == "SQL")
                                    {
                                        // QUANDO FOR BANCO SQL
                                        using (SqlConnection sqlConnection = new SqlConnection(ConnectionString))
                                        {
                                            // Abre a conexão com o banco
                                            sqlConnection.Open();
                                            data = DateTime.Now;
                                            hordafim = data.ToString("dd/MM/yyyy HH:mm:ss");
                                            // SQL Server FALHA row for this recipient.
                                            SqlCommand cmd = new SqlCommand(" INSERT INTO BIAGENDAMENTOSLOGS VALUES ( ISNULL((SELECT MAX(IDLOGAGENDAMENTO) FROM BIAGENDAMENTOSLOGS),0)+1 ," + row1["IDAGENDAMENTO"].ToString() + ",  0,  CONVERT(DATETIME, '" + horda + "', 104), CONVERT(DATETIME, '" + hordafim + "', 104), 'FALHA',  1,  '" + erromail.Message.Replace("'", "''") + "')", sqlConnection);
                                            cmd.ExecuteNonQuery();
                                            sqlConnection.Close();
                                            sqlConnection.Dispose();
                                        }
                                    }//Fim Caso SQL

                                    #endregion CatchEmail

                                }//Fim Catch Envio de Email


                            }//Fim loop dtbl2

                            }//Fim Try Email

                            catch (Exception et)
                            {
                                // Job-level catch for action 3: the COMANDO query failing, or a
                                // FALHA insert inside the per-row catch throwing. Markers 4 to 6
                                // tell these apart from the per-row markers.
                                System.Diagnostics.Debug.WriteLine("=====> 4 <===== " + et.Message);
                            #region CatchEmail
                            if (DataBase == "ORACLE")
                            {
                                System.Diagnostics.Debug.WriteLine("=====> 5 <===== " + et.Message);
                                using (OracleConnection sqlConnection = new OracleConnection(ConnectionString))
                                {
                                    sqlConnection.Open();
                                    data = DateTime.Now;
                                    hordafim = data.ToString("dd/MM/yyyy HH:mm:ss");
                                    // One FALHA row for the job.
                                    OracleCommand cmd = new OracleCommand(" INSERT INTO BIAGENDAMENTOSLOGS VALUES ( NVL((SELECT MAX(IDLOGAGENDAMENTO) FROM BIAGENDAMENTOSLOGS),0)+1 ," + row1["IDAGENDAMENTO"].ToString() + ",  0,  TO_DATE('" + horda + "','dd/mm/yyyy hh24:mi:ss'), TO_DATE('" + hordafim + "','dd/mm/yyyy hh24:mi:ss'), 'FALHA',  1,  '" + et.Message.Replace("'", "''") + "')", sqlConnection);
                                    cmd.ExecuteNonQuery();
                                    sqlConnection.Close();
                                    sqlConnection.Dispose();
                                }
                            }
                            else if (DataBase == "ORACLEMANAGED")
                            {
                                System.Diagnostics.Debug.WriteLine("=====> 6 <===== " + et.Message);
                                using (Oracle.ManagedDataAccess.Client.OracleConnection sqlConnection = new Oracle.ManagedDataAccess.Client.OracleConnection(ConnectionString))
                                {
                                    sqlConnection.Open();
                                    data = DateTime.Now;
                                    hordafim = data.ToString("dd/MM/yyyy HH:mm:ss");
                                    // Managed-driver FALHA row for the job.
                                    Oracle.ManagedDataAccess.Client.OracleCommand cmd = new Oracle.ManagedDataAccess.Client.OracleCommand(" INSERT INTO BIAGENDAMENTOSLOGS VALUES ( NVL((SELECT MAX(IDLOGAGENDAMENTO) FROM BIAGENDAMENTOSLOGS),0)+1 ," + row1["IDAGENDAMENTO"].ToString() + ",  0,  TO_DATE('" + horda + "','dd/mm/yyyy hh24:mi:ss'), TO_DATE('" + hordafim + "','dd/mm/yyyy hh24:mi:ss'), 'FALHA',  1,  '" + et.Message.Replace("'", "''") + "')", sqlConnection);
                                    cmd.ExecuteNonQuery();
                                    sqlConnection.Close();
                                    sqlConnection.Dispose();
                                }
                            }
                            else if (DataBase == "SQL")
                            {
                                // QUANDO FOR BANCO SQL
                                using (SqlConnection sqlConnection = new SqlConnection(ConnectionString))
                                {
                                    // Abre a conexão com o banco
                                    sqlConnection.Open();
                                    data = DateTime.Now;
                                    hordafim = data.ToString("dd/MM/yyyy HH:mm:ss");
                                    // SQL Server FALHA row for the job.
                                    SqlCommand cmd = new SqlCommand(" INSERT INTO BIAGENDAMENTOSLOGS VALUES ( ISNULL((SELECT MAX(IDLOGAGENDAMENTO) FROM BIAGENDAMENTOSLOGS),0)+1 ," + row1["IDAGENDAMENTO"].ToString() + ",  0,  CONVERT(DATETIME, '" + horda + "', 104), CONVERT(DATETIME, '" + hordafim + "', 104), 'FALHA',  1,  '" + et.Message.Replace("'", "''") + "')", sqlConnection);
                                    cmd.ExecuteNonQuery();
                                    sqlConnection.Close();
                                    sqlConnection.Dispose();
                                }
                            }//Fim Caso SQL

                            #endregion CatchEmail
                             }
                          
                        } //Fim Tipo AÇão 3 



                #endregion

                #region Tipo Ação 4

                        // Action 4: loads one worksheet of a spreadsheet into the grid, then
                        // replaces a database table with its contents.
                        if (row1["IDTIPOACAO"].ToString() == "4")
                        {
                            // COMANDO holds the spreadsheet file name, appended to the PastaComp
                            // setting by plain concatenation, so PastaComp must end with a path
                            // separator.
                            string nomearquivoexcel = row1["COMANDO"].ToString();
                            // OBSERVACOESS names both the worksheet to read and the table to
                            // rebuild; for example, 'Plan1' reads sheet Plan1 into table PLAN1 on
                            // Oracle or [Plan1] on SQL Server.
                            string nometabela = row1["OBSERVACOESS"].ToString();

                            // An error in this block is kept and thrown again below, before the
                            // drop, so the job is logged as FALHA and the table stays as it was
                            // rather than being rebuilt from what the grid held before.
                            Exception erroplanilha = null;
                            try
                            {

                            // Opening the workbook throws if the file is missing or unreadable;
                            // the exception is kept in erroplanilha.
                            Workbook workbook = new Workbook();
                            // Load a document.
                            workbook.LoadDocument(System.Configuration.ConfigurationManager.AppSettings["PastaComp"] + nomearquivoexcel);

                            // The data source reads the sheet named by nometabela.
                            ExcelDataSource source = new ExcelDataSource();

                            // Specify the Excel file name/path.
                            source.FileName = System.Configuration.ConfigurationManager.AppSettings["PastaComp"] + nomearquivoexcel;

                            // Specify a worksheet to import data from.
                            ExcelWorksheetSettings worksheetSettings = new ExcelWorksheetSettings(nometabela);

                            // Enable the "UseFirstRowAsHeader" option.
                            source.SourceOptions = new ExcelSourceOptions(worksheetSettings);
                                // Blank spreadsheet rows are kept, so they also become table rows.
                                source.SourceOptions.SkipEmptyRows = false;
                                // The first row gives the column names, which become the table's
                                // column names.
                                source.SourceOptions.UseFirstRowAsHeader = true;

                            // Populate the 'ExcelDataSource' with data.
                            source.Fill();

                            // Bind the DataGridView to the data source,
                            // which contains data from Excel.
                            dataGridView1.DataSource = source;
                        }
                        catch (Exception ex) { erroplanilha = ex; }
                           

                        // Unmanaged Oracle branch of the table rebuild.
                        if (DataBase == "ORACLE")
                        {
                            try
                            {
                                using (OracleConnection sqlConnection = new OracleConnection(ConnectionString))
                                {
                                    sqlConnection.Open();
                                    data = DateTime.Now;
                                    // Start time for this job's log row.
                                    horda = data.ToString("dd/MM/yyyy HH:mm:ss");
                                    // One command object is reused for the drop, the create, every
                                    // insert and the log.
                                    OracleCommand cmd = new OracleCommand("", sqlConnection);
                                    // Quoted, upper-cased name; for example, rh.Plan1 becomes
                                    // "RH"."PLAN1", and an empty part or a double quote throws.
                                    // This check runs before the spreadsheet error is rethrown, so
                                    // a bad name's message is the one logged when both fail.
                                    string tabela = NomeObjeto(nometabela, true);
                                    if (erroplanilha != null) throw erroplanilha;
                                    //nometabela
                                    try
                                    {
                                        // Drop errors are ignored, so a table that does not exist
                                        // yet (as on the first run) does not stop the rebuild.
                                        cmd.CommandText = "drop table " + tabela;
                                        cmd.ExecuteNonQuery();
                                    }
                                    catch (Exception) { }
                                    // Column list built from the grid's columns.
                                    string queryTabela = "create table " + tabela + "(";

                                    foreach (DataGridViewColumn column in dataGridView1.Columns)
                                    {
                                        // Each column is VARCHAR(4000) under its quoted,
                                        // upper-cased header name; a value too long for it fails
                                        // its insert.
                                        queryTabela = queryTabela + " " + NomeColuna(column.Name, true) + " varchar (4000), ";
                                    }

                                    // Cuts the trailing ', '. With no columns, the cut falls
                                    // inside the table name, so the statement is malformed, the
                                    // database rejects it, and the job is logged as FALHA.
                                    queryTabela = queryTabela.Remove(queryTabela.Length - 2);
                                    queryTabela = queryTabela + ") ";

                                    cmd.CommandText = queryTabela;
                                    // Creates the empty table.
                                    cmd.ExecuteNonQuery();

                                    queryTabela = "";

                                    // One INSERT per grid row, each sent on its own. No
                                    // transaction is opened, so rows inserted before a failing one
                                    // stay in the table.
                                    foreach (DataGridViewRow row in dataGridView1.Rows)
                                    {
                                        queryTabela = queryTabela + " INSERT INTO " + tabela + " VALUES( ";
                                        foreach (DataGridViewColumn column in dataGridView1.Columns)
                                        {
                                            // An empty cell is inserted as a single space.
                                            if (dataGridView1.Rows[row.Index].Cells[column.Index].Value == null)
                                            {
                                                queryTabela = queryTabela + " '" + " '" + ", ";
                                            }
                                            else
                                            {
                                                // Values are sent as quoted text with quotes
                                                // doubled; for example, d'água becomes 'd''água'.
                                                // ToString uses the current culture for numbers and
                                                // dates.
                                                queryTabela = queryTabela + "'" + dataGridView1.Rows[row.Index].Cells[column.Index].Value.ToString().Replace("'", "''") + "', ";
                                            }
                                        }
                                        // Cuts the last ', ', giving for example VALUES( 'x',  '
                                        // ') for a row with x and an empty cell.
                                        queryTabela = queryTabela.Remove(queryTabela.Length - 2);
                                        queryTabela = queryTabela + ") ";

                                        cmd.CommandText = queryTabela;
                                        cmd.ExecuteNonQuery();

                                        queryTabela = "";

                                    }//Fim Query tabela

                                    data = DateTime.Now;
                                    hordafim = data.ToString("dd/MM/yyyy HH:mm:ss");
                                    // SUCESSO row on the same command, after the last insert.
                                    cmd.CommandText = " INSERT INTO BIAGENDAMENTOSLOGS VALUES ( NVL((SELECT MAX(IDLOGAGENDAMENTO) FROM BIAGENDAMENTOSLOGS),0)+1 ," + row1["IDAGENDAMENTO"].ToString() + ",  0,  TO_DATE('" + horda + "','dd/mm/yyyy hh24:mi:ss'), TO_DATE('" + hordafim + "','dd/mm/yyyy hh24:mi:ss'), 'SUCESSO',  1,  ' ')";
                                    cmd.ExecuteNonQuery();

                                    sqlConnection.Close();
                                    sqlConnection.Dispose();
                                }
                            }//Fim Tipoacao 4
                            catch (Exception ej)
                            {
                                // The FALHA row uses a fresh connection and carries the first
                                // error met in the load, create or insert steps.
                                using (OracleConnection sqlConnection = new OracleConnection(ConnectionString))
                                {
                                    sqlConnection.Open();
                                    data = DateTime.Now;
                                    hordafim = data.ToString("dd/MM/yyyy HH:mm:ss");
                                    // horda is the start time taken when this connection opened.
                                    // If the open itself failed, horda still holds the time taken
                                    // when the job row began.
                                    OracleCommand cmd = new OracleCommand(" INSERT INTO BIAGENDAMENTOSLOGS VALUES ( NVL((SELECT MAX(IDLOGAGENDAMENTO) FROM BIAGENDAMENTOSLOGS),0)+1 ," + row1["IDAGENDAMENTO"].ToString() + ",  0,  TO_DATE('" + horda + "','dd/mm/yyyy hh24:mi:ss'), TO_DATE('" + hordafim + "','dd/mm/yyyy hh24:mi:ss'), 'FALHA',  1,  '" + ej.Message.Replace("'", "''") + "')", sqlConnection);
                                    cmd.ExecuteNonQuery();
                                    sqlConnection.Close();
                                    sqlConnection.Dispose();
                                }
                            }
    
                        }
                        else if (DataBase == "ORACLEMANAGED")
                        {
                            try
                            {
                                // Managed Oracle branch: the same steps as above, except that
                                // columns are typed.
                                using (Oracle.ManagedDataAccess.Client.OracleConnection sqlConnection = new Oracle.ManagedDataAccess.Client.OracleConnection(ConnectionString))
                                {
                                    sqlConnection.Open();
                                    data = DateTime.Now;
                                    horda = data.ToString("dd/MM/yyyy HH:mm:ss");
                                    Oracle.ManagedDataAccess.Client.OracleCommand cmd = new Oracle.ManagedDataAccess.Client.OracleCommand("", sqlConnection);
                                    // Quoted upper-case name, checked before the spreadsheet error
                                    // is rethrown.
                                    string tabela = NomeObjeto(nometabela, true);
                                    if (erroplanilha != null) throw erroplanilha;
                                    //nometabela
                                    try
                                    {
                                        // Drop failures, such as a missing table, are ignored.
                                        cmd.CommandText = "drop table " + tabela;
                                        cmd.ExecuteNonQuery();
                                    }
                                    catch (Exception) { }
                                    string queryTabela = "create table " + tabela + "(";

                                    foreach (DataGridViewColumn column in dataGridView1.Columns)
                                    {
                                        // Column type for this header; it stays empty unless the
                                        // grid column holds Double values.
                                        string tipocampo = "";
                                        // Only this case types its columns: a Double column
                                        // becomes NUMBER. The values are still inserted as
                                        // quoted text.
                                        if (column.ValueType.ToString().ToUpper() == "SYSTEM.DOUBLE")
                                        {
                                            // No precision or scale is given, so fractional
                                            // values are kept as they are.
                                            tipocampo = "NUMBER";
                                        }
                                        // Any other value type becomes VARCHAR (4000).
                                        if (tipocampo == "")
                                        {
                                            tipocampo = "VARCHAR (4000)";
                                        }

                                        // Example: headers Loja (text) and Valor (Double) give
                                        // "LOJA" VARCHAR (4000) and "VALOR" NUMBER.
                                        queryTabela = queryTabela + " " + NomeColuna(column.Name, true) + " " + tipocampo + ", ";
                                    }

                                    // Trailing ', ' removed; with no columns, the statement is
                                    // malformed and the job fails.
                                    queryTabela = queryTabela.Remove(queryTabela.Length - 2);
                                    queryTabela = queryTabela + ") ";

                                    cmd.CommandText = queryTabela;
                                    cmd.ExecuteNonQuery();

                                    queryTabela = "";

                                    // Row-by-row inserts, without a transaction.
                                    foreach (DataGridViewRow row in dataGridView1.Rows)
                                    {
                                        queryTabela = queryTabela + " INSERT INTO " + tabela + " VALUES( ";
                                        foreach (DataGridViewColumn column in dataGridView1.Columns)
                                        {
                                            if (dataGridView1.Rows[row.Index].Cells[column.Index].Value == null)
                                            {
                                                // An empty cell is inserted as a single space.
                                                queryTabela = queryTabela + " '" + " '" + ", ";
                                            }
                                            else
                                            {
                                                // Quoted text with doubled quotes; for a NUMBER
                                                // column, the database converts the text.
                                                queryTabela = queryTabela + "'" + dataGridView1.Rows[row.Index].Cells[column.Index].Value.ToString().Replace("'", "''") + "', ";
                                            }
                                        }
                                        queryTabela = queryTabela.Remove(queryTabela.Length - 2);
                                        queryTabela = queryTabela + ") ";

                                        cmd.CommandText = queryTabela;
                                        cmd.ExecuteNonQuery();

                                        queryTabela = "";

                                    }//Fim Query tabela

                                    data = DateTime.Now;
                                    hordafim = data.ToString("dd/MM/yyyy HH:mm:ss");
                                    // SUCESSO row after the last insert.
                                    cmd.CommandText = " INSERT INTO BIAGENDAMENTOSLOGS VALUES ( NVL((SELECT MAX(IDLOGAGENDAMENTO) FROM BIAGENDAMENTOSLOGS),0)+1 ," + row1["IDAGENDAMENTO"].ToString() + ",  0,  TO_DATE('" + horda + "','dd/mm/yyyy hh24:mi:ss'), TO_DATE('" + hordafim + "','dd/mm/yyyy hh24:mi:ss'), 'SUCESSO',  1,  ' ')";
                                    cmd.ExecuteNonQuery();

                                    sqlConnection.Close();
                                    sqlConnection.Dispose();
                                }
                            }//Fim Tipoacao 4
                            catch (Exception ej)
                            {
                                using (Oracle.ManagedDataAccess.Client.OracleConnection sqlConnection = new Oracle.ManagedDataAccess.Client.OracleConnection(ConnectionString))
                                {
                                    sqlConnection.Open();
                                    data = DateTime.Now;
                                    hordafim = data.ToString("dd/MM/yyyy HH:mm:ss");
                                    // FALHA row through the managed driver.
                                    Oracle.ManagedDataAccess.Client.OracleCommand cmd = new Oracle.ManagedDataAccess.Client.OracleCommand(" INSERT INTO BIAGENDAMENTOSLOGS VALUES ( NVL((SELECT MAX(IDLOGAGENDAMENTO) FROM BIAGENDAMENTOSLOGS),0)+1 ," + row1["IDAGENDAMENTO"].ToString() + ",  0,  TO_DATE('" + horda + "','dd/mm/yyyy hh24:mi:ss'), TO_DATE('" + hordafim + "','dd/mm/yyyy hh24:mi:ss'), 'FALHA',  1,  '" + ej.Message.Replace("'", "''") + "')", sqlConnection);
                                    cmd.ExecuteNonQuery();
                                    sqlConnection.Close();
                                    sqlConnection.Dispose();
                                }
                            }

                        }
                        ///////////////////////////////////////////////////////////// SQL /////////////////////////////////////////////////////////////////////

                        else if (DataBase == "SQL")
                            {
                                // QUANDO FOR BANCO SQL
                                try
                                {
                                    // SQL Server branch of the table rebuild.
                                    using (SqlConnection sqlConnection = new SqlConnection(ConnectionString))
                                    {
                                        // Abre a conexão com o banco
                                        sqlConnection.Open();
                                        data = DateTime.Now;
                                        horda = data.ToString("dd/MM/yyyy HH:mm:ss");
                                    SqlCommand cmd = new SqlCommand("", sqlConnection);
                                    // Bracketed name with case kept; for example, dbo.Plan1
                                    // becomes [dbo].[Plan1], and a ']' inside is doubled.
                                    string tabela = NomeObjeto(nometabela, false);
                                    // Rethrown only at this point, after the connection opens and
                                    // the name check passes.
                                    if (erroplanilha != null) throw erroplanilha;
                                    //nometabela
                                    try
                                        {
                                        // Drop failures, such as a missing table, are ignored.
                                        cmd.CommandText = "drop table " + tabela;
                                        cmd.ExecuteNonQuery();
                                    }
                                    catch (Exception) { }
                                    string queryTabela = "create table " + tabela + "(";

                                foreach (DataGridViewColumn column in dataGridView1.Columns)
                                {
                                    // Each column is varchar (4000) under its bracketed header
                                    // name.
                                    queryTabela = queryTabela + " " + NomeColuna(column.Name, false) + " varchar (4000), ";
                                }

                                // Trailing ', ' removed.
                                queryTabela = queryTabela.Remove(queryTabela.Length - 2);
                                queryTabela = queryTabela + ") ";

                                cmd.CommandText = queryTabela;
                                cmd.ExecuteNonQuery();

                                queryTabela = "";

                                // One INSERT per grid row, with no transaction.
                                foreach (DataGridViewRow row in dataGridView1.Rows)
                                {
                                    queryTabela = queryTabela + " INSERT INTO " + tabela + " VALUES( ";
                                    foreach (DataGridViewColumn column in dataGridView1.Columns)
                                    {
                                        if (dataGridView1.Rows[row.Index].Cells[column.Index].Value == null)
                                        {
                                            // An empty cell becomes a single space.
                                            queryTabela = queryTabela + " '" + " '" + ", ";
                                        }
                                        else
                                        {
                                            // Quoted text, with quotes doubled.
                                            queryTabela = queryTabela + "'" + dataGridView1.Rows[row.Index].Cells[column.Index].Value.ToString().Replace("'", "''") + "', ";
                                        }


                                    }
                                    queryTabela = queryTabela.Remove(queryTabela.Length - 2);
                                    queryTabela = queryTabela + ") ";



                                    cmd.CommandText = queryTabela;
                                    cmd.ExecuteNonQuery();

                                    queryTabela = "";


                                }//Fim Query tabela

                                data = DateTime.Now;
                                hordafim = data.ToString("dd/MM/yyyy HH:mm:ss");
                                // SUCESSO row for the rebuild.
                                cmd.CommandText = " INSERT INTO BIAGENDAMENTOSLOGS VALUES ( ISNULL((SELECT MAX(IDLOGAGENDAMENTO) FROM BIAGENDAMENTOSLOGS),0)+1 ," + row1["IDAGENDAMENTO"].ToString() + ",  0,  CONVERT(DATETIME, '" + horda + "', 104), CONVERT(DATETIME, '" + hordafim + "', 104), 'SUCESSO',  1,  ' ')";
                                cmd.ExecuteNonQuery();

                                sqlConnection.Close();
                                sqlConnection.Dispose();
                            }
                        }//Fim Tipoacao 4
                                catch (Exception ej)
                                {

                                using (SqlConnection sqlConnection = new SqlConnection(ConnectionString))
                                {
                                    // Abre a conexão com o banco
                                    sqlConnection.Open();
                                    data = DateTime.Now;
                                    hordafim = data.ToString("dd/MM/yyyy HH:mm:ss");
                                    // FALHA row on SQL Server; the job comes back on the next
                                    // pass.
                                    SqlCommand cmd = new SqlCommand(" INSERT INTO BIAGENDAMENTOSLOGS VALUES ( ISNULL((SELECT MAX(IDLOGAGENDAMENTO) FROM BIAGENDAMENTOSLOGS),0)+1 ," + row1["IDAGENDAMENTO"].ToString() + ",  0,  CONVERT(DATETIME, '" + horda + "', 104), CONVERT(DATETIME, '" + hordafim + "', 104), 'FALHA',  1,  '" + ej.Message.Replace("'", "''") + "')", sqlConnection);
                                    cmd.ExecuteNonQuery();
                                    sqlConnection.Close();
                                    sqlConnection.Dispose();
                                }

                            }

                        }//Fim Caso SQL



                    }  //Fim tipoação 4

                        #endregion 

                        
                    }//Fim loop initial

                }
                

            } catch (Exception e) {
                // The message box waits for a click before the form closes, so the pass stops here
                // until someone answers it.
                MessageBox.Show(e.Message);
                this.Close();
            }

            // End of the pass; the form closes whether or not any job ran.
            this.Close();

        }

        /// <summary>
        /// Quotes an object name that may be dotted, part by part. With oracle true, rh.plan1
        /// becomes "RH"."PLAN1"; with false, dbo.Plan1 becomes [dbo].[Plan1]. Null is read as empty
        /// and then rejected.
        /// </summary>
        private static string NomeObjeto(string nome, bool oracle)
        {
            // Splits on '.', checks and quotes each part with NomeColuna, then joins the parts
            // again with '.'. A name ending in '.' has an empty last part and throws.
            return string.Join(".", (nome ?? "").Split('.').Select(parte => NomeColuna(parte, oracle)));
        }

        /// <summary>
        /// Quotes one identifier for the target database.
        /// </summary>
        private static string NomeColuna(string nome, bool oracle)
        {
            // Surrounding spaces are removed before checking and quoting.
            string parte = (nome ?? "").Trim();
            // Empty names are rejected for both databases. A double quote is rejected only for
            // Oracle, where it would end the quoted name.
            if (parte.Length == 0 || (oracle && parte.Contains("\"")))
            {
                throw new ArgumentException("Nome inválido: " + nome);
            }
            // Oracle: upper-cased inside double quotes, so Valor becomes "VALOR". SQL Server:
            // inside brackets with case kept and ']' doubled, so a]b becomes [a]]b].
            return oracle ? "\"" + parte.ToUpperInvariant() + "\"" : "[" + parte.Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Empties the ten parameter slots, names and values.
        /// </summary>
        private void LimparParametros()
        {
            // Sets every slot back to the empty string, the value the fields start with.
            NomeParametro1 = NomeParametro2 = NomeParametro3 = NomeParametro4 = NomeParametro5 = "";
            NomeParametro6 = NomeParametro7 = NomeParametro8 = NomeParametro9 = NomeParametro10 = "";
            ConteudoParametro1 = ConteudoParametro2 = ConteudoParametro3 = ConteudoParametro4 = ConteudoParametro5 = "";
            ConteudoParametro6 = ConteudoParametro7 = ConteudoParametro8 = ConteudoParametro9 = ConteudoParametro10 = "";
        }

        #region Dashboard Eventos
        /// <summary>
        /// Handler wired in the designer to the viewer's CustomParameters event. For each slot, it
        /// looks up a dashboard parameter with that exact name and sets its value to the slot's
        /// text. Slots are applied in order, so two slots with the same name leave the later value.
        /// An empty slot name matches only a parameter whose name is empty.
        /// </summary>
        public void dashboardViewer1_CustomParameters(object sender, DevExpress.DashboardCommon.CustomParametersEventArgs e)
        {
            // Change parameter value and pass it to the dashboard.
            DevExpress.Data.IParameter param1 = e.Parameters.FirstOrDefault(p => p.Name == NomeParametro1);
            // A name that matches no parameter leaves the dashboard's own value in place.
            if (param1 != null)
           
              param1.Value = ConteudoParametro1;
            // The second slot is applied after the first, so it wins if both name the same
            // parameter.
            DevExpress.Data.IParameter param2 = e.Parameters.FirstOrDefault(p => p.Name == NomeParametro2);
            if (param2 != null)
        
                    param2.Value = ConteudoParametro2;
            DevExpress.Data.IParameter param3 = e.Parameters.FirstOrDefault(p => p.Name == NomeParametro3);
            if (param3 != null)
             
                    param3.Value = ConteudoParametro3;
            DevExpress.Data.IParameter param4 = e.Parameters.FirstOrDefault(p => p.Name == NomeParametro4);
            if (param4 != null)
             
                    param4.Value = ConteudoParametro4;
            DevExpress.Data.IParameter param5 = e.Parameters.FirstOrDefault(p => p.Name == NomeParametro5);
            if (param5 != null)
              
                    param5.Value = ConteudoParametro5;
            DevExpress.Data.IParameter param6 = e.Parameters.FirstOrDefault(p => p.Name == NomeParametro6);
            if (param6 != null)
             
                    param6.Value = ConteudoParametro6;
            DevExpress.Data.IParameter param7 = e.Parameters.FirstOrDefault(p => p.Name == NomeParametro7);
            if (param7 != null)
             
                    param7.Value = ConteudoParametro7;
            DevExpress.Data.IParameter param8 = e.Parameters.FirstOrDefault(p => p.Name == NomeParametro8);
            if (param8 != null)
             
                    param8.Value = ConteudoParametro8;
            DevExpress.Data.IParameter param9 = e.Parameters.FirstOrDefault(p => p.Name == NomeParametro9);
            if (param9 != null)
             
                    param9.Value = ConteudoParametro9;
            // Tenth slot; parameters not named in any slot keep their dashboard values.
            DevExpress.Data.IParameter param10 = e.Parameters.FirstOrDefault(p => p.Name == NomeParametro10);
            if (param10 != null)
              
                    param10.Value = ConteudoParametro10;
        }
        #endregion
    }

}
