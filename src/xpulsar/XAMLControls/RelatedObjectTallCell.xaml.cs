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
    /// Related record on a narrow screen: the first field as a heading, then one line per further
    /// field with its column label before the value. BindingContext is a RelatedObjectViewModel.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RelatedObjectTallCell : ViewCell
    {
        public RelatedObjectTallCell()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            Draw();
        }

        // The list the row belongs to is known once the cell is placed in it.
        protected override void OnParentSet()
        {
            base.OnParentSet();
            Draw();
        }

        void Draw()
        {
            XamlFieldStack.Children.Clear();

            var model = BindingContext as RelatedObjectViewModel;
            if (model?.LabelInfo == null)
            {
                return;
            }

            XamlFieldStack.Children.Add(RelatedObjectCell.DeleteMark(this));
            for (int index = 0; index < model.LabelInfo.Count; index++)
            {
                var valueLabel = RelatedObjectCell.FieldLabel(model.LabelInfo[index]);
                valueLabel.HorizontalOptions = LayoutOptions.Start;
                valueLabel.LineBreakMode = LineBreakMode.WordWrap;
                if (index == 0)
                {
                    valueLabel.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                    XamlFieldStack.Children.Add(valueLabel);
                    continue;
                }

                // A field past the end of the column labels is shown without its label.
                var columnLabel = new LULabel
                {
                    Text = index < (model.ColumnLabels?.Count ?? 0) ? model.ColumnLabels[index] : "",
                    TextColor = Setting.Instance.labelTextColor,
                    FontFamily = PulsarStyle.MainTextFontFamily,
                    FontSize = Setting.Instance.horizontalCellFontSize,
                    HorizontalOptions = LayoutOptions.Start,
                    LineBreakMode = LineBreakMode.NoWrap
                };
                XamlFieldStack.Children.Add(new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Children = { columnLabel, valueLabel }
                });
            }
        }
    }
}
