//------------------------------------------------------------------------------
// The controls of frmMFSchemeLookup.aspx, declared for the code-behind.
//------------------------------------------------------------------------------

public partial class MF_frmMFSchemeLookup
{
    protected global::System.Web.UI.HtmlControls.HtmlForm frmMFSchemeLookup;
    protected global::System.Web.UI.WebControls.HiddenField hidTokenNo;
    protected global::System.Web.UI.WebControls.HiddenField hdExchangeAllowed;
    protected global::System.Web.UI.WebControls.DropDownList ddlExchange;
    protected global::System.Web.UI.WebControls.DropDownList ddlAMCName;
    protected global::System.Web.UI.WebControls.DropDownList ddlPlanName;
    protected global::System.Web.UI.WebControls.DropDownList ddlOptionName;
    protected global::System.Web.UI.WebControls.DropDownList ddlSubOption;
    protected global::System.Web.UI.WebControls.DropDownList ddlRating;
    protected global::System.Web.UI.WebControls.TextBox txtSchemeName;
    protected global::System.Web.UI.WebControls.RadioButtonList rdlstTaxSaving;
    protected global::System.Web.UI.HtmlControls.HtmlTableRow trPanel;
    protected global::System.Web.UI.WebControls.RadioButtonList rdlstNFO;
    protected global::System.Web.UI.HtmlControls.HtmlTableRow trColorCode;
    protected global::System.Web.UI.WebControls.DropDownList ddlColorCodeAll;
    protected global::System.Web.UI.WebControls.DropDownList ddlPageSize;
    protected global::System.Web.UI.WebControls.Button btnSearch;
    protected global::System.Web.UI.WebControls.Button btnClear;
    protected global::System.Web.UI.WebControls.ObjectDataSource odsSchemeMaster;
    protected global::System.Web.UI.WebControls.GridView grdSchemeList;
}
