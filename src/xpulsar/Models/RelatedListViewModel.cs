/*
 * Builds one related list for the page model it is given. It reads the query clauses for the
 * selected list view from that page model and writes them into the results controller taken from
 * the session. It then exposes a paginated, virtualized collection of RelatedObjectViewModel rows,
 * along with a title, icon and header row, as bindable properties. The constructor order matters:
 * the data source must exist before LoadRelatedObjects resets it, and ObjectTitle must be set
 * before UpdateTitleLabel builds the "Title (count)" text. A sort-order change on the page model
 * reloads the query, and a count change from the pagination manager refreshes the title. Each
 * event subscription made here is undone through AddDisposable.
 */
using System;
using AlphaChiTech.Virtualization;
using Xamarin.Forms;
using xpulsar.CustomRenderedControls;
using xpulsar.ListViews;
using xpulsar.UIHelpers;
using xpulsar.Util;

namespace xpulsar.Models
{
	public class RelatedListViewModel : PulsarBaseViewModel
	{
        /// <summary>
        /// These properties are instance fields, not static ones, so each view model creates its
        /// own property objects; the wrapper properties further down read and write through them.
        /// </summary>
        public readonly BindableProperty ObjectTitleProperty =
            BindableProperty.Create(nameof(ObjectTitle), typeof(string), typeof(RelatedListViewModel));
        public readonly BindableProperty ObjectTitleWithCountProperty = 
            BindableProperty.Create(nameof(ObjectTitleWithCount), typeof(string), typeof(RelatedListViewModel));
        public readonly BindableProperty ObjectIconViewProperty = 
            BindableProperty.Create(nameof(ObjectIconView), typeof(View), typeof(RelatedListViewModel));
        public readonly BindableProperty HeaderViewProperty = 
            BindableProperty.Create(nameof(HeaderView), typeof(View), typeof(RelatedListViewModel));
        public readonly BindableProperty RelatedListDataSourceProperty = 
            BindableProperty.Create(nameof(RelatedListDataSource), 
                                    typeof(VirtualizingObservableCollection<RelatedObjectViewModel>), 
                                    typeof(RelatedListViewModel));

        /// <summary>
        /// SuperModel supplies labels, list view definitions, clauses and header data. ParentView
        /// is never assigned here, yet RefreshCommand dereferences it, so it must be set before a
        /// refresh runs.
        /// </summary>
        public readonly RelatedListPageViewModel SuperModel;
        public SObjectViewModel ParentView;

        public event EventHandler ShowRelatedListEvent;
        public event EventHandler HideRelatedListEvent;
        public event SelectedItemChangedHandler RelatedObjectSelectedEvent;
        private bool _isRefreshing = false;
        private bool _enablePullToRefresh = true;
        private bool _isDeleteEnabled = false;


        public RelatedListViewModel(RelatedListPageViewModel superModel)
        {
            SuperModel = superModel;
            // The page model holds a reference to this handler until it is removed, so the removal
            // is registered to run when this view model is disposed.
            superModel.UpdateSortOrderEvent += UpdateSortOrder;
            this.AddDisposable(() =>
            {
                superModel.UpdateSortOrderEvent -= UpdateSortOrder;
            });
            
            // This must come before LoadRelatedObjects, which calls ResetAsync on this collection,
            // and before UpdateTitleLabel, which reads its Count.
            SetValue(RelatedListDataSourceProperty, CreateDataSource());
            // The title is set before UpdateTitleLabel runs, so the first "Title (count)" text
            // already carries the label.
            SetValue(ObjectTitleProperty, SuperModel.Label);
            LoadRelatedObjects();
            UpdateTitleLabel();
            
            var iconLabel = PulsarStyle.IconLabel(RelatedListIcon(), PulsarStyle.RelatedObjectIconSize);
            SetValue(ObjectIconViewProperty, iconLabel);
            
            SetValue(HeaderViewProperty, GetHeaderLayout());
        }

        #region Data Source Methods

        /// <summary>
        /// Chains three layers: RelatedObjectListSource reads through the results controller and
        /// the page model, PaginationManager pages that source, and the virtualizing collection
        /// pages on demand from the manager.
        /// </summary>
        protected VirtualizingObservableCollection<RelatedObjectViewModel> CreateDataSource()
        {
            var superModel = this.SuperModel;
            var src = new RelatedObjectListSource(ResultsCXR, superModel);
            var pages = new PaginationManager<RelatedObjectViewModel>(src);
            // Each time the item count changes, the title is refreshed, which keeps the count in
            // the title current after an asynchronous reload.
            pages.CountChanged += PaginationManager_CountChanged;
            this.AddDisposable(() =>
            {
                pages.CountChanged -= PaginationManager_CountChanged;
            });
            var collection = new VirtualizingObservableCollection<RelatedObjectViewModel>(pages)
            {
                SupressEventErrors = true
            };
            return collection;
        }

