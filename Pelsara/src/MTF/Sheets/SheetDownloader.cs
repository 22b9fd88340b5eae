namespace Pelsara.MTF.Sheets
{
	/// <summary>
	/// Newer sheet data would come from the spreadsheet service at run time. This build has no such service, so the
	/// sheets shipped with it stay in use and records fetched once may be kept.
	/// </summary>
	public static class SheetDownloader
	{
		public static bool HasDownloadedSheets { get { return false; } }
	}
}
