/*
 * Wraps the Q5 tag functions of the sdid121XNative library. Each public method forwards its
 * arguments unchanged to one imported native function and returns that function's ERR code. The
 * class has no instance fields, so anything kept between calls, such as a password given to
 * SetPassword or a register given to SetModeRegister, is held by the native library. Buffers are
 * byte arrays that the caller allocates, and nothing here checks their length. Overloads differ
 * only in which lock flags and password they fill with false or null before calling the same
 * import.
 */
using System.Runtime.InteropServices;

namespace SDiD121X
{
    public class Q5
    {
        #region Constructors
        /// <summary>
        /// Every new instance sends the Default mode register with a null password to the native
        /// setter. The returned ERR is dropped, so construction succeeds even if that call fails.
        /// The imports are static, so every instance calls the same native functions, and creating
        /// another Q5 sends the default again.
        /// </summary>
        public Q5()
        {
            // A local variable is needed because the import takes the register by ref.
            Q5ModeRegister modeRegister = Q5ModeRegister.Default;
            Q5_SetModeRegister_01(ref modeRegister, null);
        }
        #endregion

        #region Destructors
        #endregion

        #region Properties
        /// <summary>
        /// Both accessors make a live native call each time; nothing is cached.
        /// </summary>
        public Q5_QOS QoS
        {
            set { Q5_SetQoS_01(value); }
            get
            {
                // OFF is what the getter returns if the native call leaves qos untouched; the
                // call's ERR is not passed on.
                Q5_QOS qos = Q5_QOS.OFF;
                Q5_GetQoS_01(ref qos);
                return qos;
            }
        }
        /// <summary>
        /// Returns the native int on every read, with no caching.
        /// </summary>
        public int stack
        {
            get { return Q5_GetStack_01(); }
        }
        #endregion

        #region Methods
        public ERR IsTagAvailable()
        {
            return Q5_IsTagAvailable_01();
        }
        /// <summary>
        /// Passes the caller's uid array to a separate native check; a null array reaches the
        /// native side as a null pointer.
        /// </summary>
        public ERR IsTagAvailable(
            byte[] uid
            )
        {
            return Q5_IsTagAvailable_02(uid);
        }
        public ERR GetUID(byte[] uid)
        {
            return Q5_GetUID_01(uid);
        }
        /// <summary>
        /// readLength goes by reference, so the native call receives the caller's value and any
        /// value it stores replaces it.
        /// </summary>
        public ERR Read(
                byte[] readBuffer,
            ref int readLength
            )
        {
            return Q5_Read_01(readBuffer, ref readLength);
        }
        public ERR ReadBlock(
            byte block,
            byte[] readBuffer,
            ref int readLength
            )
        {
            return Q5_ReadBlock_01(block, readBuffer, ref readLength);
        }
        public ERR WriteBlock(
            byte block,
            byte[] writeBuffer
            )
        {
            // Same as the three-argument overload with lockBlock set to false.
            return Q5_WriteBlock_01(block, writeBuffer, false);
        }
        public ERR WriteBlock(
            byte block,
            byte[] writeBuffer,
            bool lockBlock
            )
        {
            return Q5_WriteBlock_01(block, writeBuffer, lockBlock);
        }
        public ERR SetPassword(byte[] password)
        {
            return Q5_SetPassword_01(password);
        }
        public ERR GetPassword(byte[] password)
        {
            return Q5_GetPassword_01(password);
        }
        public ERR WritePassword(
            byte[] newPassword
            )
        {
            // Same as the two-argument overload with lockPassword set to false.
            return Q5_WritePassword_01(newPassword, false);
        }
        public ERR WritePassword(
            byte[] newPassword,
            bool lockPassword
            )
        {
            return Q5_WritePassword_01(newPassword, lockPassword);
        }
        public ERR SetModeRegister(
            Q5ModeRegister modeRegister
            )
        {
            // Passes a null password; the two-argument overload passes the caller's.
            return Q5_SetModeRegister_01(ref modeRegister, null);
        }
        public ERR SetModeRegister(
                     Q5ModeRegister modeRegister,
            byte[] password
            )
        {
            return Q5_SetModeRegister_01(ref modeRegister, password);
        }
        /// <summary>
        /// GetModeRegister and ReadModeRegister call different native functions; both fill the
        /// caller's variable in place through the ref parameter.
        /// </summary>
        public ERR GetModeRegister(
            ref Q5ModeRegister modeRegister
            )
        {
            return Q5_GetModeRegister_01(ref modeRegister);
        }
        public ERR ReadModeRegister(
            ref Q5ModeRegister modeRegister
            )
        {
            return Q5_ReadModeRegister_01(ref modeRegister);
        }
        public ERR WriteModeRegister(
            Q5ModeRegister modeRegister
            )
        {
            // Each shorter WriteModeRegister overload equals the four-argument one with the
            // trailing arguments set to false, null and false.
            return Q5_WriteModeRegister_01(
                ref modeRegister,
                false,
                null,
                false
                );
        }
        public ERR WriteModeRegister(
                     Q5ModeRegister modeRegister,
            bool lockBlock
            )
        {
            return Q5_WriteModeRegister_01(
                ref modeRegister,
                lockBlock,
                null,
                false
                );
        }
        public ERR WriteModeRegister(
                     Q5ModeRegister modeRegister,
            bool lockBlock,
            byte[] password
            )
        {
            return Q5_WriteModeRegister_01(
                ref modeRegister,
                lockBlock,
                password,
                false
                );
        }
        public ERR WriteModeRegister(
                     Q5ModeRegister modeRegister,
            bool lockBlock,
            byte[] password,
            bool lockPassword
            )
        {
            return Q5_WriteModeRegister_01(
                ref modeRegister,
                lockBlock,
                password,
                lockPassword);
        }
        #endregion

