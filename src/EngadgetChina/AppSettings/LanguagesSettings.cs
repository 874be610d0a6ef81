/*
 * Holds one language choice, its display name and feed URL, which the app stores under the
 * "Language" setting.
 */
namespace EngadgetChina.AppSettings
{
    public class LanguagesSettings
    {
        private string _languageName;
        public string LanguageName
        {
            get { return this._languageName; }
            set { this._languageName = value; }
        }

        private string _feedsUrl;
        public string FeedsUrl
        {
            get { return this._feedsUrl; }
            set { this._feedsUrl = value; }
        }
    }
}
