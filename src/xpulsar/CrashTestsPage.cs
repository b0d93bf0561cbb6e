/*
 * A diagnostic page whose buttons each deliberately end the app or stall it: two throw managed
 * exceptions, four call native test routines named after signals, and one spins the main thread
 * forever. Every handler writes an error log entry first, so the log names which test was fired
 * even if the process dies. The page title is set before the buttons are built, and the scrolling
 * stack of buttons is appended to the base page's MainLayout last.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace xpulsar
{
	// <ldr>
    public class CrashTestsPage : LUContentPage
    {
		/// <summary>
		/// These fields are read when a button is clicked rather than written as constants, so the
		/// null string and the empty list reach the dereference and the index at run time.
		/// </summary>
		private volatile uint waitCount = 0;
		private volatile String NullString = null;
		private volatile List<String> EmptyList = new List<String>();

		// <ctor>
        public CrashTestsPage() : base(true, true)
        {
			Title = "CRASH TESTS";
			UpdatePageTitle(Title);

			var stackLayout = new StackLayout();

			var btn1 = new LUButton { Text = "NullReferenceException", ParentDisposable = this };
			btn1.Clicked += (object sender, EventArgs e) =>
			{
				// The throw happens inside a later main-thread callback, not on the click
				// handler's own call stack, so the exception escapes from the dispatcher instead
				// of from the Clicked event.
				Device.BeginInvokeOnMainThread(() =>
				{
					log.Error("Triggering NullReferenceException");

					String temp = NullString.ToString();
	
					log.Info("this should not be reached ... " + temp);
				});
			};
			stackLayout.Children.Add(btn1);

			var btn2 = new LUButton { Text = "ArgumentOutOfRangeException", ParentDisposable = this };
			btn2.Clicked += (object sender, EventArgs e) =>
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					log.Error("Triggering ArgumentOutOfRangeException");

					var temp = EmptyList[0];

					log.Info("this should not be reached ... " + temp);
				});
			};
			stackLayout.Children.Add(btn2);

			var btn3 = new LUButton { Text = "SIGFPE (native)", ParentDisposable = this };
			btn3.Clicked += (object sender, EventArgs e) =>
			{
				// The native tests call straight through with no dispatch; the log line comes
				// first so it is recorded even if the call never returns.
				log.Error("Triggering SIGFPE");
	
				var garnoviaTests = new Garnovia.NativeCrashTests();
				garnoviaTests.sigfpe();

				log.Info("this is not reached ...");
			};
			stackLayout.Children.Add(btn3);

			var btn4 = new LUButton { Text = "SIGSEGV (native)", ParentDisposable = this };
			btn4.Clicked += (object sender, EventArgs e) =>
			{
				log.Error("Triggering SIGSEGV");
	
				var garnoviaTests = new Garnovia.NativeCrashTests();
				garnoviaTests.sigsegv();

				log.Info("this is not reached ...");
			};
			stackLayout.Children.Add(btn4);

			var btn5 = new LUButton { Text = "SIGBUS (native)", ParentDisposable = this };
			btn5.Clicked += (object sender, EventArgs e) =>
			{
				log.Error("Triggering SIGBUS");
	
				var garnoviaTests = new Garnovia.NativeCrashTests();
				garnoviaTests.sigbus();

				log.Info("this is not reached ...");
			};
			stackLayout.Children.Add(btn5);

			var btn6 = new LUButton { Text = "SIGILL (native)", ParentDisposable = this };
			btn6.Clicked += (object sender, EventArgs e) =>
			{
				log.Error("Triggering SIGILL");
	
				var garnoviaTests = new Garnovia.NativeCrashTests();
				garnoviaTests.sigill();

				log.Info("this is not reached ...");
			};
			stackLayout.Children.Add(btn6);

			var btn7 = new LUButton { Text = "Hang main thread", ParentDisposable = this };
			btn7.Clicked += (object sender, EventArgs e) =>
			{
				log.Error("Triggering main thread hang ...");

				Device.BeginInvokeOnMainThread(() =>
				{
					// The counter starts at 1 and only grows. In an unchecked context it would
					// wrap to 0 only after 4,294,967,295 increments, so the main thread stays busy
					// for that long and cannot process input or redraws.
					waitCount = 1;
					while (waitCount > 0)
					{
						waitCount += 1;
					}
				});
			};
			stackLayout.Children.Add(btn7);
		
			MainLayout.Children.Add (new ScrollView() {
				Content= stackLayout,
				BackgroundColor = Setting.Instance.MainBackgroundColor,
				Padding = 10,
				VerticalOptions = LayoutOptions.FillAndExpand,
			});
        }
		// </ctor>
    }
	// </ldr>
}
