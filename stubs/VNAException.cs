// Stand-in for the instrument's middle tier (exception types), which can't be had here.
using System;

namespace AC_MiddleTierPublic.VNAException
{
    /// <summary>
    /// Reason carried by a VNAArgumentException or VNASystemException. Only the members the
    /// bridge sources use. The values start at 1 and are stated, because the bridge turns them
    /// into status codes (a base code plus this value).
    /// </summary>
    public enum ExceptionEnum
    {
        CannotOpenDevice = 1,
        Error3_0_5_0Emu = 2,
        FilePathNotValid = 3,
        INVALID_PARAMETER = 4,
        INVALID_STRING = 5,
        INVALID_TIMEDOMAINDISPLAYUNIT = 6,
        INVALID_TIMEDOMAINTRIPDEF = 7,
        INVALID_TIMEDOMAINTYPE = 8,
        UnknownProductId = 9,
        WIZARD_CONV_THRU = 10,
        enumArgumentInvalidException = 11,
        enumTechnicalNotFoundException = 12
    }

    /// <summary>A caller passed a value the instrument does not accept.</summary>
    public class VNAArgumentException : Exception
    {
        public VNAArgumentException(ExceptionEnum exceptionType, string message, string detail)
            : base(message)
        {
            ExceptionType = exceptionType;
        }

        /// <summary>The reason given when the exception was thrown.</summary>
        public ExceptionEnum ExceptionType { get; private set; }
    }

    /// <summary>The instrument or its driver could not do what was asked.</summary>
    public class VNASystemException : Exception
    {
        public VNASystemException(ExceptionEnum exceptionType, string message, string detail)
            : base(message)
        {
            ExceptionType = exceptionType;
        }

        /// <summary>The reason given when the exception was thrown.</summary>
        public ExceptionEnum ExceptionType { get; private set; }
    }
}
