/*
 * Searches mutual fund schemes by exchange, AMC, plan, option, sub-option, rating, risk color
 * code, NFO and tax-saving flags, and name text, and shows them in a paged grid with buy, sell and
 * SIP actions. On the first request Page_Load binds the exchange list and then the filter lists
 * for the selected exchange. btnSearch_Click attaches the grid to odsSchemeMaster and sets a fresh
 * token, and odsSchemeMaster_Selecting copies the filter controls into the select parameters.
 * grdSchemeList_RowDataBound then hides columns, colors the risk cell, makes the scheme name a
 * link that calls client-side AddScheme, and sets the action buttons from row flags and
 * configuration.
 */
using FT;
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using FTWebControl;
using FT.GenericBL;
using FT.MutualFundBL;
using System.Collections.Specialized;
using System.Drawing;
using TradingBL;

public partial class MF_frmMFSchemeLookup : FT.BasePage
{
    #region Private Variables

    /// <summary>
    /// Static, so one instance is shared by every request; btnSearch_Click locks on it before
    /// calling Next because Random is not thread-safe.
    /// </summary>
    private static Random randToken = new Random();
    /// <summary>
    /// Bit mask read from configuration: bit 1 shows the purchase button, bit 2 redeem and bit 4
    /// SIP in grdSchemeList_RowDataBound. For example, 5 shows purchase and SIP only, and 0 hides
    /// all three.
    /// </summary>
    int nTransTypeAllowed = MFConfigManager.MF_MW_TRANSACTIONTYPE_ALLOWED;
    /// <summary>
    /// Index of the grid cell that holds the purchase, redeem and SIP image buttons.
    /// </summary>
    private static int VAL_ACTION_INDEX = 0;
    public string strPage = string.Empty; 
    /// <summary>
    /// Set again on every request in Page_Load; grdSchemeList_RowDataBound uses it to decide
    /// whether the action buttons are re-added to the action cell.
    /// </summary>
    private bool IsTransAllowed;
    /// <summary>
    /// Filled while the header row binds, with the index of the column whose header reads "RISK
    /// VALUE", and -1 until then. Data rows read it afterwards, so they depend on the header having
    /// bound earlier in the same request.
    /// </summary>
    private int iColorCodeDescIndex = -1;

    #endregion

    #region Private Variables Declaration

    /// <summary>
    /// Initialised each time the page object is created, so once per request. The same table feeds
    /// the color filter list and the coloring of risk cells in each grid row.
    /// </summary>
    DataTable dtColorCode = CacheManager.GetMFMasterFromCache(12, "MFCOLORCODE");

    #endregion

    #region Page Events

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            //checking IsAdminUser
           if (GenericConfigManager.IsAdminUser)
            {
                // Admin users need the ACL check with id 29 to get action buttons; every other
                // user is allowed.
                IsTransAllowed = ACLManager.IsACLAllowed(29);
            }
            else
            {
                IsTransAllowed = true;
            }