        private void PaginationManager_CountChanged(object sender, CountChangedEventArgs args)
        {
            UpdateTitleLabel();
        }

        private void UpdateSortOrder(object sender, EventArgs e)
        {
            LoadRelatedObjects();
        }

        /// <summary>
        /// Index 0 of the "Select" and "Where" lists is the main query and index 1, when present,
        /// is a union query. For example, two Select entries set both the select and the union
        /// select clause. The "Select", "Where" and "Sort" keys are expected to hold at least one
        /// entry each.
        /// </summary>
        public void LoadRelatedObjects()
        {
            var model = this.SuperModel;
            var listViewDictionary = model.GetListViewDictList(model.SelectedListViewIndex);
            var selectClause = listViewDictionary["Select"][0];
            ResultsCXR.setSelectClause(selectClause);
            if (listViewDictionary["Select"].Count > 1)
            {
                var unionSelect = listViewDictionary["Select"][1];
                ResultsCXR.setUnionSelectClause(unionSelect);
            }

            var fromClause = model.BuildFromClauseForRelatedList();
            ResultsCXR.setFromClause(fromClause[0]);
            if (fromClause.Count > 1)
            {
                ResultsCXR.setUnionFromClause(fromClause[1]);
            }

            var whereClause = listViewDictionary["Where"][0];
            // appendFilterWhereClause can replace the clause through ref. If it comes back null,
            // setWhereClause is skipped and the controller keeps whatever where clause it already
            // held.
            model.appendFilterWhereClause(ref whereClause);
            if (whereClause != null)
            {
                ResultsCXR.setWhereClause(whereClause);
            }

            if (listViewDictionary["Where"].Count > 1)
            {
                var unionWhere = listViewDictionary["Where"][1];
                model.appendFilterWhereClause(ref unionWhere);
                if (unionWhere != null)
                {
                    ResultsCXR.setUnionWhereClause(unionWhere);
                }
            }


            var orderClause = model.AddTableNameToOrderClause(listViewDictionary["Sort"]);
            ResultsCXR.setOrderByClause(orderClause);
            // ResetAsync is not awaited, so the title set on the next line may still show the old
            // count. The CountChanged handler then updates it again.
            RelatedListDataSource.ResetAsync();
            UpdateTitleLabel();
        }
        
        #endregion

        #region Header

