/*
 * Declares P/Invoke bindings to setupapi.dll for walking Windows device information sets, together
 * with the structures they marshal, a few device class and interface GUIDs, and flag and property
 * codes. A caller gets a set handle from SetupDiGetClassDevs and steps SetupDiEnumDeviceInfo or
 * SetupDiEnumDeviceInterfaces with memberIndex 0, 1, 2 and so on until the call returns false. It
 * then reads paths or registry properties for each member and finally releases the handle with
 * SetupDiDestroyDeviceInfoList.
 */
using System;
using System.Runtime.InteropServices;

namespace Win32API
{
    public class SetupAPI 
    {
        /// <summary>
        /// Declared as a class, so the native functions receive it as a pointer and fill classGuid
        /// and devInst in place.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class SP_DEVINFO_DATA
        {
            /// <summary>
            /// The API checks cbSize to recognise the structure version. Here it is taken from the
            /// managed layout: 4 + 16 + 4 + 4 = 28 bytes.
            /// </summary>
            public Int32 cbSize = Marshal.SizeOf(typeof(SP_DEVINFO_DATA));
            public Guid classGuid = Guid.Empty;
            public Int32 devInst = 0;
            public Int32 reserved = 0;
        }

        /// <summary>
        /// Filled by SetupDiEnumDeviceInterfaces, then passed to SetupDiGetDeviceInterfaceDetail to
        /// name the interface whose path is wanted.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class SP_DEVICE_INTERFACE_DATA
        {
            public Int32 cbSize = Marshal.SizeOf(typeof(SP_DEVICE_INTERFACE_DATA));
            public Guid interfaceClassGuid = Guid.Empty;
            public Int32 flags = 0;
            public Int32 reserved = 0;
        }
        /// <summary>
        /// Only the fixed head of a variable-length native record. devicePath marks where the path
        /// characters start, so the real data lives in an unmanaged buffer of the size
        /// SetupDiGetDeviceInterfaceDetail reports.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        public struct SP_DEVICE_INTERFACE_DETAIL_DATA
        {
            public Int32 cbSize;
            public Int16 devicePath;
        }
        /// <summary>
        /// An enumerator of 0 passes a null enumerator. The flags take the DIGCF values below.
        /// </summary>
        [DllImport("setupapi.dll")]
        public static extern IntPtr SetupDiGetClassDevs(ref Guid classGuid, Int32 enumerator, IntPtr hwndParent, Int32 flags);
        [DllImport("setupapi.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        public static extern bool SetupDiEnumDeviceInfo(IntPtr deviceInfoSet, Int32 memberIndex, SP_DEVINFO_DATA deviceInfoData);
        [DllImport("setupapi.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        public static extern bool SetupDiEnumDeviceInterfaces(IntPtr deviceInfoSet, SP_DEVINFO_DATA deviceInfoData, ref Guid interfaceClassGuid, Int32 memberIndex, SP_DEVICE_INTERFACE_DATA deviceInterfaceData);
        [DllImport("setupapi.dll")]
        public static extern bool SetupDiOpenDeviceInfo(IntPtr deviceInfoSet, String deviceInstanceId, IntPtr hwndParent, Int32 openFlags, SP_DEVINFO_DATA deviceInfoData);
        /// <summary>
        /// Usually called twice: first with a zero buffer and zero size to learn requiredSize, then
        /// with a buffer allocated to that size.
        /// </summary>
        [DllImport("setupapi.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        public static extern bool SetupDiGetDeviceInterfaceDetail(IntPtr deviceInfoSet, SP_DEVICE_INTERFACE_DATA deviceInterfaceData, IntPtr deviceInterfaceDetailData, Int32 deviceInterfaceDetailDataSize, ref Int32 requiredSize, SP_DEVINFO_DATA deviceInfoData);
        [DllImport("setupapi.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        public static extern bool SetupDiGetDeviceRegistryProperty(IntPtr deviceInfoSet, SP_DEVINFO_DATA deviceInfoData, Int32 property, out Int32 propertyRegDataType, IntPtr propertyBuffer, Int32 propertyBufferSize, out Int32 requiredSize);
        [DllImport("setupapi.dll")]
        public static extern uint SetupDiDestroyDeviceInfoList(IntPtr deviceInfoSet);

        /// <summary>
        /// Kept as strings, so they must be wrapped in new Guid(...) before being passed by ref to
        /// SetupDiGetClassDevs or SetupDiEnumDeviceInterfaces.
        /// </summary>
        public const string GUID_DEVINTERFACE_DISK   = "53f56307-b6bf-11d0-94f2-00a0c91efb8b";
        public const string GUID_DEVINTERFACE_VOLUME = "53f5630d-b6bf-11d0-94f2-00a0c91efb8b";
        public const string GUID_DEVCLASS_PORTS      = "4d36e978-e325-11ce-bfc1-08002be10318";

        /// <summary>
        /// Bit flags combined with OR. For example, DIGCF_PRESENT | DIGCF_DEVICEINTERFACE = 2 | 16
        /// = 18 lists only present devices by interface class.
        /// </summary>
        public const Int32 DIGCF_DEFAULT = (1);
        public const Int32 DIGCF_PRESENT = (2);
        public const Int32 DIGCF_ALLCLASSES = (4);
        public const Int32 DIGCF_PROFILE = (8);
        public const Int32 DIGCF_DEVICEINTERFACE = (16);

        /// <summary>
        /// Codes for the property argument of SetupDiGetDeviceRegistryProperty.
        /// </summary>
        public const Int32 SPDRP_DEVICEDESC = 0x00000000;
        public const Int32 SPDRP_HARDWAREID = 0x00000001;
        public const Int32 SPDRP_COMPATIBLEIDS = 0x00000002;
        public const Int32 SPDRP_NTDEVICEPATHS = 0x00000003;
        public const Int32 SPDRP_SERVICE = 0x00000004;
        public const Int32 SPDRP_CONFIGURATION = 0x00000005;
        public const Int32 SPDRP_CONFIGURATIONVECTOR = 0x00000006;
        public const Int32 SPDRP_CLASS = 0x00000007;
        public const Int32 SPDRP_CLASSGUID = 0x00000008;
        public const Int32 SPDRP_DRIVER = 0x00000009;
        public const Int32 SPDRP_CONFIGFLAGS = 0x0000000A;
        public const Int32 SPDRP_MFG = 0x0000000B;
        public const Int32 SPDRP_FRIENDLYNAME = 0x0000000C;
        public const Int32 SPDRP_LOCATION_INFORMATION = 0x0000000D;
        public const Int32 SPDRP_PHYSICAL_DEVICE_OBJECT_NAME = 0x0000000E;
        public const Int32 SPDRP_CAPABILITIES = 0x0000000F;
        public const Int32 SPDRP_UI_NUMBER = 0x00000010;
        public const Int32 SPDRP_UPPERFILTERS = 0x00000011;
        public const Int32 SPDRP_LOWERFILTERS = 0x00000012;
        /// <summary>
        /// One past the last code listed above, 0x12.
        /// </summary>
        public const Int32 SPDRP_MAXIMUM_PROPERTY = 0x00000013;
    }
}
