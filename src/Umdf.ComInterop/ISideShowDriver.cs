/*
 * Declares a COM interface, identified by its GUID, whose methods receive a device's name,
 * manufacturer and firmware queries, time and per-user settings, application and content
 * registration, notifications and WPD messages. Because it derives only from IUnknown, each method
 * maps to a vtable slot in declaration order after the three IUnknown slots, so reordering members
 * changes which native entry a call reaches. Strings cross as null-terminated UTF-16 pointers,
 * arrays as pointers paired with a count argument, and users as raw SID pointers.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Umdf.ComInterop
{
    /// <summary>
    /// Void methods on a ComImport interface map to HRESULT-returning native methods, so a failing
    /// HRESULT surfaces as a managed exception rather than a return value.
    /// </summary>
    [ComImport]
    [Guid("2082260D-0E28-4C57-B5C2-67FA091DAA91")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComConversionLoss]
    public interface ISideShowDriver
    {
        /// <summary>
        /// InternalCall members have no managed body; the runtime dispatches each one through the
        /// COM vtable. The out LPWStr string is copied into a managed string and the native buffer
        /// is released with CoTaskMemFree.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnGetDeviceName([MarshalAs(UnmanagedType.LPWStr)] out string ppwszName);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnGetDeviceManufacturer([MarshalAs(UnmanagedType.LPWStr)] out string ppwszManufacturer);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnGetDeviceFirmwareVersion([MarshalAs(UnmanagedType.LPWStr)] out string ppwszVersion);

        /// <summary>
        /// FILETIME is passed by value as two 32-bit halves counting 100-nanosecond intervals since
        /// 1601 UTC.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnSetTime([In] System.Runtime.InteropServices.ComTypes.FILETIME FileTime);

        /// <summary>
        /// Passing the struct by ref sends a pointer to it, as the native signature expects.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnSetTimeZone([In] ref SideShowTimeZoneInformation pTimeZoneInformation);

        /// <summary>
        /// The SID stays an unmarshaled pointer, so the caller keeps ownership and must keep it
        /// valid for the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnSetCurrentUser([In] IntPtr pUserSid);

        /// <summary>
        /// The marshaler neither copies nor frees the returned SID pointer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnGetCurrentUser(out IntPtr ppUserSid);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnSetUserState([In] IntPtr pUserSid, [In] UserState state);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnSetShortDateFormat(
            [In] IntPtr pUserSid,
            [In] [MarshalAs(UnmanagedType.LPWStr)] string pwszDateFormat);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnSetLongDateFormat(
            [In] IntPtr pUserSid,
            [In] [MarshalAs(UnmanagedType.LPWStr)] string pwszDateFormat);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnSetShortTimeFormat(
            [In] IntPtr pUserSid,
            [In] [MarshalAs(UnmanagedType.LPWStr)] string pwszTimeFormat);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnSetLongTimeFormat(
            [In] IntPtr pUserSid,
            [In] [MarshalAs(UnmanagedType.LPWStr)] string pwszTimeFormat);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnSetLanguage(
            [In] IntPtr pUserSid,
            [In] [MarshalAs(UnmanagedType.LPWStr)] string pwszLanguage);

        /// <summary>
        /// The pointer and count come back raw; the caller must walk pcEndpoints entries itself.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnGetDeviceEndpoints(out IntPtr rgEndpoints, out uint pcEndpoints);

        /// <summary>
        /// The key goes in as a pointer and the value comes back as a PropVariant struct.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnGetDeviceCapabilities(
            [In] ref PropertyKey pKey,
            out PropVariant pvValue);

        /// <summary>
        /// The two returned pointers are parallel arrays, each holding pcApplications entries.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnGetPreEnabledApplications(
            out IntPtr ppApplicationIds,
            out IntPtr ppEndpointIds,
            out uint pcApplications);

        /// <summary>
        /// SizeParamIndex is zero-based, so index 1 names cApplicationIds; passing three GUIDs
        /// means a count of 3.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnSetApplicationOrder(
            [In] [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] Guid[] pApplicationIds,
            [In] uint cApplicationIds);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnGetApplicationOrder(out IntPtr ppApplicationIds, out uint pcApplicationIds);

        /// <summary>
        /// Counting from pUserSid at 0, indices 7, 9 and 11 are cbLargeIcon, cbMediumIcon and
        /// cbSmallIcon, each giving the length of the icon array just before it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnAddApplication(
            [In] IntPtr pUserSid,
            [In] ref Guid ApplicationId,
            [In] ref Guid EndPointId,
            [In] [MarshalAs(UnmanagedType.LPWStr)] string pcwszName,
            [In] uint dwCachePolicy,
            [In] uint dwOnlineOnly,
            [In] [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 7)] byte[] pbLargeIcon,
            [In] uint cbLargeIcon,
            [In] [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 9)] byte[] pbMediumIcon,
            [In] uint cbMediumIcon,
            [In] [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 11)] byte[] pbSmallIcon,
            [In] uint cbSmallIcon);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnRemoveApplication([In] IntPtr pUserSid, [In] ref Guid ApplicationId);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnRemoveAllApplications([In] IntPtr pUserSid);

        /// <summary>
        /// pData is not marshaled; cbData tells the callee how many bytes to read from it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnAddContent(
            [In] IntPtr pUserSid,
            [In] ref Guid ApplicationId,
            [In] ref Guid EndPointId,
            [In] uint ContentId,
            [In] IntPtr pData,
            [In] uint cbData);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnRemoveContent(
            [In] IntPtr pUserSid,
            [In] ref Guid ApplicationId,
            [In] ref Guid EndPointId,
            [In] uint ContentId);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnRemoveAllContent(
            [In] IntPtr pUserSid,
            [In] ref Guid ApplicationId,
            [In] ref Guid EndPointId);

        /// <summary>
        /// Index 7 is cbImage, the argument after pbImage that gives its length.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnAddNotification(
            [In] IntPtr pUserSid,
            [In] ref Guid ApplicationId,
            [In] uint NotificationId,
            [In] System.Runtime.InteropServices.ComTypes.FILETIME ftExpiration,
            [In] [MarshalAs(UnmanagedType.LPWStr)] string pcwszTitle,
            [In] [MarshalAs(UnmanagedType.LPWStr)] string pcwszMessage,
            [In] [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 7)] byte[] pbImage,
            [In] uint cbImage);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnRemoveNotification(
            [In] IntPtr pUserSid,
            [In] ref Guid ApplicationId,
            [In] uint NotificationId);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnRemoveAllNotifications(
            [In] IntPtr pUserSid,
            [In] ref Guid ApplicationId);

        /// <summary>
        /// The int carries a Win32 BOOL, where any nonzero value means enabled.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnSetNotificationsEnabled([In] IntPtr pUserSid, [In] int fIsEnabled);

        /// <summary>
        /// Both arguments travel as bare IUnknown pointers; the callee must query them for the
        /// interface it needs.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnProcessWpdMessage(
            [In] [MarshalAs(UnmanagedType.IUnknown)] object pPortableDeviceValuesParams,
            [In] [MarshalAs(UnmanagedType.IUnknown)] object pPortableDeviceValuesResults);
    }
}
