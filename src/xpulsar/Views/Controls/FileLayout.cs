/*
 * Builds one row of a file list for a single FileModel: an icon chosen from the filename's
 * extension, labels bound to model properties, a selection checkbox, an action button and a
 * progress bar that starts hidden. The constructor arranges the labels according to the requested
 * LayoutSize and registers the row with its parent disposable. A button tap either opens the
 * external URL of a link entry or runs HandleDocAction. HandleDocAction shows the progress bar,
 * runs the document action with a progress callback, refreshes the model, pushes any returned page
 * and hides the bar again. Every change to visible state is marshalled through
 * Hlp.MainThreadActionAsync.
 */
using System;
using System.Threading.Tasks;
using Autofac;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.IO;
using xpulsar.Util;
using xpulsar.Views;
using xpulsar.Models;
using xpulsar.Navigation;
using xpulsar.CustomRenderedControls;
namespace xpulsar.Views.Controls
{
    public class FileLayout : StackLayout, IMessageObserver, LUDisposable
    {
        private Image _fileImage; 
        /// <summary>
        /// Lowercased extension including its dot, for example "Report.PDF" gives ".pdf", so
        /// GetImage can match lowercase keys only; a filename without an extension ends up in
        /// GetImage's default case.
        /// </summary>
        public string _extension; 

	/// <summary>
	/// FileId and Filename are filled by the SetBinding calls in the constructor, which resolve
	/// "Id" and "Filename" against whatever BindingContext this layout receives.
	/// </summary>
	public static readonly BindableProperty FileIdProperty = BindableProperty.Create("FileId", typeof(string), typeof(FileLayout), defaultBindingMode: BindingMode.OneWay);
	public string FileId { get { return (string)GetValue(FileIdProperty); }  set { SetValue(FileIdProperty, value); } }

	public static readonly BindableProperty FilenameProperty = BindableProperty.Create("Filename", typeof(string), typeof(FileLayout), defaultBindingMode: BindingMode.OneWay);
	public string Filename { get { return (string)GetValue(FilenameProperty); }  set { SetValue(FilenameProperty, value); } }

	public static readonly BindableProperty ActionLabelTextProperty = BindableProperty.Create("ActionLabelText", typeof(string), typeof(FileLayout), defaultBindingMode: BindingMode.OneWay);
	public string ActionLabelText { get { return (string)GetValue(ActionLabelTextProperty); }  set { SetValue(ActionLabelTextProperty, value); } }

	public FileModel FileModel { get; }
        public Checkbox DocApplyCheckbox { get; }
        private Action<double> DocProgressCallback { get; }
        private ProgressBar ProgressBar { get; }
        public DocumentButtonAction DocButtonAction { get; }

	/// <summary>
	/// A row counts as a link only when FileType equals "LINK" ignoring case and ServerContentUrl
	/// is non-empty; a "link" entry with an empty URL takes the document path through
	/// HandleDocAction.
	/// </summary>
	public bool IsLink { get { return FileModel.FileType.ToUpper() == "LINK" && !string.IsNullOrEmpty(FileModel.ServerContentUrl); } }

	// Constructor
	public FileLayout(LUDisposable parentDisposable, PopupLayout pop, FileModel f, LayoutSize layoutSize = LayoutSize.sm){
		FileModel = f;
		_extension = Path.GetExtension(f.Filename).ToLower();

		Spacing = 5;
		Orientation = StackOrientation.Horizontal;

		//Content Form
		var fileImageFrame = new Frame { Content = (_fileImage = new Image { Source = ImageSource.FromFile(GetImage(_extension)), HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Start, Aspect = Aspect.AspectFit, WidthRequest = 60, HeightRequest = 60 }), BackgroundColor = Color.Transparent, BorderColor = Color.Transparent, Padding = new Thickness { Top = 10 } };
		var infoStackLayout = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, Spacing = 15 };
		infoStackLayout.Children.Add(fileImageFrame);
		var titleLabel = new LULabel { LineBreakMode = LineBreakMode.TailTruncation, TextColor = Cst.COLOR_TEXT_FG, VerticalTextAlignment = TextAlignment.Center };
		var nameLabel = new LULabel { LineBreakMode = LineBreakMode.TailTruncation, TextColor = Cst.COLOR_TEXT_GRAY, FontSize = 12, VerticalTextAlignment = TextAlignment.Center };
		var dateLabel = new LULabel { LineBreakMode = LineBreakMode.TailTruncation, TextColor = Cst.COLOR_TEXT_GRAY, FontSize = 12, VerticalTextAlignment = TextAlignment.Center };
		var versionLabel = new LULabel { LineBreakMode = LineBreakMode.HeadTruncation, TextColor = Cst.COLOR_TEXT_GRAY, FontSize = 12, VerticalTextAlignment = TextAlignment.Center};
		var sizeLabel = new LULabel { LineBreakMode = LineBreakMode.TailTruncation, TextColor = Cst.COLOR_TEXT_GRAY, FontSize = 12, VerticalTextAlignment = TextAlignment.Center };
		// Suffixing the notification prefix with the model's Idx gives each row's progress bar its
		// own AutomationId.
		var progBarId = $"{Setting.NOTIF_DOC_DOWNLOAD_UPDATE}{FileModel.Idx}";
		var progBar = new ProgressBar
		{
			HeightRequest = 5,
			VerticalOptions = LayoutOptions.StartAndExpand,
			Progress = 0,
			IsVisible = false,
			AutomationId = progBarId
		};

