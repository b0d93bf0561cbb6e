// Stand-in for FreshEssentials: a row of buttons of which one is selected (SegmentedButtonGroup, SegmentedButton).
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace FreshEssentials
{
    public class SegmentedButton
    {
        public string Title { get; set; }
        public string AutomationId { get; set; }
    }

    /// <summary>
    /// One button per segment; tapping one selects it. The selected button is drawn in OnColor with
    /// OffColor text, the others the other way round.
    /// </summary>
    public class SegmentedButtonGroup : Grid
    {
        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(SegmentedButtonGroup), 0,
                propertyChanged: (bindable, oldValue, newValue) => ((SegmentedButtonGroup)bindable).UpdateColors());

        public static readonly BindableProperty OnColorProperty =
            BindableProperty.Create(nameof(OnColor), typeof(Color), typeof(SegmentedButtonGroup), Color.Blue,
                propertyChanged: (bindable, oldValue, newValue) => ((SegmentedButtonGroup)bindable).UpdateColors());

        public static readonly BindableProperty OffColorProperty =
            BindableProperty.Create(nameof(OffColor), typeof(Color), typeof(SegmentedButtonGroup), Color.White,
                propertyChanged: (bindable, oldValue, newValue) => ((SegmentedButtonGroup)bindable).UpdateColors());

        public SegmentedButtonGroup()
        {
            ColumnSpacing = 0;
            SegmentedButtons.CollectionChanged += OnSegmentedButtonsChanged;
        }

        public ObservableCollection<SegmentedButton> SegmentedButtons { get; } = new ObservableCollection<SegmentedButton>();

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        public Color OnColor
        {
            get => (Color)GetValue(OnColorProperty);
            set => SetValue(OnColorProperty, value);
        }

        public Color OffColor
        {
            get => (Color)GetValue(OffColorProperty);
            set => SetValue(OffColorProperty, value);
        }

        void OnSegmentedButtonsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Children.Clear();
            ColumnDefinitions.Clear();
            for (int index = 0; index < SegmentedButtons.Count; index++) {
                var segment = SegmentedButtons[index];
                var button = new Button { Text = segment.Title, CornerRadius = 0 };
                if (segment.AutomationId != null)
                    button.AutomationId = segment.AutomationId;
                int selected = index;
                button.Clicked += (s, args) => SelectedIndex = selected;
                ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                Children.Add(button, index, 0);
            }
            UpdateColors();
        }

        void UpdateColors()
        {
            for (int index = 0; index < Children.Count; index++) {
                var button = (Button)Children[index];
                bool on = index == SelectedIndex;
                button.BackgroundColor = on ? OnColor : OffColor;
                button.TextColor = on ? OffColor : OnColor;
            }
        }
    }
}
