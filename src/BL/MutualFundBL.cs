using System;
using System.Configuration;
using System.Data;
using System.Linq;
using FT.GenericBL;
using Mono.Data.Sqlite;

namespace FT.MutualFundBL
{
    /// <summary>
    /// Mutual-fund settings from Web.config.
    /// </summary>
    public static class MFConfigManager
    {
        /// <summary>
        /// Bit flags of the action buttons that may show: 1 buy, 2 redeem, 4 SIP.
        /// </summary>
        public static int MF_MW_TRANSACTIONTYPE_ALLOWED
        {
            get { return Convert.ToInt32(ConfigurationManager.AppSettings["MF_MW_TRANSACTIONTYPE_ALLOWED"]); }
        }

        /// <summary>
        /// "No" turns the risk colours off.
        /// </summary>
        public static string MF_SEBI_COLOR_CODE
        {
            get { return ConfigurationManager.AppSettings["MF_SEBI_COLOR_CODE"]; }
        }

        public static bool IS_RTA_PAYMENT_MODE_DIRECT_TRANSFER
        {
            get { return Convert.ToBoolean(ConfigurationManager.AppSettings["IS_RTA_PAYMENT_MODE_DIRECT_TRANSFER"]); }
        }
    }

    public static class MFManager
    {
        /// <summary>
        /// A new table of the exchanges the user may use: all of them for an admin, else those whose
        /// code is in the comma-separated list.
        /// </summary>
        public static DataTable GetAllowedExchange(DataTable dtExchange, string strExchangeCodes, bool bIsAdmin)
        {
            if (bIsAdmin)
            {
                return dtExchange.Copy();
            }
            string[] arrCodes = strExchangeCodes.Split(',').Select(s => s.Trim()).ToArray();
            DataTable dtResult = dtExchange.Clone();
            foreach (DataRow dr in dtExchange.Rows)
            {
                if (arrCodes.Contains(dr["nExchangeCode"].ToString()))
                {
                    dtResult.ImportRow(dr);
                }
            }
            return dtResult;
        }

        /// <summary>
        /// Whether any of the given exchanges is an exchange-mode one.
        /// </summary>
        public static bool IsExchangeModeAllowed(DataTable dtExchange)
        {
            return dtExchange.Select("nExchangeMode = 1").Length > 0;
        }

        /// <summary>
        /// The masters of an exchange, each listing only what its active schemes use: 0 AMCs, 1 plans,
        /// 2 options, 3 the exchange, 4 the colour codes, 5 the schemes, 6 sub-options.
        /// </summary>
        public static GenericResponse GetMastersList(string strMFConnection, string strXPlazaGroupId, int intExchangeCode)
        {
            const string strSchemes = " JOIN MFSchemeMaster s ON s.{0} = m.{0} WHERE s.nExchangeCode = @nExchangeCode AND s.nSchemeStatus = 1 ORDER BY 2;";
            GenericResponse objResponse = new GenericResponse();
            try
            {
                objResponse.ResponseDataset = DBHelper.GetDataSet(strMFConnection,
                    "SELECT DISTINCT m.sAMCCode, m.sAMCName FROM MFAMCMaster m" + string.Format(strSchemes, "sAMCCode") +
                    "SELECT DISTINCT m.sPlanCode, m.sPlanName, m.sHeadPlanCode FROM MFPlanMaster m" + string.Format(strSchemes, "sPlanCode") +
                    "SELECT DISTINCT m.sOptionCode, m.sOptionName FROM MFOptionMaster m" + string.Format(strSchemes, "sOptionCode") +
                    "SELECT * FROM MFExchangeMaster WHERE nExchangeCode = @nExchangeCode;" +
                    "SELECT * FROM MFCOLORCODE;" +
                    "SELECT nSchemeCode, sSchemeName FROM MFSchemeMaster WHERE nExchangeCode = @nExchangeCode AND nSchemeStatus = 1;" +
                    "SELECT DISTINCT m.sSubOptionCode, m.sSubOptionName FROM MFSubOptionMaster m" + string.Format(strSchemes, "sSubOptionCode"),
                    new SqliteParameter("@nExchangeCode", intExchangeCode));
                objResponse.ResponseStatus = true;
            }
            catch (Exception ex)
            {
                objResponse.ResponseStatus = false;
                objResponse.Messages.Add(ex.Message);
            }
            return objResponse;
        }