            // Lists are bound only on the first request; on postback they keep their items and
            // selections from view state.
            if (!IsPostBack)
            {
                // Any setting value other than "No" turns the risk color feature on, and the same
                // test gates it in every handler below.
                if (MFConfigManager.MF_SEBI_COLOR_CODE != "No")
                {
                    trColorCode.Visible = true;
                    BindColorCode();
                }                
                else
                {
                    trColorCode.Visible = false;
                }
                ddlExchange.Focus();
                // Must run before BindDropDownLists, which reads ddlExchange.SelectedValue to load
                // the filter lists for that exchange.
                BindExchangeList();
                /**Loads all the drop down based on exchange.*/
                BindDropDownLists(Convert.ToInt32(ddlExchange.SelectedValue));
                /**Assing the value of pagesize dropdown to grid.*/
                grdSchemeList.PageSize = Convert.ToInt32(ddlPageSize.SelectedValue);
            }
        }
        catch (Exception ex)
        {
            // Exceptions are logged and swallowed, so the page still renders with whatever was
            // bound before the failure.
            ErrorLog.WriteLog("frmMFSchemeLookup.aspx", "Page_Load", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }
    #endregion


    #region Color code
    /// <summary>
    /// bind color code to the dropdownlist
    /// </summary>
    private void BindColorCode()
    {
        // Clearing first keeps a rebind from adding duplicate entries.
        ddlColorCodeAll.Items.Clear();
        if (dtColorCode.Rows.Count > 0)
        {
            ddlColorCodeAll.DataSource = dtColorCode;
            ddlColorCodeAll.DataTextField = "sColorDisplay";
            ddlColorCodeAll.DataValueField = "nColorCodeId";
            ddlColorCodeAll.DataBind();
        }
        // The "All" item with value "0" goes in at index 0 even when the table is empty, so the
        // list always has at least one entry, and picking it yields color id 0 in
        // odsSchemeMaster_Selecting.
        ListItem item = new ListItem();
        item.Value = "0";
        item.Text = "All";
        ddlColorCodeAll.Items.Insert(0, item);
    }
    #endregion

    #region Grid binding events

    /// <summary>
    /// Raised by the ObjectDataSource before each select, including page changes. The keys written
    /// into InputParameters must match the parameter names of the data source's select method.
    /// </summary>
    protected void odsSchemeMaster_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
    {
        try
        {
            string strAMCCode = string.Empty;
            string strPlanCode = string.Empty;
            string strOptionCode = string.Empty;
            string strSubOptionCode = string.Empty;
            string strSearchText = string.Empty;
            string strTransactiontype = string.Empty;

            int iExchangeCode = Convert.ToInt32(ddlExchange.SelectedValue);

            string strMFConnection = SessionManager.GetLoggedinUser.UserInfo.MFConString;
            string strXPlazaGroupId = SessionManager.GetLoggedinUser.XPlazaGroupId;
            string strUserId = SessionManager.GetLoggedinUser.UserId;
            string strGroupId = SessionManager.GetLoggedinUser.GroupId;

            int iRating = Convert.ToInt32(ddlRating.SelectedValue);

            int nColorCodeId=0;
            // Transaction type and the nFrmSM flag are fixed values here rather than taken from
            // the form.
            strTransactiontype = "A";
            int nFrmSM = 0;

            // Index 0 is the "All" item inserted by BindDropDownLists, so choosing it sends an
            // empty code instead of "0". The same applies to plan, option and sub-option.
            if (ddlAMCName.SelectedIndex != 0)
            {
                strAMCCode = ddlAMCName.SelectedValue;
            }

            if (ddlPlanName.SelectedIndex != 0)
            {
                strPlanCode = ddlPlanName.SelectedValue;
            }

            if (ddlOptionName.SelectedIndex != 0)
            {
                strOptionCode = ddlOptionName.SelectedValue;
            }

            if (ddlSubOption.SelectedIndex != 0)
            {
                strSubOptionCode = ddlSubOption.SelectedValue;
            }
            if (MFConfigManager.MF_SEBI_COLOR_CODE != "No")
            {
                // An empty selected value leaves the color id at 0, the same value as the "All"
                // item.
                if (!string.IsNullOrEmpty(ddlColorCodeAll.SelectedValue))
                {
                    nColorCodeId = Convert.ToInt32(ddlColorCodeAll.SelectedValue);                    
                }      
            }
                     
            strSearchText = txtSchemeName.Text.Trim();
            e.InputParameters["intExchangeCode"] = iExchangeCode;
            e.InputParameters["strAMCCode"] = strAMCCode;
            e.InputParameters["strPlanCode"] = strPlanCode;
            e.InputParameters["strOptionCode"] = strOptionCode;
            e.InputParameters["strSubOptionCode"] = strSubOptionCode;
            e.InputParameters["strTransactiontype"] = strTransactiontype;
            e.InputParameters["strSearchText"] = strSearchText;
            // Scheme status is always sent as 1.
            e.InputParameters["intSchemeStatus"] = 1;
            // The radio lists' selected values are parsed as integers, so each must hold a numeric
            // value when a select runs.
            e.InputParameters["nNFOFlag"] = Convert.ToInt32(rdlstNFO.SelectedValue);
            e.InputParameters["nTaxSavingFlag"] = Convert.ToInt32(rdlstTaxSaving.SelectedValue);
            // The token comes from the hidden field that btnSearch_Click fills. Paging posts the
            // same field back, so every page of one search sends the same token.
            e.InputParameters["strToken"] = hidTokenNo.Value; 
            e.InputParameters["strMFConnection"] = strMFConnection;
            e.InputParameters["strXPlazaGroupId"] = strXPlazaGroupId;
            e.InputParameters["strUserId"] = strUserId;
            e.InputParameters["strGroupId"] = strGroupId;
            e.InputParameters["nRating"] = iRating;
            e.InputParameters["nColorCodeId"] = nColorCodeId;  
            e.InputParameters["nFrmSM"] = nFrmSM;

        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmMFSchemeLookup.aspx", "odsSchemeMaster_Selecting", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }
    #endregion

    #region Grid/list bounding events

    protected void grdSchemeList_RowDataBound(object sender, GridViewRowEventArgs e)
    {

        try
        {
            // Admin users always see the exchange column. Other users see it only when
            // BindExchangeList stored "0" in hdExchangeAllowed.
            bool bExchangeModeAllowed = true;
            if (!GenericConfigManager.IsAdminUser)
            {
                bExchangeModeAllowed = hdExchangeAllowed.Value == "0";
            }

            // PageName controls two things: "Profile" hides the action column, and "OE" leaves the
            // scheme name as plain text with no link.
            if (Request.QueryString["PageName"] != null)
                strPage = Request.QueryString["PageName"];

            if (e.Row.RowType == DataControlRowType.Header)
            {
                if (strPage == "Profile")
                {
                    e.Row.Cells[VAL_ACTION_INDEX].CssClass = "noDisplay";
                }

                if (!bExchangeModeAllowed)
                {
                    e.Row.Cells[1].CssClass = "noDisplay"; 
                }

                // The RISK VALUE test runs on the raw header text before it is replaced by the
                // localized name from ResourceManager, so the match ignores the UI culture.
                for (int i = 0; i < e.Row.Cells.Count; i++)
                {
                    if (e.Row.Cells[i].Text.ToUpper() == "RISK VALUE")
                    {
                        iColorCodeDescIndex = i;
                        if (MFConfigManager.MF_SEBI_COLOR_CODE == "No")
                        {
                            e.Row.Cells[i].Visible = false;
                        }
                        else
                        {
                            e.Row.Cells[i].Visible = true;
                        }
                    }

                    string strLocalizeName = ResourceManager.GetCultureSpecificNames(e.Row.Cells[i].Text);
                    e.Row.Cells[i].Text = strLocalizeName;
                }
            }
            if (e.Row.RowType == DataControlRowType.DataRow )
            {
                string strColorDescription = string.Empty;
                string strColorHexCode = string.Empty;

                // When colors are off, the data cell is hidden to match its header. When they are
                // on, the cell text is compared case-insensitively with each sColorDescription,
                // and the first match sets the background from sColorHexCode.
                if (MFConfigManager.MF_SEBI_COLOR_CODE == "No" && iColorCodeDescIndex != -1)
                {
                    e.Row.Cells[iColorCodeDescIndex].Visible = false;
                }
                else if (MFConfigManager.MF_SEBI_COLOR_CODE != "No" &&  e.Row.Cells[iColorCodeDescIndex] != null && dtColorCode.Rows.Count > 0)
                {
                    foreach (DataRow dr in dtColorCode.Rows)
                    {
                        if (e.Row.Cells[iColorCodeDescIndex].Text.ToUpper() == dr["sColorDescription"].ToString().ToUpper())
                        {
                            // These two values stay empty when no color row matches, and they are
                            // passed to AddScheme either way.
                            strColorDescription = e.Row.Cells[iColorCodeDescIndex].Text;
                            strColorHexCode = dr["sColorHexCode"].ToString();
                            e.Row.Cells[iColorCodeDescIndex].BackColor = ColorTranslator.FromHtml(strColorHexCode);
                            e.Row.Cells[iColorCodeDescIndex].ForeColor = Color.Black;
                            break;
                        }
                    }
                }


                // The data source must return rows as DataRowView, meaning a DataTable or
                // DataView; the column reads below also need every named column to be present.
                DataRowView drw = (DataRowView)e.Row.DataItem;

                if (!bExchangeModeAllowed)
                {
                    e.Row.Cells[1].CssClass = "noDisplay"; 
                }

                string strSchemeCode = System.Convert.ToString(drw["nSchemeCode"]);
                string strAMCCode = string.Empty;
                string strAMCName = System.Convert.ToString(drw["sAMCName"]);

                string strPlan = System.Convert.ToString(drw["sPlan"]);
                string strOption = System.Convert.ToString(drw["sOption"]); 
                strAMCCode = System.Convert.ToString(drw["sAMCCode"]);

                string strNAV = System.Convert.ToString(drw["sNAV"]);
                string strNAVDate = System.Convert.ToString(drw["sNAVDate"]);
                string strExchangeCode = System.Convert.ToString(drw["nExchangeCode"]);
                string strExchangeName = System.Convert.ToString(drw["sExchangeName"]);
                string strISIN = System.Convert.ToString(drw["sISIN"]);
                string strAMCSchemeCode = System.Convert.ToString(drw["sAMCSchemeCode"]);
                string strSchemeName = string.Empty;
                string strOptionCode = System.Convert.ToString(drw["sOptionCode"]);
                string strRating = System.Convert.ToString(drw["nRating"]);
                // A rating of "0" blanks cell 10 so unrated schemes show nothing.
                if (strRating.Trim() == "0")
                {
                    e.Row.Cells[10].Text = "";
                }

                if (strPage != "OE")
                {
                    HyperLink lnk = new HyperLink();
                    // The bound text arrives HTML-encoded. Decoding before encoding again keeps
                    // entities such as &amp; from being encoded twice in the link text.
                    string strCellSchemeName = HttpUtility.HtmlDecode(e.Row.Cells[3].Text);
                    lnk.Text = HttpUtility.HtmlEncode(strCellSchemeName);
                    lnk.NavigateUrl = "#";
                    lnk.CssClass = "mwSymTxt";
                    // Single quotes become backquotes in the name sent to AddScheme and
                    // PopulateScrip; on the OE page the name comes from sSchemeName without this
                    // replacement.
                    strSchemeName = strCellSchemeName.Replace('\'', '`');
                    NameValueCollection nvc = new NameValueCollection();                    
                    nvc.Add("SC", strSchemeCode);
                    nvc.Add("EC", strExchangeCode);                    
                    // The view URL carries the scheme code as SC and the exchange code as EC,
                    // built by SessionManager.GetQueryString, and is passed to AddScheme as one
                    // more argument.
                    string viewURL = "../MF/frmViewScheme.aspx?" + SessionManager.GetQueryString(nvc);
                    // Every value goes through JsText so that a quote or backslash in row data
                    // cannot end the single-quoted script literal early.
                    lnk.Attributes.Add("onclick", "javascript:AddScheme('" + JsText(strExchangeCode) + "','" + JsText(strExchangeName) + "','" + JsText(strSchemeCode) + "','" + JsText(strSchemeName) + "','" + JsText(strAMCName) + "','" + JsText(strPlan) + "','" + JsText(strOptionCode) + "','" + JsText(strAMCCode) + "','" + JsText(strNAV) + "','" + JsText(strNAVDate) + "','" + JsText(strISIN) + "','" + JsText(strAMCSchemeCode) + "','" + JsText(viewURL) + "','" + JsText(strColorDescription) + "','" + JsText(strColorHexCode) + "');");

                    // Once a TableCell has child controls it renders them instead of its Text, so
                    // the link replaces the plain bound name.
                    e.Row.Cells[3].Controls.Add(lnk);
                }
                else
                {
                    strSchemeName = Convert.ToString(drw["sSchemeName"]);
                }
                
                if (strPage == "Profile")
                {
                    e.Row.Cells[VAL_ACTION_INDEX].CssClass = "noDisplay";                    
                }

                // The buttons come from the action cell's template, and the cast needs all three
                // IDs to exist there.
                ImageButton imgbtnPurchase = (ImageButton)e.Row.Cells[VAL_ACTION_INDEX].FindControl("imgbtnPurchase");
                // The flags are stored as integers; any nonzero value counts as true.
                bool bpurFlag = Convert.ToBoolean(Convert.ToInt32(drw["PurFlag"]));
                bool bredeemFlag = Convert.ToBoolean(Convert.ToInt32(drw["RedFlag"]));
                bool bsipFlag = Convert.ToBoolean(Convert.ToInt32(drw["SIPFlag"]));
                /**If exchange is STAR as direct transfer mode of payment, then sip is not allowed*/
                if (strExchangeCode == "1" && MFConfigManager.IS_RTA_PAYMENT_MODE_DIRECT_TRANSFER)
                {
                    bsipFlag = false;

                    if (GenericConfigManager.IsAdminUser)
                    {
                        bpurFlag = false;
                    }
                }

                // Exchange code "3" turns off all three actions, whatever the row flags say.
                if (strExchangeCode == "3")
                {
                    bpurFlag = false;
                    bredeemFlag = false;
                    bsipFlag = false;
                }

                // An enabled button calls PopulateScrip with the type "P", "R" or "SIP". A
                // disabled one returns false to cancel the click and gets the grey image plus the
                // extra mwRwCsr class.
                if (bpurFlag)
                {
                    imgbtnPurchase.OnClientClick = "javascript:return PopulateScrip('MW','" + JsText(strSchemeCode) + "','" + JsText(strSchemeName) + "','" + JsText(strAMCCode) + "','P','" + JsText(strExchangeCode) + "','','" + JsText(strOptionCode) + "','" + true.ToString() + "');";
                    imgbtnPurchase.ImageUrl = BasePage.IMAGESFolder + "btn_buy_enabled.jpg";
                    imgbtnPurchase.CssClass = "mL2";
                }
                else
                {
                    imgbtnPurchase.OnClientClick = "javascript:return false;";
                    imgbtnPurchase.ImageUrl = BasePage.IMAGESFolder + "btn_buy.jpg";
                    imgbtnPurchase.CssClass = "mL2 mwRwCsr";
                }

                ImageButton imgbtnRedeem = (ImageButton)e.Row.Cells[VAL_ACTION_INDEX].FindControl("imgbtnRedeem");
                if (bredeemFlag)
                {
                    imgbtnRedeem.OnClientClick = "javascript:return PopulateScrip('MW','" + JsText(strSchemeCode) + "','" + JsText(strSchemeName) + "','" + JsText(strAMCCode) + "','R','" + JsText(strExchangeCode) + "','','" + JsText(strOptionCode) + "','" + true.ToString() + "');";
                    imgbtnRedeem.ImageUrl = BasePage.IMAGESFolder + "btn_sell_enabled.jpg";
                    imgbtnRedeem.CssClass = "mL2";
                }
                else
                {
                    imgbtnRedeem.OnClientClick = "javascript:return false;";
                    imgbtnRedeem.ImageUrl = BasePage.IMAGESFolder + "btn_sell.jpg";
                    imgbtnRedeem.CssClass = "mL2 mwRwCsr";
                }

                ImageButton imgbtnSIP = (ImageButton)e.Row.Cells[VAL_ACTION_INDEX].FindControl("imgbtnSIP");
                if (bsipFlag)
                {
                    imgbtnSIP.OnClientClick = "javascript:return PopulateScrip('MW','" + JsText(strSchemeCode) + "','" + JsText(strSchemeName) + "','" + JsText(strAMCCode) + "','SIP','" + JsText(strExchangeCode) + "','','" + JsText(strOptionCode) + "','" + true.ToString() + "');";
                    imgbtnSIP.ImageUrl = BasePage.IMAGESFolder + "btn_SIP_enabled.gif";
                    imgbtnSIP.CssClass = "mL2";
                }
                else
                {
                    imgbtnSIP.OnClientClick = "javascript:return false;";
                    imgbtnSIP.ImageUrl = BasePage.IMAGESFolder + "btn_SIP.gif";
                    imgbtnSIP.CssClass = "mL2 mwRwCsr";
                }

                // Adding a control that already has a parent moves it, so this puts the three
                // buttons last in the cell in purchase, redeem, SIP order. When not allowed, they
                // stay where the template placed them.
                if (IsTransAllowed)
                {
                    e.Row.Cells[VAL_ACTION_INDEX].Controls.Add(imgbtnPurchase);
                    e.Row.Cells[VAL_ACTION_INDEX].Controls.Add(imgbtnRedeem);
                    e.Row.Cells[VAL_ACTION_INDEX].Controls.Add(imgbtnSIP);
                }


                // Each button starts hidden, and each set bit in the mask turns one back on. For
                // example, mask 3 shows purchase and redeem but not SIP.
                imgbtnPurchase.Visible = false;
                imgbtnRedeem.Visible = false;
                imgbtnSIP.Visible = false;

                if (nTransTypeAllowed != 0 && (nTransTypeAllowed & 1) == 1)
                {
                    imgbtnPurchase.Visible = true;

                }

                if (nTransTypeAllowed != 0 && (nTransTypeAllowed & 2) == 2)
                {
                    imgbtnRedeem.Visible = true;
                }

                if (nTransTypeAllowed != 0 && (nTransTypeAllowed & 4) == 4)
                {
                    imgbtnSIP.Visible = true;
                }
                e.Row.Cells[VAL_ACTION_INDEX].HorizontalAlign = HorizontalAlign.Left;
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmMFSchemeLookup.aspx", "grdSchemeList_RowDataBound", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    #endregion

    #region Button Click Event

    /// <summary>
    /// Setting DataSourceID makes the grid bind to odsSchemeMaster later in the page lifecycle,
    /// which raises odsSchemeMaster_Selecting with the current filters. The page index is reset so
    /// a new search starts on page one.
    /// </summary>
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        try
        {
            grdSchemeList.Visible = true;

            // Fallback lookup through the form when the field is not set.
            if (grdSchemeList == null)
            {
                grdSchemeList = (GridView)frmMFSchemeLookup.FindControl("grdSchemeList");
            }

            grdSchemeList.DataSourceID = odsSchemeMaster.ID;
            grdSchemeList.PageIndex = 0;

            grdSchemeList.PageSize = System.Convert.ToInt32(ddlPageSize.SelectedValue);

            lock (randToken)
            {
                // A new number from 0 to 99999998 for each search, stored in the hidden field that
                // odsSchemeMaster_Selecting sends as strToken.
                hidTokenNo.Value = randToken.Next(99999999).ToString();
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmMFSchemeLookup.aspx", "btnSearch_Click", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    /// <summary>
    /// Resets exchange to the first item and rebinds the dependent lists for it before resetting
    /// their indexes, because rebinding replaces their items. The grid is hidden, and the color
    /// filter is reset only when that feature is on.
    /// </summary>
    protected void btnClear_Click(object sender, EventArgs e)
    {
        try
        {
            ddlExchange.SelectedIndex = 0;
            txtSchemeName.Text = "";

            BindDropDownLists(Convert.ToInt32(ddlExchange.SelectedValue));
            ddlAMCName.SelectedIndex = 0;
            ddlPlanName.SelectedIndex = 0;
            ddlOptionName.SelectedIndex = 0;
            ddlPageSize.SelectedIndex = 0;
            rdlstNFO.SelectedValue = "0";
            rdlstTaxSaving.SelectedValue = "2";
            ddlRating.SelectedIndex = 0;

            grdSchemeList.Visible = false;
            if (MFConfigManager.MF_SEBI_COLOR_CODE!= "No")
            {
                ddlColorCodeAll.SelectedIndex = 0;
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmMFSchemeLookup.aspx", "btnClear_Click", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    protected void ddlExchange_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            // A new exchange reloads AMC, plan, option, sub-option and rating lists for that
            // exchange.
            BindDropDownLists(Convert.ToInt32(ddlExchange.SelectedValue));
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmAMCMaster.aspx", "ddlExchange_SelectedIndexChanged", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }
    #endregion

    #region Binding DropDownLists

    /// <summary>
    /// Binds the exchange list.
    /// </summary>
    private void BindExchangeList()
    {
        // Fills the exchange list and the hdExchangeAllowed flag that grdSchemeList_RowDataBound
        // reads; "0" means the exchange column is shown.
        DataTable dtResult = new DataTable();

        string sExchangeCode = string.Empty;
        if (GenericConfigManager.IsAdminUser)
        {
            // Admin users pass an empty exchange code, and the flag is always "0" for them.
            dtResult = MFManager.GetAllowedExchange(
                CacheManager.GetMFMasterFromCache(1, "MFExchangeMaster"), sExchangeCode, GenericConfigManager.IsAdminUser);
            hdExchangeAllowed.Value = "0";
        }
        else
        {
            sExchangeCode = SessionManager.GetLoggedinUser.UserMFExchangeId;
            dtResult = MFManager.GetAllowedExchange(
                CacheManager.GetMFMasterFromCache(1, "MFExchangeMaster"), sExchangeCode, GenericConfigManager.IsAdminUser);

            // IsExchangeModeAllowed gets a copy, so whatever it does to its table leaves the bound
            // dtResult unchanged.
            if (MFManager.IsExchangeModeAllowed(dtResult.Copy()))
            {
                hdExchangeAllowed.Value = "0";
            }
            else
            {
                hdExchangeAllowed.Value = "1";
            }
        }

        ddlExchange.DataSource = dtResult;
        ddlExchange.DataTextField = "sExchangeName";
        ddlExchange.DataValueField = "nExchangeCode";
        ddlExchange.DataBind();
    }


    /// <summary>
    /// Binds the drop down lists.
    /// </summary>
    /// <param name="intSelExchange">The sel exchange.</param>
    private void BindDropDownLists(int intSelExchange)
    {
        GenericResponse objres;

        // A single call returns a dataset. Tables 0, 1, 2 and 6 feed the AMC, plan, option and
        // sub-option lists.
        objres = MFManager.GetMastersList(SessionManager.GetLoggedinUser.UserInfo.MFConString, SessionManager.GetLoggedinUser.XPlazaGroupId, intSelExchange);

        DataTable dtAMC = null;
        DataTable dtPlan = null;
        DataTable dtOption = null;
        DataTable dtSubOption = null;

        if (objres.ResponseStatus)
        {
            dtAMC = objres.ResponseDataset.Tables[0];

            dtPlan = objres.ResponseDataset.Tables[1];
            dtOption = objres.ResponseDataset.Tables[2];
            dtSubOption = objres.ResponseDataset.Tables[6];
        }
        else
        {
            // On failure the tables stay null and binding null leaves the lists empty, so each
            // ends up holding only the "All" item inserted below.
            ErrorLog.WriteLog("frmMFSchemeLookup.aspx", "BindDropDownLists", objres.Messages[0].ToString());
        }

        ddlAMCName.DataSource = dtAMC;
        ddlAMCName.DataTextField = "sAMCName";
        ddlAMCName.DataValueField = "sAMCCode";
        ddlAMCName.DataBind();

        ddlPlanName.DataSource = dtPlan;
        ddlPlanName.DataTextField = "sPlanName";
        ddlPlanName.DataValueField = "sPlanCode";
        ddlPlanName.DataBind();

        ddlOptionName.DataSource = dtOption;
        ddlOptionName.DataTextField = "sOptionName";
        ddlOptionName.DataValueField = "sOptionCode";
        ddlOptionName.DataBind();

        ddlSubOption.DataSource = dtSubOption;
        ddlSubOption.DataTextField = "sSubOptionName";
        ddlSubOption.DataValueField = "sSubOptionCode";
        ddlSubOption.DataBind();

        // Rating must be bound before the "All" item is inserted, or DataBind would discard that
        // item.
        BindRating();

        // The same ListItem object is inserted at index 0 of all five lists. Index 0 is what
        // odsSchemeMaster_Selecting treats as no filter; for rating, the value "0" is sent as is.
        ListItem liSelect = new ListItem();
        liSelect.Value = "0";
        liSelect.Text = "All";

        ddlAMCName.Items.Insert(0, liSelect);
        ddlPlanName.Items.Insert(0, liSelect);
        ddlOptionName.Items.Insert(0, liSelect);
        ddlSubOption.Items.Insert(0, liSelect);
        ddlRating.Items.Insert(0, liSelect);
        

        // trPanel is shown only for exchange "1".
        if (ddlExchange.SelectedValue != "1")
        {
            trPanel.Visible = false;
        }
        else
        {
            trPanel.Visible = true;
        }

        // Resets NFO to "0" and unlocks it, undoing any lock set by
        // ddlPlanName_SelectedIndexChanged.
        rdlstNFO.SelectedValue = "0";
        rdlstNFO.Enabled = true; 
    }


    private static string JsText(string strValue)
    {
        // Escapes quotes, backslashes and control characters but adds no surrounding quotes, so
        // callers wrap the result in single quotes themselves.
        return HttpUtility.JavaScriptStringEncode(strValue);
    }

    private void BindRating()
    {
        // Called only from BindDropDownLists, which inserts the "All" item afterwards.
        ddlRating.DataSource = MFCommonMethods.GetRatings();
        ddlRating.DataTextField = "RatingText";
        ddlRating.DataValueField = "RatingValue";
        ddlRating.DataBind();
    }

    #endregion

    #region List index change event


    /// <summary>
    /// Fetches the master lists again to get the plan table, then locks NFO to "1" when the chosen
    /// plan is "49" itself or a plan whose sHeadPlanCode is "49". Any other plan, including "All"
    /// ("0"), resets NFO to "0" and enables it.
    /// </summary>
    protected void ddlPlanName_SelectedIndexChanged(object sender, EventArgs e)
    {
        GenericResponse objres;

        objres = MFManager.GetMastersList(SessionManager.GetLoggedinUser.UserInfo.MFConString, SessionManager.GetLoggedinUser.XPlazaGroupId, Convert.ToInt32(ddlExchange.SelectedValue));

        DataTable dtPlan = null;

        if (objres.ResponseStatus)
        {
            dtPlan = objres.ResponseDataset.Tables[1];
        }
        else
        {
            ErrorLog.WriteLog("frmMFSchemeLookup.aspx", "BindDropDownLists", objres.Messages[0].ToString());
        }

        string strPlanCode = ddlPlanName.SelectedValue;
        string strHeadPlanCode = "49";
        // Quotes in the plan code are doubled to fit DataTable.Select filter syntax. A failed
        // fetch gives an empty match array instead of a null table.
        DataRow[] drPlan = dtPlan == null ? new DataRow[0] : dtPlan.Select("sPlanCode = '" + strPlanCode.Replace("'", "''") + "'" + "and sHeadPlanCode ='" + strHeadPlanCode + "'");

        // For example, plan "49" passes through the second half of the test without any matching
        // row, while "0" fails the first test and always enables NFO.
        if ((strPlanCode != "0" && (drPlan.Length > 0 || strPlanCode == strHeadPlanCode)))
        {
            rdlstNFO.SelectedValue = "1";
            rdlstNFO.Enabled = false;
        }
        else
        {
            rdlstNFO.SelectedValue = "0";
            rdlstNFO.Enabled = true;
        }
    }
    #endregion
}
