/*
 * Downloads the RSS at the current feed address asynchronously and turns each item element into an
 * ItemViewModel in Items, which views observe. LoadData only starts the download; Items and
 * IsDataLoaded change later, in the completion handler.
 */
using System;
using System.Collections.ObjectModel;
using System.Net;
using System.Xml.Linq;

namespace EngadgetChina
{
    public class MainViewModel
    {
        public MainViewModel()
        {
            this.Items = new ObservableCollection<ItemViewModel>();
        }

        /// <summary>
        /// A collection for ItemViewModel objects.
        /// </summary>
        public ObservableCollection<ItemViewModel> Items { get; private set; }

        public bool IsDataLoaded
        {
            get;
            set;
        }

        public void LoadData()
        {
            WebClient client = new WebClient();
            // Each call gets its own client and handler, so overlapping calls each clear and
            // refill Items when they finish.
            client.DownloadStringCompleted += new DownloadStringCompletedEventHandler(client_DownloadStringCompleted);
            // new Uri throws here if CurrentFeedsUrl is null or not an absolute address.
            client.DownloadStringAsync(new Uri(ItemViewModel.CurrentFeedsUrl));
        }

        private void client_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            //A failed download keeps the items, and the data counts as not loaded
            if (e.Error != null)
            {
                return;
            }

            this.Items.Clear();
            foreach (XElement item in XDocument.Parse(e.Result).Descendants("item"))
            {
                // A missing title or description element casts to null instead of throwing.
                this.Items.Add(new ItemViewModel() { ItemTitle = (string)item.Element("title"), ItemDetail = (string)item.Element("description") });
            }

            this.IsDataLoaded = true;
        }
    }
}
