/*
 * Application class for the site; it handles no application events.
 */
using System.Web;

public class global_asax : HttpApplication
{
}
