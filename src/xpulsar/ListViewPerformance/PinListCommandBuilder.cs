using System.Threading.Tasks;

namespace xpulsar.ListViewPerformance
{
	/// <summary>
	/// Pins the selected list view, so the list opens on it next time.
	/// </summary>
	public class PinListCommandBuilder : AsyncGuardedDataContextCommandBuilder<INewObjectListViewModel>, IPinListCommandBuilder
	{
		private readonly ISetting _setting;

		public PinListCommandBuilder(ISetting setting)
		{
			_setting = setting;
		}

		protected override Task ExecuteCommandAction()
		{
			if (DataContext.SelectedListView != null)
			{
				_setting.SetPinnedFilter(DataContext.Parameter, DataContext.SelectedListView.Id);
			}
			DataContext.OnPropertyChanged(nameof(INewObjectListViewModel.CurrentListIsPinned));
			return Task.CompletedTask;
		}
	}
}
