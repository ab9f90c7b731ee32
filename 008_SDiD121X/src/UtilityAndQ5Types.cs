/*
 * Defines only data for driving the reader board: enums whose members map to fixed numeric codes,
 * and structs that group those codes into LED, driver, power and tag settings. Any enum member
 * without an initializer takes the previous member's value plus one. The LED configuration pairs
 * one master control, which both LEDs share, with a separate pattern control and six-byte pattern
 * for each colour. As a result, green and red blink on the same timing but can show different
 * patterns. No methods are defined, so there is no required call order.
 */
using System.Linq;

namespace SDiD121X
{
    /**
     * @brief   The LED state*/
    public enum UTIL_LED_STATE
    {
        /// <summary>
        /// Counting up from zero gives ON = 1 through QUICK_DOUBLE_BLINK = 5. All of these fit in
        /// the four low bits that each pattern byte reserves for the state.
        /// </summary>
        OFF = 0x00, /**< LED always off */
        ON, /**< LED always on */
        SINGLE_BLINK, /**< LED blinks single round */
        QUICK_SINGLE_BLINK, /**< LED blinks single round in shorter time period */
        DOUBLE_BLINK, /**< LED blinks double rounds */
        QUICK_DOUBLE_BLINK /**< LED blinks double rounds in shorter time period */
    };

    /**
     * @brief   The LED color */
    public enum UTIL_LED_COLOR
    {
        GREEN = 0x00, /**< green LED */
        RED /**< red LED */
    };

    /**
     * @brief   The LED counter of repeating the pattern*/
    public enum UTIL_LED_PATTERN_COUNTER
    {
        /// <summary>
        /// Implicit numbering makes COUNTER_01 to COUNTER_14 equal 1 to 14 and COUNTER_INFINITE
        /// equal 15. The whole range therefore fits in four bits.
        /// </summary>
        COUNTER_NONE = 0x00, /**< no repeat */
        COUNTER_01, /**< repeat once */
        COUNTER_02,
        COUNTER_03,
        COUNTER_04,
        COUNTER_05,
        COUNTER_06,
        COUNTER_07,
        COUNTER_08,
        COUNTER_09,
        COUNTER_10,
        COUNTER_11,
        COUNTER_12,
        COUNTER_13,
        COUNTER_14,
        COUNTER_INFINITE /**< repeat infinite times */
    };

    /**
     * @brief   The LED bit period */
    public enum UTIL_LED_BIT_PERIOD
    {
        /// <summary>
        /// The codes are 0 to 3 and fit in two bits; the period in milliseconds is not the code
        /// itself.
        /// </summary>
        PERIOD_50MS = 0x00, /**< 50 ms */
        PERIOD_100MS, /**< 100 ms */
        PERIOD_250MS, /**< 250 ms */
        PERIOD_500MS /**< 500 ms */
    };

    /**
     * @brief   The LED fader effect */
    public enum UTIL_LED_FADER_EFFECT
    {
        /// <summary>
        /// The codes run from 0 to 3, and each step adds 50 ms of fading, so code 2 gives 100 ms.
        /// </summary>
        EFFECT_0MS = 0x00, /**< 0 ms, no fader effect */
        EFFECT_50MS, /**< 50 ms */
        EFFECT_100MS, /**< 100 ms */
        EFFECT_150MS /**< 150 ms */
    };

    /**
     * @brief   Stucture of LED pattern control */
    public struct UTIL_LED_PATTERN_CTRL
    {
        public bool overridePattern; /**< TRUE will override current LED pattern with the state indicated in the following overridePatternLedState */
        public UTIL_LED_STATE overridePatternLedState; /**< is the new LED pattern */
        public bool patternEnable;
        public UTIL_LED_STATE postPatternLedState; /**< is the LED state after the cycles of LED pattern */
    }
    /**
     * @brief   Structure of LED pattern
     * @n       Data format of each byte in LED pattern register is shown as below:
     * @n       |   b7  |   b6  |   b5  |   b4  |   b3  |   b2  |   b1  |   b0  |
     * @n       |<-------------LED Time Ordering------------>|<---LED state ---->|
     * @n       The LED state bits 3-0 is defined as enum type UTIL_LED_STATE
     * @n       The LED Time Ordering bits 7-4 is defined from bit 0 to bit 15 indicating the corresponding time 
     * @n       ordering of each LED state, for example, 0x51H is state 1 (ON) in 5th time ordering bit, 0101 0001*/
    public struct UTIL_LED_PATTERN
    {
        /// <summary>
        /// A byte is built as (time ordering &lt;&lt; 4) | state. For example, QUICK_SINGLE_BLINK
        /// (3) at time ordering 2 gives (2 &lt;&lt; 4) | 3 = 0x23, which is 0010 0011. The struct
        /// carries at most six bytes, so a patternSize above 6 describes more bytes than it holds.
        /// </summary>
        public byte pattern0; /**< define the first byte LED pattern**/
        public byte pattern1;
        public byte pattern2;
        public byte pattern3;
        public byte pattern4;
        public byte pattern5;
    }

