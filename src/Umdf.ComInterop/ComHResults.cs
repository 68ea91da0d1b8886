/*
 * Holds HRESULT constants and turns a positive Win32 error code into a failing HRESULT in the
 * Win32 facility. Zero and negative codes are returned unchanged.
 */
namespace Umdf.ComInterop
{
    internal static class ComHResults
    {
        public const int E_UNEXPECTED = unchecked((int)0x8000FFFF);
        public const int E_INVALIDARG = unchecked((int)0x80070057);

        public const int S_OK = 0;

        public const uint  FACILITY_WIN32 = 7;

        public static int HResultFromWin32(int win32ErrorCode)
        {
            if (win32ErrorCode > 0)
            {
                // Keeps the low 16 bits, puts facility 7 in bits 16 and up, and sets the severity
                // bit. For example, code 5 becomes 0x80070005.
                win32ErrorCode = (win32ErrorCode & 0xFFFF) | (int)(FACILITY_WIN32 << 16) | unchecked((int)0x80000000);
            }
            return win32ErrorCode;
        }
    }
}
