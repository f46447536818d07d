/*
 * Turns on visual styles and GDI text rendering; must run before any window exists.
 */
namespace R2N2
{
    internal static class ApplicationConfiguration
    {
        public static void Initialize()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
        }
    }
}
