/*
 * A list cell that shows a round image or standard icon next to a text label, with the text, row
 * colour, image path and icon type read from a string dictionary. The four key properties name
 * which dictionary entries to read. When any bound value changes, the cell picks a text colour
 * that contrasts with the row, throws away its image view, and rebuilds the row as image then
 * label. The image view is rebuilt lazily by its getter and takes the row's background colour, so
 * the colour must be bound before the getter runs.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;

using xpulsar.CustomRenderedControls;
using xpulsar.UIHelpers;
using xpulsar.Util;

namespace xpulsar
{
	internal class ImagePicklistCell : LUViewCell
	{
		/// <summary>
		/// Static, so every cell shares one cache keyed by file path; it is created on first access
		/// through ImageCache.
		/// </summary>
		static Dictionary<string, View> imageCache;

		public string _imageFilePath;
		private View _picklistItemImageView;
		private StackLayout _contentLayout;
		private LULabel _picklistItemLabel;
		private string _standardIconType;

		public ImagePicklistCell (LUDisposable parentDisposable) : base(parentDisposable)
		{
			DrawLayout();
		}

		/// <summary>
		/// One size drives both the image and the icon label, so a value of 60 gives a 60 by 60
		/// view.
		/// </summary>
		public static double IMAGE_SIZE = 60;

		public Dictionary<string, View> ImageCache
		{
			get 
			{
				if (imageCache == null)
				{
					imageCache = new Dictionary<string, View>();
				}

				return imageCache;
			}
		}

		public View PicklistItemImageView
		{
			get 
			{
				// The lookup order is the current view, then a cached view for the path, then a
				// new ImageCircle for a non-empty path, and otherwise a standard icon. On a cache
				// miss TryGetValue leaves the field null, so the later branches still run.
				if (_picklistItemImageView != null || (_imageFilePath != null && ImageCache.TryGetValue(_imageFilePath, out _picklistItemImageView)))
				{
				}
				else if (!string.IsNullOrEmpty(_imageFilePath))
				{
					ImageCircle imageCircle = new ImageCircle()
					{
						Aspect = Aspect.AspectFit,
						VerticalOptions = LayoutOptions.Center,
						HorizontalOptions = LayoutOptions.Center,
						MinimumHeightRequest = IMAGE_SIZE,
						HeightRequest = IMAGE_SIZE,
						MinimumWidthRequest = IMAGE_SIZE,
						WidthRequest = IMAGE_SIZE,
						Source = ImageSource.FromFile(_imageFilePath)
					};
					// _contentLayout comes from DrawLayout, which the constructor calls, so this
					// colour is the row background at the time of the build.
					imageCircle.FillColor = _contentLayout.BackgroundColor;
					_picklistItemImageView = imageCircle;
				}
				else
				{
					LULabel modalImageLabel = PulsarStyle.StandardIcon(_standardIconType, IMAGE_SIZE);
					modalImageLabel.MinimumHeightRequest = IMAGE_SIZE;
					modalImageLabel.HeightRequest = IMAGE_SIZE;
					modalImageLabel.MinimumWidthRequest = IMAGE_SIZE;
					modalImageLabel.WidthRequest = IMAGE_SIZE;
					// A corner radius of half the size, 30 for 60, rounds the square label into a
					// circle to match the ImageCircle.
					modalImageLabel.CornerRadius = IMAGE_SIZE/2;
					_picklistItemImageView = modalImageLabel;

					_picklistItemImageView.BackgroundColor = _contentLayout.BackgroundColor;
				}
				
				return _picklistItemImageView;
			}
		}

		public string PicklistItemKey { get; set; }
		public string PicklistItemColorKey { get; set; }
		public string PicklistItemImagePathKey { get; set; }
		public string PicklistItemStandardIconTypeKey { get; set; }

		/// <summary>
		/// Builds the label and a horizontal row once; the binding step only fills and rearranges
		/// them, so this must run before any binding.
		/// </summary>
		public override void DrawLayout()
		{
			base.DrawLayout ();

			_picklistItemLabel = new LULabel()
			{
				Margin = 0,
				Style = Device.Styles.ListItemTextStyle,
				TextColor = LabelTextColor,
				FontSize = Setting.Instance.mainFontSize,
				FontAttributes = FontAttributes.None,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Center
			};

			_contentLayout = new StackLayout () {
				Padding = 0,
				Margin = 0,
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand,
			};
		}

		protected override void OnBindingContextChanged()
		{
			try
			{
				base.OnBindingContextChanged ();

				// Only a string dictionary is bound; any other context leaves the cell's content
				// untouched.
				IDictionary<string, string> bindingContext = this.BindingContext as IDictionary<string, string>;
				if (bindingContext == null)
				{
					var objectListPageViewModel = this.BindingContext as IObjectListPageViewModel;
				}
				else
				{
					bool foundOneToBind = false;
					string itemText = "";
					// A key that is blank or not in the dictionary leaves the previous value in
					// place, and an unchanged value does not trigger a rebuild.
					if (!string.IsNullOrWhiteSpace(PicklistItemKey) && bindingContext.TryGetValue(PicklistItemKey, out itemText))
					{
						if (_picklistItemLabel.Text != itemText)
						{
							foundOneToBind = true;
							_picklistItemLabel.Text = itemText;
						}
					}

					string itemColor = "";
					if (!string.IsNullOrWhiteSpace(PicklistItemColorKey) && bindingContext.TryGetValue(PicklistItemColorKey, out itemColor))
					{
						var itemColorAsColor = Color.FromHex(itemColor);
						if (itemColorAsColor != _contentLayout.BackgroundColor)
						{
							foundOneToBind = true;
							_contentLayout.BackgroundColor = itemColorAsColor;
						}
					}

					string itemImagePath = "";
					if (!string.IsNullOrWhiteSpace(PicklistItemImagePathKey) && bindingContext.TryGetValue(PicklistItemImagePathKey, out itemImagePath))
					{
						if (_imageFilePath != itemImagePath)
						{
							foundOneToBind = true;
							_imageFilePath = itemImagePath;
						}
					}

					string itemStandardIconType = "";
					if (!string.IsNullOrWhiteSpace(PicklistItemStandardIconTypeKey) && bindingContext.TryGetValue(PicklistItemStandardIconTypeKey, out itemStandardIconType))
					{
						if (_standardIconType != itemStandardIconType)
						{
							foundOneToBind = true;
							_standardIconType = itemStandardIconType;
						}
					}

					if (foundOneToBind)
					{
						// Anything darker than 0.9 luminosity gets white text; lighter rows get the
						// default label colour.
						if (_contentLayout.BackgroundColor.Luminosity < 0.9)
						{
							_picklistItemLabel.TextColor = Color.White;
						}
						else
						{
							_picklistItemLabel.TextColor = LabelTextColor;
						}

						// Clearing the view forces the getter to build a new one with the new
						// path, icon type and background; if it were kept, a stale image or fill
						// colour would stay.
						_picklistItemImageView = null;
						_contentLayout.Children.Clear();
						_contentLayout.Children.Add(PicklistItemImageView);
						_contentLayout.Children.Add(_picklistItemLabel);
					}

					// Called on every dictionary binding, even when nothing changed, so the row is
					// always the cell's content.
					SetCellContent(_contentLayout);
				}
			}
			catch(Exception e)
			{
				// Any failure during binding is logged and swallowed, leaving the cell as it was
				// at the point of the error.
				log.Error(String.Format("ImagePicklistCell.OnBindingContextChanged() : {0}", e));
			}
		}
	}
}
