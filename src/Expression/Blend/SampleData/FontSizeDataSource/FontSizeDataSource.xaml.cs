/*
 * Holds design-time sample data of named font sizes: FontSizes fills its collection from a XAML
 * resource when that resource exists, and otherwise leaves it empty. FontSizeCollection is an
 * observable list of FontSize name and size pairs.
 */
using System;
using System.Windows;
using System.Collections.ObjectModel;

namespace Expression.Blend.SampleData.FontSizeDataSource
{
    public class FontSizes
    {
        private FontSizeCollection _FontSizeCollection = new FontSizeCollection();
        public FontSizeCollection FontSizeCollection
        {
            get { return this._FontSizeCollection; }
        }

        public FontSizes()
        {
            Uri resourceUri = new Uri("/EngadgetChina;component/SampleData/FontSizeDataSource/FontSizeDataSource.xaml", UriKind.Relative);
            // The check lets construction succeed with an empty collection when the resource is
            // not packaged.
            if (Application.GetResourceStream(resourceUri) != null)
            {
                Application.LoadComponent(this, resourceUri);
            }
        }
    }

    public class FontSize
    {
        private string _Name = string.Empty;
        public string Name
        {
            get { return this._Name; }
            set { this._Name = value; }
        }

        private double _Size = 0;
        public double Size
        {
            get { return this._Size; }
            set { this._Size = value; }
        }
    }

    public class FontSizeCollection : ObservableCollection<FontSize>
    {
    }
}
