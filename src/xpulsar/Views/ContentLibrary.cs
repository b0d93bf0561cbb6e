/*
 * Implements a content library page that shows a row of folders above a list of files, with live
 * search and a row for acting on several checked files at once. On first appearance it either
 * waits for a document sync (when online) or refreshes at once (when offline). refreshUI rebuilds
 * the cached _allFiles from DocumentUtil and calls DrawLayout, which rebuilds the folder strip and
 * reselects a folder. SelectFolder and Search both filter _allFiles and replace
 * _fileScroll.Content, which the checkbox toggle and multi-apply button then read back. Sending
 * files collects local paths or server links, asks for a recipient type, pushes a multi-select
 * page, emails the recipients and can open a prefilled Task record describing the send.
 */
using Garnovia;
using Salesforce;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using xpulsar.Models;
using xpulsar.Navigation;
using Resources;
using xpulsar.Util;
using xpulsar.Views.Controls;
using xpulsar.ViewModels;

namespace xpulsar.Views
{
    /// <summary>
    /// Page that owns the folder strip, search bar, multi-apply row and file list, and keeps the
    /// selected folder and cached file models between redraws.
    /// </summary>
    public class ContentLibrary : BaseLayout, IMessageObserver
    {
        /// <summary>
        /// Only UpdatedFiles yields files by folder. RecentFiles produces no folders or files, and
        /// LocalFiles produces folders but matches files by their local workspace name.
        /// </summary>
        public enum ContentLibraryTabState_t { RecentFiles, LocalFiles, UpdatedFiles };
        /// <summary>
        /// Starting in UpdatedFiles means folder names come from server folder names, and files are
        /// matched on ServerWorkspaceName.
        /// </summary>
        private ContentLibraryTabState_t tabState = ContentLibraryTabState_t.UpdatedFiles;

        /// <summary>
        /// ApplyToCurrentFiles casts the picker index straight to this enum, so index 0 is Download
        /// and index 1 is SendFiles.
        /// </summary>
        public enum MultiApplyAction_t { Download, SendFiles }
        /// <summary>
        /// Picker entries are added in this array's order, so it must stay aligned with
        /// MultiApplyAction_t, or the picker label will not match the action run.
        /// </summary>
        public readonly string[] MultiApplyActionDescription_t = { AppResources.DownloadUpdate, AppResources.SendFiles };

        RelativeLayout _mainLayout;
        StackLayout _folderStack;
        StackLayout _fileStack;
        LUSearchBarLayout _searchBar;
        ScrollView _folderScroll;
        ScrollView _fileScroll;
        /// <summary>
        /// Kept across redraws so DrawLayout can reselect the same folder after a refresh instead
        /// of jumping back to the first one.
        /// </summary>
        FolderLayout _selectedFolder;
        /// <summary>
        /// Rebuilt from scratch on every non-blank search.
        /// </summary>
        List<FileModel> _searchResult;
        /// <summary>
        /// True while the file list shows search results; a later blank search uses it to restore
        /// the plain folder listing only once.
        /// </summary>
        bool _IsSearch { get; set; }
        /// <summary>
        /// Read once in the constructor, so a later change to the setting is not seen by an
        /// existing page.
        /// </summary>
        bool ShouldEmailLink { get; set; }
        /// <summary>
        /// Set by the document sync callback; once true, later appearances of the page skip the
        /// sync wait and refresh.
        /// </summary>
        bool DocSyncFinishedOnce { get; set; }

        /// <summary>
        /// Every FolderLayout created by GetFolderStack is appended here, and SelectFolder walks
        /// this list to set selection state.
        /// </summary>
        List<FolderLayout> _folders = new List<FolderLayout>();
        /// <summary>
        /// Cache of all file models, replaced wholesale by refreshUI; all folder and search
        /// filtering reads from it.
        /// </summary>
        List<FileModel> _allFiles = new List<FileModel>();



