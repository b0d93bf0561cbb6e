/*
 * Looks up localized strings across an ordered list of ResourceManagers, building the key from
 * optional namespace and type prefixes and, in the overloads that take arguments, formatting the
 * result with string.Format. The first manager that returns a non-empty string wins, and null
 * means none did.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using Xamarin.Forms.Internals;

namespace xpulsar.ListViewPerformance
{
	[Preserve(AllMembers = true)]
    public class ResxTextProvider : ITextProvider
	{
		protected readonly IList<ResourceManager> _resourceManagers;

		public ResxTextProvider(IList<ResourceManager> resourceManagers)
		{
			_resourceManagers = resourceManagers;
			CurrentLanguage = CultureInfo.CurrentUICulture;
		}

		public ResxTextProvider(ResourceManager resourceManager) : this(new List<ResourceManager>
		{
			resourceManager
		})
		{

		}

		/// <summary>
		/// Static and shared by all instances; every constructor call resets it to the current UI
		/// culture.
		/// </summary>
		public static CultureInfo CurrentLanguage { get; set; }
		public virtual string GetText(string namespaceKey, string typeKey, string name)
		{
			// The type prefix is added before the namespace prefix, so namespace "Orders", type
			// "List" and name "Title" give "Orders.List.Title"; a null or empty prefix is left
			// out.
			var key = name;

			if (!string.IsNullOrEmpty(typeKey))
				key = $"{typeKey}.{key}";

			if (!string.IsNullOrEmpty(namespaceKey))
				key = $"{namespaceKey}.{key}";

			foreach (var manager in _resourceManagers)
			{
				var translation = manager.GetString(key, CurrentLanguage);
				if (!string.IsNullOrEmpty(translation))
				{
					return translation;
				}
			}
			return null;
		}

		public virtual string GetText(string namespaceKey, string typeKey, string name, params object[] formatArgs)
		{
			var textValue = GetText(namespaceKey, typeKey, name);

			if (string.IsNullOrEmpty(textValue))
				return textValue;

			return string.Format(textValue, formatArgs);
		}

		public virtual bool TryGetText(out string textValue, string namespaceKey, string typeKey, string name)
		{
			textValue = GetText(namespaceKey, typeKey, name);
			return textValue != null;
		}

		/// <summary>
		/// Returns false when GetText found nothing; otherwise the text is formatted with the
		/// arguments, and placeholders that the arguments do not match make string.Format throw
		/// FormatException.
		/// </summary>
		public virtual bool TryGetText(out string textValue, string namespaceKey, string typeKey, string name, params object[] formatArgs)
		{

			if (!TryGetText(out textValue, namespaceKey, typeKey, name))
				return false;

			if (string.IsNullOrEmpty(textValue))
				return true;

			textValue = string.Format(textValue, formatArgs);

			return true;

		}
	}
}
