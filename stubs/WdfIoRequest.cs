// Stand-in for a UMDF I/O request (IWDFIoRequest): keeps the status and the
// information that the driver completes it with.
namespace Umdf.ComInterop
{
    /// <summary>
    /// Plain stand-in for a UMDF I/O request.
    /// </summary>
    public class WdfIoRequest : IWDFIoRequest
    {
        private bool _completed;
        private int _status;
        private uint _information;

        /// <summary>
        /// Gets a value indicating whether the request was completed.
        /// </summary>
        public bool Completed
        {
            get { return _completed; }
        }

        /// <summary>
        /// Gets the HRESULT that the request was completed with.
        /// </summary>
        public int Status
        {
            get { return _status; }
        }

        /// <summary>
        /// Gets the information (bytes written) that the request was completed with.
        /// </summary>
        public uint Information
        {
            get { return _information; }
        }

        /// <summary>
        /// Completes the request with a status.
        /// </summary>
        public void Complete(int CompletionStatus)
        {
            CompleteWithInformation(CompletionStatus, 0);
        }

        /// <summary>
        /// Completes the request with a status and information.
        /// </summary>
        public void CompleteWithInformation(int CompletionStatus, uint Information)
        {
            _completed = true;
            _status = CompletionStatus;
            _information = Information;
        }
    }
}
