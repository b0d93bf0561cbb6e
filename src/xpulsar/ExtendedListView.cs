using System.Collections;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace xpulsar
{
	/// <summary>
	/// List view that hands a selected row to ItemSelectedCommand and asks LoadMoreCommand for more
	/// rows once its last row appears.
	/// </summary>
	public class ExtendedListView : ListView
	{
		public static readonly BindableProperty ItemSelectedCommandProperty =
			BindableProperty.Create("ItemSelectedCommand", typeof(ICommand), typeof(ExtendedListView), null);

		public ICommand ItemSelectedCommand
		{
			get { return (ICommand)GetValue(ItemSelectedCommandProperty); }
			set { SetValue(ItemSelectedCommandProperty, value); }
		}

		public static readonly BindableProperty LoadMoreCommandProperty =
			BindableProperty.Create("LoadMoreCommand", typeof(ICommand), typeof(ExtendedListView), null);

		public ICommand LoadMoreCommand
		{
			get { return (ICommand)GetValue(LoadMoreCommandProperty); }
			set { SetValue(LoadMoreCommandProperty, value); }
		}

		public ExtendedListView()
		{
			ItemSelected += ExtendedListView_ItemSelected;
			ItemAppearing += ExtendedListView_ItemAppearing;
		}

		void ExtendedListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			// Clearing the selection raises this again with null, which is ignored, and lets the
			// same row be tapped again.
			if (e.SelectedItem == null)
			{
				return;
			}

			var command = ItemSelectedCommand;
			if (command != null && command.CanExecute(e.SelectedItem))
			{
				command.Execute(e.SelectedItem);
			}
			SelectedItem = null;
		}

		void ExtendedListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
		{
			var items = ItemsSource as IList ?? ItemsSource?.Cast<object>().ToList();
			if (items == null || items.Count == 0)
			{
				return;
			}

			var command = LoadMoreCommand;
			if (e.Item == items[items.Count - 1] && command != null && command.CanExecute(null))
			{
				command.Execute(null);
			}
		}
	}
}
