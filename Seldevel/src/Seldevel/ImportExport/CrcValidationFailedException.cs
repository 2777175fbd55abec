/*
 * Signals a failed CRC check. The flag passed in is kept as HasCrc, and ToCrcExceptionMessage
 * chooses one of two resource messages from the same flag, so the message always matches HasCrc.
 */
using System;
using Resources2;

namespace Seldevel.ImportExport
{
    public class CrcValidationFailedException : Exception
    {
        private bool hasCrc;

        public CrcValidationFailedException(bool hasCrc) : base(CrcValidationFailedException.ToCrcExceptionMessage(hasCrc))
        {
            this.HasCrc = hasCrc;
        }

        public bool HasCrc
        {
            get
            {
                return this.hasCrc;
            }
            private set
            {
                this.hasCrc = value;
            }
        }

        /// <summary>
        /// False selects one resource message, and true selects the other.
        /// </summary>
        public static string ToCrcExceptionMessage(bool hasCrc)
        {
            string result;
            if (!hasCrc)
            {
                result = ErrorMessages.fS();
            }
            else
            {
                result = ErrorMessages.fs();
            }
            return result;
        }
    }
}
