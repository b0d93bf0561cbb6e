/*
 * Builds one search-result section: a colored header naming the object type and result count, then
 * the rows in data laid out as a table, a single-column list or a two-column list, chosen by
 * layout. When the view model or the data is null, only the header with resultsMessage appears.
 * Tapping the header hides or shows the body. Tapping a truncated header opens the full list page
 * for the same object type and search text. Tapping a row that has an "Id" opens its detail page
 * through the lockout lock.
 */
using System;
using Xamarin.Forms;
using System.Collections.Generic;
using System.Threading.Tasks;
using xpulsar.CustomRenderedControls;
using Newtonsoft.Json;
using System.Reactive.Subjects;
using xpulsar.Util;
using xpulsar.Views.Controls;
using System.Collections.Concurrent;

namespace xpulsar.Views {
    /// <summary>
    /// Implements ILockout so the tap commands built in OpenDetail can run their navigation through
    /// this.AcquireLockAsync.
    /// </summary>
    public class ObjectSearchResult : StackLayout, ILockout {

		public ObjectSearchResult(GlobalSearchListPageViewModel ovm, IReadOnlyList<IDictionary<string, string>> data, bool resultsTruncated,
								  SearchLayoutMode layout, string resultsMessage = null, string searchText = null)
		{
            // If either is null there is nothing to lay out: the header shows resultsMessage,
            // masterView stays null, and only the header is added to the section.
            bool noResult = ovm == null || data == null;
            // margin (5) spaces the header and the cells, and padding is three times that (15),
            // used to indent list rows horizontally.
            double margin = 5;
            double padding = margin * 3;

            // For example, a plural label of "Accounts" with 25 rows gives "Accounts (25)". When
            // truncated, the count is followed inside the parentheses by the lowercased
            // ResultsTruncated resource text.
            string headerText = noResult ? resultsMessage : resultsTruncated ? $"{ovm.ObjectInfo.LabelPlural()} ({data.Count} {(global::Resources.AppResources.ResultsTruncated.ToLower())})" : $"{ovm.ObjectInfo.LabelPlural()} ({data.Count})";
            var lblHeader = new xpulsar.CustomRenderedControls.LULabel
			{
				Text = headerText,
				TextColor = Color.White,
				FontSize = 18,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalTextAlignment = TextAlignment.Center
			};
			// Underlining marks a truncated header as tappable. The tap opens an ObjectListPage
			// with a fresh view model for the same object type, seeded with the original search
			// text, so the full result set can be browsed.
			if( resultsTruncated )
			{
				lblHeader.IsUnderlined = true;
				lblHeader.GestureRecognizers.Add( new TapGestureRecognizer()
				{
					Command = new Command( async () => {
												var searchVM = new GlobalSearchListPageViewModel( ovm.ObjectInfo.ObjectType ) { InitialSearchText = searchText };
												await xpulsar.Navigation.LUNavigation.PushAsync( new ObjectListPage(searchVM, true) );
											})
				});
			}
            var header = new StackLayout
            {
                BackgroundColor = Setting.Instance.PulsarBlueColor,
                Padding = margin,
                Spacing = 0
            };
			header.Children.Add( lblHeader );

			// Set by the layout switch below. The header's toggle command reads it only when
			// tapped, after construction has finished.
			View masterView = null;
            if ( noResult == false)
			{
				var exposedNameField = ovm.GetExposedNameField();

				// The first tap collapses the body and greys the header. The next tap restores the
				// blue header with white text.
				header.GestureRecognizers.Add( new TapGestureRecognizer()
				{
					Command = new Command( () => 
					{
						if( masterView.IsVisible )
						{
							masterView.IsVisible = false;
							lblHeader.TextColor = Color.FromHex("888");
							header.BackgroundColor = Cst.COLOR_CALENDAR_HEADER_BG;
						}
						else
						{
							masterView.IsVisible = true;
							header.BackgroundColor = Setting.Instance.PulsarBlueColor;
							lblHeader.TextColor = Color.White;
						}
                    })
				} );

                switch (layout)
                {
                    case SearchLayoutMode.table:
                        // The grid's grey background shows through the one-unit row spacing, which
                        // draws lines between the white cells. Column spacing 0 leaves no vertical
                        // lines.
                        var grid = new Grid
                        {
                            BackgroundColor = Color.FromHex("888"),
                            RowSpacing = 1,
                            ColumnSpacing = 0,
                            RowDefinitions = {
                                { new RowDefinition { Height = new GridLength(1, GridUnitType.Star) } } },
                            ColumnDefinitions = {
                                { new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) } } },
                        };
                        masterView = grid;

                        // Header
                        int col = 0;
                        // Row 0 holds the column labels, one column per entry of ListLabels, with
                        // col advancing left to right.
                        foreach (string list in ovm.ListLabels)
                        {
                            grid.Children.Add(new ContentView { BackgroundColor = Color.White, 
                                                                Padding = margin, 
                                                                Content = new LULabel
                                                                {
                                                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                                                    Text = list,
                                                                    TextColor = Cst.COLOR_TEXT_FG,
                                                                    FontSize = 13,
                                                                    FontFamily = Setting.Instance.FontFamilyBold,
                                                                    LineBreakMode = LineBreakMode.TailTruncation,
                                                                    VerticalTextAlignment = TextAlignment.Center,
                                                                    BackgroundColor = Color.White,
                                                                }
                                                              }, col++, 0);
                        }

                        // Data row r goes into grid row r + 1 because row 0 holds the label
                        // header.
                        for (var r = 0; r < data.Count; r++)
                        {
                            col = 0;
                            var rowData = data[r];
                            var exposedName = false;

                            foreach (string list in ovm.ListFields)
                            {
                                var field = new LULabel(new LabelData(list, rowData, ovm.ObjectInfo))
                                {
                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                    FontSize = 13,
                                    LineBreakMode = LineBreakMode.TailTruncation,
                                    VerticalTextAlignment = TextAlignment.Center,
                                    BackgroundColor = Color.White
                                };

                                // Only the first field of each row gets an AutomationId, built
                                // from that field's value in the row. If the key is missing, the
                                // value is null and the id ends right after the dash.
                                if (!exposedName)
                                {
                                    rowData.TryGetValue(list, out string label);
                                    field.AutomationId = $"SearchCell-{label}";
                                    exposedName = true;
                                }

                                grid.Children.Add(new ContentView { BackgroundColor = Color.White, Padding = margin, Content = field }, col++, r + 1);

                                // Each cell of a row with an Id gets its own tap recognizer, so
                                // tapping anywhere in the row opens the same detail page. Rows
                                // without an Id are not tappable.
                                if (rowData.TryGetValue("Id", out string id))
                                {
                                    field.GestureRecognizers.Add(OpenDetail(id));
                                }
                            }
                        }
                        break;
                    // One block per row: the field matching the exposed name field becomes a
                    // larger title, and every other field becomes a label/value pair stacked
                    // beneath it.
                    case SearchLayoutMode.oneCol:
                        var all = new StackLayout();
                        all.BackgroundColor = Color.White;
                        all.Padding = 0;
                        masterView = all;

                        for (var r = 0; r < data.Count; r++)
                        {
                            var rowData = data[r];
                            var top = new StackLayout() { Padding = new Thickness(padding, margin), Spacing = margin, Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.FillAndExpand, BackgroundColor = Color.White };

                            if (rowData.TryGetValue("Id", out string id))
                            {
                                top.GestureRecognizers.Add(OpenDetail(id));
                            }
                            // The title starts empty and gets text only if ListFields contains the
                            // exposed name field.
                            var lblTitle = new LULabel { FontSize = 16, TextColor = Cst.COLOR_TEXT_FG, VerticalTextAlignment = TextAlignment.Center } ;
                            top.Children.Add(lblTitle);

                            // Other fields get appended
                            for (var c = 0; c < ovm.ListFields.Count; c++)
                            {
                                string fieldName = ovm.ListFields[c];
                                string fieldLabel = ovm.ListLabels[c];
                                // The indexer needs every row to contain a key for each entry of
                                // ListFields, and ListLabels must have at least as many entries as
                                // ListFields.
                                string fieldValue = rowData[fieldName];

                                if ( fieldName == exposedNameField )
                                {
                                    lblTitle.Text = fieldValue;
                                }
                                else
                                {
                                    top.Children.Add( new StackLayout {
                                                   Orientation = StackOrientation.Horizontal,
                                                   Children = {
                                                        new LULabel { WidthRequest= 100, Text = fieldLabel, FontSize = 13, LineBreakMode = LineBreakMode.TailTruncation, VerticalTextAlignment = TextAlignment.Center, TextColor = Color.FromHex("777") },
											            new LULabel { HorizontalOptions = LayoutOptions.FillAndExpand, Text = fieldValue, FontSize = 13, LineBreakMode = LineBreakMode.TailTruncation, VerticalTextAlignment = TextAlignment.Center, TextColor = Color.FromHex("323232") }
										            },
									           } );
								}
							}

							// Separators go only between rows, so n rows get n - 1 lines.
							if (r > 0) // Add separator if this isn't the first row
							{
								all.Children.Add(new cHorizontalLine());
							}
							all.Children.Add(top);
						}
                        break;
                    case SearchLayoutMode.twoCol:
                        // Usable width is the screen width minus the row's left and right padding
                        // of 15 each. For example, 375 - 30 = 345, split evenly so each column
                        // requests 172.5.
                        double columWidth = App.ScreenWidth - (padding * 2);
                        var all2 = new StackLayout();
                        all2.BackgroundColor = Color.White;
                        all2.Padding = 0;
                        masterView = all2;

                        for (var r = 0; r < data.Count; r++)
                        {
                            var rowData = data[r];

                            var top = new StackLayout() { Padding = new Thickness(padding, margin), Spacing = 0, Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.FillAndExpand, BackgroundColor = Color.White };
                            if (rowData.TryGetValue("Id", out string id))
                            {
                                top.GestureRecognizers.Add(OpenDetail(id));
                            }

                            var lblTitle = new LULabel { FontSize = 16, TextColor = Cst.COLOR_TEXT_FG, VerticalTextAlignment = TextAlignment.Center };
                            // The title sits in its own stack with 5 units of bottom padding,
                            // which separates it from the two columns below.
                            top.Children.Add(new StackLayout { Children = { lblTitle }, Padding = new Thickness(0, 0, 0, 5), Spacing = 0 });

                            // two column grid region
                            var colLeft = new StackLayout { WidthRequest = columWidth / 2, Spacing = 5, Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.FillAndExpand };
                            var colRight = new StackLayout { WidthRequest = columWidth / 2, Spacing = 5, Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.FillAndExpand };

                            top.Children.Add(new StackLayout
                            {
                                Children = { colLeft, colRight },
                                Orientation = StackOrientation.Horizontal,
                                WidthRequest = columWidth / 2,
                                Padding = 0,
                                Spacing = 0,
                                HorizontalOptions = LayoutOptions.FillAndExpand});

                            // Other fields get appended
                            int colCount = 0; 
                            for (var c = 0; c < ovm.ListFields.Count; c++)
                            {
                                string fieldName = ovm.ListFields[c];
                                string fieldLabel = ovm.ListLabels[c];
                                string fieldValue = rowData[fieldName];

                                if (fieldName == exposedNameField)
                                {
                                    lblTitle.Text = fieldValue;
                                }
                                else
                                {
                                    var fieldRow = new StackLayout
                                    {
                                        Orientation = StackOrientation.Horizontal,
                                        Children = {
                                                        new LULabel { WidthRequest= 100, Text = fieldLabel, FontSize = 13, LineBreakMode = LineBreakMode.TailTruncation, VerticalTextAlignment = TextAlignment.Center, TextColor = Color.FromHex("777"), BackgroundColor = Color.Blue },
											            new LULabel { HorizontalOptions = LayoutOptions.FillAndExpand, Text = fieldValue, FontSize = 13, LineBreakMode = LineBreakMode.TailTruncation, VerticalTextAlignment = TextAlignment.Center, TextColor = Color.FromHex("323232"), BackgroundColor = Color.Yellow }
                                                    }
                                    };
                                    // colCount counts only non-title fields, so these alternate
                                    // left, right, left no matter where the title falls in
                                    // ListFields. With four fields and the title second, fields
                                    // one and four go left and field three goes right.
                                    if (colCount % 2 == 0 ) // left or right column?
                                        colLeft.Children.Add( fieldRow );
                                    else
                                        colRight.Children.Add( fieldRow );

                                    colCount++;
								}
							}

							if (r > 0) // Add separator if this isn't the first row
							{
								all2.Children.Add(new cHorizontalLine());
							}
							all2.Children.Add(top);
						}
                        break;
                }
            }

