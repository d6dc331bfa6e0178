namespace ZusiFahrpultLib.ZusiRemote
{
    /// <summary>
    /// What went wrong while reading a message.
    /// </summary>
    public enum ParserError
    {
        NoError,
        /// <summary>
        /// The data ended inside a node, before its end mark.
        /// </summary>
        EndOfNodeExpected,
        /// <summary>
        /// An attribute's data has not the size of the type it is read as.
        /// </summary>
        AttributeTypeMismatch,
        /// <summary>
        /// A message does not start with a node, or an attribute's length is below 2.
        /// </summary>
        InvalidLength,
    }
}