		ProgressBar = progBar;
		// Handed to DocumentUtil.ExecuteDocumentAction and may be called off the UI thread, so it
		// dispatches to the main thread. The bar shows only for values strictly between 0 and 1:
		// 0.4 shows it and animates to 40% over 250 ms, while 1.0 hides it.
		DocProgressCallback = (double pctdone) =>{ Hlp.MainThreadActionAsync(async ()=> { progBar.IsVisible = pctdone > 0 && pctdone < 1; await progBar.ProgressTo(pctdone, 250, Easing.Linear); }); };

		// Checkbox
		DocApplyCheckbox = new Checkbox(isSelected: false, isEditable: true) { ParentDisposable = this, TextColor = Setting.Instance.colorForLinks, BorderColor = Setting.Instance.colorForLinks, BorderWidth = 1f, VerticalOptions = LayoutOptions.Center };
		// Link rows are identified by their server title and other rows by their client filename.
		// This test ignores ServerContentUrl, unlike IsLink.
		if (FileModel.FileType.ToUpper() == "LINK"){
			DocApplyCheckbox.AutomationId = "Checkbox_Select:" + FileModel.ServerTitle;
		} else {
			DocApplyCheckbox.AutomationId = "Checkbox_Select:" + FileModel.ServerClientFileName;
		}

		// LabelButton
		var button = new cLabelButton { FontSize = 12, WidthRequest = 60, HorizontalTextAlignment = TextAlignment.Center, AutomationId = FileModel.ActionLabelAutomationId };
		// Captures Title, Id and Idx as they are at construction; later calls to
		// FileModel.updateModel do not rebuild this object.
		DocButtonAction = new DocumentButtonAction(FileModel.Title, FileModel.Id, FileModel.Idx);
		// Same logic as OnActionButtonClicked. A failure while launching a URL is caught and
		// logged, but exceptions from HandleDocAction are not caught here.
		button.Clicked = new Command(async () => 
			{
				if (IsLink){
					var handler = DependencyService.Get<IExternalUrlHandler>(); 
					try
					{
						await handler.LaunchUrl(FileModel.ServerContentUrl);
					}
					catch (Exception ex)
					{
						log.Error($"Exception in launching external URL : {ex}");
					}
				} else{
					await HandleDocAction(FileModel.DocButtonMode); 
				}
			});

		// Set Values/Bindings
		this.SetBinding(FileIdProperty, "Id");
		// Label and button texts below are bound by property name, so they stay empty until a
		// BindingContext carrying those properties is set.
		this.SetBinding(FilenameProperty, "Filename");
		titleLabel.SetBinding(Label.TextProperty, "Title");
		dateLabel.SetBinding(Label.TextProperty, "Date");
		// Link rows show the URL in the name slot and a fixed arrow glyph at a larger font size.
		// Document rows bind the button text to the model's ActionLabel.
		if (IsLink){
			nameLabel.SetBinding(Label.TextProperty, "ServerContentUrl");
			button.Text = $"{'⇨'}";
			button.FontSize = 18;
		} else{
			nameLabel.SetBinding(Label.TextProperty, "Filename");
			button.SetBinding(Label.TextProperty, "ActionLabel");
		}
		sizeLabel.SetBinding(Label.TextProperty, "Size");
		versionLabel.SetBinding(Label.TextProperty, "Version");