        public ContentLibrary()
        {

            this.Title = AppResources.ContentLibrary;
            NavigationPage.SetHasNavigationBar(this, false);

            // The search bar receives the page itself, and its colour comes from the shared
            // settings instance.
            _searchBar = new LUSearchBarLayout(this)
            {
                BackgroundColor = Setting.Instance.PulsarBlueColor,

                AndroidHideDefaultMagnifyingIcon = true,

            };

            // Text changes run Search on every keystroke, so the list filters live, not only on
            // submit.
            _searchBar.TextChanged += OnSearchChanged;

            // The submit command runs the same Search as typing does, so pressing search
            // re-applies the current text.
            _searchBar.SearchCommand = new Command(() =>
            {
                Search(_searchBar.Text);
            });




            // A BoxView placeholder fills the folder scroll until DrawLayout replaces it with the
            // real folder stack.
            _folderScroll = new ScrollView()
            {
                AutomationId = "ScrollView_Folders",
                Orientation = ScrollOrientation.Horizontal,

                Content = new BoxView()
            };

            // Multi-Apply Row

            bool emailAsLink = false;
            // The local starts false and is passed by ref so the settings call can overwrite it
            // before it is copied into ShouldEmailLink.
            Setting.Instance.GetBoolSetting("pulsar.docs.shouldEmailLink", ref emailAsLink);
            ShouldEmailLink = emailAsLink;

            Layout<View> multiApplyRow = null;
            {
                // Toggling this checkbox checks or unchecks every file row currently shown,
                // including rows from a search result.
                Checkbox multiApplyToggle = new Checkbox(false, true) {
                    ParentDisposable = this,
                    TextColor = Setting.Instance.colorForLinks,
                    VerticalOptions = LayoutOptions.Center,
                    BorderColor = Setting.Instance.colorForLinks,
                    BorderWidth = 1,
                    AutomationId = "Checkbox_ApplyAll",
                };
                multiApplyToggle.CheckboxToggled += delegate(object sender, EventArgs e) 
                {
                    // Passes the checkbox's new state so all rows are set to match it, not flipped
                    // individually.
                    this.ToggleCheckboxAllFiles(multiApplyToggle.IsSelected);
                };


                // Picker choosing which multi-apply action the forward button runs.
                var multiApplyPicker = new LUPicker()
                {
                    ButtonColor = Color.Transparent,
                    TextColor = Setting.Instance.colorForLinks,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    AutomationId = "Picker_MultiSelect"
                };
                foreach (var choice in MultiApplyActionDescription_t) {
                    multiApplyPicker.Items.Add(choice);
                }
                // Preselects the first entry, Download, so a click works without touching the
                // picker.
                multiApplyPicker.SelectedIndex = 0;

                LUButton multiApplyButton = new LUButton(LightningUtilityIcon.UtilityForward)
                {
                    ParentDisposable = this,
                    TextColor = Setting.Instance.colorForLinks,
                    BackgroundColor = Color.Transparent,
                    AutomationId = "Button_MultiApply",
                    AndroidShrinkWrapHorizontal = true,
                    Padding = new Thickness(10, 0),
                };

                // The picker index is read when the button is clicked, not when the handler is
                // built, so the current choice is always used.
                EventHandler multiApplyButton_Clicked = async (sender, e) =>
                {
                    await this.ApplyToCurrentFiles(multiApplyPicker.SelectedIndex);
                };
                // Removing before adding keeps the handler attached exactly once, even if this
                // code runs again.
                multiApplyButton.Clicked -= multiApplyButton_Clicked;  // so we can clean up later with confidence
                multiApplyButton.Clicked += multiApplyButton_Clicked;

                // dangerously use <dispose> in scope to unwire event(s) when parent is disposed
                this.AddDisposable(() =>
                {
                    // Detaching on disposal stops the button from keeping a delegate that refers
                    // back to this page.
                    multiApplyButton.Clicked -= multiApplyButton_Clicked;
                });

                // Horizontal row holding the toggle, picker and button, pushed to the end of
                // whatever row contains it.
                multiApplyRow = new StackLayout()
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    Spacing = 10,
                    Padding = 1
                };
                multiApplyRow.Children.Add(multiApplyToggle);
                multiApplyRow.Children.Add(multiApplyPicker);
                multiApplyRow.Children.Add(multiApplyButton);


            }
            // End Multi-Apply Row

            cHorizontalLine xLine = new cHorizontalLine();

            _fileScroll = new ScrollView()
            {
                AutomationId = "ScrollView_Content_Library",
                Orientation = ScrollOrientation.Vertical
            };


            _mainLayout = new RelativeLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // The search bar is pinned at the top left and spans the full parent width; its height
            // is left to the control.
            _mainLayout.Children.Add(_searchBar, Constraint.Constant(0),
                                            Constraint.Constant(0),
                                            Constraint.RelativeToParent(parent => parent.Width)
                                            );

            // For phones, wrap the multi-apply row in its own stack, and put that under the folders row.
            // For tablet sized devices, they both fit in one row, so we'll put the multi-apply row into
            // the folders stack.
            var firstRowView = (Device.Idiom == TargetIdiom.Tablet || Device.Idiom == TargetIdiom.Desktop)
                ? (View)new StackLayout()
                {
                    // On tablets and desktops the folder scroll and multi-apply row share this
                    // single horizontal row.
                    Orientation = StackOrientation.Horizontal,
                    Children = {
                        _folderScroll,
                        multiApplyRow
                    }
                } : (View)_folderScroll;

