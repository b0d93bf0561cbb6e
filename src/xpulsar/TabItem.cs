using Salesforce;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using xpulsar.Util;
using System.Collections;
using Acr.UserDialogs;
using Resources;
using Autofac;
using System.Json;

namespace xpulsar
{
	/// <summary>
	/// Tab entry for the home screen; equality and hashing use sobjectType, name, imagePath,
	/// labelText, link and iconUrl, but not backgroundColor, tabIndex or contentDocumentIndex.
	/// </summary>
	public class TabItem {

		/// <summary>
		/// Every new tab starts with the configured default background color, so a dictionary round
		/// trip always carries a color.
		/// </summary>
		public TabItem() {
			this.backgroundColor = Setting.Instance.defaultTabBackgroundColor;
		}

		public string imagePath { get; set; }

		public Xamarin.Forms.Color backgroundColor { get; set; }

		public string labelText { get; set; }

		public string testLabelText { get; set; }

		public int tabIndex { get; set; }

		public string sobjectType { get; set; }

		public Uri link { get; set; }

		public Uri iconUrl { get; set; }

		public string name { get; set; }

		public int contentDocumentIndex { get; set; }

		public bool IsSObject() {
			// https://help.salesforce.com/articleView?id=tab_dashboard.htm&type=5
			//  "Instead of accessing standard Dashboard or Console tabs from the new user interface, use this URL: 
			//  <your Salesforce instance>/lightning/o/Dashboard/list?filterName=YourDashboardName"
			// ➡ We are ignoring 'sobjectType' in this case so this will be listed as a web link
			if (this.sobjectType == "Dashboard") {
				return false;
			}
			return !String.IsNullOrEmpty(this.sobjectType);
		}

		/// <summary>
		/// True only when the tab is not an sObject and has a link; an sObject tab with a link
		/// stays an sObject.
		/// </summary>
		public bool IsWebLink() {
			var notSObject = !IsSObject();
			var hasLink = this.link != null;
			return notSObject && hasLink;
		}

		/// <summary>
		/// Zero or negative means the tab is no document.
		/// </summary>
		public bool IsDocument() {
			return contentDocumentIndex > 0;
		}

		// Hash & equals 
		public override int GetHashCode() {
			// Null fields add zero to the XOR, so two null fields hash the same as two absent
			// ones; this matches Equals, which compares the same six fields.
			int hash = this.sobjectType == null ? 0 : this.sobjectType.GetHashCode();
			hash ^= this.name == null ? 0 : this.name.GetHashCode();
			hash ^= this.imagePath == null ? 0 : this.imagePath.GetHashCode();
			hash ^= this.labelText == null ? 0 : this.labelText.GetHashCode();
			hash ^= this.link == null ? 0 : this.link.GetHashCode();
			hash ^= this.iconUrl == null ? 0 : this.iconUrl.GetHashCode();
			return hash;
		}

		public override bool Equals(object obj)
		{
			TabItem other = obj as TabItem;

			if (object.ReferenceEquals(this, other)) {
				return true;
			}
			if (other == null) {
				return false;
			}

			// Check each property
			if (this.sobjectType != other.sobjectType) {
				return false;
			}
			if (this.name != other.name) {
				return false;
			}
			if (this.imagePath != other.imagePath) {
				return false;
			}
			if (this.labelText != other.labelText) {
				return false;
			}
			// Uri equality goes through the Uri operator rather than reference comparison, so two
			// Uri objects for the same address compare equal.
			if (this.link != other.link) {
				return false;
			}
			if (this.iconUrl != other.iconUrl) {
				return false;
			}

			return true;
		}

		/// <summary>
		/// Nulls become empty strings and a null label becomes the "needs sync" text, so
		/// TabItemFromDictionary can read every key back; link and iconUrl are stored as absolute
		/// URIs.
		/// </summary>
		public Dictionary<string, string> toPicklistDictionary() {
			Dictionary<string, string> dict = new Dictionary<string, string>();
			dict.Add("labelText", this.labelText ?? AppResources.TabItem_toPicklistDictionary_NEEDS_SYNC);
			dict.Add("name", this.name ?? "");
			dict.Add("sobjectType", this.sobjectType ?? "");
			dict.Add("imagePath", this.imagePath ?? "");
			dict.Add("link", this.link?.AbsoluteUri ?? "");
			dict.Add("iconUrl", this.iconUrl?.AbsoluteUri ?? "");
			dict.Add("backgroundColor", this.backgroundColor.GetHexString());
			return dict;
		}

