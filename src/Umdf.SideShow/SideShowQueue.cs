/*
 * COM-visible callback object for a device's I/O queue and its file objects. Device I/O control
 * requests that pass NativeMethods.IsWpdIoCtl go to the parent device and are completed here with
 * the resulting status and output byte count. Other control codes, reads and writes are completed
 * as not supported, creates succeed, and close and cleanup do nothing.
 */
using System;
using System.Runtime.InteropServices;

using Umdf.ComInterop;

namespace Umdf.SideShow
{
    [Guid("B4C2C8D0-1BFB-41e7-8328-2C68DD9F212E")]
    [ComVisible(true)]
    public class SideShowQueue<T, R> :
        IQueueCallbackDeviceIoControl,
        IQueueCallbackCreate,
        IQueueCallbackRead,
        IQueueCallbackWrite,
        IFileCallbackClose,
        IFileCallbackCleanup where T : SideShowDevice<R> 
                             where R : SideShowDriver, new()
    {
        /// <summary>
        /// A Win32 error code, passed through ComHResults.HResultFromWin32 before completing
        /// rejected requests.
        /// </summary>
        private const int ErrorNotSupported = 50;

        /// <summary>
        /// The device that handles accepted control codes; T and R tie the queue to one device and
        /// driver type pair.
        /// </summary>
        private T _parentDevice;

        public SideShowQueue(T parentDevice)
        {
            _parentDevice = parentDevice;
        }

        #region IQueueCallbackDeviceIoControl Members

        public void OnDeviceIoControl(IWDFIoQueue pWdfQueue,
                                      IWDFIoRequest pWdfRequest,
                                      uint ControlCode,
                                      uint InputBufferSizeInBytes,
                                      uint OutputBufferSizeInBytes)
        {
            // Output stays 0 unless ProcessIoControl sets it, so a rejected code reports no bytes.
            uint output = 0;
            int hr = ComHResults.S_OK;

            // If this request is for us...
            if (NativeMethods.IsWpdIoCtl(ControlCode))
            {
                // Handle the I/O control code...
                try
                {
                    _parentDevice.ProcessIoControl(pWdfQueue,
                                                   pWdfRequest,
                                                   ControlCode,
                                                   InputBufferSizeInBytes,
                                                   OutputBufferSizeInBytes,
                                                   out output);
                }
                catch (COMException e)
                {
                    // Only a COMException becomes the completion status, taken from its ErrorCode.
                    hr = e.ErrorCode;
                }

                // Complete the request...
                pWdfRequest.CompleteWithInformation(
                    hr,
                    output);
            }
            else
            {
                // Control codes outside the accepted set are completed with a failure rather than
                // left pending.
                hr = ComHResults.HResultFromWin32(ErrorNotSupported);
                pWdfRequest.CompleteWithInformation(hr, output);
            }
        }

        #endregion

        #region IQueueCallbackCreate Members

        public void OnCreateFile(IWDFIoQueue pWdfQueue,
                                 IWDFIoRequest pWdfRequest,
                                 IWDFFile pWdfFileObject)
        {
            // Opening a handle always succeeds. No per-file state is set up, which is why close
            // and cleanup have nothing to do.
            pWdfRequest.Complete(ComHResults.S_OK);
        }

        #endregion

        #region IQueueCallbackRead Members

        public void OnRead(IWDFIoQueue pWdfQueue,
                           IWDFIoRequest pWdfRequest,
                           uint NumOfBytesToRead)
        {
            // Plain reads and writes are refused; data exchange goes through device I/O control.
            int hr = ComHResults.HResultFromWin32(ErrorNotSupported);
            pWdfRequest.CompleteWithInformation(hr, 0);
        }

        #endregion

        #region IQueueCallbackWrite Members

        public void OnWrite(IWDFIoQueue pWdfQueue,
                            IWDFIoRequest pWdfRequest,
                            uint NumOfBytesToWrite)
        {
            int hr = ComHResults.HResultFromWin32(ErrorNotSupported);
            pWdfRequest.CompleteWithInformation(hr, 0);
        }

        #endregion

        #region IFileCallbackClose Members

        /// <summary>
        /// Nothing to release, since OnCreateFile keeps no state.
        /// </summary>
        public void OnCloseFile(IWDFFile pWdfFileObject)
        {
        }

        #endregion

        #region IFileCallbackCleanup Members

        public void OnCleanupFile(IWDFFile pWdfFileObject)
        {
        }

        #endregion
    }
}
