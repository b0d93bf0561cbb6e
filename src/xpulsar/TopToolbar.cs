using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;

using xpulsar.CustomRenderedControls;
using xpulsar.UIHelpers;
using xpulsar.Util;

namespace xpulsar
{
    /// <summary>
    /// Toolbar at the top of a page: left actions, the title, and right actions, each action a
    /// ToolbarActionItem drawn as a button. Colours follow the navigation bar settings, in their
    /// edit-mode form while IsInEditMode is set, unless OverrideToolBarColorScheme replaced them.
    /// </summary>
    public class TopToolbar : ContentView
    {
        private readonly LUDisposable _parentDisposable;
        private readonly string _iconsFont;
        private readonly double? _iconsFontSize;

        private readonly StackLayout _leftLayout;
        private readonly StackLayout _rightLayout;
        private readonly LULabel _titleLabel;

        private List<ToolbarActionItem> _leftActions;
        private List<ToolbarActionItem> _rightActions;

        private bool _isInEditMode;
        private Color? _overrideBackgroundColor;
        private Color? _overrideTextColor;

        /// <summary>
        /// An action that is null gets no item, so its side stays empty. showConnStatus puts the
        /// online status button beside the title (shown only when the online status setting is on);
        /// pages whose bottom toolbar carries that button pass false. iconsFont and iconsFontSize,
        /// when given, replace the font and size of the two action labels.
        /// </summary>
        public TopToolbar(LUDisposable parentDisposable, string title, Action leftAction, LabelTextFamily leftLabel,
            Action rightAction = null, LabelTextFamily rightLabel = null, bool showConnStatus = true,
            string iconsFont = null, double? iconsFontSize = null)
        {
            _parentDisposable = parentDisposable;
            _iconsFont = iconsFont;
            _iconsFontSize = iconsFontSize;

            HeightRequest = 44;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.Start;

            _leftLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Start,
                Spacing = 0
            };
            _rightLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.End,
                Spacing = 0
            };
            _titleLabel = new LULabel
            {
                Text = title,
                FontSize = PulsarStyle.SObjectNavigationBarTextSize,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.TailTruncation
            };

            var layout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0
            };
            layout.Children.Add(_leftLayout);
            layout.Children.Add(_titleLabel);
            if (showConnStatus)
            {
                layout.Children.Add(BottomToolbar.GetOnlineStatusButton(parentDisposable));
            }
            layout.Children.Add(_rightLayout);
            Content = layout;

            var left = new List<ToolbarActionItem>();
            if (leftAction != null)
            {
                left.Add(CreateActionItem(leftLabel, leftAction, "Button_LeftAction", LayoutOptions.Start));
            }
            var right = new List<ToolbarActionItem>();
            if (rightAction != null)
            {
                right.Add(CreateActionItem(rightLabel, rightAction, "Button_RightAction", LayoutOptions.End));
            }

            // Setting the lists draws the items in the current colours.
            LeftActions = left;
            RightActions = right;
        }

        /// <summary>
        /// The items on the left, in order. The list handed out is the toolbar's own; after
        /// changing it, set it back so the toolbar redraws its items.
        /// </summary>
        public List<ToolbarActionItem> LeftActions
        {
            get => _leftActions;
            set
            {
                _leftActions = value ?? new List<ToolbarActionItem>();
                FillLayout(_leftLayout, _leftActions);
            }
        }

        /// <summary>
        /// The items on the right, in order; see LeftActions.
        /// </summary>
        public List<ToolbarActionItem> RightActions
        {
            get => _rightActions;
            set
            {
                _rightActions = value ?? new List<ToolbarActionItem>();
                FillLayout(_rightLayout, _rightActions);
            }
        }

        /// <summary>
        /// The view of the first left item (the back or cancel button), or null without one.
        /// </summary>
        public View LeftActionView => _leftActions.FirstOrDefault()?.View;

        public bool IsInEditMode
        {
            get => _isInEditMode;
            set
            {
                _isInEditMode = value;
                ApplyColorScheme();
            }
        }

        public void OverrideToolBarColorScheme(Color backgroundColor, Color textColor)
        {
            _overrideBackgroundColor = backgroundColor;
            _overrideTextColor = textColor;
            ApplyColorScheme();
        }

        public void UpdateTitle(string title)
        {
            _titleLabel.Text = title;
        }

        private ToolbarActionItem CreateActionItem(LabelTextFamily label, Action action, string automationId, LayoutOptions horizontalOptions)
        {
            var text = _iconsFont == null ? label : new LabelTextFamily(label.Text, _iconsFont);
            var item = new ToolbarActionItem(_parentDisposable, text, null, action)
            {
                UseButton = true,
                AutomationId = automationId,
                HorizontalOptions = horizontalOptions
            };
            if (_iconsFontSize.HasValue)
            {
                ((Button)item.View).FontSize = _iconsFontSize.Value;
            }
            return item;
        }

        private void FillLayout(StackLayout layout, List<ToolbarActionItem> items)
        {
            layout.Children.Clear();
            foreach (var item in items)
            {
                layout.Children.Add(item.View);
            }
            ApplyColorScheme();
        }

        private Color BackgroundColorInScheme => _overrideBackgroundColor ?? Setting.Instance.NavigationBarColor(_isInEditMode);

        private Color TextColorInScheme => _overrideTextColor ?? Setting.Instance.NavigationTextColor(_isInEditMode);

        private void ApplyColorScheme()
        {
            // The constructor sets the lists one after the other, so the right one may not exist
            // yet on the first pass.
            var textColor = TextColorInScheme;
            BackgroundColor = BackgroundColorInScheme;
            _titleLabel.TextColor = textColor;

            var items = (_leftActions ?? new List<ToolbarActionItem>()).Concat(_rightActions ?? new List<ToolbarActionItem>());
            foreach (var item in items)
            {
                if (item.View is Button button)
                {
                    button.TextColor = textColor;
                }
                else if (item.View is Label label)
                {
                    label.TextColor = textColor;
                }
            }
        }
    }
}
