using System;
using System.Runtime.InteropServices;

namespace WIA
{
    #region Enums

    /// <summary>
    /// These COM types live in this small library of the project's own, so the WIA interop assembly
    /// need not ship alongside. They carry no TypeIdentifier: the compiler hides such local types
    /// from every other assembly.
    /// </summary>
    [Guid("E1FCB780-C848-4076-9637-7609156F47A2")]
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
    /// IDs. An interface whose declared members skip some of its first ones is called through
    /// IDispatch, by these numbers, since a vtable call would hit another member's slot.
    /// </summary>
    [ComImport, Guid("B4760F13-D9F3-4DF8-94B5-D225F86EE9A1"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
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

    [ComImport, Guid("73856D9A-2720-487A-A584-21D5774E9D0F")]
    public interface IDeviceManager
    {
        [DispId(1)]
        DeviceInfos DeviceInfos { [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    /// <summary>
    /// Item takes a 1-based number or a DeviceID.
    /// </summary>
    [ComImport, Guid("FE076B64-8406-4E92-9CAC-9093F378E05F")]
    public interface DeviceInfos
    {
        [DispId(0)]
        DeviceInfo this[[In] object Index] { [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(1)]
        int Count { get; }
    }

    [ComImport, Guid("2A99020A-E325-4454-95E0-136726ED4818")]
    public interface DeviceInfo
    {
        [DispId(1)]
        string DeviceID { [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(2)]
        WiaDeviceType Type { get; }

        [DispId(3)]
        Properties Properties { [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(4)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Device Connect();
    }

    [ComImport, Guid("3714EAC4-F413-426B-B1E8-DEF2BE99EA55"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Device
    {
        [DispId(4)]
        Items Items { [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    /// <summary>
    /// Item takes a 1-based number.
    /// </summary>
    [ComImport, Guid("46102071-60B4-4E58-8620-397D17B0BB5B")]
    public interface Items
    {
        [DispId(0)]
        Item this[[In] int Index] { [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [ComImport, Guid("68F2BF12-A755-4E2B-9BCD-37A22587D078")]
    public interface Item
    {
    }

    /// <summary>
    /// Item takes a property name such as "Name", or a property id.
    /// </summary>
    [ComImport, Guid("40571E58-A308-470A-80AA-FA10F88793A0")]
    public interface Properties
    {
        [DispId(0)]
        Property this[[In] object Index] { [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [ComImport, Guid("706038DC-9F4B-4E45-88E2-5EB7D665B815")]
    public interface Property
    {
        [DispId(0)]
        object Value { [return: MarshalAs(UnmanagedType.Struct)] get; }
    }

    [ComImport, Guid("F4243B65-3F63-4D99-93CD-86B6D62C5EB2"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ImageFile
    {
        [DispId(3)]
        Vector FileData { [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    /// <summary>
    /// BinaryData holds the bytes as a byte array.
    /// </summary>
    [ComImport, Guid("696F2367-6619-49BD-BA96-904DC2609990"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Vector
    {
        [DispId(4)]
        object BinaryData { [return: MarshalAs(UnmanagedType.Struct)] get; }
    }

    #endregion
}
