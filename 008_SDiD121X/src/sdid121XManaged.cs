/*
 * Exposes a native tag-reader library to .NET by pairing each public instance method with a
 * private static extern entry point in sdid121XNative and returning its ERR result unchanged. Each
 * class covers one tag family. Its public static readonly fields give byte sizes and memory
 * layout, so callers can size arrays before a call; the array length is never passed to the native
 * side. No class holds instance state, and every call goes straight to the same static import.
 * Separate instances therefore share whatever state the native library keeps, such as the values
 * reported by the FDX and HDX GetLast accessors. Q5ModeRegister is a plain value type whose
 * Default property builds a fresh configuration on every read.
 */
using System.Runtime.InteropServices;

namespace SDiD121X
{
    /// <summary>
    /// Forwards Hitag1 calls to the native library one-to-one, with no argument checking or error
    /// translation here, so a page number or buffer reaches the native call exactly as the caller
    /// passed it.
    /// </summary>
    public class Hitag1
    {
        /// <summary>
        /// With no EntryPoint setting, each import binds to the native export of the same name as
        /// the method, so renaming an extern method changes which export is looked up. The library
        /// is loaded on the first call, and a missing library surfaces then as DllNotFoundException
        /// rather than when an instance is created.
        /// </summary>
        [DllImport("sdid121XNative")]
		private static extern ERR Hitag1_IsTagAvailable_01( );
		[DllImport("sdid121XNative")]
		private static extern ERR Hitag1_IsTagAvailable_02( byte[] uid );
		[DllImport("sdid121XNative")]
		private static extern ERR Hitag1_GetUID_01(byte[] uid );
	 	[DllImport("sdid121XNative")]
	 	private static extern ERR Hitag1_ReadPage_01(byte page,byte[] readBuffer,ref int readLength);
 		[DllImport("sdid121XNative")]
 		private static extern ERR Hitag1_WritePage_01(byte page,byte[] writeBuffer );
        [DllImport("sdid121XNative")]
        private static extern ERR Hitag1_ReadBlock_01(byte block, byte[] readBuffer, ref int readLength);
        [DllImport("sdid121XNative")]
        private static extern ERR Hitag1_WriteBlock_01(byte block, byte[] writeBuffer);
        [DllImport("sdid121XNative")]
        private static extern ERR Hitag1_SetProtocolMode_01(HITAG1_PROTOCOL_MODE protocolMode);
        [DllImport("sdid121XNative")]
        private static extern ERR Hitag1_GetProtocolMode_01(ref HITAG1_PROTOCOL_MODE protocolMode);
        [DllImport("sdid121XNative")]
        private static extern ERR Hitag1_GetMode_01(ref HITAG1_MODE mode);
        [DllImport("sdid121XNative")]
        private static extern ERR Hitag1_ReadMode_01(ref HITAG1_MODE mode);
        [DllImport("sdid121XNative")]
        private static extern ERR Hitag1_WriteMode_01(ref HITAG1_MODE mode);
        [DllImport("sdid121XNative")]
        private static extern ERR Hitag1_ReadMemoryLocks_01(ref Hitag1MemoryLocks memoryLocks);
        [DllImport("sdid121XNative")]
        private static extern ERR Hitag1_WriteMemoryLocks_01(ref Hitag1MemoryLocks memoryLocks);
        [DllImport("sdid121XNative")]
        private static extern ERR Hitag1_ReadConfigurationLock_01(ref bool configurationLock);
        [DllImport("sdid121XNative")]
        private static extern ERR Hitag1_WriteConfigurationLock_01(bool configurationLock);
        [DllImport("sdid121XNative")]
        private static extern int Hitag1_GetStack_01();

