/*
 * Exception type with a parameterless constructor and one that passes its message to Exception.
 */
using System;

namespace Alvavel.ConverterTool.Abstract.Exceptions
{
    public class WordExistsAsFormException : Exception
    {
        public WordExistsAsFormException()
        {
        }

        public WordExistsAsFormException(string message) : base(message)
        {
        }
    }
}
