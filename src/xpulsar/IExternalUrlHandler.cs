/*
 * Internal contract that opens a URL asynchronously.
 */
using System.Threading.Tasks;

namespace xpulsar
{
	internal interface IExternalUrlHandler
	{
		Task LaunchUrl(string url);
	}
}
