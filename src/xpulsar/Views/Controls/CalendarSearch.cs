/*
 * Builds a search panel: a header row holding a search bar and a cancel button, a divider, and a
 * scrollable stack for results. Each text change in the bar is passed to Search, and cancel hides
 * the calendar's popup list. Render and the constructor size the search bar from a width, and
 * FocusSearch puts the cursor into it. GetDateCell and GetSearchCell build a date heading row and
 * a tappable event row with times and a name.
 */
using System;
using Xamarin.Forms;
using xpulsar.CustomRenderedControls;
using xpulsar.Models;
using Resources;

namespace xpulsar.Views.Controls
{
    public class CalendarSearch : StackLayout
    {
        private Calendar _cal;

        /// <summary>
        /// Field initializers run before this body, so the header, results, search bar and button
        /// configured here already exist.
        /// </summary>
        public CalendarSearch()
        {
            _cal = Calendar.Instance;

            this.Orientation = StackOrientation.Vertical;
            this.Padding = 0;
            this.Spacing = 0;
            this.VerticalOptions = LayoutOptions.Fill;
            this.HorizontalOptions = LayoutOptions.FillAndExpand;
            // Cancel only hides the shared calendar's popup list; it does not clear the search
            // text.
            _btnCancel.Clicked = new Command(() =>
            {
                _cal.PopupList.Hide();
            });

            // Starts 100 units narrower than the calendar, leaving room for the cancel button in
            // the same header row; Render recomputes this from a given width.
            _search.WidthRequest = _cal.Width - 100;	
            // Every text change, including clearing the text, is handed to Search with the new
            // value.
            _search.TextChanged += (e, a) =>
            {
                Search(a.NewTextValue);
            };

            // header
            _header.Spacing = 0;
            _header.BackgroundColor = Cst.COLOR_CALENDAR_LIGHTGRAY;
            _header.VerticalOptions = LayoutOptions.Start;
            _header.HorizontalOptions = LayoutOptions.FillAndExpand;
            _header.Orientation = StackOrientation.Horizontal;
            _header.Padding = new Thickness(15, 10);
            _header.Children.Add(_search);
            _header.Children.Add(_btnCancel);
            
            // results
            _results.BackgroundColor = Cst.COLOR_CALENDAR_HEADER_BG;
            _results.HorizontalOptions = LayoutOptions.FillAndExpand;
            _results.VerticalOptions = LayoutOptions.FillAndExpand;
            _results.Orientation = StackOrientation.Vertical;
            _results.Padding = 0;
            _results.Spacing = 0;

            this.Children.Add(_header);
            this.Children.Add(new cHorizontalLine());
            // Results sit inside a scroll view below the header and the divider line, so a long
            // list scrolls while the header stays in place.
            this.Children.Add(new ScrollView
            {
                Content = _results,
                BackgroundColor = Color.FromRgba(0, 0, 0, 0.1),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            });

        }

        StackLayout _header = new StackLayout();
        StackLayout _results = new StackLayout();

        LUSearchBar _search = new LUSearchBar()
        {
            BackgroundColor = Color.White,
            TextColor = Cst.COLOR_TEXT_FG,
            Placeholder = AppResources.CalendarSearch__search_Search,
            PlaceholderColor = Cst.COLOR_PHOLDER_FG,
            HorizontalTextAlignment = TextAlignment.Center,
            CancelButtonColor = Color.White,
            HorizontalOptions = LayoutOptions.StartAndExpand,
        };

        cLabelButton _btnCancel = new cLabelButton()
        {
            Text = AppResources.Cancel,
            TextColor = Cst.COLOR_CALENDAR_HIGHLIGHT,
            HorizontalOptions = LayoutOptions.End,
        };
        
        [Obsolete("Next to remove as whole method is commented?")]
        void Search(string q)
        {
        }

        /// <summary>
        /// Re-fits the search bar to a new width, keeping the same 100-unit margin as the
        /// constructor.
        /// </summary>
        public void Render(double width)
        {
            _search.WidthRequest = width - 100;
        }

        /// <summary>
        /// Date heading row; the pattern gives a two-digit day, a dot, the full month name in the
        /// current culture, and the year.
        /// </summary>
        private StackLayout GetDateCell(DateTime dt)
        {
            StackLayout t = new StackLayout
            {
                BackgroundColor = Cst.COLOR_CALENDAR_HEADER_BG,
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(15, 5),
                Spacing = 0,
                Children =
                {
                    new LULabel
                    {
                        Text = dt.ToString("dd. MMMM yyyy"),
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        TextColor = Cst.COLOR_TEXT_FG,
                        VerticalTextAlignment = TextAlignment.Center
                    }
                }
            };

            return t;
        }

        
        /// <summary>
        /// Event row: a left column with start and end times, a one-unit highlight bar, then the
        /// bold event name. The start uses "H:mm" and the end "HH:mm", so an event from 9:05 to
        /// 9:30 reads 9:05 and 09:30.
        /// </summary>
        private StackLayout GetSearchCell(EventModel ev)
        {
            var t = new StackLayout
            {
                Padding = new Thickness(20, 10, 10, 10),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Start,
                Children =
                {
                    new LULabel
                    {
                        Text = ev.StartDate.ToString("H:mm"),
                        TextColor = Color.FromHex("999999"),
                        HorizontalOptions = LayoutOptions.EndAndExpand,
                        VerticalTextAlignment = TextAlignment.Center,
                    },
                    new LULabel
                    {
                        Text = ev.EndDate.ToString("HH:mm"),
                        TextColor = Color.FromHex("999999"),
                        HorizontalOptions = LayoutOptions.EndAndExpand,
                        VerticalTextAlignment = TextAlignment.Center,
                    }
                }
            };

            var c = new StackLayout
            {
                Padding = new Thickness(10),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    new LULabel
                    {
                        Text = ev.Name,
                        FontSize = 15,
                        LineBreakMode = LineBreakMode.WordWrap,
                        VerticalOptions = LayoutOptions.Start,
                        FontFamily = Setting.Instance.FontFamilyBold,
                        TextColor = Cst.COLOR_TEXT_FG,
                        VerticalTextAlignment = TextAlignment.Center
                    },
				}
            };

            var g = new StackLayout
            {
                BackgroundColor = Color.White,
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(15, 0),
                Spacing = 0,
                Children =
                {
                    t,
                    new BoxView
                    {
                        WidthRequest = 1,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        BackgroundColor = Cst.COLOR_CALENDAR_HIGHLIGHT,
                    },
                    c,
                }
            };

            // A double tap opens the event by its id, and the popup list is hidden only after that
            // call has finished.
            g.GestureRecognizers.Add(new TapGestureRecognizer
            {
                NumberOfTapsRequired = 2,
                Command = new Command(async () =>
                {
                    await _cal.EventTappedHandler(ev.Id);
                    _cal.PopupList.Hide();
                })
            });

            return g;
        }

        /// <summary>
        /// Moves keyboard focus into the search bar.
        /// </summary>
        public void FocusSearch()
        {
            _search.Focus();
        }
    }
}
