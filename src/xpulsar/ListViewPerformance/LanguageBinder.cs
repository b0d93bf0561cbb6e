using System.Resources;
using Xamarin.Forms;

namespace xpulsar.ListViewPerformance
{
    /// <summary>
    /// Looks up localized text, first under the namespace and type keys, then under the bare name.
    /// </summary>
    public class LanguageBinder : ILanguageBinder
    {
	    private readonly ITextProvider _textProvider;
	    /// <summary>
	    /// Both keys are empty, so the first lookup and the fallback use the same key.
	    /// </summary>
	    private readonly string _typeName = string.Empty;
	    private readonly string _namespaceKey = string.Empty;


	    public LanguageBinder(ITextProvider textProvider)
	    {
		    _textProvider = textProvider;
	    }

	    public string this[string key] => GetText(key);

	    public string GetText(string name)
	    {
		    if (_textProvider.TryGetText(out var translation, _namespaceKey, _typeName, name))
		    {
			    return translation;
		    }

		    // The fallback is called without args, so a text found here is not formatted.
		    if (GetSharedFallbackValue(name, out translation))
		    {
			    return translation;
		    }

		    // Clearly the keys are missing
		    return NotFoundText(name);
	    }

	    public string GetText(string name, params object[] args)
	    {
		    if (_textProvider.TryGetText(out var translation, _namespaceKey, _typeName, name, args))
		    {
			    return translation;
		    }

		    if (GetSharedFallbackValue(name, out translation))
		    {
			    return translation;
		    }

		    // Clearly the keys are missing
		    return NotFoundText(name);
	    }

	    /// <summary>
	    /// Tries to get the value without namespace and type keys, as a fallback.
	    /// </summary>
	    /// <returns><c>true</c>, if a value was found, <c>false</c> otherwise.</returns>
	    /// <param name="name">Name.</param>
	    /// <param name="translation">Translation.</param>
	    /// <param name="args">Arguments.</param>
	    private bool GetSharedFallbackValue(string name, out string translation, params object[] args)
	    {
		    var success = _textProvider.TryGetText(out translation, string.Empty, string.Empty, name, args);
		    return success;
	    }

	    private static string NotFoundText(string name)
	    {
		    // Visible marker text instead of null, so missing keys stand out in the UI.
		    return "!! Not found: " + name + " !!";
	    }
	}

	/// <summary>
	/// Shared Singleton for the <see cref="ILanguageBinder"/>
	/// </summary>
	public static class LanguageBinderLocator
	{
		/// <summary>
		/// Null until SetImplementation runs, and again after ClearImplementation.
		/// </summary>
		public static ILanguageBinder TextSource { get; private set; }

		public static void SetImplementation(ILanguageBinder languageBinder)
		{
			TextSource = languageBinder;
		}

		public static void ClearImplementation()
		{
			TextSource = null;
		}	
	}
}
