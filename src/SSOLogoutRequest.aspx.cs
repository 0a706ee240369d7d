/*
 * Handles an incoming single sign-on logout call and passes it on to every configured downstream
 * logout endpoint. On first load it builds a parameter collection, either straight from the query
 * string or by decoding the "enct" value by Mode (1 as Base64, 2 as TDES with the configured key).
 * It reads UserId, GroupId, SessionId and Product from that collection and logs them. It then
 * fetches logout URL templates from the admin database, fills in the placeholders and sends a GET
 * to each. Failures are logged and never rethrown.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Specialized;
using System.Net;
using FT;
using FT.Entities;
using FT.GenericBL;
using FT.GenericBL.CommonAPIMethods;
using Microsoft.Practices.EnterpriseLibrary.Data;
using FT.TradingBL;
using System.Data;
using System.Text;
using FT.TradingBL.AdminBL;
using FT.TradingBL.UserBL;
using System.Net.Mail;
using System.Data.SqlClient;
using Depository;
public partial class SSOLogoutRequest : BasePageUI
{
    /// <summary>
    /// Both properties only cast the current context's profile and application objects to their
    /// typed forms.
    /// </summary>
    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return (System.Web.Profile.DefaultProfile)this.Context.Profile;
        }
    }
    protected global_asax ApplicationInstance
    {
        get
        {
            return (global_asax)this.Context.ApplicationInstance;
        }
    }

    /// <summary>
    /// Starts empty, so an "enct" request whose Mode is neither "1" nor "2" leaves no keys and
    /// nothing is sent.
    /// </summary>
    NameValueCollection nvQS = new NameValueCollection();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Sending happens only on the first request to the page, not on postbacks.
        if (!IsPostBack)
        {
            sendSSOLogoutRequest();
        }
    }
    private void sendSSOLogoutRequest()
    {
        try
        {
            string strUserID = string.Empty;
            string strSessionId = string.Empty;
            string strType = string.Empty;
            string strMode = string.Empty;
            string strPlainText = string.Empty;
            string strEncText = string.Empty;
            string strGroupId = string.Empty;

            if (Request.QueryString["enct"] != null)
            {
                strMode = Convert.ToString(Request.QueryString["Mode"]);
                strEncText = Convert.ToString(Request.QueryString["enct"]);
                byte[] decodedBytes = null;
                if (strMode == "1") //base64. 1-base64, 2-TDES
                {
                    try
                    {
                        // A malformed Base64 value is logged here, leaving decodedBytes null,
                        // strPlainText empty and the parsed collection without keys.
                        decodedBytes = Convert.FromBase64String(strEncText);
                    }
                    catch (Exception ex)
                    {
                        ErrorLog.WriteLog("SSOLogoutRequest.aspx", "SSOLogoutRequest: ", ex.Message);
                    }
                    if (decodedBytes != null)
                    {
                        // ASCII decoding turns any byte above 127 into '?', so the decoded text
                        // must be plain ASCII.
                        strPlainText = System.Text.Encoding.ASCII.GetString(decodedBytes);
                    }
                    nvQS = HttpUtility.ParseQueryString(strPlainText);
                }
                else if (strMode == "2")//TDES  1-base64, 2-TDES
                {
                    nvQS = HttpUtility.ParseQueryString(CommonMethods.DecryptTDES(strEncText, ConfigManager.WAVE_API_KEY));
                }
            }
            else
            {
                // Without "enct", the parameters are read unencoded from the request itself.
                nvQS = Request.QueryString;
            }

            if (nvQS.AllKeys.Count() > 0)
            {
                if (nvQS["UserId"] != null)
                {
                    strUserID = Convert.ToString(nvQS["UserId"]).Trim();
                }
                if (nvQS["GroupId"] != null)
                {
                    strGroupId = Convert.ToString(nvQS["GroupId"]).Trim();
                }
                if (nvQS["SessionId"] != null)
                {
                    strSessionId = Convert.ToString(nvQS["SessionId"]).Trim();
                }
                if (nvQS["Product"] != null)
                {
                    strType = Convert.ToString(nvQS["Product"]).Trim();
                }
                // The session id is written as "***" whenever it is present, so the log never
                // holds its value.
                ErrorLog.WriteLog("SSOLogoutRequest.aspx.cs", "SSOLogoutRequest", "Request: Product=" + strType + "&UserId=" + strUserID + "&GroupId=" + strGroupId + "&SessionId=" + (string.IsNullOrEmpty(strSessionId) ? string.Empty : "***"));
                string strLogOutUrl = string.Empty;
                DataSet ds = new DataSet();
                
                System.Net.HttpWebRequest oRequest = null;
                Database dbWebAdmin = DatabaseFactory.CreateDatabase(GenericConfigManager.WEBADMIN_CONN_STRING, true);
                ds = dbWebAdmin.ExecuteDataSet("stp_GetSSOLogOutUrl");
                if (ds != null)
                {
                    // Each row is one endpoint; a failing call only affects its own row, but an
                    // invalid URL makes the Uri constructor throw to the outer catch and skips all
                    // later rows.
                    for (int intSsoConfig = 0; intSsoConfig < ds.Tables[0].Rows.Count; intSsoConfig++)
                    {
                        strLogOutUrl = Convert.ToString(ds.Tables[0].Rows[intSsoConfig]["sSSOLink"]).Trim();
                        strLogOutUrl = strLogOutUrl.Replace("{UserID}", Uri.EscapeDataString(strUserID));
                        // The masked copy is taken before the real session id is inserted. For the
                        // template "logout?u={UserID}&s={SessionId}&p={Product}" with UserId "a
                        // b", the log shows "logout?u=a%20b&s=***&p=...".
                        string strMaskedLogOutUrl = strLogOutUrl.Replace("{SessionId}", "***").Replace("{Product}", Uri.EscapeDataString(strType));
                        // Every value is escaped with EscapeDataString so spaces, '&' or '=' in it
                        // cannot alter the URL's query.
                        strLogOutUrl = strLogOutUrl.Replace("{SessionId}", Uri.EscapeDataString(strSessionId));
                        strLogOutUrl = strLogOutUrl.Replace("{Product}", Uri.EscapeDataString(strType));

                        Uri rUri = new Uri(strLogOutUrl);
                        ErrorLog.WriteLog("SSOLogoutRequest.aspx.cs", "SSOLogoutRequest", "Request Logout Url: " + strMaskedLogOutUrl);

                        oRequest = (HttpWebRequest)WebRequest.Create(rUri);
                        oRequest.Method = "GET";
                        oRequest.ContentType = "application/x-www-form-urlencoded";
                        try
                        {
                            // The response body is not read; the response is closed at once. A
                            // non-success status throws, is logged below, and the loop moves on to
                            // the next endpoint.
                            HttpWebResponse oResponse = (HttpWebResponse)oRequest.GetResponse();
                            oResponse.Close();
                        }
                        catch (Exception ex)
                        {
                            ErrorLog.WriteLog("SSOLogoutRequest.aspx", "SSOLogoutRequest: ", ex.Message);
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("SSOLogoutRequest.aspx", "SSOLogoutRequest: ", ex.Message);
        }
    }
}
