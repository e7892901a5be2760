using System.Globalization;

namespace FTWebControl
{
    public static class ResourceManager
    {
        private static readonly System.Resources.ResourceManager objGridHeaders =
            new System.Resources.ResourceManager("FTWebControl.GridHeaders", typeof(ResourceManager).Assembly);

        /// <summary>
        /// The display name of a grid header for the current UI culture, or the name itself where the
        /// resources hold none.
        /// </summary>
        public static string GetCultureSpecificNames(string strName)
        {
            return objGridHeaders.GetString(strName, CultureInfo.CurrentUICulture) ?? strName;
        }
    }
}