        /// <summary>
        /// Only one 30-unit row is defined. GetHeaderLayout adds the columns implicitly by placing
        /// labels at increasing column indexes.
        /// </summary>
        protected Grid CreateHeaderRowGrid()
        {
            var defaultColumnSpacing = 16;
            var grid = new Grid
            {
                RowDefinitions = {new RowDefinition {Height = 30}},
                ColumnSpacing = defaultColumnSpacing,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(8, 4)
            };
            return grid;
        }

        
        protected LULabel LabelForLabelData(LabelData labelData)
        {
            // Labels with links are blue and all others use the main text color. Every label is
            // bold and truncated at the tail.
            var label = new LULabel(labelData)
            {
                TextColor = labelData.IsLinkEnabled ? Setting.Instance.PulsarBlueColor : PulsarStyle.MainTextColor,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                FontFamily = PulsarStyle.MainTextFontFamily,
                FontSize = Setting.Instance.horizontalCellFontSize,
                FontAttributes = FontAttributes.Bold,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            return label;
        }
        
        /// <summary>
        /// Places one label per LabelData from left to right in row 0. For example, three items go
        /// to columns 0, 1 and 2, and only the link-enabled ones get a tap handler.
        /// </summary>
        protected Layout GetHeaderLayout()
        {
            var model = this.SuperModel;
            var info = model.GetHeaderLabelDataList();
            var grid = CreateHeaderRowGrid();
            var index = 0;
            foreach (var item in info)
            {
                var label = LabelForLabelData(item);
                if (item.IsLinkEnabled)
                {
                    AddLinkTapToLabel(label, item);
                }
                grid.Children.Add(label, index++, 0);
            }
            return grid;
        }


        protected void AddLinkTapToLabel(LULabel label, LabelData labelData)
        {
            var labelTap = new TapGestureRecognizer();
            EventHandler labelTap_Tapped = (sender, eventArgs) =>
            {
                // A LabelData with no TapAction makes the tap do nothing.
                labelData.TapAction?.Invoke();
            };
            labelTap.Tapped += labelTap_Tapped;
            this.AddDisposable(() =>
            {
                labelTap.Tapped -= labelTap_Tapped;
            });
            label.GestureRecognizers.Add(labelTap);
        }

        #endregion

        protected IResultsController _resultsCXR;

        /// <summary>
        /// Fetches the controller from the session on first use. If the session returns null, an
        /// error is logged and null is returned; because the field stays null, the next access
        /// tries again. LoadRelatedObjects calls this controller without a null check.
        /// </summary>
        protected IResultsController ResultsCXR
        {
            get
            {
                if (_resultsCXR == null)
                {
                    _resultsCXR = App.currentSession.getResultsController();
                    if (_resultsCXR == null)
                    {
                        log.Error("RelatedListModel has no datasource!");
                    }
                }
                return _resultsCXR;
            }
        }

        #region MVVM methods

        public string ObjectType => SuperModel.ObjectInfo.ObjectType;
        public string ParentObjectType => SuperModel.ParentObjectType;

        public string ObjectTitle
        {
            get => (string) GetValue(ObjectTitleProperty);
            set => SetValue(ObjectTitleProperty, value);
        }
        
        public string ObjectTitleWithCount
        {
            get => (string) GetValue(ObjectTitleWithCountProperty);
            set => SetValue(ObjectTitleWithCountProperty, value);
        }

        public View ObjectIconView
        {
            get => (View) GetValue(ObjectIconViewProperty);
            set => SetValue(ObjectIconViewProperty, value);
        }

        public View HeaderView
        {
            get => (View) GetValue(HeaderViewProperty);
            set => SetValue(HeaderViewProperty, value);
        }

        public VirtualizingObservableCollection<RelatedObjectViewModel> RelatedListDataSource
        {
            get => (VirtualizingObservableCollection<RelatedObjectViewModel>) GetValue(RelatedListDataSourceProperty);
            set => SetValue(RelatedListDataSourceProperty, value);
        }

        /// <summary>
        /// These setters raise a change notification on every assignment, even when the value does
        /// not change.
        /// </summary>
        public bool EnablePullToRefresh
        {
            get => _enablePullToRefresh;
            set
            {
                _enablePullToRefresh = value;
                OnPropertyChanged(nameof(EnablePullToRefresh));
            }
        }

        public bool IsRefreshing
        {
            get => _isRefreshing;
            set
            {
                _isRefreshing = value;
                OnPropertyChanged(nameof(IsRefreshing));
            }

        } 

        public bool IsDeleteEnabled
        {
            get => this._isDeleteEnabled;

            set
            {
                this._isDeleteEnabled = value;
                OnPropertyChanged(nameof(this.IsDeleteEnabled));
            }
        }

        /// <summary>
        /// A new Command is created each time this property is read. IsRefreshing stays true while
        /// the parent view's pull-to-refresh is awaited.
        /// </summary>
        public System.Windows.Input.ICommand RefreshCommand =>
            new Command(async () =>
            {
                IsRefreshing = true;
                await ParentView.HandlePullToRefreshAsync();
                IsRefreshing = false;
                OnPropertyChanged(nameof(IsRefreshing));
            });

        #endregion

        #region Event Handlers
        
        /// <summary>
        /// Subscribers receive this view model as the sender.
        /// </summary>
        public virtual void OnShowRelatedList(EventArgs args)
        {
            ShowRelatedListEvent?.Invoke(this, args);
        }

        public virtual void OnHideRelatedList(EventArgs args)
        {
            HideRelatedListEvent?.Invoke(this, args);
        }
        
        public virtual void OnRelatedObjectSelectedHandler(SelectedItemChangedEventArgs args)
        {
            RelatedObjectSelectedEvent?.Invoke(this, args);
        }

        public LightningBaseIcon RelatedListIcon()
        {
            return PulsarStyle.IconForObjectType(ObjectType, ParentObjectType);
        }

        /// <summary>
        /// For example, an ObjectTitle of "Contacts" and a Count of 12 give "Contacts (12)".
        /// </summary>
        protected void UpdateTitleLabel()
        {
            var newTitle = $"{ObjectTitle} ({RelatedListDataSource.Count})";
            SetValue(ObjectTitleWithCountProperty, newTitle);
        }

        #endregion
    }
}
