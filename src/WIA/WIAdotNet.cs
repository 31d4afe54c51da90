using System;
using System.Runtime.InteropServices;

namespace WIA
{
    #region Enums

    /// <summary>
    /// TypeIdentifier makes these local COM type equivalents, so the WIA interop assembly need not
    /// ship alongside.
    /// </summary>
    [Guid("E1FCB780-C848-4076-9637-7609156F47A2"), TypeIdentifier("94a0e92d-43c0-494e-ac29-fd45948a5221", "WIA.WiaDeviceType")]
    public enum WiaDeviceType
    {
        UnspecifiedDeviceType = 0,
        ScannerDeviceType = 1,
        CameraDeviceType = 2,
        VideoDeviceType = 3,
    }

    #endregion

    #region Interfaces

    /// <summary>
    /// Only the members actually called are declared; DispId values must match the WIA dispatch
    /// IDs, since calls go by these numbers.
    /// </summary>
    [ComImport, Guid("B4760F13-D9F3-4DF8-94B5-D225F86EE9A1"), TypeIdentifier()]
    public interface ICommonDialog
    {
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Device ShowSelectDevice([In] WiaDeviceType DeviceType = WiaDeviceType.UnspecifiedDeviceType, [In] bool AlwaysSelectDevice = false, [In] bool CancelError = false);

        /// <summary>
        /// The all-zero FormatID leaves the transfer format to the device default.
        /// </summary>
        [DispId(7)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object ShowTransfer([In, MarshalAs(UnmanagedType.Interface)] Item Item, [In, MarshalAs(UnmanagedType.BStr)] string FormatID = "{00000000-0000-0000-0000-000000000000}", [In] bool CancelError = false);
    }

    #endregion
}
