namespace WebDashboard
{
    public partial class Activation
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Label Label1;

        protected global::System.Web.UI.WebControls.Button btnRequestLicense;

        protected global::System.Web.UI.WebControls.Button btnApplyLicense;

        protected global::System.Web.UI.WebControls.FileUpload FileUpload1;
    }
}