		// Set Layout (Size)
		switch (layoutSize){
			// Single wide row: title above name, then size, date and version columns of 80 units
			// each, followed by the checkbox and button.
			case LayoutSize.lg: {
				HeightRequest = 60; 
				dateLabel.WidthRequest = 80;
				sizeLabel.WidthRequest = 80;
				versionLabel.WidthRequest = 80;
				versionLabel.HorizontalOptions = LayoutOptions.End;
				infoStackLayout.Children.Add(new StackLayout{VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.FillAndExpand, Orientation = StackOrientation.Vertical, Spacing = 0, Children = { titleLabel, nameLabel } });
				infoStackLayout.Children.Add(sizeLabel);
				infoStackLayout.Children.Add(dateLabel);
				infoStackLayout.Children.Add(versionLabel);
				infoStackLayout.Children.Add(DocApplyCheckbox);
				infoStackLayout.Children.Add(button);
				break; 
			}
			// Title sits above size on the left, and date above version is right-aligned next to
			// the checkbox and button; the name label is not placed.
			case LayoutSize.md: {
				HeightRequest = 60;
				dateLabel.HorizontalOptions = LayoutOptions.End; 
				versionLabel.HorizontalOptions = LayoutOptions.End;

				infoStackLayout.Children.Add(new StackLayout{VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.FillAndExpand, Orientation = StackOrientation.Vertical, Spacing = 0, Children = { titleLabel, sizeLabel } });
				infoStackLayout.Children.Add(new StackLayout{VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.End, Orientation = StackOrientation.Vertical, Spacing = 0, Children = { dateLabel, versionLabel } });
				infoStackLayout.Children.Add(DocApplyCheckbox);
				infoStackLayout.Children.Add(button);
				break;
			}
			// All four text labels are stacked in one column, which needs the taller 80-unit
			// height; the name label is not placed.
			case LayoutSize.sm: {
				HeightRequest = 80;
				infoStackLayout.Children.Add(new StackLayout{VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.FillAndExpand, Orientation = StackOrientation.Vertical, Spacing = 0, Children = { titleLabel, dateLabel, sizeLabel, versionLabel } });
				infoStackLayout.Children.Add(DocApplyCheckbox);
				infoStackLayout.Children.Add(button);
				break;
			}
			// Narrowest layout: no checkbox, and the button sits in its own row under the stacked
			// labels, raising the height to 95.
			case LayoutSize.xs: {
				HeightRequest = 95;
				infoStackLayout.Children.Add(new StackLayout{VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.FillAndExpand, Orientation = StackOrientation.Vertical, Spacing = 0, Children = { titleLabel, dateLabel, sizeLabel, versionLabel, new StackLayout { Orientation = StackOrientation.Horizontal, Children = { button } } } });
				break;
			}
		}

