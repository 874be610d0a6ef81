/*
 * Holds one font-size choice as a display name paired with its integer size, with no checks on
 * either value.
 */
namespace EngadgetChina.AppSettings
{
    public class FontsSettings
    {
        private string _fontSizeName;
        public string FontSizeName
        {
            get { return this._fontSizeName; }
            set { this._fontSizeName = value; }
        }

        private int _fontSizeValue;
        public int FontSizeValue
        {
            get { return this._fontSizeValue; }
            set { this._fontSizeValue = value; }
        }
    }
}
