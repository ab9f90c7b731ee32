/*
 * Exposes the reader-wide controls of sdid121XNative: power, LEDs, the driver, command and bit
 * modes, and queries for firmware, driver and API versions, manufacturer and card IDs and the
 * serial number. Each method calls one native function and returns its ERR. Setters take values,
 * and getters take ref variables or caller-allocated byte arrays that the native side fills. The
 * size and offset constants say how long those arrays are and which byte holds which field.
 */
using System.Runtime.InteropServices;

namespace SDiD121X
{
    public class Utilities
    {
        #region Constructors
        #endregion

        #region Destructors
        #endregion

        #region Properties
        /// <summary>
        /// Queries the native library on every read instead of storing an error here.
        /// </summary>
        public ERR lastError
        {
            get { return UTIL_GetLastError_01(); }
        }
        /// <summary>
        /// Returns the native int on every read.
        /// </summary>
        public int stack
        {
            get { return UTIL_GetStack_01(); }
        }
        #endregion

        #region Methods
        public ERR SetPower(
            UTIL_POWER_MODE power
            )
        {
            return UTIL_SetPower_01(power);
        }
        /// <summary>
        /// The simplest LED form: one color and one state passed by value.
        /// </summary>
        public ERR SetLED(
            UTIL_LED_COLOR color,
            UTIL_LED_STATE state
            )
        {
            return UTIL_SetLED_01(color, state);
        }
        /// <summary>
        /// The three structures go by reference, so the native function receives pointers to the
        /// caller's variables. C# requires those variables to be assigned before the call.
        /// </summary>
        public ERR SetLED(
            UTIL_LED_COLOR color,
            ref UTIL_LED_MASTER_CTRL masterControl,
            ref UTIL_LED_PATTERN_CTRL patternControl,
            ref UTIL_LED_PATTERN pattern
            )
        {
            return UTIL_SetLED_02(color, ref masterControl,
                                ref patternControl,
                                ref pattern);
        }
        /// <summary>
        /// Passes one configuration structure by reference.
        /// </summary>
        public ERR SetLED(
            ref UTIL_LED_CONFIG config
            )
        {
            return UTIL_SetLED_03(ref config);
        }
        /// <summary>
        /// The caller allocates versionBuffer; VERSION_FW_SIZE gives 8 bytes, and nothing here
        /// checks the length.
        /// </summary>
        public ERR GetFirmwareVersion(
                byte[] versionBuffer
                )
        {
            return UTIL_GetFirmwareVersion_01(versionBuffer);
        }
        public ERR GetDriverVersion(
            byte[] versionBuffer
            )
        {
            return UTIL_GetDriverVersion_01(versionBuffer);
        }
        public ERR GetAPIVersion(
            byte[] versionBuffer
            )
        {
            return UTIL_GetAPIVersion_01(versionBuffer);
        }
        public ERR GetManfId(
            byte[] idBuffer
            )
        {
            return UTIL_GetManfId_01(idBuffer);
        }
        public ERR GetCardId(
            byte[] idBuffer
            )
        {
            return UTIL_GetCardId_01(idBuffer);
        }
        /// <summary>
        /// SERIAL_NUMBER_SIZE gives 8 bytes; the array is filled in place.
        /// </summary>
        public ERR GetSerialNumber(
                byte[] serialnumberBuffer
                )
        {
            return UTIL_GetSerialNumber_01(serialnumberBuffer);
        }
        public ERR SetDriverMode(
            UTIL_DRIVER_MODE mode
            )
        {
            return UTIL_SetDriverMode_01(mode);
        }
        /// <summary>
        /// The current mode is written into the caller's variable; if the native call writes
        /// nothing, the caller's prior value is left.
        /// </summary>
        public ERR GetDriverMode(
            ref UTIL_DRIVER_MODE mode
            )
        {
            return UTIL_GetDriverMode_01(ref mode);
        }
        public ERR SetCommandMode(
            UTIL_COMMAND_MODE mode
            )
        {
            return UTIL_SetCommandMode_01(mode);
        }
        public ERR GetCommandMode(
            ref UTIL_COMMAND_MODE mode
            )
        {
            return UTIL_GetCommandMode_01(ref mode);
        }
        public ERR SetBitMode(
            UTIL_BIT_MODE mode
            )
        {
            return UTIL_SetBitMode_01(mode);
        }
        public ERR GetBitMode(
            ref UTIL_BIT_MODE mode
            )
        {
            return UTIL_GetBitMode_01(ref mode);
        }
        #endregion
        #region Fields
        /// <summary>
        /// Declared static readonly, so other assemblies read these values at run time.
        /// </summary>
        public static readonly int LED_PATTERN_MAX_SIZE = 6;
        /// <summary>
        /// The 8-byte firmware buffer holds four major/minor byte pairs: BL at 0 and 1, IR at 2 and
        /// 3, MA at 4 and 5, FC at 6 and 7. Each MIN offset is its MAJ offset plus 1, so the FC
        /// minor is versionBuffer[7].
        /// </summary>
        public static readonly int VERSION_FW_SIZE = 8;
        public static readonly int VERSION_BL_MAJ_OFFSET = 0;
        public static readonly int VERSION_BL_MIN_OFFSET = 1;
        public static readonly int VERSION_IR_MAJ_OFFSET = 2;
        public static readonly int VERSION_IR_MIN_OFFSET = 3;
        public static readonly int VERSION_MA_MAJ_OFFSET = 4;
        public static readonly int VERSION_MA_MIN_OFFSET = 5;
        public static readonly int VERSION_FC_MAJ_OFFSET = 6;
        public static readonly int VERSION_FC_MIN_OFFSET = 7;
        /// <summary>
        /// Driver, API, manufacturer and card buffers are all 2 bytes, with major at 0 and minor at
        /// 1. For example, a driver buffer of {3, 2} reads as major 3, minor 2.
        /// </summary>
        public static readonly int VERSION_DRV_SIZE = 2;
        public static readonly int VERSION_DRV_MAJ_OFFSET = 0;
        public static readonly int VERSION_DRV_MIN_OFFSET = 1;
        public static readonly int VERSION_API_SIZE = 2;
        public static readonly int VERSION_API_MAJ_OFFSET = 0;
        public static readonly int VERSION_API_MIN_OFFSET = 1;
        public static readonly int MANF_ID_SIZE = 2;
        public static readonly int MANF_ID_MAJ_OFFSET = 0;
        public static readonly int MANF_ID_MIN_OFFSET = 1;
        public static readonly int CARD_ID_SIZE = 2;
        public static readonly int CARD_ID_MAJ_OFFSET = 0;
        public static readonly int CARD_ID_MIN_OFFSET = 1;
        public static readonly int SERIAL_NUMBER_SIZE = 8;
        #endregion Fields

