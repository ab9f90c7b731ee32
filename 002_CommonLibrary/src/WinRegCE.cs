/*
 * Declares CoreDLL.DLL registry entry points as static P/Invoke methods, plus the enums that type
 * their key, value-type and disposition arguments. A caller converts an HKEY member to an IntPtr,
 * opens or creates a subkey to get a new handle, reads or writes values through it, then closes it
 * with RegCloseKey. Each method returns the raw Win32 status code, zero on success, and raises no
 * exception for a registry failure; a process without CoreDLL.DLL gets DllNotFoundException on the
 * first call.
 */
using System;
using System.Runtime.InteropServices;



namespace CommonLibrary
{
    /// <summary>
    /// Provides access to functions exported from CoreDLL.DLL, including
    /// those used to access the Windows Registry on Windows CE.  Many
    /// (although not all) signatures correspond to those functions
    /// provided by Advapi32.dll on the desktop.
    /// </summary>
    /// <remarks>
    /// Documentation for the unmanaged functions provided in this class
    /// can be found at http://msdn.microsoft.com/library.
    /// </remarks>
    public class WinRegCE
    {
        // For more info on these Win32/WinCE registry functions, see the MSDN docs:
        //  http://msdn.microsoft.com/en-us/library/ms886734.aspx

        #region DLL imports

        [DllImport("CoreDLL.DLL", EntryPoint = "RegCloseKey")]
        public static extern int RegCloseKey(IntPtr hKey);

        [DllImport("CoreDLL.DLL", EntryPoint = "RegOverridePredefKey")]
        public static extern int RegOverridePredefKey(IntPtr hKey, IntPtr hNewHKey);

        /// <summary>
        /// The phkResult parameters taken as IntPtr by value here and in RegCreateKey, RegOpenKey
        /// and RegConnectRegistry need a pointer to memory the caller allocated, such as from
        /// Marshal.AllocHGlobal, with the handle read back through Marshal.ReadIntPtr.
        /// </summary>
        [DllImport("CoreDLL.DLL", EntryPoint = "RegOpenUserClassesRoot")]
        public static extern int RegOpenUserClassesRoot(IntPtr hToken, int dwOptions, int samDesired, IntPtr phkResult);

        [DllImport("CoreDLL.DLL", EntryPoint = "RegOpenCurrentUser")]
        public static extern int RegOpenCurrentUser(int samDesired, IntPtr phkResult);

        [DllImport("CoreDLL.DLL", EntryPoint = "RegDisablePredefinedCache")]
        public static extern int RegDisablePredefinedCache();

        [DllImport("CoreDLL.DLL", EntryPoint = "RegConnectRegistry")]
        public static extern int RegConnectRegistry(String lpMachineName, IntPtr hKey, IntPtr phkResult);

        [DllImport("CoreDLL.DLL", EntryPoint = "RegCreateKey")]
        public static extern int RegCreateKey(IntPtr hKey, String lpSubKey, IntPtr phkResult);

        /// <summary>
        /// phkResult receives a handle the caller owns and must pass to RegCloseKey;
        /// lpdwDisposition reports whether the key was made or found, so two calls for one path
        /// give REG_CREATED_NEW_KEY then REG_OPENED_EXISTING_KEY.
        /// </summary>
        [DllImport("CoreDLL.DLL", EntryPoint = "RegCreateKeyEx")]
        public static extern int RegCreateKeyEx(IntPtr hKey, String lpSubKey,
           Int32 Reserved, String lpClass, Int32 dwOptions, Int32 samDesired,
            IntPtr lpSecurityAttributes, ref IntPtr phkResult, ref REGDISP lpdwDisposition);

        [DllImport("CoreDLL.DLL", EntryPoint = "RegDeleteKey")]
        public static extern int RegDeleteKey(IntPtr hKey, String lpSubKey);

        [DllImport("CoreDLL.DLL", EntryPoint = "RegDeleteValue")]
        public static extern int RegDeleteValue(IntPtr hKey, String lpValueName);

        [DllImport("CoreDLL.DLL", EntryPoint = "RegEnumKey")]
        public static extern int RegEnumKey(IntPtr hKey, Int32 dwIndex, String lpName, Int32 cbName);

        /// <summary>
        /// lpcbName is in and out: set it to the buffer size before each call, since the call
        /// overwrites it with the name length; enumerate by raising dwIndex from 0 until a non-zero
        /// code reports no more items.
        /// </summary>
        [DllImport("CoreDll.DLL", EntryPoint = "RegEnumKeyEx")]
        public static extern int RegEnumKeyEx(IntPtr hKey, Int32 dwIndex, String lpName,
            ref Int32 lpcbName, Int32 lpReserved, String lpClass, ref Int32 lpcbClass, Int32 lpftLastWriteTime);

