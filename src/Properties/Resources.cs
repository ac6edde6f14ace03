/*
 * Typed access to three bitmaps in the assembly's embedded resources. Every property read asks the
 * shared ResourceManager again and casts the result to Bitmap, so a name missing from the resource
 * set gives null.
 */
using System.Drawing;
using System.Resources;

namespace SyriFen.Properties
{
    /// <summary>
    /// Immagini dell'applicazione (Properties/Resources.resx)
    /// </summary>
    internal class Resources
    {
        private static ResourceManager m_resourceMan = new ResourceManager("SyriFen.Properties.Resources", typeof(Resources).Assembly);

        internal static Bitmap Misc_Database_3_icon { get { return (Bitmap)m_resourceMan.GetObject("Misc_Database_3_icon"); } }

        internal static Bitmap people_icon { get { return (Bitmap)m_resourceMan.GetObject("people_icon"); } }

        internal static Bitmap finish_icon { get { return (Bitmap)m_resourceMan.GetObject("finish_icon"); } }
    }
}
