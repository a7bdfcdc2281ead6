/*
 * Exception type offering a default constructor and one that hands the given message to Exception.
 */
using System;

namespace Alvavel.ConverterTool.Abstract.Exceptions
{
    public class WordFormAlreadyExistsException : Exception
    {
        public WordFormAlreadyExistsException()
        {
        }

        public WordFormAlreadyExistsException(string message) : base(message)
        {
        }
    }
}