        /// <summary>
        /// This wrapper raises no exception of its own; callers must act on the returned ERR code.
        /// </summary>
        public ERR IsTagAvailable()
        {
            return Hitag1_IsTagAvailable_01();
        }
        /// <summary>
        /// The array goes to native code without its length, so size it to at least UID_SIZE, which
        /// is 4 bytes for Hitag1.
        /// </summary>
        public ERR IsTagAvailable(byte[] uid)
        {
            return Hitag1_IsTagAvailable_02(uid);
        }
        public ERR GetUID(byte[] uid)
        {
            return Hitag1_GetUID_01(uid);
        }
        /// <summary>
        /// Pages run from 0 to 63, since FIRST_DATA_PAGE 16 plus NUM_DATA_PAGES 48 reaches
        /// NUM_PAGES 64. One page is PAGE_SIZE (4) bytes, so 4 bytes is the smallest buffer that
        /// holds a page.
        /// </summary>
        public ERR ReadPage(byte page,byte[] readBuffer,ref int readLength)
        {
            return Hitag1_ReadPage_01(page, readBuffer, ref readLength);
        }
        public ERR WritePage(byte page, byte[] writeBuffer)
        {
            return Hitag1_WritePage_01(page, writeBuffer);
        }
        /// <summary>
        /// A block is BLOCK_SIZE (16) bytes, four 4-byte pages, so block b covers pages 4b to 4b+3.
        /// For example, block 8, the first public data block, spans pages 32 to 35, starting at
        /// FIRST_PUBLIC_DATA_PAGE.
        /// </summary>
        public ERR ReadBlock(byte block, byte[] readBuffer, ref int readLength)
        {
            return Hitag1_ReadBlock_01(block, readBuffer, ref readLength);
        }
        public ERR WriteBlock(byte block, byte[] writeBuffer)
        {
            return Hitag1_WriteBlock_01(block, writeBuffer);
        }
        public ERR SetProtocolMode(HITAG1_PROTOCOL_MODE protocolMode)
        {
            return Hitag1_SetProtocolMode_01(protocolMode);
        }
        public ERR GetProtocolMode(ref HITAG1_PROTOCOL_MODE protocolMode)
        {
            return Hitag1_GetProtocolMode_01(ref protocolMode);
        }
        public ERR GetMode(ref HITAG1_MODE mode)
        {
            return Hitag1_GetMode_01(ref mode);
        }
        public ERR ReadMode(ref HITAG1_MODE mode)
        {
            return Hitag1_ReadMode_01(ref mode);
        }
        /// <summary>
        /// mode is a by-value parameter, so the ref in the native call points at this method's
        /// copy, and anything written back through it never reaches the caller's variable, unlike
        /// ReadMode above.
        /// </summary>
        public ERR WriteMode(HITAG1_MODE mode)
        {
            return Hitag1_WriteMode_01(ref mode);
        }
        public ERR ReadMemoryLocks(ref Hitag1MemoryLocks memoryLocks)
        {
            return Hitag1_ReadMemoryLocks_01(ref memoryLocks);
        }
        /// <summary>
        /// Same pattern as WriteMode: the locks are taken by value here and passed by reference to
        /// the native call, so the caller's variable keeps its value.
        /// </summary>
        public ERR WriteMemoryLocks(Hitag1MemoryLocks memoryLocks)
        {
            return Hitag1_WriteMemoryLocks_01(ref memoryLocks);
        }
        public ERR ReadConfigurationLock(ref bool configurationLock)
        {
            return Hitag1_ReadConfigurationLock_01(ref configurationLock);
        }
        public ERR WriteConfigurationLock(bool configurationLock)
        {
            return Hitag1_WriteConfigurationLock_01(configurationLock);
        }
        /// <summary>
        /// Not cached: every read of this property makes a fresh native call.
        /// </summary>
        public int stack
        {
            get
            {
                return Hitag1_GetStack_01();
            }
        }
        
        /// <summary>
        /// Byte sizes for arrays passed to GetUID, the page calls and the block calls; BLOCK_SIZE
        /// is four pages (16 = 4 x 4).
        /// </summary>
        public static readonly int UID_SIZE = 4;
        public static readonly int PAGE_SIZE = 4;
        public static readonly int BLOCK_SIZE = 16;

        /// <summary>
        /// Page and block starts agree because a block holds four pages: block 4 starts at page 16
        /// and block 8 at page 32. The 16 secret pages 16 to 31 are therefore blocks 4 to 7, and
        /// the public pages 32 to 63 are blocks 8 to 15.
        /// </summary>
        public static readonly int FIRST_DATA_PAGE = 16;
        public static readonly int FIRST_SECRET_DATA_PAGE = 16;
        public static readonly int FIRST_PUBLIC_DATA_PAGE = 32;

        public static readonly int FIRST_DATA_BLOCK = 4;
        public static readonly int FIRST_SECRET_DATA_BLOCK = 4;
        public static readonly int FIRST_PUBLIC_DATA_BLOCK = 8;

