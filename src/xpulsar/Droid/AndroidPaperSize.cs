using System.Globalization;
using Android.Print;

namespace xpulsar.Droid
{
	/// <summary>
	/// Maps a paper size name ('a4', 'letter' or 'legal') to an Android media size,
	/// falling back to the current region's default.
	/// </summary>
	public static class AndroidPaperSize
	{
		public static PrintAttributes.MediaSize GetPaperSize(string printPaperSize = null)
		{
			// The match is exact and case-sensitive. "A4", null or unknown names fall through to
			// the region default.
			switch (printPaperSize)
			{
				case "a4":
					return PrintAttributes.MediaSize.IsoA4;
				case "letter":
					return PrintAttributes.MediaSize.NaLetter;
				case "legal":
					return PrintAttributes.MediaSize.NaLegal;
				default:
					return RegionInfo.CurrentRegion.IsMetric
						? PrintAttributes.MediaSize.IsoA4
						: PrintAttributes.MediaSize.NaLetter;
			}
		}
	}
}
