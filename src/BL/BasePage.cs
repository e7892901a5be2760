namespace FT
{
    /// <summary>
    /// Base class of the site's pages.
    /// </summary>
    public class BasePage : System.Web.UI.Page
    {
        /// <summary>
        /// Folder of the button images, relative to the application root.
        /// </summary>
        public static string IMAGESFolder = "~/Images/";
    }
}