        /// <summary>
        /// The counts fit together: 64 pages x 4 bytes = 256 bytes and 64 / 4 = 16 blocks. The 48
        /// data pages (16 secret + 32 public) are everything after the first 16 pages, matching 12
        /// data blocks after the first 4.
        /// </summary>
        public static readonly int NUM_PAGES = 64;
        public static readonly int NUM_DATA_PAGES = 48;
        public static readonly int NUM_SECRET_DATA_PAGES = 16;
        public static readonly int NUM_PUBLIC_DATA_PAGES = 32;
        public static readonly int NUM_BLOCKS = 16;
        public static readonly int NUM_DATA_BLOCKS = 12;
        public static readonly int NUM_SECRET_DATA_BLOCKS = 4;
        public static readonly int NUM_PUBLIC_DATA_BLOCKS = 8;
    }

    /// <summary>
    /// Uses the same forwarding scheme as Hitag1, adding PID, memory-type and TTF state calls. The
    /// layout constants come in three sets, one per memory size named in them, so sizes and page
    /// ranges must be taken from the set that matches the tag in use.
    /// </summary>
    public class HitagS
    {
        [DllImport("sdid121XNative")]
        private static extern ERR HitagS_IsTagAvailable_01();
        [DllImport("sdid121XNative")]
        private static extern ERR HitagS_IsTagAvailable_02(byte[] uid);
        [DllImport("sdid121XNative")]
        private static extern ERR HitagS_GetUID_01(byte[] uid);
        /// <summary>
        /// The PID comes back through a single byte by reference, which matches PID_SIZE of 1.
        /// </summary>
        [DllImport("sdid121XNative")]
        private static extern ERR HitagS_GetPID_01(ref byte pid);
        [DllImport("sdid121XNative")]
        private static extern ERR HitagS_GetMemoryType_01(ref HITAGS_MEMORY_TYPE memoryType);
        /// <summary>
        /// Unlike the page and block reads, this takes a TTF state together with a buffer and a
        /// length by reference.
        /// </summary>
        [DllImport("sdid121XNative")]
        private static extern ERR HitagS_Read_01(ref HitagSTTFState ttfState, byte[] readBuffer, ref int readLength);
        [DllImport("sdid121XNative")]
        private static extern ERR HitagS_ReadPage_01(byte page, byte[] readBuffer, ref int readLength);
        [DllImport("sdid121XNative")]
        private static extern ERR HitagS_WritePage_01(byte page, byte[] writeBuffer);
        [DllImport("sdid121XNative")]
        private static extern ERR HitagS_ReadBlock_01(byte block, byte[] readBuffer, ref int readLength);
        [DllImport("sdid121XNative")]
        private static extern ERR HitagS_WriteBlock_01(byte block, byte[] writeBuffer);

        [DllImport("sdid121XNative")]
        private static extern ERR HitagS_SetProtocolMode_01(HITAGS_PROTOCOL_MODE protocolMode);
        [DllImport("sdid121XNative")]
        private static extern ERR HitagS_GetProtocolMode_01(ref HITAGS_PROTOCOL_MODE protocolMode);

        [DllImport("sdid121XNative")]
        private static extern ERR HitagS_GetMode_01(ref HITAGS_MODE mode);
        [DllImport("sdid121XNative")]
        private static extern ERR HitagS_ReadMode_01(ref HITAGS_MODE mode);
        [DllImport("sdid121XNative")]
        private static extern ERR HitagS_WriteMode_01(ref HITAGS_MODE mode);
        
        [DllImport("sdid121XNative")]
        private static extern ERR HitagS_GetState_01(ref HitagSTTFState ttfState);
        [DllImport("sdid121XNative")]
        private static extern ERR HitagS_ReadState_01(ref HitagSTTFState ttfState);
        [DllImport("sdid121XNative")]
        private static extern ERR HitagS_WriteState_01(ref HitagSTTFState ttfState);
        
        [DllImport("sdid121XNative")]
        private static extern ERR HitagS_ReadMemoryLocks_01(ref HitagSMemoryLocks memoryLocks);
        [DllImport("sdid121XNative")]
        private static extern ERR HitagS_WriteMemoryLocks_01(ref HitagSMemoryLocks memoryLocks);

        [DllImport("sdid121XNative")]
        private static extern ERR HitagS_ReadConfigurationLock_01(ref bool configurationLock);
        [DllImport("sdid121XNative")]
        private static extern ERR HitagS_WriteConfigurationLock_01(bool configurationLock);

