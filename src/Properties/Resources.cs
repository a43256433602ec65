using System.Drawing;
using System.Reflection;

namespace Stop_Automatic_Windows_Updates.Properties
{
    // The alert box's images, embedded in the program (blank placeholders until the real art is added)
    internal static class Resources
    {
        private static Bitmap Load(string name)
        {
            // GDI+ reads the image from its stream while the bitmap lives, so the stream stays open with it
            return new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("Stop_Automatic_Windows_Update.Properties." + name + ".png"));
        }

        internal static Bitmap success => Load("success");
        internal static Bitmap success2 => Load("success2");
        internal static Bitmap error2 => Load("error2");
        internal static Bitmap info => Load("info");
        internal static Bitmap warning => Load("warning");
        internal static Bitmap icons8_cancel_25px => Load("icons8_cancel_25px");
    }
}
