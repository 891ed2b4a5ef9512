namespace LorveRo.Properties
{
    using System.Drawing;
    using System.Resources;

    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("LorveRo.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static Bitmap kisspng_google_logo
        {
            get { return (Bitmap)ResourceManager.GetObject("kisspng_google_logo"); }
        }

        internal static Bitmap navigation_back
        {
            get { return (Bitmap)ResourceManager.GetObject("navigation_back"); }
        }

        internal static Bitmap nagivation_next
        {
            get { return (Bitmap)ResourceManager.GetObject("nagivation_next"); }
        }

        internal static Bitmap navigation_reload
        {
            get { return (Bitmap)ResourceManager.GetObject("navigation_reload"); }
        }

        internal static Bitmap navigation_home
        {
            get { return (Bitmap)ResourceManager.GetObject("navigation_home"); }
        }
    }
}
