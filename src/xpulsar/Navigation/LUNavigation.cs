/*
 * Wraps push and pop on the app's top page. Beside the Xamarin.Forms stacks it keeps a stack of
 * flags with one entry per push made here, true for a modal push, so PopAllPages and
 * PopToModalRootAsync can choose between a modal and a normal pop. Pushes set the home-button flag
 * on the page. Pops dispose pages that implement IDisposable. Disposables collected while no
 * LUDisposable page is available sit in a placeholder's pool until MaybePushPendingDisposables
 * moves them to the nearest such page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;

using Xamarin.Forms;

using xpulsar.Util;

namespace xpulsar.Navigation
{
	public static class LUNavigation
	{

		static LUNavigation()
		{
			PendingDisposables = new LUNavigationPendingDispoables 
			{
				Pool = new LUDisposePool()
			};
		}
		
		/// <summary>
		/// Only stays in step with the real stacks if every push and pop goes through this class.
		/// </summary>
		static Stack<bool> PageStackModality { get; } = new Stack<bool>();

		static LUNavigationPendingDispoables PendingDisposables { get; }
		
		/// <summary>
		/// Reset to true when a page is pushed onto an empty modality stack and set false by modal
		/// pushes; other pushes keep the current value.
		/// </summary>
		public static bool HomeButtonVisibility { get; set; } = false;

		public static async Task PushAsync(
							Page pg, 
							[CallerFilePath] string fileName = "",
							[CallerMemberName] string member = "",
							[CallerLineNumber] int line = 0
		)
		{
			if (pg == null)
            {
				log.Warn("Not pushing null page.  Programmer, please fix this NOW: ");
				fileName = System.IO.Path.GetFileName(fileName);
				fileName = fileName.Split(".")[0];
				var msg = $@"{fileName}.{member}:{line}";
				log.Warn(msg);
				return;
            }

			await LogMemoryStats();
			
			log.Info($@"Pushing page {pg}");
			// Runs before the push to the modality stack, so the first page pushed sees a count of
			// 0 and gets the home button.
			SetHomeButtonModeForPage(pg);
			LUNavigation.PageStackModality.Push(false);
			await App.CurrentApp.GetTopPage().Navigation.PushAsync(pg, false);
		}

		private static void SetHomeButtonModeForPage(Page pg)
		{
			if(PageStackModality.Count == 0)
            {
				HomeButtonVisibility = true;
			}

			
            // Only these two page types take the flag; other pages are left unchanged.
            if (pg is SObjectBasePage)
			{
				SObjectBasePage pge = pg as SObjectBasePage;
				pge.ShowHomeButton = HomeButtonVisibility;
            }
			else if (pg is LUContentPage)
            {
				LUContentPage pge = pg as LUContentPage;
				pge.ShowHomeButton = HomeButtonVisibility;
            }

		}


		public static async Task PushModalAsync(Page pg, bool hideBackButton = false)
		{
			await LogMemoryStats();

			log.Info($@"Pushing modal page {pg}");

			Page pgReal = pg;
            if (hideBackButton)
            {
				// When wrapped, the NavigationPage is pushed, but the inner page still gets the
				// home-button flag.
				pgReal = new NavigationPage(pg);
                NavigationPage.SetHasBackButton(pgReal, false);
            }

			LUNavigation.PageStackModality.Push(true);
			HomeButtonVisibility = false;
			// The modal entry is already pushed, so the count is not 0 and the flag stays false.
			SetHomeButtonModeForPage(pg);
			await App.CurrentApp.GetTopPage().Navigation.PushModalAsync(pgReal, false);
		}

		public static async Task PopAsync(bool shouldDismissWithFalse = false)
		{
			var topPage = App.CurrentApp.GetTopPage();

			try
			{
				// Popping an empty stack throws; this is logged as an over-pop, and the page pop
				// is still attempted.
				LUNavigation.PageStackModality.Pop();
			}
			catch(Exception e)
            {
				log.Warn("LUNavigation: over-pop: " + e.Message);
            }

            try
			{
				var pg = await topPage.Navigation.PopAsync(false);

				if (shouldDismissWithFalse)
                {
                    if(pg is SObjectBasePage)
                    {
						((SObjectBasePage)pg).AfterDismissAction?.Invoke(false, null);
                    }
                }

				if(pg is IDisposable d)
                {
					d.Dispose();
                }

				log.Info($@"Popped page {pg}");

				await LogMemoryStats();
			}
            catch (Exception e)
            {
				log.Warn("LUNavigation: " + e.Message);
            }
		}

		/// <summary>
		/// Always pops once, then stops if no page on the stack is exactly of type TPage;
		/// subclasses do not match. Otherwise it keeps popping while the last page is not exactly
		/// TPage.
		/// </summary>
		public static async Task PopToFirstOccurenceAsync<TPage>()
		{
			await PopAsync();

			var topPage = App.CurrentApp.GetTopPage();
			var stack = topPage.Navigation.NavigationStack;

			if (!stack.Any(p => p.GetType() == typeof(TPage)))	
				return;

			while (stack.LastOrDefault()?.GetType() != typeof(TPage))
			{
				await PopAsync();
			}
		}

		
		

		public static bool PreviousPageIs<TPage>()
		{
			var topPage = App.CurrentApp.GetTopPage();
			var stack = topPage.Navigation.NavigationStack;

			// Second page from the top; with fewer than two pages the answer is false.
			var index = stack.Count - 2;
			
			if (index < 0)
				return false;

			return stack[index].GetType() == typeof(TPage);
		}

		public static async Task<Page> PopModalAsync()
		{
			// Unlike PopAsync, an empty modality stack throws here before any page is popped.
			LUNavigation.PageStackModality.Pop();
			var pg = await App.CurrentApp.GetTopPage().Navigation.PopModalAsync(false);

			if(pg is IDisposable d)
            {
				d.Dispose();
            }

			log.Info($@"Popped modal page {pg}");

			await LogMemoryStats();
			return pg;
		}

		public static async Task PopAllPages()
		{
			// Each pop removes one entry, so the loop ends once every tracked push has been
			// undone.
			while (LUNavigation.PageStackModality.Count > 0)
			{
				var isModal = LUNavigation.PageStackModality.Peek();
				if (isModal)
					await PopModalAsync();
				else
					await PopAsync();
			}
		}

		public static async Task PopToModalRootAsync()
		{
			while (LUNavigation.PageStackModality.Count > 0)
			{
				var isModal = LUNavigation.PageStackModality.Peek();
				// Stops with the modal page still shown, or once the stack is empty.
				if (isModal)
					break;
				await PopAsync();
			}
		}

		private static LUDisposable CurrentDisposablePage
		{
            get
            {
				var topPage = App.CurrentApp.GetTopPage();
				IReadOnlyList<Page> stack = new List<Page>();
				if (topPage != null)
					stack = topPage.Navigation.NavigationStack;

				int index = stack.Count - 1;

				// When the navigation stack holds more pages than the tracked pushes plus a root,
				// the top page is skipped. For example, a count of 1 with 3 pages starts the
				// search at index 1.
				if (LUNavigation.PageStackModality.Count + 1 < stack.Count)
					index--;

				while (index >= 0)
                {
					if (stack[index] is LUDisposable disposable)
						return disposable;

					index--;
                }

				// Also returned when there is no top page, because the search then runs over an
				// empty list.
				return PendingDisposables;
			}
		}

		public static void MaybePushPendingDisposables()
        {
			var disposable = CurrentDisposablePage;
			if (disposable == null)
				return;

			// move from static to current disposable
			PendingDisposables.Pool.MoveTo(disposable);
		}

		static async Task LogMemoryStats()
		{
			// We don't want to create an object or get device size if not needed
			if (Garnovia.sftool.getLogLevel() < 6)
				return;

			var device = DependencyService.Get<IDeviceInfo>();
			
			await device.LogMemoryStats();
		}

		static Task AvoidWindozeHRESULT_E_FAIL(bool isPush)
		{
			return Task.FromResult(0);
		}
	}

	public class LUNavigationPage : NavigationPage
	{
		public LUNavigationPage(Page page) : base(page)
		{
		}

		protected override void OnSizeAllocated(double width, double height)
		{
			// Width and height are truncated, so 375.6 becomes 375, and the app is told the size
			// before base layout runs.
			App.OnSizeAllocated((int)width, (int)height);
			base.OnSizeAllocated(width, height);			
		}
	}

	/// <summary>
	/// Exists only to own the pool of pending disposables. Dispose and ManagedDispose both assert
	/// false, because this holder is not meant to be disposed.
	/// </summary>
	public class LUNavigationPendingDispoables : LUDisposable // To get a pool to help maintain PendingDisposables.Pool
	{
		public void Dispose()
		{
			ErrorUtil.LUAssert(false);
		}

		public virtual void ManagedDispose()
		{
			// Don't want to throw here
			ErrorUtil.LUAssert(false);
		}

		public bool IsDisposed { get; set; }
		public int RetainCount { get; set; }
		public LUDisposePool Pool { get; set; }
	}

}