        [DllImport("sdid121XNative")]
        private static extern int HitagS_GetStack_01();

        public ERR IsTagAvailable()
        {
            return HitagS_IsTagAvailable_01();
        }
        /// <summary>
        /// Same sizing rule as Hitag1: a 4-byte UID_SIZE array, passed without its length.
        /// </summary>
        public ERR IsTagAvailable(byte[] uid)
        {
            return HitagS_IsTagAvailable_02(uid);
        }
        public ERR GetUID(byte[] uid)
        {
            return HitagS_GetUID_01(uid);
        }
        public ERR GetPID(ref byte pid)
        {
            return HitagS_GetPID_01(ref pid);
        }
        public ERR GetMemoryType(ref HITAGS_MEMORY_TYPE memoryType)
        {
            return HitagS_GetMemoryType_01(ref memoryType);
        }
        /// <summary>
        /// ttfState arrives by value and is passed by reference to native code, so any change the
        /// native call makes to it stays in this method's copy.
        /// </summary>
        public ERR Read(HitagSTTFState ttfState, byte[] readBuffer, ref int readLength)
        {
            return HitagS_Read_01(ref ttfState, readBuffer, ref readLength);
        }
        /// <summary>
        /// Valid pages depend on memory size, per the MEMORY_* counts below: page 0 only for
        /// 32-bit, 0 to 7 for 256-bit, and 0 to 63 for 2048-bit.
        /// </summary>
        public ERR ReadPage(byte page, byte[] readBuffer, ref int readLength)
        {
            return HitagS_ReadPage_01(page, readBuffer, ref readLength);
        }
        public ERR WritePage(byte page, byte[] writeBuffer)
        {
            return HitagS_WritePage_01(page, writeBuffer);
        }
        /// <summary>
        /// Blocks are four pages, so with 256-bit memory only blocks 0 and 1 exist
        /// (MEMORY_256BIT_NUM_BLOCKS = 2), and the 32-bit layout has no block count at all.
        /// </summary>
        public ERR ReadBlock(byte block, byte[] readBuffer, ref int readLength)
        {
            return HitagS_ReadBlock_01(block, readBuffer, ref readLength);
        }
        public ERR WriteBlock(byte block, byte[] writeBuffer)
        {
            return HitagS_WriteBlock_01(block, writeBuffer);
        }
        public ERR SetProtocolMode(HITAGS_PROTOCOL_MODE protocolMode)
        {
            return HitagS_SetProtocolMode_01(protocolMode);
        }
        public ERR GetProtocolMode(ref HITAGS_PROTOCOL_MODE protocolMode)
        {
            return HitagS_GetProtocolMode_01(ref protocolMode);
        }
        public ERR GetMode(ref HITAGS_MODE mode)
        {
            return HitagS_GetMode_01(ref mode);
        }
        public ERR ReadMode(ref HITAGS_MODE mode)
        {
            return HitagS_ReadMode_01(ref mode);
        }
        public ERR WriteMode(HITAGS_MODE mode)
        {
            return HitagS_WriteMode_01(ref mode);
        }
        public ERR GetState(ref HitagSTTFState ttfState)
        {
            return HitagS_GetState_01(ref ttfState);
        }
        public ERR ReadState(ref HitagSTTFState ttfState)
        {
            return HitagS_ReadState_01(ref ttfState);
        }
        /// <summary>
        /// As with WriteMode, the by-value parameter keeps the caller's variable apart from
        /// anything written back through the ref.
        /// </summary>
        public ERR WriteState(HitagSTTFState ttfState)
        {
            return HitagS_WriteState_01(ref ttfState);
        }
        public ERR ReadMemoryLocks(ref HitagSMemoryLocks memoryLocks)
        {
            return HitagS_ReadMemoryLocks_01(ref memoryLocks);
        }
        public ERR WriteMemoryLocks(HitagSMemoryLocks memoryLocks)
        {
            return HitagS_WriteMemoryLocks_01(ref memoryLocks);
        }
        public ERR ReadConfigurationLock(ref bool configurationLock)
        {
            return HitagS_ReadConfigurationLock_01(ref configurationLock);
        }
        public ERR WriteConfigurationLock(bool configurationLock)
        {
            return HitagS_WriteConfigurationLock_01(configurationLock);
        }
        public int stack
        {
            get
            {
                return HitagS_GetStack_01();
            }
        }

