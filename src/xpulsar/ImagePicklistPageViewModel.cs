/*
 * A picklist view model that also stores the names of colour, image and icon entries.
 */
using Salesforce;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

using xpulsar.Util;
using xpulsar.CustomRenderedControls;
using xpulsar.UIHelpers;

namespace xpulsar
{
	public class ImagePicklistPageViewModel : PicklistPageViewModel
	{
		/// <summary>
		/// The properties pass straight through to these protected fields, so subclasses can set
		/// the fields directly.
		/// </summary>
		protected string _colorKey;
		protected string _imageKey;
		protected string _standardIconKey;

		public ImagePicklistPageViewModel() : base("")
		{
		}

		public string ColorKey
		{
			get => _colorKey;
			set => _colorKey = value;
		}
		public string ImageKey
		{
			get => _imageKey;
			set => _imageKey = value;
		}
		public string StandardIconKey
		{
			get => _standardIconKey;
			set => _standardIconKey = value;
		}
	}
}
