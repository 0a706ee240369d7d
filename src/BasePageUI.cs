/*
 * Empty base class for the site's web pages, adding nothing to Page.
 */
using System.Web.UI;

public class BasePageUI : Page
{
}