        /// <summary>
        /// UID and page sizes match Hitag1 at 4 bytes, and a block is again four pages or 16 bytes.
        /// NUM_PAGES and NUM_BLOCKS equal the 2048-bit counts, the largest of the three layouts.
        /// </summary>
        public static readonly int UID_SIZE = 4;
        public static readonly int PID_SIZE = 1;
        public static readonly int PAGE_SIZE = 4;
        public static readonly int BLOCK_SIZE = 16;

        public static readonly int NUM_PAGES = 64;
        public static readonly int NUM_BLOCKS = 16;

        /// <summary>
        /// The 32-bit layout is a single 4-byte page, page 0, and all of it is data: 1 page x 32
        /// bits.
        /// </summary>
        public static readonly int MEMORY_32BIT_FIRST_DATA_PAGE = 0;
        public static readonly int MEMORY_32BIT_NUM_PAGES = 1;
        public static readonly int MEMORY_32BIT_NUM_DATA_PAGES = 1;

        /// <summary>
        /// 256 bits is 8 pages x 4 bytes = 32 bytes. Data pages run from 2 to 7 (six pages), but
        /// the first whole data block is block 1, pages 4 to 7. Pages 2 and 3 are therefore data
        /// pages that share block 0 with the non-data pages 0 and 1.
        /// </summary>
        public static readonly int MEMORY_256BIT_FIRST_DATA_PAGE = 2;
        public static readonly int MEMORY_256BIT_FIRST_DATA_BLOCK = 1;
        public static readonly int MEMORY_256BIT_NUM_PAGES = 8;
        public static readonly int MEMORY_256BIT_NUM_DATA_PAGES = 6;
        public static readonly int MEMORY_256BIT_NUM_BLOCKS = 2;
        public static readonly int MEMORY_256BIT_NUM_DATA_BLOCKS = 1;

        /// <summary>
        /// 2048 bits is 64 pages x 4 bytes = 256 bytes. Data pages 2 to 63 give 62, and data blocks
        /// 1 to 15 give 15 of the 16 blocks. As in the 256-bit layout, pages 2 and 3 are the only
        /// data outside a data block.
        /// </summary>
        public static readonly int MEMORY_2048BIT_FIRST_DATA_PAGE = 2;
        public static readonly int MEMORY_2048BIT_FIRST_DATA_BLOCK = 1;
        public static readonly int MEMORY_2048BIT_NUM_PAGES = 64;
        public static readonly int MEMORY_2048BIT_NUM_DATA_PAGES = 62;
        public static readonly int MEMORY_2048BIT_NUM_BLOCKS = 16;
        public static readonly int MEMORY_2048BIT_NUM_DATA_BLOCKS = 15;

        /// <summary>
        /// Byte counts for the three TTF lengths: 32, 64 and 128 bits divided by 8 give 4, 8 and
        /// 16.
        /// </summary>
        public static readonly int TTF_MODE_32BIT_SIZE = 4;
        public static readonly int TTF_MODE_64BIT_SIZE = 8;
        public static readonly int TTF_MODE_128BIT_SIZE = 16;
    }

    /// <summary>
    /// The only operations are detection, UID read, and setting or reading the modulation and bit
    /// rate; there is no page or block access.
    /// </summary>
    public class EM4100
    {
        [DllImport("sdid121XNative")]
        private static extern ERR EM4100_IsTagAvailable_01();
        [DllImport("sdid121XNative")]
        private static extern ERR EM4100_IsTagAvailable_02(byte[] uid);
        [DllImport("sdid121XNative")]
        private static extern ERR EM4100_GetUID_01(byte[] uid);
        /// <summary>
        /// Both enum values are passed by value here, while GetMode passes both by reference so the
        /// native call can fill them in together.
        /// </summary>
        [DllImport("sdid121XNative")]
        private static extern ERR EM4100_SetMode_01(EM_MODULATION modulation, EM_BIT_RATE bitRate);
        [DllImport("sdid121XNative")]
        private static extern ERR EM4100_GetMode_01(ref EM_MODULATION modulation,ref EM_BIT_RATE bitRate);
        [DllImport("sdid121XNative")]
        private static extern int EM4100_GetStack_01();
        
