// Stand-in for DSLCommon.ErrorHandling (maker's library, not served): the exception and error body the services answer with.
using System;
using System.ComponentModel;

namespace DSLCommon.ErrorHandling
{
    public class StorageException : Exception
    {
        public StorageExceptionMsg details { get; set; }

        public StorageException(string message, StorageExceptionMsg details) : base(message)
        {
            this.details = details;
        }
    }

    public class StorageExceptionMsg
    {
        public ADDERRORCODE code { get; set; }
        public string message { get; set; }
        public string cause { get; set; }
        public string clientMessage { get; set; }
        public string type { get; set; }
        public string category { get; set; }
    }

    public enum ADDERRORCODE
    {
        NOTREGISTEREDCOMPANY,
        INVALIDPARAMETERGUID,
        INTERNALSERVERERROR,
        INVALIDTAG,
        BADREQUEST,
        MISSMAILDOMAIN,
        INVALIDMAILCREDENTIALS,
        INVALIDEMAILADRESSFORMAT
    }

    public enum AddErrorType
    {
        External,
        Internar
    }

    public enum AddErrorCategory
    {
        Data,
        Technical,
        Request,
        JobProhibited
    }

    public static class StorageErrors
    {
        /// <summary>The member's [Description] text, or its name when it has none.</summary>
        public static string getDescription(Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            var attributes = field == null ? null : (DescriptionAttribute[])field.GetCustomAttributes(typeof(DescriptionAttribute), false);
            return (attributes != null && attributes.Length > 0) ? attributes[0].Description : value.ToString();
        }
    }
}
