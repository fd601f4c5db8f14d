/*
 * Exception for licence activation failures that carries a separate licence information text and
 * keeps it across runtime serialization, storing it under the key "LicenceInformationText" in
 * GetObjectData and reading that same key back in the serialization constructor.
 */
using System;
using System.Runtime.Serialization;

namespace Norlerex.License.Core.Services.Activation
{
    [Serializable]
    public class ActivateLicenceException : Exception
    {
        private readonly string _LicenceInformationText;

        public string LicenceInformationText => _LicenceInformationText;

        public ActivateLicenceException()
        {
            _LicenceInformationText = string.Empty;
        }
        
        /// <summary>
        /// The text goes only into LicenceInformationText; the base Message stays the default one.
        /// </summary>
        public ActivateLicenceException(string licenceInformationText)
        {
            _LicenceInformationText = licenceInformationText;
        }

        protected ActivateLicenceException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _LicenceInformationText = info.GetString("LicenceInformationText");
        }

        /// <summary>
        /// Leaves LicenceInformationText null, unlike the parameterless constructor, which sets it
        /// to an empty string.
        /// </summary>
        public ActivateLicenceException(string message, Exception innerException):base(message, innerException)
        {
            
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(nameof(LicenceInformationText), LicenceInformationText);
        }
    }
}