    /**
     * @brief   Structure of LED master control */
    public struct UTIL_LED_MASTER_CTRL
    {
        public UTIL_LED_BIT_PERIOD bitPeriod; /**< LED bit period */
        public UTIL_LED_FADER_EFFECT faderEffect; /**< LED fader effect */
        public byte patternSize; /**< size of LED pattern (number of bytes) */
        public UTIL_LED_PATTERN_COUNTER patternCounter; /**< repetition counter of the LED pattern */
    }

    /**
     * @brief   Configuration for all LEDs */
    public struct UTIL_LED_CONFIG
    {
        /// <summary>
        /// Bit period, fading and repeat count come from this single field, so changing them
        /// affects both colours at once.
        /// </summary>
        public UTIL_LED_MASTER_CTRL masterCtrl; /**< defines the master control for the LEDs */
        public UTIL_LED_PATTERN_CTRL grnPatternCtrl; /**< defines the GRN LED control */
        public UTIL_LED_PATTERN grnPattern; /**< defines the GRN LED pattern */
        public UTIL_LED_PATTERN_CTRL redPatternCtrl; /**< defines the RED LED control */
        public UTIL_LED_PATTERN redPattern; /**< defines the RED LED pattern */
    }

    /**
     * @brief   The driver master mode*/
    public enum UTIL_DRIVER_MODE
    {
        POLLING = 0x00, /**< driver run in polling mode */
        INTERRUPT /**< driver run in interrupt mode */
    };

    /**
     * @brief   The command mode of reader */
    public enum UTIL_COMMAND_MODE
    {
        /// <summary>
        /// The numeric codes are 0 and 1; they are not the numbers that appear in the member names.
        /// </summary>
        MODE_52 = 0x00, /**< ID ISO mode, general speed */
        MODE_53 = 0x01 /**< ID ISO mode, higher speed */
    };

    /**
     * @brief   The power mode of reader*/
    public enum UTIL_POWER_MODE
    {
        /// <summary>
        /// Implicit numbering makes IDLE = 1, STANDBY = 2 and OFF = 3. This OFF is a different
        /// member from UTIL_LED_STATE.OFF and Q5_QOS.OFF, even though they share a name.
        /// </summary>
        ACTIVE = 0x00, /**< the reader is fully activated and drawing full power */
        IDLE, /**< the reader works in polling mode where the reader polls the UART/SPI interface for incoming command and operates in active power mode once a command is received. The tanens synchronous-mode is not supported. */
        STANDBY, /**< the reader is in low power mode and not listening to UART/SPI interface. The reader only operates in 134.2 kHz active mode if command is received. The command received in this mode is nonvolatile configuration command only. The reader remains in standby mode after finishing the command. */
        OFF /**< the reader is completely shut off with VIO removed and all driver outputs disabled. The RF antenna LC resonance frequency will be different due to disabled circuitry. */
    };

    /**
     * @brief   The bit mode of Q5 tag*/
    public enum UTIL_BIT_MODE
    {
        /// <summary>
        /// The bit period equals 4 × the code in RF cycles, so MODE_1 gives 4 cycles and MODE_4
        /// gives 16. Casting 2 or 3 to this type yields a value with no named member.
        /// </summary>
        MODE_1 = 0x01, /**< bit period is 4 RF cycle */
        MODE_4 = 0x04 /**< bit period is 16 RF cycle */
    };

    /**
     * @brief   The modulation of Q5 tag*/
    public enum Q5_MODULATION
    {
        /// <summary>
        /// The eight codes, 0 to 7, fit in three bits.
        /// </summary>
        MANCHESTER = 0x00,
        PSK1 = 0x01,
        PSK2 = 0x02,
        PSK3 = 0x03,
        FSK1 = 0x04,
        FSK2 = 0x05,
        BIPHASE = 0x06,
        NRZ = 0x07
    };

    /**
     * @brief   The PSK carrier frequency */
    public enum Q5_PSK_CARRIER_FREQ
    {
        /// <summary>
        /// The divisor equals 2 to the power of (code + 1), so code 0 gives RF/2, code 1 gives RF/4
        /// and code 2 gives RF/8.
        /// </summary>
        RF_OVER_2 = 0x00,
        RF_OVER_4 = 0x01,
        RF_OVER_8 = 0x02
    };

    /**
     * @brief   The state of Quality of Service (QoS) for Q5, after enabled the transmission will spend one more bit period for each pair of Data 0 and Data 1, or DATA 1 and DATA 0. */
    public enum Q5_QOS
    {
        /// <summary>
        /// OFF is 0 and ON is implicitly 1.
        /// </summary>
        OFF = 0x00,
        ON
    };

}