        /// <summary>
        /// lpData is ref byte, so pass the first element of a byte array, e.g. ref buffer[0], with
        /// lpcbData set to buffer.Length; on return lpcbData holds the bytes written and lpType the
        /// REGTYPE number.
        /// </summary>
        [DllImport("CoreDLL.DLL", EntryPoint = "RegEnumValue")]
        public static extern int RegEnumValue(IntPtr hKey, Int32 dwIndex, String lpValueName,
            ref Int32 lpcbValueName, ref Int32 lpReserved, ref Int32 lpType, ref byte lpData, ref Int32 lpcbData);

        [DllImport("CoreDLL.DLL", EntryPoint = "RegLoadKey")]
        public static extern int RegLoadKey(IntPtr hKey, String lpSubKey, String lpFile);

        /// <summary>
        /// The Int32 flags stand for Win32 BOOL, zero false and non-zero true; with fAsynchronus
        /// non-zero the call returns at once and hEvent is signalled when a change matching
        /// dwNotifyFilter occurs.
        /// </summary>
        [DllImport("CoreDLL.DLL", EntryPoint = "RegNotifyChangeKeyValue")]
        public static extern int RegNotifyChangeKeyValue(IntPtr hKey, Int32 bWatchSubtree, Int32 dwNotifyFilter, IntPtr hEvent, Int32 fAsynchronus);

        [DllImport("CoreDLL.DLL", EntryPoint = "RegOpenKey")]
        public static extern int RegOpenKey(IntPtr hKey, String lpSubKey, IntPtr phkResult);

        /// <summary>
        /// phkResult is ref here, so the opened handle lands directly in the caller's IntPtr
        /// variable.
        /// </summary>
        [DllImport("CoreDll.DLL", EntryPoint = "RegOpenKeyEx")]
        public static extern int RegOpenKeyEx(IntPtr hKey, String lpSubKey, Int32 ulOptions, Int32 samDesired, ref IntPtr phkResult);

        [DllImport("CoreDLL.DLL", EntryPoint = "RegQueryValue")]
        public static extern int RegQueryValue(IntPtr hKey, String lpSubKey, String lpValue, ref Int32 lpcbValue);

        /// <summary>
        /// Three overloads share this entry point and differ only in how the data buffer is
        /// marshalled: raw unmanaged memory here, a StringBuilder for strings, a ref Int32 for
        /// REG_DWORD; lpcbData is a byte count in and out, so pass 4 for the Int32 form.
        /// </summary>
        [DllImport("CoreDLL.DLL", EntryPoint = "RegQueryValueEx")]
        public static extern int RegQueryValueEx(IntPtr hKey, String lpValueName, Int32 Res1, ref REGTYPE lpType, IntPtr iptrData, ref Int32 lpcbData);

        /// <summary>
        /// Set lpcbData from the builder's capacity in bytes, not characters.
        /// </summary>
        [DllImport("CoreDLL.DLL", EntryPoint = "RegQueryValueEx")]
        public static extern int RegQueryValueEx(IntPtr hKey, String lpValueName, Int32 Res1, ref REGTYPE lpType, System.Text.StringBuilder strData, ref Int32 lpcbData);

        [DllImport("CoreDLL.DLL", EntryPoint = "RegQueryValueEx")]
        public static extern int RegQueryValueEx(IntPtr hKey, String lpValueName, Int32 Res1, ref REGTYPE lpType, ref Int32 piData, ref Int32 lpcbData);

        [DllImport("CoreDLL.DLL", EntryPoint = "RegReplaceKey")]
        public static extern int RegReplaceKey(IntPtr hKey, String lpSubKey, String lpNewFile, String lpOldFile);

        [DllImport("CoreDLL.DLL", EntryPoint = "RegRestoreKey")]
        public static extern int RegRestoreKey(IntPtr hKey, String lpFile, Int32 dwFlags);

        [DllImport("CoreDLL.DLL", EntryPoint = "RegSaveKey")]
        public static extern int RegSaveKey(IntPtr hKey, String lpFile, IntPtr lpSecurityAttributes);

        [DllImport("CoreDLL.DLL", EntryPoint = "RegSetValue")]
        public static extern int RegSetValue(IntPtr hKey, String lpSubKey, Int32 dwType, String lpData, Int32 cbData);

        /// <summary>
        /// As with the query overloads, these three share one entry point; cbData is a byte count,
        /// e.g. 4 for the Int32 form, and for the string form it counts every byte including the
        /// terminator.
        /// </summary>
        public static int RegSetValueEx(IntPtr hKey, String lpValueName, Int32 Res1, REGTYPE dwType, ref IntPtr lpData, Int32 cbData)
        {
            return RegSetValueExPtr(hKey, lpValueName, Res1, dwType, lpData, cbData);
        }

