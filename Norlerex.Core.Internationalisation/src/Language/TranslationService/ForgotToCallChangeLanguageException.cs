/*
 * Signals that the translation service was asked for its language or translator before
 * ChangeLanguage set one. It offers the usual exception constructors, including the serialization
 * one that goes with [Serializable].
 */
using System;

namespace Norlerex.Core.Internationalisation.Language.TranslationService
{
    [Serializable]
    public class ForgotToCallChangeLanguageException : Exception
    {
        public ForgotToCallChangeLanguageException()
        {
        }

        public ForgotToCallChangeLanguageException(string message)
            : base(message)
        {
        }

        public ForgotToCallChangeLanguageException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected ForgotToCallChangeLanguageException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