        public ERR IsTagAvailable()
        {
            return EM4100_IsTagAvailable_01();
        }
        public ERR IsTagAvailable(byte[] uid)
        {
            return EM4100_IsTagAvailable_02(uid);
        }
        public ERR GetUID(byte[] uid)
        {
            return EM4100_GetUID_01(uid);
        }
        public ERR SetMode(EM_MODULATION modulation, EM_BIT_RATE bitRate)
        {
            return EM4100_SetMode_01(modulation, bitRate);
        }
        public ERR GetMode(ref EM_MODULATION modulation, ref EM_BIT_RATE bitRate)
        {
            return EM4100_GetMode_01(ref modulation,ref bitRate);
        }
       
        public int stack
        {
            get
            {
                return EM4100_GetStack_01();
            }
        }

        /// <summary>
        /// A UID takes 5 bytes, one more than the Hitag families, so an array sized with
        /// Hitag1.UID_SIZE is one byte short here.
        /// </summary>
        public static readonly int UID_SIZE = 5;
        public static readonly int PAGE_SIZE = 8;
    }

    /// <summary>
    /// Has the same shape and constants as EM4100 but binds to the EM4102_ exports, so swapping one
    /// class for the other changes which native functions run.
    /// </summary>
    public class EM4102
    {
        [DllImport("sdid121XNative")]
        private static extern ERR EM4102_IsTagAvailable_01();
        [DllImport("sdid121XNative")]
        private static extern ERR EM4102_IsTagAvailable_02(byte[] uid);
        [DllImport("sdid121XNative")]
        private static extern ERR EM4102_GetUID_01(byte[] uid);
        [DllImport("sdid121XNative")]
        private static extern ERR EM4102_SetMode_01(EM_MODULATION modulation, EM_BIT_RATE bitRate);
        [DllImport("sdid121XNative")]
        private static extern ERR EM4102_GetMode_01(ref EM_MODULATION modulation, ref EM_BIT_RATE bitRate);
        [DllImport("sdid121XNative")]
        private static extern int EM4102_GetStack_01();

        public ERR IsTagAvailable()
        {
            return EM4102_IsTagAvailable_01();
        }
        public ERR IsTagAvailable(byte[] uid)
        {
            return EM4102_IsTagAvailable_02(uid);
        }
        public ERR GetUID(byte[] uid)
        {
            return EM4102_GetUID_01(uid);
        }
        public ERR SetMode(EM_MODULATION modulation, EM_BIT_RATE bitRate)
        {
            return EM4102_SetMode_01(modulation, bitRate);
        }
        public ERR GetMode(ref EM_MODULATION modulation, ref EM_BIT_RATE bitRate)
        {
            return EM4102_GetMode_01(ref modulation, ref bitRate);
        }
        public int stack
        {
            get
            {
                return EM4102_GetStack_01();
            }
        }

        public static readonly int UID_SIZE = 5;
        public static readonly int PAGE_SIZE = 8;
    }

    /// <summary>
    /// ReadPage and ProgramPage take only a buffer, with no page index or length. The GetLast calls
    /// report single fields as ints or byte arrays.
    /// </summary>
    public class FDX
    {
        [DllImport("sdid121XNative")]
        private static extern ERR FDX_IsTagAvailable_01();
        [DllImport("sdid121XNative")]
        private static extern ERR FDX_IsTagAvailable_02(byte[] uid);
        [DllImport("sdid121XNative")]
        private static extern ERR FDX_ReadPage_01(byte[] readBuffer);
        [DllImport("sdid121XNative")]
        private static extern ERR FDX_ProgramPage_01(byte[] writeBuffer);
        /// <summary>
        /// None of the GetLast imports takes tag data as an argument, so whatever they report comes
        /// from state held by the native library, not from anything passed here.
        /// </summary>
        [DllImport("sdid121XNative")]
        private static extern ERR FDX_GetLastAppFlag_01(ref int flag);
        [DllImport("sdid121XNative")]
        private static extern ERR FDX_GetLastRetagCount_01(ref int count);
        [DllImport("sdid121XNative")]
        private static extern ERR FDX_GetLastUserInfo_01(ref int info);
        [DllImport("sdid121XNative")]
        private static extern ERR FDX_GetLastReserved_01(ref int reserved);
        [DllImport("sdid121XNative")]
        private static extern ERR FDX_GetLastDataFlag_01(ref int flag);
        [DllImport("sdid121XNative")]
        private static extern ERR FDX_GetLastCountryCode_01(ref int code);
        /// <summary>
        /// The NIC and trailer arrays are passed without a length argument, so size them to
        /// NIC_SIZE (5) and TRAILER_SIZE (3).
        /// </summary>
        [DllImport("sdid121XNative")]
        private static extern ERR FDX_GetLastNIC_01(byte[] nic);
        [DllImport("sdid121XNative")]
        private static extern ERR FDX_GetLastTrailer_01(byte[] trailer);
        [DllImport("sdid121XNative")]
        private static extern int FDX_GetStack_01();