            // The first row sits 10 units below the search bar and is fixed at 90 units tall.
            _mainLayout.Children.Add(firstRowView, Constraint.Constant(0),
                                            Constraint.RelativeToView(_searchBar, (p, pp) => pp.Height + 10),
                                            Constraint.RelativeToParent(parent => parent.Width), Constraint.Constant(90));

            View secondRowView;
            // On phones the multi-apply row is added as its own child 10 units below the folder
            // row, and becomes the anchor for the divider.
            if (Device.Idiom != TargetIdiom.Tablet && Device.Idiom != TargetIdiom.Desktop) {

                secondRowView = multiApplyRow;
                _mainLayout.Children.Add(multiApplyRow, Constraint.Constant(0),
                                         Constraint.RelativeToView(firstRowView, (p, pp) => pp.Y + pp.Height + 10),
                                         Constraint.RelativeToParent(parent => parent.Width));
            }
            else {
                // On tablets and desktops the combined first row is the anchor, because the
                // multi-apply row is already inside it.
                secondRowView = (View)firstRowView;
            }


            // The one-unit divider sits 10 units below whichever row is second, so its position
            // follows the device idiom chosen above.
            _mainLayout.Children.Add(xLine, Constraint.Constant(0),
                                            Constraint.RelativeToView(secondRowView, (p, pp) => pp.Y + pp.Height + 10),
                                            Constraint.RelativeToParent(parent => parent.Width), Constraint.Constant(1));

            // The file list starts at the bottom of the divider and takes the remaining height.
            // For example, with a parent height of 800 and the divider at Y 200 with height 1, the
            // list gets 800 − 201 = 599.
            _mainLayout.Children.Add(_fileScroll, Constraint.Constant(0),
                                            Constraint.RelativeToView(xLine, (pparent, el) => el.Y + el.Height),
                                            Constraint.RelativeToParent(parent => parent.Width),
                                            Constraint.RelativeToView(xLine, (parent, el) => parent.Height - (el.Y + el.Height))
                                            );


        }

