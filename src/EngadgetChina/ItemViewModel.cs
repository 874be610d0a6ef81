/*
 * Gives each feed entry a title and body that tell listeners when they change, and keeps static
 * settings for font size, language and feed address that every item shares. The static setters
 * raise no change notice, so nothing is told when those settings change. CurDetailsFontSizeValue
 * derives the article's HTML font size from the shared list size.
 */
using System;
using System.ComponentModel;

namespace EngadgetChina
{
    public class ItemViewModel : INotifyPropertyChanged
    {
        private string _itemTitle;
        public string ItemTitle
        {
            get
            {
                return _itemTitle;
            }
            set
            {
                // Setting the same text again raises no notice, so bound views are not refreshed
                // for nothing.
                if (value != _itemTitle)
                {
                    _itemTitle = value;
                    NotifyPropertyChanged("ItemTitle");
                }
            }
        }

        private string _itemDetail;
        public string ItemDetail
        {
            get
            {
                return _itemDetail;
            }
            set
            {
                if (value != _itemDetail)
                {
                    _itemDetail = value;
                    NotifyPropertyChanged("ItemDetail");
                }
            }
        }

        private static int _currentFontSizeValue;
        public static int CurrentFontSizeValue
        {
            get { return _currentFontSizeValue; }
            set { _currentFontSizeValue = value; }
        }

        private static string _currentLanguage;
        public static string CurrentLanguage
        {
            get { return _currentLanguage; }
            set { _currentLanguage = value; }
        }

        private static string _currentFeedsUrl;
        public static string CurrentFeedsUrl
        {
            get { return _currentFeedsUrl; }
            set { _currentFeedsUrl = value; }
        }

        //HTML font size of the article: list font size 25, 30, 35 gives 3, 4, 5
        public static int CurDetailsFontSizeValue
        {
            // Integer division truncates, so 27 also gives 3; sizes below 10 give 0 or less, as (5
            // - 10) / 5 = -1.
            get { return (_currentFontSizeValue - 10) / 5; }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(String propertyName)
        {
            // The local copy means a subscriber removed between the null check and the call cannot
            // cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
