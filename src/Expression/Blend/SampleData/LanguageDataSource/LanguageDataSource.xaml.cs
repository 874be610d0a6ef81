/*
 * Provides bindable data for the language picker. Languages fills its LanguageCollection by
 * loading a XAML resource into itself. Each Language holds a display name and a feed URL, and
 * raises PropertyChanged only when a value really changes. SettingsPage casts the picker's
 * selected item to Language and stores those two values.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Expression.Blend.SampleData.LanguageDataSource
{
    public class Languages : INotifyPropertyChanged
    {
        private LanguageCollection _LanguageCollection = new LanguageCollection();

        /// <summary>
        /// There is no setter; items loaded from XAML are added into this existing collection
        /// rather than replacing it.
        /// </summary>
        public LanguageCollection LanguageCollection
        {
            get
            {
                return this._LanguageCollection;
            }
        }

        /// <summary>
        /// Loads only when the resource stream exists, and catches any exception, so a missing or
        /// failing resource leaves the collection empty or partly filled instead of making the
        /// constructor throw.
        /// </summary>
        public Languages()
        {
            try
            {
                Uri resourceUri = new Uri("/EngadgetChina;component/SampleData/LanguageDataSource/LanguageDataSource.xaml", UriKind.Relative);
                if (Application.GetResourceStream(resourceUri) != null)
                {
                    Application.LoadComponent(this, resourceUri);
                }
            }
            catch (Exception)
            {
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    public class Language : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts as string.Empty rather than null, so a Language that was never set reads as an
        /// empty name.
        /// </summary>
        private string _Name = string.Empty;
        public string Name
        {
            get
            {
                return this._Name;
            }

            set
            {
                // Assigning the current value raises no event, so bindings are only told about
                // real changes; FeedsURL below follows the same rule.
                if (this._Name != value)
                {
                    this._Name = value;
                    this.OnPropertyChanged("Name");
                }
            }
        }

        private string _FeedsURL = string.Empty;
        public string FeedsURL
        {
            get
            {
                return this._FeedsURL;
            }

            set
            {
                if (this._FeedsURL != value)
                {
                    this._FeedsURL = value;
                    this.OnPropertyChanged("FeedsURL");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// The ObservableCollection base raises collection-change notifications, so a bound picker sees
    /// items as they are added.
    /// </summary>
    public class LanguageCollection : ObservableCollection<Language>
    { 
        public LanguageCollection()
        { 
        }
    }
}
