/*
 * Forwards calls for one Tiris tag type to sdid121XNative and keeps no managed state. Each method
 * passes page numbers and caller-allocated buffers straight through and returns the native ERR. A
 * tag can be read in two ways: a charge-only read that takes no page, or a read of one page.
 * Programming and locking each take a page number.
 */
using System.Runtime.InteropServices;

namespace SDiD121X
{
    public class TirisMPT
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
            get { return TirisMPT_GetStack_01(); }
        }
        #endregion

        #region Methods
        public ERR IsTagAvailable()
        {
            return TirisMPT_IsTagAvailable_01();
        }
        /// <summary>
        /// Takes no page argument, unlike GeneralReadPage. readLength is passed by reference, so
        /// the native side can replace the caller's value.
        /// </summary>
        public ERR ChargeOnlyRead(
                byte[] readBuffer,
            ref int readLength
            )
        {
            return TirisMPT_ChargeOnlyRead_01(readBuffer, ref readLength);
        }
        public ERR GeneralReadPage(
            byte page,
            byte[] readBuffer,
            ref int readLength
            )
        {
            return TirisMPT_GeneralReadPage_01(page, readBuffer, ref readLength);
        }
        /// <summary>
        /// writeBuffer is passed as a pointer with no managed check against PAGE_SIZE.
        /// </summary>
        public ERR ProgramPage(
            byte page,
            byte[] writeBuffer
            )
        {
            return TirisMPT_ProgramPage_01(page, writeBuffer);
        }
        /// <summary>
        /// Forwards only the page number; nothing here limits which page is locked.
        /// </summary>
        public ERR LockPage(
            byte page
            )
        {
            return TirisMPT_LockPage_01(page);
        }
        #endregion

        #region Fields
        /// <summary>
        /// Holds the same values as the TirisSAMPT constants. 17 pages of 8 bytes make 136 bytes. A
        /// page argument is a byte, so values up to 255 reach the native side unchecked.
        /// </summary>
        public static readonly int NUM_PAGES = 17;
        public static readonly int PAGE_SIZE = 8;
        public static readonly int FIRST_PAGE = 1;
        public static readonly int ADDR_SIZE = 3;
        #endregion

        #region Imports
        /// <summary>
        /// A byte array is pinned and passed as a pointer, and ref int passes the address of the
        /// caller's variable.
        /// </summary>
        [DllImport("sdid121XNative")]
        private static extern ERR TirisMPT_IsTagAvailable_01();
        [DllImport("sdid121XNative")]
        private static extern ERR TirisMPT_ChargeOnlyRead_01(
                     byte[] readBuffer,
            ref int readLength
            );
        [DllImport("sdid121XNative")]
        private static extern ERR TirisMPT_GeneralReadPage_01(
            byte page,
            byte[] readBuffer,
        ref int readLength
            );
        [DllImport("sdid121XNative")]
        private static extern ERR TirisMPT_ProgramPage_01(
            byte page,
            byte[] writeBuffer
            );
        [DllImport("sdid121XNative")]
        private static extern ERR TirisMPT_LockPage_01(
            byte page
            );
        [DllImport("sdid121XNative")]
        private static extern int TirisMPT_GetStack_01();
        #endregion
    }
}
