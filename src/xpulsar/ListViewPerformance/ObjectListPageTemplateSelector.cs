/*
 * Picks a row template for an object list item by the number of fields it holds. One DataTemplate
 * is cached per field count, so all rows with the same count share a template. On tablets the
 * fields sit side by side and each width comes from a converter. On phones each field is its own
 * header and value row, and the first field shows no header and uses a medium font. In both
 * layouts the row background is bound to the item's Index through a converter.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Essentials;
using Xamarin.Forms;
using xpulsar.UIHelpers;

namespace xpulsar.ListViewPerformance
{
    public class ObjectListPageTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Cache keyed by field count; it grows by one entry for each distinct count it meets and
        /// is never cleared.
        /// </summary>
        readonly Dictionary<int, DataTemplate> _templates = new Dictionary<int, DataTemplate>();
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is IListPresentationObject obj)
            {
                var fieldsCount = obj.Items.Count;

                // For example, the first item with 3 fields builds and stores a template, and
                // every later 3-field item gets that same template.
                if (!_templates.ContainsKey(fieldsCount))
                {
                    var newTemplate = CreateTemplate(fieldsCount);
                    _templates.Add(fieldsCount, newTemplate);
                }

                return _templates[fieldsCount];
            }

            // Items that are not list presentation objects get no template.
            return null;
        }

        DataTemplate CreateTemplate(int fieldsCount)
        {
            // The device type is read only when a template is first built for a given count.
            if (PulsarStyle.IsTablet)
            {
                return CreateTabletTemplate(fieldsCount);
            }
            else
            {
                return CreatePhoneTemplate(fieldsCount);
            }
        }

        DataTemplate CreatePhoneTemplate(int fieldsCount)
        {
            // The display width is split into fifths: header takes two, value three. For example,
            // a 1080-pixel wide display at density 1 gives units of 216, so 432 and 648. This uses the
            // physical display width in device-independent units, not the page width.
            var displayInfo = DeviceDisplay.MainDisplayInfo;
            // Computed once per template and captured by the lambda below, so every cell made from
            // this template uses the same widths.
            var unitWidth = displayInfo.Width / displayInfo.Density / 5;

            return new DataTemplate(() =>
            {
                var stackLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(10),
                    Orientation = StackOrientation.Vertical
                };

                // One horizontal row per field, stacked vertically inside the cell.
                for (int i = 0; i < fieldsCount; i++)
                {
                    var resultLayout = new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                    };

                    var headerLabel = new Label
                    {
                        WidthRequest = 2 * unitWidth,
                    };
                    var resultLabel = new Label
                    {
                        WidthRequest = 3 * unitWidth,
                        TextColor = Setting.Instance.MainTextColor,
                    };

                    // Fields from index 1 get a header label bound to the field's Header, for
                    // example "Items[2].Header" when i is 2, while field 0 acts as a title with no
                    // header.
                    if (i > 0)
                    {
                        headerLabel.TextColor = Setting.Instance.labelTextColor;
                        headerLabel.SetBinding(Label.TextProperty, $"{nameof(IListPresentationObject.Items)}[{i}].{nameof(IListColumnPresentationObject.Header)}");
                        resultLayout.Children.Add(headerLabel);
                    }
                    else
                    {
                        resultLabel.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                    }

                    // The value label binds to the field's PresentationValue at the same index,
                    // for example "Items[0].PresentationValue".
                    resultLabel.SetBinding(Label.TextProperty, $"{nameof(IListPresentationObject.Items)}[{i}].{nameof(IListColumnPresentationObject.PresentationValue)}");
                    // The row background follows the item's Index through the converter, so row
                    // colour can depend on position.
                    stackLayout.SetBinding(VisualElement.BackgroundColorProperty, nameof(IListPresentationObject.Index), BindingMode.Default,
                                           new ListObjectIndexToBackgroundColorConverter());
                    resultLayout.Children.Add(resultLabel);
                    stackLayout.Children.Add(resultLayout);
                }

                // The stack is wrapped in a ViewCell because the list cells expect a cell rather
                // than a bare view.
                return new ViewCell{ View = stackLayout};
            });
        }

        DataTemplate CreateTabletTemplate(int fieldsCount)
        {
            return new DataTemplate(() =>
            {
                var stackLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(10),
                    Orientation = StackOrientation.Horizontal
                };

                for (int i = 0; i < fieldsCount; i++)
                {
                    // Each label's width comes from converting the field count, so all fields in a
                    // tablet row get equal widths.
                    var label = new Label
                    {
                        WidthRequest = (double)new ScreenWidthToViewWidthConverter().Convert(fieldsCount, typeof(double), null, CultureInfo.InvariantCulture),
                    };

                    // Tablet rows show values only; unlike phone rows they have no header labels.
                    label.SetBinding(Label.TextProperty, $"{nameof(IListPresentationObject.Items)}[{i}].{nameof(IListColumnPresentationObject.PresentationValue)}");
                    stackLayout.SetBinding(VisualElement.BackgroundColorProperty, nameof(IListPresentationObject.Index), BindingMode.Default,
                                           new ListObjectIndexToBackgroundColorConverter());
                    stackLayout.Children.Add(label);
                }

                return new ViewCell{ View = stackLayout};
            });
        }
    }
}