        #region Imports
        /// <summary>
        /// Enum parameters and returns marshal as their underlying int; ref parameters pass the
        /// address of the caller's variable.
        /// </summary>
        [DllImport("sdid121XNative")]
        private static extern ERR UTIL_SetPower_01(UTIL_POWER_MODE power);
        [DllImport("sdid121XNative")]
        private static extern ERR UTIL_SetLED_01(
            UTIL_LED_COLOR color,
            UTIL_LED_STATE state
            );
        [DllImport("sdid121XNative")]
        private static extern ERR UTIL_SetLED_02(
            UTIL_LED_COLOR color,
            ref UTIL_LED_MASTER_CTRL masterControl,
            ref UTIL_LED_PATTERN_CTRL patternControl,
            ref UTIL_LED_PATTERN pattern
            );
        [DllImport("sdid121XNative")]
        private static extern ERR UTIL_SetLED_03(
            ref UTIL_LED_CONFIG config
            );
        [DllImport("sdid121XNative")]
        private static extern ERR UTIL_GetFirmwareVersion_01(
                byte[] versionBuffer
                );
        [DllImport("sdid121XNative")]
        private static extern ERR UTIL_GetDriverVersion_01(
            byte[] versionBuffer
            );
        [DllImport("sdid121XNative")]
        private static extern ERR UTIL_GetAPIVersion_01(
            byte[] versionBuffer
            );
        [DllImport("sdid121XNative")]
        private static extern ERR UTIL_GetManfId_01(
            byte[] idBuf
            );
        [DllImport("sdid121XNative")]
        private static extern ERR UTIL_GetCardId_01(
            byte[] idBuf
            );
        [DllImport("sdid121XNative")]
        private static extern ERR UTIL_GetSerialNumber_01(
                byte[] serialnumberBuffer
                );
        [DllImport("sdid121XNative")]
        private static extern ERR UTIL_SetDriverMode_01(
            UTIL_DRIVER_MODE mode
            );
        [DllImport("sdid121XNative")]
        private static extern ERR UTIL_GetDriverMode_01(
            ref UTIL_DRIVER_MODE mode
            );
        [DllImport("sdid121XNative")]
        private static extern ERR UTIL_SetCommandMode_01(
            UTIL_COMMAND_MODE mode
            );
        [DllImport("sdid121XNative")]
        private static extern ERR UTIL_GetCommandMode_01(
            ref UTIL_COMMAND_MODE mode
            );
        [DllImport("sdid121XNative")]
        private static extern ERR UTIL_SetBitMode_01(
            UTIL_BIT_MODE mode
            );
        [DllImport("sdid121XNative")]
        private static extern ERR UTIL_GetBitMode_01(
            ref UTIL_BIT_MODE mode
            );
        /// <summary>
        /// Takes no arguments; the error value is whatever the native side returns.
        /// </summary>
        [DllImport("sdid121XNative")]
        private static extern ERR UTIL_GetLastError_01();
        [DllImport("sdid121XNative")]
        private static extern int UTIL_GetStack_01();
        #endregion Imports
    }
}