			// The section stacks the header above the body with no gaps. The body is added only
			// when a layout case produced one.
			Orientation = StackOrientation.Vertical;
			Padding = 0;
			Spacing = 0;
			Children.Add( header );

			if ( masterView != null )
				Children.Add( masterView );

			// Clipping stops children from drawing outside the section's bounds.
			IsClippedToBounds = true;
		}

		/// <summary>
		/// Thin async wrapper over ViewUtil.DetailPageForObject, used by the tap command that
		/// OpenDetail builds.
		/// </summary>
		async Task<Page> DetailPageForObject( string objId )
		{
			return await ViewUtil.DetailPageForObject( objId );
		}

		/// <summary>
		/// Each call creates a new single-tap recognizer, so every tappable element holds its own
		/// command bound to that id. Nothing is pushed when the lookup does not yield a Page,
		/// including when it returns null.
		/// </summary>
		TapGestureRecognizer OpenDetail( string id )
		{
			return new TapGestureRecognizer()
			{
				Command = new Command( async () => 
				{
					// We need a lock to cover the time it takes to retrieve metadata and/or data for the page.
					await this.AcquireLockAsync( async () =>
					{
					    // View for detail page
					    if ( await DetailPageForObject( id ) is Page detailPage )
						    await xpulsar.Navigation.LUNavigation.PushAsync( detailPage );
					});
                }),
                NumberOfTapsRequired = 1
			};
		}
	}
#pragma warning restore CS4014
} // namespace
