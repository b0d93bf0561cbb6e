using System;
using System.Collections.Generic;
using Xamarin.Forms;
using xpulsar.Util;

namespace xpulsar
{
    /// <summary>
    /// Base of the app's list cells. The cell's content sits in a container coloured with
    /// BackgroundColor (a shade darker while the row is among selectedItems in multi-select mode).
    /// A tap runs TapAction unless a link inside the cell blocked it, and AltAction is offered as
    /// the row's delete action. The cell is disposed with its parent.
    /// </summary>
    public class LUViewCell : ViewCell, LUDisposable
    {
        ContentView _cellContainer;
        Action _altAction;
        MenuItem _altMenuItem;

        public LUViewCell(LUDisposable parentDisposable)
        {
            MainTextColor = Setting.Instance.MainTextColor;
            LabelTextColor = Setting.Instance.labelTextColor;
            BackgroundColor = Setting.Instance.MainBackgroundColor;
            ShouldShowSelection = true;

            Tapped += Cell_Tapped;
            parentDisposable.AddDisposable(this);
        }

        public Color MainTextColor { get; set; }
        public Color LabelTextColor { get; set; }
        public Color BackgroundColor { get; set; }

        public bool ShouldShowSelection { get; set; }
        public bool IsMultiSelect { get; set; }
        public List<IDictionary<string, string>> selectedItems { get; set; }

        /// <summary>
        /// Set by a tapped link inside the cell; the next cell tap is then skipped once.
        /// </summary>
        public bool ShouldBlockTapAction { get; set; }

        public Action TapAction { get; set; }

        public Action AltAction
        {
            get => _altAction;
            set
            {
                _altAction = value;
                if (_altAction != null && _altMenuItem == null)
                {
                    _altMenuItem = new MenuItem { Text = Resources.AppResources.Delete, IsDestructive = true };
                    _altMenuItem.Clicked += AltMenuItem_Clicked;
                    ContextActions.Add(_altMenuItem);
                }
                else if (_altAction == null && _altMenuItem != null)
                {
                    _altMenuItem.Clicked -= AltMenuItem_Clicked;
                    ContextActions.Remove(_altMenuItem);
                    _altMenuItem = null;
                }
            }
        }

        /// <summary>
        /// Creates the empty container that SetCellContent fills.
        /// </summary>
        public virtual void DrawLayout()
        {
            DrawContainer();
            UpdateSelectionAppearance();
        }

        protected void SetCellContent(View content)
        {
            if (_cellContainer == null)
            {
                DrawContainer();
            }
            _cellContainer.Content = content;
            UpdateSelectionAppearance();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            UpdateSelectionAppearance();
        }

        void DrawContainer()
        {
            _cellContainer = new ContentView
            {
                Padding = new Thickness(8, 4),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            View = _cellContainer;
        }

        bool IsSelected => ShouldShowSelection && IsMultiSelect && selectedItems != null
                           && BindingContext is IDictionary<string, string> item && selectedItems.Contains(item);

        void UpdateSelectionAppearance()
        {
            if (_cellContainer == null)
                return;

            _cellContainer.BackgroundColor = IsSelected ? ViewUtil.JustAShadeDarker(BackgroundColor) : BackgroundColor;
        }

        void Cell_Tapped(object sender, EventArgs e)
        {
            if (ShouldBlockTapAction)
            {
                ShouldBlockTapAction = false;
                return;
            }

            TapAction?.Invoke();
            UpdateSelectionAppearance();
        }

        void AltMenuItem_Clicked(object sender, EventArgs e)
        {
            _altAction?.Invoke();
        }

        #region LUDisposable Handling
        public void Dispose()
        {
            this.Dispose(true);
        }

        public virtual void ManagedDispose()
        {
            Tapped -= Cell_Tapped;
            AltAction = null;
        }

        public bool IsDisposed { get; set; }
        public int RetainCount { get; set; }
        public LUDisposePool Pool { get; set; }
        #endregion LUDisposable Handling
    }
}