        /// <summary>
        /// Select method of the lookup's ObjectDataSource: the schemes of the exchange in the given status
        /// that match every filter. An empty code, rating 0, colour 0 and tax saving 2 mean all; the search
        /// text matches anywhere in the name, in any case. strToken only keys the data source's cache.
        /// </summary>
        public static DataTable GetSchemeList(int intExchangeCode, string strAMCCode, string strPlanCode, string strOptionCode,
            string strSubOptionCode, string strTransactiontype, string strSearchText, int intSchemeStatus, int nNFOFlag,
            int nTaxSavingFlag, string strToken, string strMFConnection, string strXPlazaGroupId, string strUserId,
            string strGroupId, int nRating, int nColorCodeId, int nFrmSM)
        {
            return DBHelper.GetDataSet(strMFConnection,
                @"SELECT s.nSchemeCode, s.sSchemeName, a.sAMCName, s.sAMCCode, p.sPlanName AS sPlan, o.sOptionName AS sOption,
                    s.sOptionCode, s.sNAV, s.sNAVDate, s.nExchangeCode, e.sExchangeName, s.sISIN, s.sAMCSchemeCode, s.nRating,
                    s.PurFlag, s.RedFlag, s.SIPFlag, c.sColorDescription
                FROM MFSchemeMaster s
                JOIN MFAMCMaster a ON a.sAMCCode = s.sAMCCode
                JOIN MFPlanMaster p ON p.sPlanCode = s.sPlanCode
                JOIN MFOptionMaster o ON o.sOptionCode = s.sOptionCode
                JOIN MFExchangeMaster e ON e.nExchangeCode = s.nExchangeCode
                LEFT JOIN MFCOLORCODE c ON c.nColorCodeId = s.nColorCodeId
                WHERE s.nExchangeCode = @nExchangeCode AND s.nSchemeStatus = @nSchemeStatus
                    AND (@sAMCCode = '' OR s.sAMCCode = @sAMCCode) AND (@sPlanCode = '' OR s.sPlanCode = @sPlanCode)
                    AND (@sOptionCode = '' OR s.sOptionCode = @sOptionCode)
                    AND (@sSubOptionCode = '' OR s.sSubOptionCode = @sSubOptionCode)
                    AND instr(lower(s.sSchemeName), lower(@sSearchText)) > 0
                    AND s.nNFOFlag = @nNFOFlag AND (@nTaxSavingFlag = 2 OR s.nTaxSavingFlag = @nTaxSavingFlag)
                    AND (@nRating = 0 OR s.nRating = @nRating) AND (@nColorCodeId = 0 OR s.nColorCodeId = @nColorCodeId)
                ORDER BY s.sSchemeName",
                new SqliteParameter("@nExchangeCode", intExchangeCode), new SqliteParameter("@nSchemeStatus", intSchemeStatus),
                new SqliteParameter("@sAMCCode", strAMCCode), new SqliteParameter("@sPlanCode", strPlanCode),
                new SqliteParameter("@sOptionCode", strOptionCode), new SqliteParameter("@sSubOptionCode", strSubOptionCode),
                new SqliteParameter("@sSearchText", strSearchText), new SqliteParameter("@nNFOFlag", nNFOFlag),
                new SqliteParameter("@nTaxSavingFlag", nTaxSavingFlag), new SqliteParameter("@nRating", nRating),
                new SqliteParameter("@nColorCodeId", nColorCodeId)).Tables[0];
        }
    }

    public static class MFCommonMethods
    {
        /// <summary>
        /// The rating choices, 1 to 5 stars.
        /// </summary>
        public static DataTable GetRatings()
        {
            DataTable dtRatings = new DataTable();
            dtRatings.Columns.Add("RatingText");
            dtRatings.Columns.Add("RatingValue", typeof(int));
            for (int i = 1; i <= 5; i++)
            {
                dtRatings.Rows.Add(i + " Star", i);
            }
            return dtRatings;
        }
    }
}
