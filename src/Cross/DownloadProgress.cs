namespace Brimeto.Ems.Cross
{
    /// <summary>
    /// How far the download of one file has come: its name, the bytes received so far and the
    /// total bytes expected.
    /// </summary>
    [Code(Developers.TSun)]
    public class DownloadProgress
    {
        public DownloadProgress(string fileName, long bytesReceived, long totalBytes)
        {
            FileName = fileName;
            BytesReceived = bytesReceived;
            TotalBytes = totalBytes;
        }

        public string FileName { get; private set; }

        public long BytesReceived { get; private set; }

        public long TotalBytes { get; private set; }
    }
}
