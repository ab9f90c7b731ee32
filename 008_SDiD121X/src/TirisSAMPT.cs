/*
 * Wraps a Tiris tag type that can be addressed selectively. Every call goes straight to
 * sdid121XNative and returns its ERR, with no managed state or checks. Each operation comes in a
 * general form with no address or a Selective form that takes a selectiveAddress byte array first.
 * That array, together with the page number and the caller's buffers, is handed to the native
 * function unchanged. Reading is available in both forms, while programming and locking exist only
 * in the Selective form.
 */
using System.Runtime.InteropServices;

namespace SDiD121X
{
    public class TirisSAMPT
    {
        #region Constructors
        #endregion

        #region Destructors
        #endregion

        #region Properties
        /// <summary>
        /// Returns the native int on every read.
        /// </summary>
        public int stack
        {
            get { return TirisSAMPT_GetStack_01(); }
        }
        #endregion

        #region Methods
        public ERR IsTagAvailable()
        {
            return TirisSAMPT_IsTagAvailable_01();
        }
        /// <summary>
        /// Passes the selectiveAddress array to a separate native check; a null array becomes a
        /// null pointer.
        /// </summary>
        public ERR IsTagAvailable(
            byte[] selectiveAddress
            )
        {
            return TirisSAMPT_IsTagAvailable_02(selectiveAddress);
        }
        public ERR GeneralReadPage(
            byte page,
            byte[] readBuffer,
            ref int readLength
            )
        {
            return TirisSAMPT_GeneralReadPage_01(page, readBuffer, ref readLength);
        }
        /// <summary>
        /// Arguments keep the same order as the import, with the address first and readLength by
        /// reference so the native side can update it.
        /// </summary>
        public ERR SelectiveReadPage(
                     byte[] selectiveAddress,
            byte page,
            byte[] readBuffer,
        ref int readLength
            )
        {
            return TirisSAMPT_SelectiveReadPage_01(selectiveAddress,
                                    page,
                                    readBuffer,
                                ref readLength);
        }
        /// <summary>
        /// Both arrays are pinned and passed as pointers; their lengths are not checked here.
        /// </summary>
        public ERR SelectiveProgramPage(
            byte[] selectiveAddress,
            byte page,
            byte[] writeBuffer
            )
        {
            return TirisSAMPT_SelectiveProgramPage_01(selectiveAddress,
                                      page, writeBuffer);
        }
        /// <summary>
        /// Forwards the address and page only; nothing on this side prevents locking any page
        /// number.
        /// </summary>
        public ERR SelectiveLockPage(
            byte[] selectiveAddress,
            byte page
            )
        {
            return TirisSAMPT_SelectiveLockPage_01(selectiveAddress, page);
        }
        #endregion

        #region Fields
        /// <summary>
        /// 17 pages of PAGE_SIZE = 8 bytes make 136 bytes, and FIRST_PAGE = 1. A page argument is a
        /// byte, so numbers outside this range still reach the native side.
        /// </summary>
        public static readonly int NUM_PAGES = 17;
        public static readonly int PAGE_SIZE = 8;
        public static readonly int FIRST_PAGE = 1;
        public static readonly int ADDR_SIZE = 3;
        #endregion

        #region Imports
        /// <summary>
        /// Default marshaling applies: byte arrays are pinned pointers and ref int passes the
        /// caller's variable's address.
        /// </summary>
        [DllImport("sdid121XNative")]
        private static extern ERR TirisSAMPT_IsTagAvailable_01();
        [DllImport("sdid121XNative")]
        private static extern ERR TirisSAMPT_IsTagAvailable_02(
            byte[] selectiveAddress
            );
        [DllImport("sdid121XNative")]
        private static extern ERR TirisSAMPT_GeneralReadPage_01(
            byte page,
            byte[] readBuffer,
        ref int readLength
            );
        [DllImport("sdid121XNative")]
        private static extern ERR TirisSAMPT_SelectiveReadPage_01(
            byte[] selectiveAddress,
            byte page,
            byte[] readBuffer,
        ref int readLength
            );
        [DllImport("sdid121XNative")]
        private static extern ERR TirisSAMPT_SelectiveProgramPage_01(
            byte[] selectiveAddress,
            byte page,
            byte[] writeBuffer
            );
        [DllImport("sdid121XNative")]
        private static extern ERR TirisSAMPT_SelectiveLockPage_01(
            byte[] selectiveAddress,
            byte page
            );
        [DllImport("sdid121XNative")]
        private static extern int TirisSAMPT_GetStack_01();
        #endregion
    }
}
