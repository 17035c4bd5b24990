/*
 * Defines two exception types that are thrown when a license document fails to load. One is for a
 * stored signature that does not match the recomputed hash. The other is for a product field that
 * does not match the expected value. Each type offers the usual parameterless, message and
 * inner-exception constructors, and the parameterless ones supply a default message.
 */
using System;
using System.Runtime.Serialization;

namespace ZalvaRo.AppPermissions
{
    [Serializable]
    public class IncompatibleProductExcpetion : Exception
    {
        public IncompatibleProductExcpetion()
            : base("Incompatible Product. License is not valid")
        {
        }

        public IncompatibleProductExcpetion(string message)
            : base(message)
        {
        }

        public IncompatibleProductExcpetion(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected IncompatibleProductExcpetion(SerializationInfo info, StreamingContext context)
        {
        }
    }

    [Serializable]
    public class InvalidSignatureException : Exception
    {
        public InvalidSignatureException()
            : base("Invalid Signature. License is not valid")
        {
        }

        public InvalidSignatureException(string message)
            : base(message)
        {
        }

        public InvalidSignatureException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected InvalidSignatureException(SerializationInfo info, StreamingContext context)
        {
        }
    }
}