        #region Fields
        /// <summary>
        /// Declared static readonly rather than const, so other assemblies read these values at run
        /// time. NUM_BLOCKS = 8 blocks with data starting at FIRST_DATA_BLOCK = 1 leaves 8 - 1 = 7
        /// data blocks, numbered 1 to 7. PASSWORD_BLOCK = 7 is the last of these. At BLOCK_SIZE = 4
        /// bytes, the data blocks hold 28 bytes.
        /// </summary>
        public static readonly int UID_SIZE = 5;
        public static readonly int BLOCK_SIZE = 4;
        public static readonly int FIRST_DATA_BLOCK = 1;
        public static readonly int PASSWORD_BLOCK = 7;
        public static readonly int PASSWORD_SIZE = 4;
        public static readonly int NUM_BLOCKS = 8;
        public static readonly int NUM_DATA_BLOCKS = 7;
        #endregion

        #region Imports
        /// <summary>
        /// Each import loads sdid121XNative on its first call. A byte array is pinned and passed as
        /// a pointer, so the native side writes straight into the caller's array. A bool marshals
        /// as a 4-byte BOOL by default, and the ERR return is the enum's underlying int.
        /// </summary>
        [DllImport("sdid121XNative")]
        private static extern ERR Q5_IsTagAvailable_01();
        [DllImport("sdid121XNative")]
        private static extern ERR Q5_IsTagAvailable_02(byte[] uid);
        [DllImport("sdid121XNative")]
        private static extern ERR Q5_GetUID_01(byte[] uid);
        [DllImport("sdid121XNative")]
        private static extern ERR Q5_Read_01(
                     byte[] readBuffer,
            ref int readLength
            );
        [DllImport("sdid121XNative")]
        private static extern ERR Q5_ReadBlock_01(
            byte block,
            byte[] readBuffer,
        ref int readLength
            );
        [DllImport("sdid121XNative")]
        private static extern ERR Q5_WriteBlock_01(
            byte block,
            byte[] writeBuffer,
            bool lockBlock
            );
        [DllImport("sdid121XNative")]
        private static extern ERR Q5_SetPassword_01(
            byte[] password
            );
        [DllImport("sdid121XNative")]
        private static extern ERR Q5_GetPassword_01(
            byte[] password
            );
        [DllImport("sdid121XNative")]
        private static extern ERR Q5_WritePassword_01(
            byte[] password,
            bool lockPassword
            );
        [DllImport("sdid121XNative")]
        private static extern ERR Q5_SetModeRegister_01(
            ref Q5ModeRegister modeRegister,
                byte[] password
            );
        [DllImport("sdid121XNative")]
        private static extern ERR Q5_GetModeRegister_01(
            ref Q5ModeRegister modeRegister
            );
        [DllImport("sdid121XNative")]
        private static extern ERR Q5_ReadModeRegister_01(
             ref Q5ModeRegister modeRegister
            );
        /// <summary>
        /// The password array may be null, as the shorter public overloads pass it.
        /// </summary>
        [DllImport("sdid121XNative")]
        private static extern ERR Q5_WriteModeRegister_01(
            ref Q5ModeRegister modeRegister,
            bool lockBlock,
                byte[] password,
            bool lockPassword
            );
        [DllImport("sdid121XNative")]
        private static extern ERR Q5_SetQoS_01(Q5_QOS value);
        [DllImport("sdid121XNative")]
        private static extern ERR Q5_GetQoS_01(ref Q5_QOS value);
        [DllImport("sdid121XNative")]
        private static extern int Q5_GetStack_01();
        #endregion Imports
    }
}