        /// <summary>
        /// The first appearance loads data. Offline it refreshes straight from local data; online
        /// it shows an opening HUD and waits for the document sync callback.
        /// </summary>
        protected override async void OnAppearing() {
            base.OnAppearing();

            if (!DocSyncFinishedOnce) {
                if (!NetworkUtil.HasConnectivity()) {
                    await this.refreshUI();
                }
                else {
                    var hud = await ViewUtil.ShowHudIfPossible($"{AppResources.Open}…");
                    // The callback marks the sync as seen, starts refreshUI without awaiting it,
                    // and hides the opening HUD.
                    DocSyncAwaiter docSyncWaiter = new DocSyncAwaiter(delegate {
                        this.DocSyncFinishedOnce = true;
                        var _ = this.refreshUI();
                        hud?.Hide();
                    });
                }
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        /// <summary>
        /// Rebuilds the folder strip, then selects either the first folder (when nothing was
        /// selected) or the previously selected one by name, which also rebuilds the file list.
        /// </summary>
        protected override async Task DrawLayout()
        {
            await base.DrawLayout();

            _folderScroll.Content = GetFolderStack();

            if (_selectedFolder == null && _folders.Any())
            {

                // With no folders at all, neither branch runs and the file list keeps whatever
                // content it had.
                SelectFolder(_folders.First().FolderName);
            }
            else if (_selectedFolder != null)
            {
                SelectFolder(_selectedFolder.FolderName);
            }



            // Attaches the composed layout to the base layout's MainLayout after the folder and
            // file content are in place.
            MainLayout.Children.Add(_mainLayout);
        }

        /// <summary>
        /// Shows a loading HUD, rebuilds _allFiles from DocumentUtil's full file list, redraws on
        /// the main thread, then hides the HUD.
        /// </summary>
        private async Task refreshUI() {

            var hud = await ViewUtil.ShowHudIfPossible(AppResources.ExtendedWebView_ExtendedWebView_Loading___);

            // Replacing the cache here comes before the redraw so that DrawLayout and SelectFolder
            // filter the fresh file set.
            _allFiles = GenerateFileModels(DocumentUtil.GetAllFiles());

            await Hlp.MainThreadActionAsync(async () =>
            {
                await DrawLayout();
            });

            await ViewUtil.HideHudIfPossible();
        }

        /// <summary>
        /// Chooses the folder names shown for the current tab; RecentFiles and unknown states give
        /// an empty strip.
        /// </summary>
        private string[] FolderNamesForCurrentTabState() {
            switch (this.tabState) {
                case ContentLibraryTabState_t.RecentFiles:
                    return new string[0];
                case ContentLibraryTabState_t.LocalFiles:
                    return DocumentUtil.GetLocalFolderNames();
                case ContentLibraryTabState_t.UpdatedFiles:
                    return DocumentUtil.GetServerFolderNames();
                default:
                    return new string[0];
            }
        }

        /// <summary>
        /// Only UpdatedFiles returns files, by filtering on the selected folder's name, and that
        /// case needs _selectedFolder to be set.
        /// </summary>
        private List<FileModel> FilesForCurrentTabState() {
            switch (this.tabState) {
                case ContentLibraryTabState_t.RecentFiles:
                    return new List<FileModel>(0);
                case ContentLibraryTabState_t.LocalFiles:
                    return new List<FileModel>(0);
                case ContentLibraryTabState_t.UpdatedFiles:
                    var whichFiles = this.filterFilesByFolderName(_selectedFolder.FolderName);
                    return whichFiles;
                default:
                    return new List<FileModel>(0);
            }
        }

        /// <summary>
        /// Wraps each entry of the data list in a FileModel, keeping order; the capacity is preset
        /// to the list count, and an empty list gives an empty result.
        /// </summary>
        public static List<FileModel> GenerateFileModels(SObjectDataList list) {
            List<FileModel> files = new List<FileModel>(list.Count);
            for (int i = 0; i < list.Count; i++)
            {
                SObjectData sData = list[i];
                FileModel newFile = new FileModel(sData);
                files.Add(newFile);
            }
            return files;
        }

        /// <summary>
        /// The two pseudo-folder names are checked before the tab state, so they behave the same in
        /// every tab; all other names are matched against the workspace name for the current tab.
        /// </summary>
        private List<FileModel> filterFilesByFolderName(string folderName) {

           if (folderName == DocumentUtil.AllFilesPseudoFolder) {
                // Returns the cached list itself rather than a filtered copy, so every file is
                // listed.
                return this._allFiles;
            }

            if (folderName == DocumentUtil.UpdatesPseudoFolder) {
                // Keeps a file only when the document state query returns 0 and the file needs an
                // update or an apply.
                return this._allFiles.FindAll(f => {
                    bool needsApply, needsUpdate;
                    needsApply = needsUpdate = false;
                    // Idx is copied to a local because the state query takes the index by ref.
                    int fileIndex = f.Idx;
                    Garnovia.ErrorContainer err = new Garnovia.ErrorContainer();
                    // If the session or DocSub is null, dbState is null, and null == 0 is false in
                    // C#, so no file passes the filter.
                    var dbState = App.currentSession?.DocSub?.getDocumentState(err, ref fileIndex, ref needsUpdate, ref needsApply);
                    return dbState == 0 && (needsApply || needsUpdate);
                });
            }

            switch (this.tabState) {
                case ContentLibraryTabState_t.RecentFiles: {
                    return new List<FileModel>(0);
                }

                // LocalFiles matches on the file's local workspace name.
                case ContentLibraryTabState_t.LocalFiles: {
                    return this._allFiles.FindAll(f => {
                        return f.LocalWorkspaceName == folderName;
                    });
                }

                // UpdatedFiles matches on the file's server workspace name.
                case ContentLibraryTabState_t.UpdatedFiles: {
                    return this._allFiles.FindAll(f =>
                    {
                        return f.ServerWorkspaceName == folderName;
                    });
                }

                default: { return new List<FileModel>(0); }
            }
        }

        /// <summary>
        /// Builds a fresh horizontal stack with one FolderLayout per folder name for the current
        /// tab, marks the one matching the remembered selection, and records each in _folders.
        /// </summary>
        private StackLayout GetFolderStack()
        {
            _folderStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };

            // Make some folders using the strings
            var folderStrings = this.FolderNamesForCurrentTabState();
            foreach (var folderName in folderStrings)
            {
                var _fm = new FolderModel()
                {
                    FolderName = folderName
                };

                // Tapping a folder shows a HUD, selects it, and re-runs any non-blank search so
                // the filter carries over to the new folder, then hides the HUD.
                Action act = (async () =>
                {
                    await ViewUtil.ShowHudIfPossible(AppResources.ExtendedWebView_ExtendedWebView_Loading___);

                    SelectFolder(folderName);
                    if (!String.IsNullOrWhiteSpace(_searchBar.Text))
                    {
                        Search(_searchBar.Text);
                    }

                    Hlp.Log($"Folder {folderName} selected.");
                    await ViewUtil.HideHudIfPossible();
                });

                FolderLayout FL = new FolderLayout(act)
                {
                    BindingContext = _fm,
                    FolderName = folderName,
                    AutomationId = "Folder:" + folderName,
                };

                // Compares by name, because the layouts are new objects each time this stack is
                // built.
                if (_selectedFolder != null && folderName == _selectedFolder.FolderName)
                {
                    FL.IsSelected = true;
                }

                _folders.Add(FL);
                _folderStack.Children.Add(FL);

            }
            return _folderStack;
        }


        /// <summary>
        /// Picks a row layout size from device idiom, width and orientation, then adds one
        /// FileLayout per file. Examples: tablet or width over 600 gives lg; a portrait phone at
        /// 300 gives xs; at 375 it gives sm; in landscape at 568 it gives md.
        /// </summary>
        private StackLayout GetFileStack(List<FileModel> files, double screenWidth = 0)
        {
            // A width of 0, the default, means the app's screen width is used.
            if (screenWidth == 0) {
                screenWidth = App.ScreenWidth;
                Hlp.Log($"ACR WIDTH:{screenWidth}");
            }
            LayoutSize layoutSize;
            if ((Device.Idiom == TargetIdiom.Tablet || Device.Idiom == TargetIdiom.Desktop) || screenWidth > 600) {
                layoutSize = LayoutSize.lg;
            }
            else {
                if (this.IsPortrait) {
                    if (screenWidth < 320) {
                        layoutSize = LayoutSize.xs;
                    }
                    else {
                        layoutSize = LayoutSize.sm;
                    }
                }
                else {
                    layoutSize = LayoutSize.md;
                }
            }
            Hlp.Log($"Using file layout: {layoutSize.ToString()}, portrait: {IsPortrait} idiom: {Device.Idiom.ToString()}, width: {screenWidth}");
            // Bottom padding that leaves room under the last row, larger for narrower layouts: xs
            // 105, sm 90, others 60.
            double extraRowSpace;
            switch (layoutSize) {
                case LayoutSize.xs:
                    extraRowSpace = 105;
                    break;
                case LayoutSize.sm:
                    extraRowSpace = 90;
                    break;
                case LayoutSize.lg:
                // md has no case of its own and falls into this shared default of 60.
                default:
                    extraRowSpace = 60;
                    break;
            }
            this._fileStack = new StackLayout
            {
                Spacing = 5,
                Padding = new Thickness(10, 0, 0, extraRowSpace), 
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical                
            };

            // A null list gives an empty stack, which still replaces the previous file content.
            if (files != null)
            {
                foreach (var f in files)
                {
                    _fileStack.Children.Add(new FileLayout(this, this.Popup, f, layoutSize) { BindingContext = f });
                }
            }

            return _fileStack;
        }

        /// <summary>
        /// Walks every folder layout, selecting the one whose name matches and deselecting the
        /// rest; a match also records it and rebuilds the file list from _allFiles.
        /// </summary>
        public void SelectFolder(string name)
        {
            foreach (var fl in _folders)
            {
                if (fl.FolderName == name)
                {
                    _selectedFolder = fl;
                    fl.IsSelected = true;

                    // If no folder has this name, every folder is deselected, and both
                    // _selectedFolder and the file list stay as they were.
                    var folderFiles = this.filterFilesByFolderName(name);


                    this._fileScroll.Content = this.GetFileStack(folderFiles);
                }
                else
                {
                    fl.IsSelected = false;
                };
            }
        }


        /// <summary>
        /// Blank text ends an active search and restores the selected folder's full list. Other
        /// text keeps the selected folder's files whose Title or Keywords contain the text,
        /// ignoring case; for example, "plan" matches the title "Annual PLAN".
        /// </summary>
        private void Search(string q)
        {


            if (String.IsNullOrWhiteSpace(q))
            {

                // Blank text with no active search does nothing, so clearing an already empty bar
                // does not rebuild the list.
                if (_IsSearch)
                {
                    Hlp.Log($"Canceling search");
                    _IsSearch = false;
                    _folderScroll.IsVisible = true;

                    SelectFolder(_selectedFolder.FolderName);
                }
            }
            else
            {
                Hlp.Log($"Searching: {q}");




                // Without a selected folder there is nothing to search within, so the text is
                // ignored.
                if (_selectedFolder == null)
                {
                    return;
                }

                _searchResult = new List<FileModel>();

                // Filters the folder's full list rather than the previous result, so each
                // keystroke searches afresh and deleting characters widens the result again.
                _searchResult.AddRange(filterFilesByFolderName(_selectedFolder.FolderName).Where(x => x.Title.IndexOf(q, StringComparison.OrdinalIgnoreCase) != -1 ||
                                  x.Keywords.IndexOf(q, StringComparison.OrdinalIgnoreCase) != -1));


                _IsSearch = true;

                // Search results replace the file list directly; the folder selection is left
                // unchanged.
                this._fileScroll.Content = GetFileStack(_searchResult);
            }
        }
        private void OnSearchChanged(object sender, TextChangedEventArgs args)
        {

            // The sender is cast to the search bar control so its full current text is searched,
            // rather than the event's new value.
            var searchBar = (LUSearchBar)sender;

            Search(searchBar.Text);
        }

        /// <summary>
        /// Acts only on what is currently shown in the file scroll, so a search result limits which
        /// rows are toggled.
        /// </summary>
        protected void ToggleCheckboxAllFiles(bool allShouldBeChecked) {
            var fileLayout = _fileScroll.Content as StackLayout;
            if (fileLayout == null) {
                return;
            }

            foreach (var childView in fileLayout.Children) {

                var fileLayout2 = childView as FileLayout;
                var checkbox = fileLayout2.DocApplyCheckbox;
                checkbox.IsSelected = allShouldBeChecked;
            }
        }

        /// <summary>
        /// Runs the chosen action on the checked rows of the visible list; an index outside the
        /// enum's range (for example −1 when nothing is picked) does nothing.
        /// </summary>
        protected async Task ApplyToCurrentFiles(int selectedIndex) {

            // With two enum members, only 0 and 1 pass this check.
            if (selectedIndex < 0 || selectedIndex >= Enum.GetNames(typeof(MultiApplyAction_t)).Length) {
                return;
            }

            var fileLayout = _fileScroll.Content as StackLayout;
            if (fileLayout == null) {
                return;
            }


            // Collects checked rows in display order, which is the order passed to both actions.
            var checkedFileLayouts = new List<FileLayout>();
            foreach (var childView in fileLayout.Children) {

                var fl = childView as FileLayout;
                if (fl.DocApplyCheckbox.IsSelected) {
                    checkedFileLayouts.Add(fl);
                }
            }

            // With nothing checked the action is skipped without any message.
            if (checkedFileLayouts.Count <= 0) {
                return;
            }

            var action = (MultiApplyAction_t)selectedIndex;
            if (action == MultiApplyAction_t.Download) {

                log.Info("ContentLibrary multi-download in progress...");
                // Each checked row runs its own update action, batched by ConcurrencyUtil, and the
                // whole batch is awaited.
                await ConcurrencyUtil.BatchProcess(checkedFileLayouts, (fl) => {
                    return fl.HandleDocAction(docbutton_t.DS_BUTTON_UPDATE);
                });
            }
            else if (action == MultiApplyAction_t.SendFiles) {
                await this.SendFilesAction(checkedFileLayouts);
            }


        }

        /// <summary>
        /// Only Contact and Lead are offered as recipient types, and only those the session reports
        /// as available; if neither is available the method returns silently.
        /// </summary>
        protected async Task SendFilesAction(List<FileLayout> fileLayouts) {

            log.Info("ContentLibrary send files ...");
            
            string[] allObjs = new string[] { 
                "Contact", "Lead"
            };

            List<string> choices = new List<string>();
            foreach (string obj in allObjs) {
                if (App.currentSession?.SfSub?.haveSObject(obj) == true) {
                    choices.Add(obj);
                }
            }
            if (choices.Count <= 0) {
                return;
            }

            // Now filter out the selected file layouts that don't have fully downloaded files (accounts for linked files)

            List<FileLayout> filteredFileLayouts = new List<FileLayout>();
            List<string> docPaths = new List<string>();
            List<string> linkPaths = new List<string>();

            // Each row is either sent as a server link or as a local file path; rows without a
            // button action, with a negative index, or with an unreadable local file are skipped.
            foreach (FileLayout fl in fileLayouts) {

                int docIndex = -1;
                string baseUrl;
                var dab = fl.DocButtonAction;
                if (dab == null) {
                    log.Error("DocumentButtonAction is null, continuing...");
                    continue;
                }
                docIndex = dab.DocumentIndex;
                if (docIndex < 0) {
                    log.Error("DocumentIndex is invalid, continuing...");
                    continue;
                }
                // Link mode applies when the page setting asks for links or when the row itself is
                // a link, so such rows need no local download.
                if (this.ShouldEmailLink || fl.IsLink) {
                    // get the server path, which we can construct programatically
                    string id = fl.FileModel.CrmId;
                    string sName = App.currentSession?.SfSess?.getServerName();
                    string url = $"https://{sName}/{id}";
                    linkPaths.Add(url);
                    filteredFileLayouts.Add(fl);
                }
                else {

                    string fullPathFilename = "";
                    Garnovia.ErrorContainer err = new Garnovia.ErrorContainer();
                    // A null session or DocSub makes rc null, which is not equal to 0, so the row
                    // is skipped like any other failure.
                    var rc = App.currentSession?.DocSub?.getLocalFullPathFilenameAndId(err, docIndex, out fullPathFilename, out baseUrl);
                    if (rc != 0) {
                        log.Error($"docsub->getLocalFullPathfilename failed ({rc} for doc index {docIndex})");
                        continue;
                    }

                    // The path must resolve to a file object; rows whose file cannot be found are
                    // dropped.
                    IPulsarFile plsFile = await FileUtil.GetFileFromPathAsync(fullPathFilename);
                    if (plsFile == null) {
                        continue;
                    }

                    docPaths.Add(fullPathFilename);
                    filteredFileLayouts.Add(fl);
                }
            }

            // Only when neither a path nor a link survived the filtering is the user told to
            // download first.
            if (docPaths.Count <= 0 && linkPaths.Count <= 0) {
                await ErrorUtil.ShowAlert(AppResources.ContentLibrary_SendFilesAction_No_downloaded_documents_selected, AppResources.ContentLibrary_SendFilesAction_Please_ensure_documents_are_downloaded_first);

                return;
            }

            // Offers the available recipient types; cancelling or a blank choice ends the send.
            string which = await this.DisplayActionSheet(AppResources.ContentLibrary_SendFilesAction_Send_files_to____, AppResources.Cancel, null, choices.ToArray());
            if (String.IsNullOrWhiteSpace(which) || which == AppResources.Cancel) {
                return;
            }
            log.Info($"ContentLibrary send files choosing recipient(s) for {which} ...");

            // Recipients are chosen from the picked object type with an empty filter and no
            // default values or field mappings.
            var recipientParameters = new Dictionary<string, object>();
            recipientParameters[Setting.MSP_MultiSelectObjectTypeKey] = which;
            recipientParameters[Setting.MSP_MultiSelectWhereClauseKey] = "";
            recipientParameters[Setting.MSP_DefaultValuesKey] = new Dictionary<string, string>();
            recipientParameters[Setting.MSP_FieldMappingDictKey] = new Dictionary<string, string>();
            // The view model's callback simply pops the picker page.
            var msolpvm = new MultiSelectObjectListPageViewModel(recipientParameters, async () => {
                await LUNavigation.PopAsync(false);
            });

            var msolp = new MultiSelectObjectListPage(msolpvm, false) {
                NextTitle = AppResources.ContentLibrary_SendFilesAction_Send,
                NextAction = async () => {

                    // Each selected record is a dictionary; its Email value is read by key, and
                    // blank or missing addresses are left out.
                    var selectedUsers = msolpvm.SelectedItems;
                    bool emailPossiblySent = false;
                    if (selectedUsers.Count > 0) {

                        var userEmails = new List<string>();
                        foreach (var dict in selectedUsers) {
                            string email;
                            dict.TryGetValue("Email", out email);
                            if (!String.IsNullOrWhiteSpace(email)) {
                                userEmails.Add(email);
                            }
                        }

                        // Selecting recipients that all lack an email shows an alert and sends
                        // nothing.
                        if (userEmails.Count <= 0) {

                            await ErrorUtil.ShowAlert(AppResources.ContentLibrary_SendFilesAction_No_addresses, AppResources.ContentLibrary_SendFilesAction_None_of_the_selected_recipients_have_email_addresses);
                        }
                        else {

                            log.Info($"ContentLibrary send files starting Mailer ...");
                            var body = new StringBuilder();
                            if (linkPaths.Count > 0) {
                                // The resource text is used as a format string, with the newline
                                // passed as argument {0}, followed by one tab-indented link per
                                // line.
                                body.AppendFormat($"{AppResources.ContentLibrary_SendFilesAction_Links_to_Content_Library_documents__0_}", Environment.NewLine);
                                foreach (string str in linkPaths) {
                                    body.Append("\t" + str + Environment.NewLine);
                                }
                            }

                            // The mailer gets the addresses, subject, body text, local file paths
                            // and the name files.zip; a false result shows a could-not-send alert.
                            emailPossiblySent = await Mailer.sendEmail(userEmails, AppResources.ContentLibrary_SendFilesAction_Files_sent_from_Pulsar, body.ToString(), null, null, docPaths, false, $"files.zip");                      
                            if (!emailPossiblySent) {
                                await App.CurrentApp.GetTopPage().DisplayAlert(AppResources.CouldNotSend, AppResources.CouldNotSendLong, AppResources.OK);
                            }
                        }
                    }

                    // The picker page is popped whether or not anything was sent, including when
                    // no recipients were selected.
                    await LUNavigation.PopAsync(false);

                    // Logging is offered only when the mailer reported a possible send, and uses
                    // the rows that survived filtering.
                    if (emailPossiblySent) {
                        await MaybePerformSendLogging(filteredFileLayouts, selectedUsers);
                    }

                }
            };     

            msolpvm.NavTitle = AppResources.Choose;
            msolpvm.GetListViewList();

            msolp.DefaultIndex = msolpvm.DefaultListViewIndex;
            await LUNavigation.PushAsync(msolp);
        }

        /// <summary>
        /// Offers to record a completed Task describing the send. It requires both the
        /// enableSendLogging setting and the user's confirmation, then opens a Task detail page
        /// prefilled with the default values built here.
        /// </summary>
        protected async Task MaybePerformSendLogging(List<FileLayout> fileLayouts, List<IDictionary<string, string>> recipients) {

            bool shouldLogSends = false;
            Setting.Instance.GetBoolSetting("pulsar.docs.enableSendLogging", ref shouldLogSends);
            if (!shouldLogSends) {
                return;
            }

            bool shouldLogTheSends = await ErrorUtil.ShowConfirmAsync(AppResources.ContentLibrary_MaybePerformSendLogging_Log_documents_sent, AppResources.ContentLibrary_MaybePerformSendLogging_Would_you_like_to_create_a_task_associated_with_emailing_the_documents_);
            if (!shouldLogTheSends) {
                return;
            }

            var sendDescriptionBuilder = new StringBuilder();
            sendDescriptionBuilder.Append(AppResources.ContentLibrary_MaybePerformSendLogging_Sent_the_following_documents);
            sendDescriptionBuilder.Append(Environment.NewLine);
            foreach (var fl in fileLayouts) {
                if (this.ShouldEmailLink || fl.IsLink) {
                    sendDescriptionBuilder.Append("\t" + fl.FileModel?.LocalClientFileName + $" (https://{App.currentSession?.SfSess?.getServerName()}/{fl.FileModel?.CrmId})" + Environment.NewLine);
                }
                else {
                    sendDescriptionBuilder.Append("\t" + fl.FileModel?.LocalClientFileName + $" ({fl.FileModel?.CrmId})" + Environment.NewLine);
                }
            }
            sendDescriptionBuilder.Append(Environment.NewLine);
            sendDescriptionBuilder.Append(AppResources.ContentLibrary_MaybePerformSendLogging____to_the_following_recipient_s__);
            sendDescriptionBuilder.Append(Environment.NewLine);
            foreach (var dict in recipients) {
                string email = null;
                // A missing Email or Name leaves null, which appends as empty text inside the
                // recipient line.
                dict.TryGetValue("Email", out email);

                string name = null;
                dict.TryGetValue("Name", out name);

                sendDescriptionBuilder.Append("\t" + name + " (" + email + ")" + Environment.NewLine);
            }

            // The activity date is converted from the device's local current time.
            var dateStr = DateUtil.getSalesforceDateGMTFromDate(DateTime.Now);
            var defaults = new Dictionary<string, string> {
                { "ActivityDate", dateStr },
                { "CreatedById", App.currentSession.sessionDetails.UserId },
                { "LastModifiedById", App.currentSession.sessionDetails.UserId },
                { "OwnerId", App.currentSession.sessionDetails.UserId },
                { "Status", "Completed" },
                { "Subject", AppResources.ContentLibrary_MaybePerformSendLogging_Email_documents___ },
                { "Description", sendDescriptionBuilder.ToString() },
            };

            // The detail page is pushed on the main thread without being awaited, so this method
            // returns before the page appears.
            Device.BeginInvokeOnMainThread(async () => {
                await ViewUtil.PushDetailPageForObject(null, "Task", defaults);
            });

        }

    }
}