        public ERR IsTagAvailable()
        {
            return FDX_IsTagAvailable_01();
        }
        /// <summary>
        /// UID_SIZE is 8 here, twice the Hitag size, and the array reaches native code without its
        /// length.
        /// </summary>
        public ERR IsTagAvailable(byte[] uid)
        {
            return FDX_IsTagAvailable_02(uid);
        }
        /// <summary>
        /// Unlike Hitag1.ReadPage, there is no readLength out-parameter, so this call tells the
        /// caller nothing about how many bytes were written.
        /// </summary>
        public ERR ReadPage(byte[] readBuffer)
        {
            return FDX_ReadPage_01(readBuffer);
        }
        public ERR ProgramPage(byte[] writeBuffer)
        {
            return FDX_ProgramPage_01(writeBuffer);
        }
        public ERR GetLastAppFlag(ref int flag)
        {
            return FDX_GetLastAppFlag_01(ref flag);
        }
        public ERR GetLastRetagCount(ref int count)
        {
            return FDX_GetLastRetagCount_01(ref count);
        }
        public ERR GetLastUserInfo(ref int info)
        {
            return FDX_GetLastUserInfo_01(ref info);
        }
        public ERR GetLastReserved(ref int reserved)
        {
            return FDX_GetLastReserved_01(ref reserved);
        }
        public ERR GetLastDataFlag(ref int flag)
        {
            return FDX_GetLastDataFlag_01(ref flag);
        }
        public ERR GetLastCountryCode(ref int code)
        {
            return FDX_GetLastCountryCode_01(ref code);
        }
        public ERR GetLastNIC(byte[] nic)
        {
            return FDX_GetLastNIC_01(nic);
        }
        public ERR GetLastTrailer(byte[] trailer)
        {
            return FDX_GetLastTrailer_01(trailer);
        }
        public int stack
        {
            get
            {
                return FDX_GetStack_01();
            }
        }
        /// <summary>
        /// The 8-byte UID, 5-byte NIC and 3-byte trailer; the last two give the array sizes for
        /// GetLastNIC and GetLastTrailer.
        /// </summary>
        public static readonly int UID_SIZE = 8;
        public static readonly int NIC_SIZE = 5;
        public static readonly int TRAILER_SIZE = 3;

    }

    /// <summary>
    /// Mirrors FDX call for call and constant for constant, differing only in binding to the HDX_
    /// exports.
    /// </summary>
    public class HDX
    {
        [DllImport("sdid121XNative")]
        private static extern ERR HDX_IsTagAvailable_01();
        [DllImport("sdid121XNative")]
        private static extern ERR HDX_IsTagAvailable_02(byte[] uid);
        [DllImport("sdid121XNative")]
        private static extern ERR HDX_ReadPage_01(byte[] readBuffer);
        [DllImport("sdid121XNative")]
        private static extern ERR HDX_ProgramPage_01(byte[] writeBuffer);
        [DllImport("sdid121XNative")]
        private static extern ERR HDX_GetLastAppFlag_01(ref int flag);
        [DllImport("sdid121XNative")]
        private static extern ERR HDX_GetLastRetagCount_01(ref int count);
        [DllImport("sdid121XNative")]
        private static extern ERR HDX_GetLastUserInfo_01(ref int info);
        [DllImport("sdid121XNative")]
        private static extern ERR HDX_GetLastReserved_01(ref int reserved);
        [DllImport("sdid121XNative")]
        private static extern ERR HDX_GetLastDataFlag_01(ref int flag);
        [DllImport("sdid121XNative")]
        private static extern ERR HDX_GetLastCountryCode_01(ref int code);
        [DllImport("sdid121XNative")]
        private static extern ERR HDX_GetLastNIC_01(byte[] nic);
        [DllImport("sdid121XNative")]
        private static extern ERR HDX_GetLastTrailer_01(byte[] trailer);
        [DllImport("sdid121XNative")]
        private static extern int HDX_GetStack_01();

