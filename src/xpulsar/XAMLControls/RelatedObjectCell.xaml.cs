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
            XamlColumnGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            XamlColumnGrid.Children.Add(DeleteMark(this), column, 0);
        }

        /// <summary>
        /// The row's delete mark, shown while its related list is in delete mode: a checked row is
        /// one of the record page's ItemsToDelete, deleted when delete mode is left.
        /// </summary>
        internal static Checkbox DeleteMark(Cell cell)
        {
            var model = cell.BindingContext as RelatedObjectViewModel;
            var list = (cell.Parent as BindableObject)?.BindingContext as RelatedListViewModel;
            var mark = new Checkbox(list?.ParentView?.ItemsToDelete.Contains(model) == true, true) { AutomationId = "Checkbox_Delete", IsVisible = false };
            if (list == null || model == null)
            {
                return mark;
            }
            mark.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(RelatedListViewModel.IsDeleteEnabled), source: list));
            // Shown or hidden with delete mode, the mark shows again what ItemsToDelete holds (a delete empties it).
            mark.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(VisualElement.IsVisible))
                {
                    mark.IsSelected = list.ParentView?.ItemsToDelete.Contains(model) == true;
                }
            };
            mark.CheckboxToggled += (sender, e) =>
            {
                var items = list.ParentView?.ItemsToDelete;
                items?.Remove(model);
                if (mark.IsSelected)
                {
                    items?.Add(model);
                }
            };
            return mark;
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
