/*
 * Builds the control codes for generic WPD messages with read-write and read-only access from
 * their device type, function, method and access fields, and tests whether an incoming control
 * code equals either one.
 */
namespace Umdf.SideShow
{
    internal static class NativeMethods
    {
        public const int ERROR_NOT_SUPPORTED = 50;

        public const uint FILE_DEVICE_WPD = 0x00000040;
        public const uint WPD_CONTROL_FUNCTION_GENERIC_MESSAGE = 66;
        public const uint METHOD_BUFFERED = 0;
        public const uint FILE_READ_ACCESS = 1;
        public const uint FILE_WRITE_ACCESS = 2;

        public static readonly uint IOCTL_WPD_MESSAGE_READWRITE_ACCESS =
            CtlCode(FILE_DEVICE_WPD, WPD_CONTROL_FUNCTION_GENERIC_MESSAGE, METHOD_BUFFERED, FILE_READ_ACCESS | FILE_WRITE_ACCESS);

        public static readonly uint IOCTL_WPD_MESSAGE_READ_ACCESS =
            CtlCode(FILE_DEVICE_WPD, WPD_CONTROL_FUNCTION_GENERIC_MESSAGE, METHOD_BUFFERED, FILE_READ_ACCESS);

        public static uint CtlCode(
            uint deviceType,
            uint function,
            uint method,
            uint access)
        {
            // Each field has its own bit range; for read-write, 0x40<<16 | 3<<14 | 66<<2 | 0 gives
            // 0x40C108, and read-only gives 0x404108.
            return ((deviceType << 16) | (access << 14) | (function << 2) | method);
        }

        public static bool IsWpdIoCtl(uint controlCode)
        {
            // Any other access or method combination is rejected.
            return ((controlCode == IOCTL_WPD_MESSAGE_READWRITE_ACCESS) ||
                (controlCode == (IOCTL_WPD_MESSAGE_READ_ACCESS)));
        }
    }
}
