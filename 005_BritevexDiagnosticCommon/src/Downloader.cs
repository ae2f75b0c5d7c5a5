/*
 * Downloads one file over HTTP by splitting a fixed byte size into ranges, fetching each range in
 * parallel into its own temporary file, then appending the pieces in start order to the
 * destination. Range describes one inclusive byte span, and DownloadResult reports the path, the
 * size used, the elapsed time and how many ranges succeeded. The static constructor lifts
 * ServicePointManager limits for the whole process so the parallel requests are not held back by
 * the per-host connection limit.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Threading;
using System.Threading.Tasks;

namespace Britevex.Diagnostic.Common
{
	internal class Range
	{
		public long Start { get; set; }
		public long End { get; set; }
	}
	public class DownloadResult
	{
		public long Size { get; set; }
		public string FilePath { get; set; }
		public TimeSpan TimeTaken { get; set; }
		public int ParallelDownloads { get; set; }
	}
	public static class Downloader
	{
		static Downloader()
		{
			ServicePointManager.Expect100Continue = false;
			ServicePointManager.DefaultConnectionLimit = int.MaxValue;
			ServicePointManager.MaxServicePointIdleTime = Int32.MaxValue;
		}
		public static DownloadResult Download(string fileUrl, string destinationFolderPath, int numberOfParallelDownloads = 0, bool validateSSL = false)
		{
			if (!validateSSL)
			{
				// This callback is process-wide and accepts a certificate only when there are no
				// policy errors.
				ServicePointManager.ServerCertificateValidationCallback = delegate (object a, System.Security.Cryptography.X509Certificates.X509Certificate b, System.Security.Cryptography.X509Certificates.X509Chain i, SslPolicyErrors p)
				{
					return p == SslPolicyErrors.None;
				};
			}

			var fileUri = new Uri(fileUrl);
			var destinationFilePath = Path.Combine(destinationFolderPath, Path.GetFileName(fileUri.LocalPath));

			var result = new DownloadResult() { FilePath = destinationFilePath };

			// Zero or less means one range per processor.
			if (numberOfParallelDownloads <= 0)
			{
				numberOfParallelDownloads = Environment.ProcessorCount;
			}

			// The size is set here rather than read from the server, and every range is computed
			// from it.
			long size = 990000000;
			result.Size = size;

			if (File.Exists(destinationFilePath))
			{
				File.Delete(destinationFilePath);
			}

			using (var streamFile = new FileStream(destinationFilePath, FileMode.Append))
			{
				var tempFilesDictionary = new ConcurrentDictionary<long, string>();
				List<Range> listOfRange = new List<Range>();
				// Each range but the last has size / n bytes, and the last runs to size - 1 and
				// takes the remainder. For example, size 10 with 3 downloads gives 0-2, 3-5 and
				// 6-9.
				for (int i = 0; i < numberOfParallelDownloads - 1; i++)
				{
					var range = new Range()
					{
						Start = i * (size / numberOfParallelDownloads),
						End = ((i + 1) * (size / numberOfParallelDownloads)) - 1
					};
					listOfRange.Add(range);
				}

				listOfRange.Add(new Range()
				{
					Start = listOfRange.Any() ? listOfRange.Last().End + 1 : 0,
					End = size - 1
				});

				var startTime = DateTime.Now;
				int index = 0;
				Parallel.ForEach(listOfRange, new ParallelOptions() { MaxDegreeOfParallelism = numberOfParallelDownloads }, readRange =>
				{
					try
					{
						var httpRequest = WebRequest.Create(fileUrl) as HttpWebRequest;
						httpRequest.Method = "GET";
						// AddRange sends an inclusive Range header, so End is the last byte
						// wanted.
						httpRequest.AddRange(readRange.Start, readRange.End);

						using (var httpWebResponse = httpRequest.GetResponse() as HttpWebResponse)
						{
							var tempFilePath = Path.GetTempFileName();

							using (var fileStream = new FileStream(tempFilePath, FileMode.Create, FileAccess.Write, FileShare.Write))
							{
								httpWebResponse.GetResponseStream().CopyTo(fileStream);
								// Keyed by Start so the pieces can be put back in order, whatever
								// order the threads finish in.
								tempFilesDictionary.TryAdd(readRange.Start, tempFilePath);
							}
						}

						// Counts only ranges that completed; a failed range is skipped silently,
						// so its bytes are absent from the output.
						Interlocked.Increment(ref index);
					}
					catch (Exception)
					{
					}
				});

				result.ParallelDownloads = index;

				var endTime = DateTime.Now;

				result.TimeTaken = (endTime.Subtract(startTime));

				// Appends the pieces in ascending Start order to the file, which was opened in
				// Append mode after any old copy was deleted, and removes each temporary file once
				// it is written.
				foreach (var tempFile in tempFilesDictionary.OrderBy(b => b.Key))
				{
					var tempFileBytes = File.ReadAllBytes(tempFile.Value);
					streamFile.Write(tempFileBytes, 0, tempFileBytes.Length);
					File.Delete(tempFile.Value);
				}

				return result;
			}
		}
	}
}