		// The outer vertical stack puts the progress bar directly beneath the info row, across its
		// full width.
		Children.Add(new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.End, Orientation = StackOrientation.Vertical, Children = { infoStackLayout, ProgressBar } });
		// Adding itself to the parent's disposables ties this row's disposal to the parent's.
		parentDisposable.AddDisposable(this);
	}


	#region LUDisposable
	public bool IsDisposed {get; set;}
    	public int RetainCount {get; set;}
    	public LUDisposePool Pool {get; set;}
    	~FileLayout() {this.Dispose(false);}
	public virtual void Dispose(){this.Dispose(true);}
	/// <summary>
	/// Drops every UserSession message subscription this observer holds.
	/// </summary>
	public virtual void ManagedDispose(){
		this.UnsubscribeAll<UserSession>();
	}
	#endregion

	/// <summary>
	/// Maps a lowercased, dot-prefixed extension to an icon path under App.ImageDirectory by exact
	/// match. For example ".jpeg" gives extf_img.png, while ".rar" or an empty extension falls to
	/// the generic extf.png.
	/// </summary>
	private string GetImage(string ext) {
		switch (ext) {
			//audio
			case ".wav":
			case ".ogg":
			case ".mp3":
				return App.ImageDirectory + "extf_mp3.png";
			//video
			case ".mp4":
			case ".avi":
				return App.ImageDirectory + "extf_avi.png";
			//documents
			case ".docx":
			case ".doc":
				return App.ImageDirectory + "extf_doc.png";
			//html
			case ".html":
			case ".htm":
				return App.ImageDirectory + "extf_htm.png";
			//presentation
			case ".pptx":
			case ".ppt":
				return App.ImageDirectory + "extf_ppt.png";
			//spreedsheets
			case ".xlsx":
			case ".xls":
				return App.ImageDirectory + "extf_xls.png";
			//archives
			case ".zip":
				return App.ImageDirectory + "extf_zip.png";
			//pdf
			case ".pdf":
				return App.ImageDirectory + "extf_pdf.png";
			//images
			case ".png":
			case ".bmp":
			case ".gif":
			case ".jpeg":
			case ".jpg":
				return App.ImageDirectory + "extf_img.png";
			//adobe illustrator
			case ".ai":
				return App.ImageDirectory + "extf_ai.png";
			//text
			case ".txt":
				return App.ImageDirectory + "extf_txt.png";
			//keynote
			case ".key":
				return App.ImageDirectory + "extf_keynote.png";
			//pages
			case ".pages":
				return App.ImageDirectory + "extf_pages.png";
			//exe
			case ".exe":
				return App.ImageDirectory + "extf_exe.png";
			//csv
			case ".csv":
				return App.ImageDirectory + "extf_csv.png";
			//xml
			case ".xml":
				return App.ImageDirectory + "extf_xml.png";
			//psd
			case ".psd":
				return App.ImageDirectory + "extf_psd.png";
			//eps
			case ".eps":
				return App.ImageDirectory + "extf_eps.png";
			//visio
			case ".vsd":
			case ".vss":
			case ".vst":
			case ".vdx":
			case ".vsx":
			case ".vtx":
			case ".vsdx":
				return App.ImageDirectory + "extf_visio.png";
			//any others
			default:
				return App.ImageDirectory + "extf.png";
		}
	}

	/// <summary>
	/// Only install, open and update modes are accepted, which the assertion checks. The bar is
	/// made visible before the action starts, and DocProgressCallback moves it while the action
	/// reports progress.
	/// </summary>
	public async Task HandleDocAction(Garnovia.docbutton_t mode)
	{
		ErrorUtil.LUAssert
		( 
			mode == Garnovia.docbutton_t.DS_BUTTON_INSTALL 
			|| mode == Garnovia.docbutton_t.DS_BUTTON_OPEN 
			|| mode == Garnovia.docbutton_t.DS_BUTTON_UPDATE
		);

		// start progbar
		await Hlp.MainThreadActionAsync(() => { ProgressBar.IsVisible = true; });

		// Call eclectic doc code	
		var result = await DocumentUtil.ExecuteDocumentAction(mode, DocButtonAction, null, DocProgressCallback);
		// Item1 is the success flag and Item2 an optional page to navigate to.
		var success = result.Item1;
		var page = result.Item2;

		// All follow-up runs on the main thread because it touches the model, the navigation stack
		// and the progress bar.
		await Hlp.MainThreadActionAsync(async ()=>
		{
			if(!success)
			{
				// A failed action is expected to return no page.
				ErrorUtil.LUAssert(page == null);
			}
			else
			{
				// update model with latest
				var files = DocumentUtil.GetFile(FileModel.Idx);
				// GetFile looks entries up by Idx and only the first match is applied; when none
				// is found the model keeps its old values.
				if(files.Count > 0)
				{
					FileModel.updateModel(files[0]);
				}

				// Navigation happens only when the action produced a page, and the bar is hidden
				// only after that push completes.
				if(page != null)
				{
					await LUNavigation.PushAsync(page);
				}
			}

			// stop the progbar
			ProgressBar.IsVisible = false;
		});
	}

	/// <summary>
	/// Same visibility rule and 250 ms animation as DocProgressCallback, applied to the ProgressBar
	/// property.
	/// </summary>
	private async void UpdateProgress(double pctdone) {

		await Hlp.MainThreadActionAsync(async () =>
		   {
			   ProgressBar.IsVisible = pctdone > 0 && pctdone < 1;
			   await ProgressBar.ProgressTo(pctdone, 250, Easing.Linear);
		   });
	}

	/// <summary>
	/// Same branch as the button's command; being async void, any exception from HandleDocAction is
	/// not returned to a caller.
	/// </summary>
	private async void OnActionButtonClicked() {
		if (IsLink) {
			var handler = DependencyService.Get<IExternalUrlHandler>();
			try {
				await handler.LaunchUrl(FileModel.ServerContentUrl);
			} catch (Exception ex) {
				log.Error($"Exception in launching external URL : {ex}");
			}
		} else {
			await HandleDocAction(FileModel.DocButtonMode);
		}
	}

	}
}