        public ERR IsTagAvailable()
        {
            return HDX_IsTagAvailable_01();
        }
        public ERR IsTagAvailable(byte[] uid)
        {
            return HDX_IsTagAvailable_02(uid);
        }
        public ERR ReadPage(byte[] readBuffer)
        {
            return HDX_ReadPage_01(readBuffer);
        }
        public ERR ProgramPage(byte[] writeBuffer)
        {
            return HDX_ProgramPage_01(writeBuffer);
        }
        public ERR GetLastAppFlag(ref int flag)
        {
            return HDX_GetLastAppFlag_01(ref flag);
        }
        public ERR GetLastRetagCount(ref int count)
        {
            return HDX_GetLastRetagCount_01(ref count);
        }
        public ERR GetLastUserInfo(ref int info)
        {
            return HDX_GetLastUserInfo_01(ref info);
        }
        public ERR GetLastReserved(ref int reserved)
        {
            return HDX_GetLastReserved_01(ref reserved);
        }
        public ERR GetLastDataFlag(ref int flag)
        {
            return HDX_GetLastDataFlag_01(ref flag);
        }
        public ERR GetLastCountryCode(ref int code)
        {
            return HDX_GetLastCountryCode_01(ref code);
        }
        public ERR GetLastNIC(byte[] nic)
        {
            return HDX_GetLastNIC_01(nic);
        }
        public ERR GetLastTrailer(byte[] trailer)
        {
            return HDX_GetLastTrailer_01(trailer);
        }
        public int stack
        {
            get
            {
                return HDX_GetStack_01();
            }
        }

        /// <summary>
        /// Same sizes as FDX: 8-byte UID, 5-byte NIC, 3-byte trailer.
        /// </summary>
        public static readonly int UID_SIZE = 8;
        public static readonly int NIC_SIZE = 5;
        public static readonly int TRAILER_SIZE = 3;
    }

    /// <summary>
    /// Keeps each configuration field as a separate managed value (bools, bytes and enums) rather
    /// than one packed word. With no StructLayout attribute, a C# struct lays out its fields
    /// sequentially in declaration order.
    /// </summary>
    public struct Q5ModeRegister
    {
        public bool pageSelect;                                             //Page select bit
        public bool fastWrite;                                              //Fast write bit
        /// <summary>
        /// Stored as a raw byte with no range check. Default sets it to 0b11111, the five low bits
        /// set, which is 31.
        /// </summary>
        public byte dataBitRate;                                            //Down link data rate
        public bool aor;                                                    //Answer on request
        public bool usePWD;                                                 //Use password
        public Q5_PSK_CARRIER_FREQ pskCarrierFreq;                          //PSK carrier frequency
        public bool inverseDataOut;                                         //Inverse data out
        public Q5_MODULATION modulationType;                                //Modulation type

        /// <summary>
        /// Default fills it from Q5.NUM_DATA_BLOCKS through a byte cast, which keeps only the low 8
        /// bits of that int.
        /// </summary>
        public byte maxBlock;                                               //Max block supported in current module: don't change

        public bool sequenceTerminator;                                     //Sequence terminator bit

        /// <summary>
        /// Default is a property rather than a static field, so every read builds a new struct, and
        /// changing the returned copy never alters later defaults.
        /// </summary>
        public static Q5ModeRegister Default
        {
            get
            {
                // Fields left out of an object initializer would keep their zero value, but all
                // ten fields are set here, so none falls back to default.
                return new Q5ModeRegister
                {
                    // default value of Configuration block #0:           
                    pageSelect = false,                         // Pageslect bit
                    fastWrite = false,                          // Fast write bit
                    dataBitRate = 0b11111,                      // Data bit rate
                    aor = false,                                // AOR
                    usePWD = false,                             // Use password
                    pskCarrierFreq = Q5_PSK_CARRIER_FREQ.RF_OVER_2,// PSK carrier frequency
                    inverseDataOut = false,                     // Inverse Data out
                    modulationType = Q5_MODULATION.MANCHESTER,  // Modulation type
                    maxBlock = (byte)Q5.NUM_DATA_BLOCKS,        // Max block (don't change)
                    sequenceTerminator = false 
                };
            }
        }
    }
}
