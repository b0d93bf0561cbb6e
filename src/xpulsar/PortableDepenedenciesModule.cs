/*
 * Autofac module for shared services. Several of its registrations return existing singletons and,
 * on activation, hand them to static locator classes. AutoActivate makes those activations run
 * when the container is built, so the locators are filled before any resolve.
 */
using Xamarin.Forms;
using Autofac;
using Autofac.Builder;
using Xamarin.Forms.Internals;
using Acr.UserDialogs;
using Xamarin.Forms.PlatformConfiguration.WindowsSpecific;
using xpulsar.Util;
using Device = Xamarin.Forms.Device;

namespace xpulsar
{
	public class PortableDepenedenciesModule : Module
	{
		protected override void Load(ContainerBuilder builder)
		{
			base.Load(builder);


			builder.Register(x =>
			{
				// The binder reads its strings from the AppResources resource manager.
				return new ListViewPerformance.LanguageBinder(new ListViewPerformance.ResxTextProvider(Resources.AppResources.ResourceManager));
			}).As<ListViewPerformance.ILanguageBinder>()
			.OnActivated(x =>
			{
				ListViewPerformance.LanguageBinderLocator.SetImplementation(x.Instance);
			})
			.AutoActivate()
			.SingleInstance();

			builder.Register<IUserDialogs>((c) => UserDialogs.Instance).As<IUserDialogs>();
			
			builder.Register<ISetting>((x) =>
			{
				return Setting.Instance;
			}).As<ISetting>()
.OnActivated(x =>
{
	SettingLocator.SetImplementation(x.Instance);
})
			.AutoActivate()
			.SingleInstance();

			// This registration has no SingleInstance or AutoActivate, so each resolve reads
			// UserSessionLocator.UserSession again and returns the session current at that moment.
			builder.Register<IUserSession>((x) =>
			{
				return UserSessionLocator.UserSession;
			}).As<IUserSession>();


			builder.Register<ISFSubUtil>((x) =>
			{
				return SFSubUtil.Instance;
			}).As<ISFSubUtil>()
.OnActivated(x =>
{
	SFSubUtilLocator.SetImplementation(x.Instance);
})
			.AutoActivate()
			.SingleInstance();

			builder.RegisterType<ViewAndViewModelResolver>().As<IViewAndViewModelResolver>()
			       .SingleInstance();


			// Resolves to the Xamarin.Forms MessagingCenter singleton.
			builder.Register<IMessagingCenter>(context => MessagingCenter.Instance).As<IMessagingCenter>();
		}
	}
}
