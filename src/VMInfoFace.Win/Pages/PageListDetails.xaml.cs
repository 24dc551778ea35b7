using System;
using System.Collections.Generic;
using System.Windows.Controls;
using TORVIVANData.Helper.Interface;

namespace TORVIVANWin.Helper.Pages
{
    /// <summary>
    /// Page that lists items by their name beside the details of the selected item
    /// </summary>
    public partial class PageListDetails : Page
    {
        public PageListDetails()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Raised when an item is selected, before its details are shown
        /// </summary>
        public event Action<PageListDetails, IListDetails> Selected;

        /// <summary>
        /// Listed items
        /// </summary>
        public List<IListDetails> Items
        {
            // The cast throws if ItemsSource was given anything but a List<IListDetails>, so set
            // the items only through this property.
            get => (List<IListDetails>)ListItems.ItemsSource;
            set => ListItems.ItemsSource = value;
        }

        private void ListItems_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            IListDetails item = ListItems.SelectedItem as IListDetails;
            // A cleared selection, or an item that is not IListDetails, empties the details so
            // that no text from the last item stays shown.
            if (item == null)
            {
                TextDetails.Text = "";
                return;
            }

            // Handlers run before Details is read, so they can still fill it in for the selected
            // item.
            Selected?.Invoke(this, item);
            TextDetails.Text = item.Details;
        }
    }
}
