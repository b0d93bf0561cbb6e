/// <summary>
/// Requires implementers to expose a NavTitle string that can be both read and assigned.
/// </summary>
public interface IPageViewModel
{
    string NavTitle { get; set; }
}
