/*
 * Defines an exception that carries a licence information text next to the usual message. The text
 * survives serialization because GetObjectData writes it under a named key and the protected
 * serialization constructor reads it back under the same key.
 */
using System;
using System.Runtime.Serialization;

namespace Norlerex.DCON.Common.Licence.Activation
{
    [Serializable]
    public class ActivateLicenceException : Exception
    {
        #region Private Fields

        private readonly string _LicenceInformationText;

        #endregion Private Fields

        #region Public Properties

        public string LicenceInformationText => _LicenceInformationText;

        #endregion Public Properties

        #region Public Constructors

        public ActivateLicenceException()
        {
            _LicenceInformationText = string.Empty;
        }

        public ActivateLicenceException(string licenceInformationText)
        {
            // The argument becomes LicenceInformationText, not the exception message, so Message
            // keeps the base default; ActivationHelper passes the validator's error code here.
            _LicenceInformationText = licenceInformationText;
        }

        protected ActivateLicenceException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            this._LicenceInformationText = info.GetString("LicenceInformationText");
        }

        /// <summary>
        /// Unlike the parameterless constructor, this one leaves the licence information text null
        /// rather than empty.
        /// </summary>
        public ActivateLicenceException(string message, Exception innerException) : base(message, innerException)
        {
        }

        #endregion Public Constructors

        #region Public Methods

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // The key must match the one read in the serialization constructor, or deserialization
            // cannot find the value.
            info.AddValue("LicenceInformationText", LicenceInformationText);
        }

        #endregion Public Methods
    }
}
