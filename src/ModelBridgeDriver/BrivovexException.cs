/*
 * Exception type that adds a settable LogType value to the standard message and inner-exception
 * data, with the usual constructor set, including one for serialization.
 */
using System;
using System.Runtime.Serialization;

namespace ModelBridgeDriver
{
    [Serializable]
    public class BrivovexException : Exception
    {
        /// <summary>
        /// No constructor sets this, so it keeps its default until a caller assigns it after
        /// construction.
        /// </summary>
        public LogType Log { get; set; }

        public BrivovexException()
        {
        }

        public BrivovexException(string message)
                : base(message)
        {
        }

        public BrivovexException(string message, Exception inner)
                : base(message, inner)
        {
        }

        protected BrivovexException(
                SerializationInfo info,
                StreamingContext context)
                : base(info, context)
        {
        }
    }
}
