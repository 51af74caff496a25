/*
 * Receives app download progress through the idle, active, paused, failed, finished and installed
 * stages.
 */
namespace ByteDance.Union
{
	public interface IAppDownloadListener
	{
		void OnIdle();

		void OnDownloadActive(long totalBytes, long currBytes, string fileName, string appName);

		void OnDownloadPaused(long totalBytes, long currBytes, string fileName, string appName);

		void OnDownloadFailed(long totalBytes, long currBytes, string fileName, string appName);

		/// <summary>
		/// Unlike the other progress callbacks, finished omits currBytes and reports only the
		/// total.
		/// </summary>
		void OnDownloadFinished(long totalBytes, string fileName, string appName);

		void OnInstalled(string fileName, string appName);
	}
}
