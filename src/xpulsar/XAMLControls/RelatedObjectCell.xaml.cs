using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using xpulsar.CustomRenderedControls;
using xpulsar.Models;
using xpulsar.UIHelpers;
using xpulsar.Util;

namespace xpulsar.XAMLControls
{
    /// <summary>
    /// Related record on a wide screen: one column per field, lined up under the related list's
    /// header row. BindingContext is a RelatedObjectViewModel.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RelatedObjectCell : ViewCell
    {
        public RelatedObjectCell()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            XamlColumnGrid.Children.Clear();
            XamlColumnGrid.ColumnDefinitions.Clear();

            var model = BindingContext as RelatedObjectViewModel;
            if (model?.LabelInfo == null)
            {
                return;
            }

            var column = 0;
            foreach (var labelData in model.LabelInfo)
            {
                XamlColumnGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                XamlColumnGrid.Children.Add(FieldLabel(labelData), column++, 0);
            }
        }

        /// <summary>
        /// A linked field is drawn in the link colour and runs its tap action when tapped.
        /// </summary>
        internal static LULabel FieldLabel(LabelData labelData)
        {
            var label = new LULabel(labelData)
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                FontFamily = PulsarStyle.MainTextFontFamily,
                FontSize = Setting.Instance.horizontalCellFontSize,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            if (labelData.IsLinkEnabled)
            {
                label.GestureRecognizers.Add(new TapGestureRecognizer
                {
                    Command = new Command(() => labelData.TapAction?.Invoke())
                });
            }
            return label;
        }
    }
}
