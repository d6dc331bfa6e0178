/*
 * Exception carrying a ParserError code. Its message text is chosen from that code when the
 * exception is constructed.
 */
using static ZusiFahrpultLib.ZusiRemote.ParserError;

namespace ZusiFahrpultLib.ZusiRemote
{
    public class ParserException : Exception
    {
        #region Properties
        public ParserError ErrorCode => _error;
        #endregion

        #region Variables
        private readonly ParserError _error;
        #endregion

        public ParserException(ParserError error) : base(FormatMessage(error)) 
        {
            _error = error;
        }

        /// <summary>
        /// Codes without their own case fall to the last branch, whose message embeds the enum's
        /// string form.
        /// </summary>
        static private string FormatMessage(ParserError error) => error switch {
            NoError                                 => $"No error occurred.",
            EndOfNodeExpected                       => $"End of node expected",
            AttributeTypeMismatch                  => $"What ever",
            _                                       => $"No description available for parsing error #{error}.",
        };
    }
}
