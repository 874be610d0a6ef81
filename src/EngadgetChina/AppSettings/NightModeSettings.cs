/*
 * Keeps night-mode state in static fields, so every page reads and writes one shared value for the
 * life of the process; the flag starts false and the two color strings start null.
 */
namespace EngadgetChina.AppSettings
{
    public class NightModeSettings
    {
        private static bool _nightModeIsEnabled = false;
        public static bool NightModeIsEnabled
        {
            get {return _nightModeIsEnabled; }
            set { _nightModeIsEnabled = value; }
        }

        /// <summary>
        /// DetailsPage sets this before building its HTML, and the value ends up as the body's
        /// bgcolor attribute.
        /// </summary>
        private static string _backgroundColor;
        public static string NightModeBackgroundColor
        {
            get { return _backgroundColor; }
            set { _backgroundColor = value; }
        }

        private static string _foregroundColor;
        public static string NightModeForegroundColor
        {
            get { return _foregroundColor; }
            set { _foregroundColor = value; }
        }
    }
}
