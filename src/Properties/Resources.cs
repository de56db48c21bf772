/*
 * Lazily creates one ResourceManager for the CymeFen.Resources resources and reads fixed keys
 * through it. Each property uses the Culture value, and a null culture lets ResourceManager fall
 * back to the current UI culture. Lookups are case-sensitive, so keys that differ only in case
 * name separate entries.
 */
namespace CymeFen.Properties
{
    // Strongly typed access to CymeFen.Resources (src/Resources.resx), the resource file UiStrings reads too.
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal static class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // The manager is created on first use and then reused by every property.
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("CymeFen.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            // Setting this changes the culture for every later lookup made through this class.
            set { resourceCulture = value; }
        }

        /// <summary>
        /// GetObject returns null for a missing key, so this gives null rather than throwing.
        /// </summary>
        internal static global::System.Drawing.Bitmap GetBitmap3()
        {
            return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Bitmap3", resourceCulture);
        }

        internal static string ProcessingMsg
        {
            get { return ResourceManager.GetString("ProcessingMsg", resourceCulture); }
        }

        /// <summary>
        /// This is a separate key from ProcessingMsg, because the lookup is case-sensitive.
        /// </summary>
        internal static string processMsg
        {
            get { return ResourceManager.GetString("processMsg", resourceCulture); }
        }

        internal static string attachnoatt
        {
            get { return ResourceManager.GetString("attachnoatt", resourceCulture); }
        }

        internal static string attachfileatt
        {
            get { return ResourceManager.GetString("attachfileatt", resourceCulture); }
        }

        internal static string Listdone
        {
            get { return ResourceManager.GetString("Listdone", resourceCulture); }
        }

        internal static string None
        {
            get { return ResourceManager.GetString("None", resourceCulture); }
        }
    }
}
