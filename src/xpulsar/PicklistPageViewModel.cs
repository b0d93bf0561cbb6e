/*
 * Supplies picklist rows to PicklistPage from one of two sources. When ResultsCXR is already set,
 * the base class's data source is used unchanged. Otherwise the static Items list is wrapped once
 * into a paged, virtualizing collection on first read. ListFields and ListLabels both default to a
 * single field named by _itemName. Selection and cancel are forwarded to callbacks that the caller
 * assigns.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using xpulsar.Util;
using AlphaChiTech.Virtualization;
using Newtonsoft.Json;

namespace xpulsar
{
    /// <summary>
    /// 
    /// </summary>
    public class PicklistPageViewModel : ListPageViewModel, IPicklistPageViewModel
    {
        //---------- CONSTANTS ----------//
        #region CONSTANTS

        public static string kPicklistItemAllText = $"({Resources.AppResources.All})";
        /// <summary>
        /// The All and None display strings are the resource text wrapped in parentheses.
        /// </summary>
        public static string kPicklistItemNilText = $"({Resources.AppResources.None})";

        #endregion

        //---------- FIELDS ----------//
        #region FIEDLS

        protected List<IDictionary<string, string>> _items;

        /// <summary>
        /// Default row key for the displayed value; it is read only when ListFields is first built,
        /// so changing ItemName afterwards does not alter an already built list.
        /// </summary>
        protected string _itemName;

        protected List<string> _listFields;

        #endregion

        //---------- PROPERTIES ----------//
        #region PROPERTIES

        /// <summary>
        /// 
        /// </summary>
        public Action<IDictionary<string, string>> selectedPicklistItem { get; set; }

        /// <summary>
        /// Run by the page's top-left Cancel action.
        /// </summary>
        public Action cancelAction { get; set; }

        #endregion

        //---------- CONSTRUCTOR ----------//
        #region CONSTRUCTOR
        public PicklistPageViewModel(string sobjectType = "") : base(sobjectType)
        {
            _itemName = "ItemName";
        }

        #endregion

        //---------- PROPERTIES ----------//
        #region PROPERTIES

        /// <summary>
        /// 
        /// </summary>
        public List<IDictionary<string, string>> Items
        {
            get
            {
                // With no static list but a ResultsCXR present, each read returns a new list built
                // from the cache, so changes made to the returned list are not kept.
                if ((_items == null) && (ResultsCXR != null))
                {
                    return new List<IDictionary<string, string>>(ResultsCXR.cache());
                }
                return _items;
            }
            set
            {
                _items = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public override VirtualizingObservableCollection<IDictionary<string, string>> ListDataSource
        {
            get
            {
                // If there is a ResultsCXR this is a multi-keyprefix picklist and our datasource has already been loaded
                if(_resultsCXR != null)
                {
                    // The base class supplies the collection when ResultsCXR is set.
                    return base.ListDataSource;
                }

                // Else, this is a single object picklist and we need to build a datasource out of a static list
                if (_listDataSource == null && _initialized)
                {
                    IsLoading = true;

                    // Items are fetched and paged in blocks of 100, so for example 250 items are
                    // split into pages of 100, 100 and 50.
                    var paginationManager =
                        new PaginationManager<IDictionary<string, string>>(
                            new PicklistSource(Items),
                            pageReclaimer: null,
                            comparer: null,
                            fetchSize: 100,
                            pageSize: 100,
                            maximumPages: -1,
                            coldReclaimSeconds: -1,
                            sectionName: ""
                        );

                    _listDataSource =
                        new VirtualizingObservableCollection<IDictionary<string, string>>(
                            paginationManager
                        );
                    _listDataSource.SupressEventErrors = true;

                    // IsLoading is raised and lowered within this single synchronous getter.
                    IsLoading = false;
                }
                return _listDataSource;
            }

            set
            {
                // Raising the change notification makes the bound ListView pick up the new
                // collection.
                _listDataSource = value;
                OnPropertyChanged("ListDataSource");
            }
        }

        public string ItemName
        {
            get
            {
                return _itemName;
            }
            set
            {
                _itemName = value;
            }
        }

        public override List<string> ListFields
        {
            get
            {
                if(_listFields == null)
                {
                    // Built lazily as a one-entry list holding the current item name.
                    _listFields = new List<string> { _itemName };
                }
                return _listFields;
            }
        }

        public override List<string> ListLabels
        {
            get
            {
                // Returns the very same list instance as ListFields, so labels and fields are
                // always identical here.
                if (_listFields == null)
                {
                    _listFields = new List<string> { _itemName };
                }
                return _listFields;
            }
        }

        ///   where clause for query into DB. This gets set before calling into buildListDataSource
        public string WhereClause { get; set; }

        #endregion

        //---------- METHODS ----------//
        #region METHODS

        /// <summary>
        /// 
        /// </summary>
        /// <param name="item"></param>
        public virtual void DidSelectPicklistItem(IDictionary<string, string> item)
        {
            // Invokes the callback directly, so selectedPicklistItem must be assigned before any
            // row can be selected.
            selectedPicklistItem(item);
        }

        #endregion
    }
}