		/// <summary>
		/// Every key written by toPicklistDictionary must be present or the indexer throws; an
		/// empty link or iconUrl comes back as null.
		/// </summary>
		public static TabItem TabItemFromDictionary(IDictionary<string, string> tabDict) {
			return new TabItem() {
				labelText = tabDict["labelText"],
				name = tabDict["name"],
				sobjectType = tabDict["sobjectType"],
				imagePath = tabDict["imagePath"],
				backgroundColor = Color.FromHex(tabDict["backgroundColor"]),
				link = String.IsNullOrEmpty(tabDict["link"]) ? null : new Uri(tabDict["link"]),
				iconUrl = String.IsNullOrEmpty(tabDict["iconUrl"]) ? null : new Uri(tabDict["iconUrl"])
			};
		}

		/// <summary>
		/// Returns the image path for the tab and, through the out values, its color, any label
		/// override and an object type, falling back to name when sobjectType is empty.
		/// </summary>
		public string GetTabForegroundImageMeta(out Color bgColor, out string lblText, out string objType)
		{
			string tabName = this.sobjectType;

			// HACK: The following els should be provided by the home page json
			string colorPrefix = "pulsar.home";
			string colorKeyFragment = "";
			string labelKeyFragment = "";
			string tabImagePath = null;

			bgColor = this.backgroundColor;
			lblText = "";

			// Some tab items have additional settings for image/color/label
			// i.e. "pulsar.home.ObjectOrToolName.image": "#123456" vs "pulsar.home.ObjectOrToolName.label": "?"
			if (!string.IsNullOrWhiteSpace(tabName)) {
				// With sobjectType "Account" the keys are "pulsar.home.Account.image" and
				// "pulsar.home.Account.label".
				colorKeyFragment = $"{colorPrefix}.{tabName}.image";
				labelKeyFragment = $"{colorPrefix}.{tabName}.label";
			}

			// Check for image attachment, color hint
			if (colorKeyFragment.Length > 0) {
				Color tmpBgColor;
				if (Setting.Instance.extractColorFromSetting(colorKeyFragment, out tmpBgColor)) {
					bgColor = tmpBgColor;
				}
				string attachedTabIconPath = "";
				if (Setting.Instance.GetAttachmentForSetting(colorKeyFragment, ref attachedTabIconPath)) {
					if (attachedTabIconPath.Length > 0) {

						// KNOWNISSUE: WinPhone version has some restrictions around content-relative assets
						tabImagePath = attachedTabIconPath.TryReplace("\\", "/");
					}
				}
			}

			// Native Tools will return null or empty for image path, need to use the icon font provided by PulsarStyle.cs
			if (!UIHelpers.PulsarStyle.HasStandardIcon(this.sobjectType) && !string.IsNullOrEmpty(this.imagePath)) {
				// A non-standard icon with its own imagePath wins over any attachment found for
				// the setting.
				tabImagePath = this.imagePath;
			}

			// Sometimes the color won't return a value
			if (bgColor == Color.Transparent) {
				// A transparent setting color falls back to the tab's own background.
				bgColor = this.backgroundColor;
			}

			// Override label
			if (labelKeyFragment.Length > 0) {
				string customTabLabel = "";
				Setting.Instance.GetSetting(labelKeyFragment, ref customTabLabel);
				if (customTabLabel.Length > 0)
					lblText = customTabLabel;
			}

			// This also rewrites labelText on the item itself, so the call has a side effect and
			// the hash changes.
			this.labelText = Setting.Instance.LabelOverrideForTabLabel(this.labelText);
			objType = !string.IsNullOrEmpty(this.sobjectType) ? this.sobjectType : this.name;

			return tabImagePath;
		}



	}
}
