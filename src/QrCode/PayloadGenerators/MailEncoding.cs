namespace QR_Coder.QrCode.PayloadGenerators
{
    /// <summary>
    /// Formats of an email payload.
    /// <remarks>
    /// https://en.wikipedia.org/wiki/Email
    /// </remarks>
    /// </summary>
    public enum MailEncoding
    {
        /// <summary>
        /// https://en.wikipedia.org/wiki/Uniform_Resource_Identifier#URI_scheme_%22mailto:%22
        /// </summary>
        Mailto = 0,

        /// <summary>
        /// Numeric values are set explicitly; Mailto takes 0 and this list continues from it.
        /// </summary>
        Matmsg = 1,

        Smtp = 2,
    }
}
