/*
 * Defines the shared types of the wrapper: ERR, the code every native call returns, plus enums and
 * lock structures for EM, Hitag 1 and Hitag S tags. ERR values are grouped by range: general codes
 * from 999991 to 999999, port and driver codes in the 150000s, 153000s and 156000s, and tag
 * families at 310000 to 360000. Utility codes start at 900001. A member without an explicit value
 * takes the previous member's value plus one, so the order of declarations fixes many of the
 * numbers.
 */
namespace SDiD121X
{
    /// <summary>
    /// The imports return an int that is read directly as ERR, so each member must equal its native
    /// code. A code with no matching member still arrives as a plain number. Inserting a member
    /// shifts the implicit members after it: a new line after PORT_01 would move PORT_02 from
    /// 150002 to 150003.
    /// </summary>
    public enum ERR
    {
        NONE = 0,
        /// <summary>
        /// Implicitly 1; every other member is 10504 or higher.
        /// </summary>
        TAG_AVAILABLE,
        /// <summary>
        /// The general codes count down from 999999 to 999991.
        /// </summary>
        GEN_NULL_POINTER = 999999,
        GEN_NOT_IMPLEMENTED = 999998,
        GEN_BUFFER_OVERRUN = 999997,
        GEN_BUFFER_UNDERRUN = 999996,
        GEN_OUT_OF_RANGE = 999995,
        GEN_FW_UPGRADE_REQUIRED = 999994,
        GEN_DRV_UPGRADE_REQUIRED = 999993,
        GEN_API_UPGRADE_REQUIRED = 999992,
        GEN_API_ERROR = 999991,
        /// <summary>
        /// PORT_02 to PORT_06 take 150002 to 150006.
        /// </summary>
        PORT_01 = 150001,
        PORT_02,
        PORT_03,
        PORT_04,
        PORT_05,
        PORT_06,
        PORT_FAILURE_01 = 150101,
        PORT_FAILURE_02,
        /// <summary>
        /// This jumps to 150104, and PORT_FAILURE_05 becomes 150105; no member has 150103.
        /// </summary>
        PORT_FAILURE_04 = 150104,
        PORT_FAILURE_05,
        /// <summary>
        /// The only port member below 150000; declaration order does not need to follow value
        /// order.
        /// </summary>
        PORT_2908 = 10504,
        /// <summary>
        /// MIN 150200 and MAX 150250 bracket the failure codes between them; for example,
        /// PORT_FAILURE_35 is 150235.
        /// </summary>
        PORT_FAILURE_MIN = 150200,
        PORT_FAILURE_10 = 150210,
        PORT_FAILURE_20 = 150220,
        PORT_FAILURE_21,
        PORT_FAILURE_22,
        PORT_FAILURE_23,
        PORT_FAILURE_24,
        PORT_FAILURE_25,
        PORT_FAILURE_26,
        PORT_FAILURE_27,
        PORT_FAILURE_28,
        PORT_FAILURE_29,
        PORT_FAILURE_30,
        PORT_FAILURE_31,
        PORT_FAILURE_32,
        PORT_FAILURE_33,
        PORT_FAILURE_34,
        PORT_FAILURE_35,
        PORT_FAILURE_40 = 150240,
        PORT_FAILURE_41,
        PORT_FAILURE_42,
        PORT_FAILURE_43,
        PORT_FAILURE_MAX = 150250,
        PORT_UNSUPPORTED = 150299,
        /// <summary>
        /// The implicit run goes from 150300 to IOCTL_GET_BIT_MODE at 150314.
        /// </summary>
        IOCTL_GET_HW_VER = 150300,
        IOCTL_GET_FC_VER,
        IOCTL_GET_DRV_VER,
        IOCTL_SET_PORT,
        IOCTL_GET_PORT,
        IOCTL_SET_BAUD,
        IOCTL_GET_BAUD,
        IOCTL_SET_REG,
        IOCTL_GET_REG,
        IOCTL_SET_DRV_MODE,
        IOCTL_GET_DRV_MODE,
        IOCTL_SET_CMD_MODE,
        IOCTL_GET_CMD_MODE,
        IOCTL_SET_BIT_MODE,
        IOCTL_GET_BIT_MODE,
        IOCTL_PWR_ON = 150340,
        IOCTL_PWR_OFF,
        /// <summary>
        /// SDID_SET_BUS_SLOW to IOCTL_REGISTER_API take 150350 to 150354.
        /// </summary>
        SDID_SET_BUS_SLOW = 150350,
        SDID_SET_BUS_FAST,
        IOCTL_SET_DTR,
        IOCTL_GET_DSR,
        IOCTL_REGISTER_API,
        IOCTL_GET_SERIAL_NUM = 150360,
        IOCTL_RESET = 150399,
        PORT_READ_OVERFLOW_01 = 153101,
        PORT_READ_OVERFLOW_02,
        PORT_READ_OVERFLOW_03,
        PORT_READ_OVERFLOW_04,
        PORT_READ_OVERFLOW_05,
        PORT_READ_OVERFLOW_06,
        PORT_READ_PARTIAL_01 = 153201,
        PORT_READ_PARTIAL_02,
        PORT_READ_BAD_RESPONSE_01 = 153301,
        PORT_READ_NO_RESPONSE_01 = 153501,
        PORT_READ_NO_RESPONSE_02,
        PORT_WRITE_01 = 156001,
        PORT_WRITE_07 = 156007,
        PORT_WRITE_OVERFLOW_01 = 156011,
        PORT_WRITE_OVERFLOW_06 = 156013,
        PORT_WRITE_PARTIAL_01 = 156021,
        PORT_WRITE_PARTIAL_02,
        PORT_WRITE_NO_ACK_01 = 156101,
        PORT_WRITE_NO_ACK_02,
        PORT_WRITE_NO_ACK_03,
        PORT_WRITE_NO_ACK_04,
        PORT_WRITE_NO_ACK_05,
        PORT_WRITE_NO_ACK_06,
        /// <summary>
        /// Each tag family follows offsets from its base: +0 no response, +100 bad CRC, +1000 data
        /// mismatch, +5000 TXVR and +8000 illegal firmware error, with tag not found at +9999. For
        /// example, HDX is 320000 + 9999 = 329999.
        /// </summary>
        FDX_NO_RESPONSE = 310000,
        FDX_BAD_CRC_01 = 310100,
        FDX_MISSING_CONTROL_BIT = 310200,
        FDX_DATA_MISMATCH = 311000,
        FDX_TXVR = 315000,
        FDX_TXVR_INVALID_CONFIG,
        FDX_ILLEGAL_FW_ERROR = 318000,
        FDX_TAG_NOT_FOUND = 319999,
        HDX_NO_RESPONSE = 320000,
        HDX_BAD_CRC_01 = 320100,
        HDX_DATA_MISMATCH = 321000,
        HDX_TXVR = 325000,
        HDX_ILLEGAL_FW_ERROR = 328000,
        HDX_TAG_NOT_FOUND = 329999,
        TIRIS_NO_RESPONSE = 330000,
        TIRIS_BAD_CRC_01 = 330100,
        TIRIS_BAD_CRC_02,
        TIRIS_BAD_START = 330200,
        TIRIS_NO_IDENTIFICATION_DATA,
        TIRIS_WRITE_ADDR = 330400,
        TIRIS_PAGE_LOCKED,
        TIRIS_LOW_RF = 330800,
        TIRIS_PAGE_UNAVAILABLE,
        TIRIS_DATA_MISMATCH = 331000,
        TIRIS_LOCK_FAILED,
        TIRIS_TXVR = 335000,
        /// <summary>
        /// The implicit run takes 340000 to Q5_WRITE_FAILED at 340010; Q5_INCORRECT_SETTING is set
        /// explicitly to 340020.
        /// </summary>
        Q5_BLOCK_OUT_OF_BOUNDS = 340000,
        Q5_NOT_USING_READ_MODE_REGISTER,
        Q5_NOT_USING_WRITE_MODE_REGISTER,
        Q5_NOT_USING_WRITE_PASSWORD,
        Q5_NO_PASSWORD,
        Q5_NO_RESPONSE,
        Q5_PASSWORD_WRITE_FAILED,
        Q5_READ_BLOCK_FAILED,
        Q5_READ_MODE_REGISTER_FAILED,
        Q5_UID_COLUMN_PARITY_FAILED,
        Q5_WRITE_FAILED,
        Q5_INCORRECT_SETTING = 340020,
        Q5_TXVR = 345000,
        Q5_TXVR_INVALID_CONFIG,
        EM_NO_RESPONSE = 350000,
        EM_TXVR = 355000,
        EM_TXVR_INVALID_CONFIG,
        /// <summary>
        /// Declared after 355001 but explicitly 350010; implicit numbering after it continues from
        /// the last explicit value.
        /// </summary>
        EM_INCORRECT_SETTING = 350010,
        EM_UID_COLUMN_PARITY_FAILED = 350020,
        EM_ILLEGAL_FW_ERROR = 358000,
        EM_TAG_NOT_FOUND = 359999,
        HITAG_NO_RESPONSE = 360000,
        HITAG_READ_PAGE_FAILED,
        HITAG_READ_BLOCK_FAILED,
        /// <summary>
        /// Out-of-bounds codes take 360010 to 360013 and lock codes 360020 to 360022.
        /// </summary>
        HITAG_PAGE_OUT_OF_BOUNDS = 360010,
        HITAG_SECRET_PAGE_OUT_OF_BOUNDS,
        HITAG_BLOCK_OUT_OF_BOUNDS,
        HITAG_SECRET_BLOCK_OUT_OF_BOUNDS,
        HITAG_TAG_LOCKED = 360020,
        HITAG_PAGE_LOCKED,
        HITAG_BLOCK_LOCKED,
        HITAG_WRONG_MEMORY_TYPE = 360030,
        HITAG_TTF_MODE_DISABLED = 360040,
        HITAG_MODE_NOT_SUPPORTED = 360050,
        HITAG_NO_ACK = 360099,
        HITAG_BAD_CRC_01 = 360100,
        /// <summary>
        /// Utility groups: power 900001 to 900004, LED 900111 to 900115, LED mode 900132 to 900134,
        /// version 900201 to 900204.
        /// </summary>
        UTIL_POWER_INCORRECT_SETTING = 900001,
        UTIL_POWER_BAD_RESPONSE,
        UTIL_POWER_BAD_LENGTH,
        UTIL_POWER_FAIL,
        UTIL_LED_INCORRECT_SETTING = 900111,
        UTIL_LED_BAD_RESPONSE,
        UTIL_LED_BAD_LENGTH,
        UTIL_LED_FAIL,
        UTIL_LED_BAD_SEQUENCE,
        UTIL_LED_MODE_BAD_RESPONSE = 900132,
        UTIL_LED_MODE_BAD_LENGTH,
        UTIL_LED_MODE_FAIL,
        UTIL_VERSION_INCORRECT_SETTING = 900201,
        UTIL_VERSION_BAD_RESPONSE,
        UTIL_VERSION_BAD_LENGTH,
        UTIL_VERSION_FAIL,
    }
    /// <summary>
    /// Values are positional from 0, so reordering members changes their numbers.
    /// </summary>
    public enum EM_MODULATION
    {
        MANCHESTER = 0,
        BIPHASE,
        PSK
    }
    public enum EM_BIT_RATE
    {
        BIT_RATE_16 = 0,
        BIT_RATE_32,
        BIT_RATE_64,
    }
    public enum HITAG1_MODE
    {
        SECRET = 0,
        PUBLIC
    }
    public enum HITAG1_PROTOCOL_MODE
    {
        STANDARD = 0,
        ADVANCED
    }
    /// <summary>
    /// Eight independent flags; a default-constructed value has every flag false.
    /// </summary>
    public struct Hitag1MemoryLocks
    {
        public bool logdata;
        public bool keys;
        public bool block2;
        public bool block3;
        public bool block4;
        public bool block5;
        public bool block6;
        public bool block7;
    }
    public enum HITAGS_MODE
    {
        PLAIN = 0,
        AUTHENTICATION
    }
    public enum HITAGS_PROTOCOL_MODE
    {
        STANDARD = 0,
        ADVANCED,
        FAST_ADVANCED
    }
    /// <summary>
    /// The ranges cover pages 2 to 63 without a gap: 2+2+2+4+4+8+8+16+16 = 62 pages.
    /// </summary>
    public struct HitagSMemoryLocks
    {
        public bool Pages2To3;
        public bool Pages4To5;
        public bool Pages6To7;
        public bool Pages8To11;
        public bool Pages12To15;
        public bool Pages16To23;
        public bool Pages24To31;
        public bool Pages32To47;
        public bool Pages48To63;
    }
    public enum HITAGS_MEMORY_TYPE
    {
        MEMORY_TYPE_32BIT = 0,
        MEMORY_TYPE_256BIT,
        MEMORY_TYPE_2048BIT
    }
    public enum HITAGS_TTF_CODING
    {
        MANCHESTER = 0,
        BIPHASE
    }
    /// <summary>
    /// The numbers do not follow rate order: DATA_RATE_4 is 0, DATA_RATE_8 is 1, DATA_RATE_2 is 2
    /// and DATA_RATE_2_P is 3. Sorting the members would change these values.
    /// </summary>
    public enum HITAGS_TTF_DATA_RATE
    {
        DATA_RATE_4 = 0,
        DATA_RATE_8,
        DATA_RATE_2,
        DATA_RATE_2_P
    }
    /// <summary>
    /// MODE_32BIT is 3, placed after MODE_128BIT, so reordering would change it.
    /// </summary>
    public enum HITAGS_TTF_MODE
    {
        MODE_DISABLED = 0,
        MODE_64BIT,
        MODE_128BIT,
        MODE_32BIT
    }
    /// <summary>
    /// A default value has every field at 0: MANCHESTER, DATA_RATE_4 and MODE_DISABLED.
    /// </summary>
    public struct HitagSTTFState
    {
        public HITAGS_TTF_CODING coding;
        public HITAGS_TTF_DATA_RATE dataRate;
        public HITAGS_TTF_MODE mode;
    }
}
