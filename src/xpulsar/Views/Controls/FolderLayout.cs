/*
 * Shows one folder as a horizontal row with a 60 by 60 folder icon and a label, and runs the
 * supplied action when the row is tapped. The label text binds to the "FolderName" path of the
 * row's inherited BindingContext, not directly to this control's own FolderName property.
 * IsSelected toggles the label between bold and normal weight. Restyling happens only when the
 * value actually changes.
 */
using System;
using xpulsar.CustomRenderedControls;
using xpulsar.Models;
using xpulsar.Views;
using Xamarin.Forms;

namespace xpulsar.Views.Controls
{
    public class FolderLayout : StackLayout
    {
        /// <summary>
        /// One-way bindable property with a null default; the label binding below does not read it
        /// unless the BindingContext is this layout.
        /// </summary>
        public static readonly BindableProperty FolderNameProperty =
            BindableProperty.Create(
                propertyName: nameof(FolderName),
                returnType: typeof(string),
                declaringType: typeof(FolderModel),
                defaultValue: null,
                defaultBindingMode: BindingMode.OneWay);
        public string FolderName
        {
            get => (string)GetValue(FolderNameProperty);
            set => SetValue(FolderNameProperty, value);
        }

        private bool _IsSelected;
        public bool IsSelected
        {
            get => _IsSelected;
            set
            {
                // Skipping equal values avoids reapplying the same font weight.
                if (_IsSelected != value)
                {
                    _IsSelected = value;
                    SetFolderSelected();
                }
            }
        }

        LULabel _folderLabel;
        Image _folderImage;
        public FolderLayout(Action tapAction)
        {
            Orientation = StackOrientation.Horizontal;
            Spacing = 5;
            Padding = new Thickness(10,0);
            
            _folderImage = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit,
                WidthRequest = 60,
                HeightRequest = 60,
                Source = ImageSource.FromFile(App.ImageDirectory + "folder.png")
            };

            _folderLabel = new LULabel
            {
                HorizontalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = Cst.COLOR_TEXT_FG,
                VerticalTextAlignment = TextAlignment.Center
            };

            // Must follow the label's creation since it writes _folderLabel; _IsSelected is still
            // false here, so the label starts unbolded.
            SetFolderSelected();
            // The path resolves on the label's BindingContext, which inherits from this layout's
            // context.
            _folderLabel.SetBinding(Label.TextProperty, "FolderName");

            Children.Add(_folderImage);
            Children.Add(_folderLabel);

            // Each tap anywhere on the row, icon or label, invokes tapAction through the command.
            GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(tapAction)
            });
        }

        void SetFolderSelected()
        {
            if (_IsSelected)
                _folderLabel.FontAttributes = FontAttributes.Bold;
            else
                _folderLabel.FontAttributes = FontAttributes.None;
        }
    }
}