        [DllImport("CoreDLL.DLL", EntryPoint = "RegSetValueEx")]
        private static extern int RegSetValueExPtr(IntPtr hKey, String lpValueName, Int32 Res1, REGTYPE dwType, IntPtr lpData, Int32 cbData);

        [DllImport("CoreDLL.DLL", EntryPoint = "RegSetValueEx")]
        public static extern int RegSetValueEx(IntPtr hKey, String lpValueName, Int32 Res1, REGTYPE dwType, ref Int32 piData, Int32 cbData);

        [DllImport("CoreDLL.DLL", EntryPoint = "RegSetValueEx")]
        public static extern int RegSetValueEx(IntPtr hKey, String lpValueName, Int32 Res1, REGTYPE dwType, String strData, Int32 cbData);

        [DllImport("CoreDLL.DLL", EntryPoint = "RegUnLoadKey")]
        public static extern int RegUnLoadKey(IntPtr hKey, String lpSubKey);

        [DllImport("CoreDLL.DLL", EntryPoint = "RegSaveKeyEx")]
        public static extern int RegSaveKeyEx(IntPtr hKey, String lpFile, IntPtr lpSecurityAttributes, Int32 Flags);

        #endregion

        #region Registry enum types

        /// <summary>
        /// Emulates RegistryHive in the Microsoft.Win32 namespace on the desktop.
        /// This is used to get a MS-defined reference to HKEY_CURRENT_USER,
        /// HKEY_LOCAL_MACHINE, etc. instead of requiring the developer to hard-code
        /// the value for the key.
        /// </summary>
        public enum HKEY : uint
        {
            /// <summary>
            /// Registry entries subordinate to this key define the types (or types and 
            /// classes) of documents and the properties associated with those types. 
            /// Shell and COM applications use the information stored under this key.
            /// </summary>
            HKEY_CLASSES_ROOT = 0x80000000,
            /// <summary>
            /// Registry entries subordinate to this key define the preferences of the
            /// current user. These preferences include the settings of environment 
            /// variables, data about program groups, colors, printers, network connections,
            /// and application preferences. This key makes it easier to establish the 
            /// current user's settings; the key maps to the current user's branch under 
            /// HKEY_USERS. In HKEY_CURRENT_USER on Windows CE, only the Software subkey 
            /// can be paired with other subkeys using functions such as RegCopyTree(). The 
            /// following subkeys will not be copied: Control Panel, Printers, Software\\Microsoft.
            /// </summary>
            HKEY_CURRENT_USER = 0x80000001,
            /// <summary>
            /// Registry entries subordinate to this key define the physical state of the 
            /// computer, including data about the bus type, system memory, and installed 
            /// hardware and software.
            /// </summary>
            HKEY_LOCAL_MACHINE = 0x80000002,
            /// <summary>
            /// Registry entries subordinate to this key define the default user 
            /// configuration for new users on the local computer and the user configuration 
            /// for the current user.
            /// </summary>
            HKEY_USERS = 0x80000003,
            /// <summary>
            /// These values and those above exceed int.MaxValue, so on a 32-bit process new
            /// IntPtr((long)HKEY.HKEY_LOCAL_MACHINE) throws OverflowException; convert through int
            /// instead, as new IntPtr(unchecked((int)key)), which keeps the same bit pattern.
            /// </summary>
            HKEY_PERFORMANCE_DATA = 0x80000004,
            HKEY_PERFORMANCE_TEXT = 0x80000050,
            HKEY_PERFORMANCE_NLSTEXT = 0x80000060,
            HKEY_CURRENT_CONFIG = 0x80000005
        }

        /// <summary>
        /// Numbers match the lpType and dwType codes the value functions exchange, so a REGTYPE
        /// returned by RegQueryValueEx tells which data overload suits the value.
        /// </summary>
        public enum REGTYPE
        {
            REG_NONE = 0,
            REG_SZ = 1,
            REG_EXPAND_SZ = 2,
            REG_BINARY = 3,
            REG_DWORD = 4,
            /// <summary>
            /// Shares 4 with REG_DWORD, so ToString on 4 may give either name and a switch cannot
            /// list both as cases.
            /// </summary>
            REG_DWORD_LITTLE_ENDIAN = 4,
            REG_DWORD_BIG_ENDIAN = 5,
            REG_LINK = 6,
            REG_MULTI_SZ = 7,
            REG_RESOURCE_LIST = 8
        };

        /// <summary>
        /// Filled in only by RegCreateKeyEx through its ref parameter.
        /// </summary>
        public enum REGDISP
        {
            REG_CREATED_NEW_KEY = 1,
            REG_OPENED_EXISTING_KEY = 2
        };

        #endregion
    }
}
