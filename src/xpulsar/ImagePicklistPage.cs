using Xamarin.Forms;

namespace xpulsar
{
	/// <summary>
	/// Picklist whose rows show an image or standard icon on a coloured background, taken from the
	/// keys the view model names.
	/// </summary>
	public class ImagePicklistPage : PicklistPage
	{
		ImagePicklistPageViewModel ImageViewModel { get; }

		/// <summary>
		/// The picklist is shown as a popup, so it has no navigation bar. The popup appears without
		/// a transition, so animated changes nothing.
		/// </summary>
		public ImagePicklistPage(ImagePicklistPageViewModel viewModel, bool animated = true) : base(viewModel, false)
		{
			ImageViewModel = viewModel;
		}

		protected override ListView CreateMainListView()
		{
			var listView = new ListView
			{
				HasUnevenRows = true,
				BindingContext = _viewModel,
				SeparatorColor = Setting.Instance.labelTextColor,
				SeparatorVisibility = SeparatorVisibility.Default,
			};

			listView.ItemTemplate = new DataTemplate(() =>
			{
				var cell = new ImagePicklistCell(this);
				cell.PicklistItemKey = _viewModel.ListFields[0];
				cell.PicklistItemColorKey = ImageViewModel.ColorKey;
				cell.PicklistItemImagePathKey = ImageViewModel.ImageKey;
				cell.PicklistItemStandardIconTypeKey = ImageViewModel.StandardIconKey;
				cell.selectedItems = _viewModel.SelectedItems;
				cell.IsMultiSelect = _viewModel.IsMultiSelect;
				cell.TapAction = TapActionForCell(listView, cell);

				return cell;
			});

			listView.SetBinding(
				ListView.ItemsSourceProperty,
				nameof(PicklistPageViewModel.ListDataSource),
				mode: BindingMode.Default
			);

			return listView;
		}
	}
}
