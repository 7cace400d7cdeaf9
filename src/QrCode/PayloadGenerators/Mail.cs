/*
 * Builds the text of an email payload from a receiver, subject and message, in the format chosen
 * at construction. ToString switches on that format. Mailto URL-encodes its optional query parts,
 * while MATMSG and SMTP run every field through EscapeInput from GeneratorBase. Any encoding value
 * other than Mailto or Matmsg falls into the SMTP branch.
 */
using System;

namespace QR_Coder.QrCode.PayloadGenerators
{
    /// <summary>
    /// Builds an email payload in one of the formats of MailEncoding.
    /// </summary>
    public sealed class Mail : GeneratorBase
    {
        #region Fields

        private readonly string _mailReceiver;

        private readonly string _subject;

        private readonly string _message;

        private readonly MailEncoding _encoding;

        #endregion

        #region c'tors

        public Mail(string mailReceiver, string subject, string message, MailEncoding encoding)
        {
            this._mailReceiver = mailReceiver;
            this._subject = subject;
            this._message = message;
            this._encoding = encoding;
        }

        #endregion

        #region ovs

        public override string ToString()
        {
            switch (this._encoding)
            {
                // Subject and body are URL-encoded and only given when set, for example
                // "mailto:a@b.example?subject=Hello%20you".
                case MailEncoding.Mailto:
                    var query = string.Empty;
                    if (!string.IsNullOrEmpty(this._subject))
                        query += "&subject=" + Uri.EscapeDataString(this._subject);
                    if (!string.IsNullOrEmpty(this._message))
                        query += "&body=" + Uri.EscapeDataString(this._message);
                    // Each query part starts with '&', and Substring(1) drops the first one, so
                    // "?" only appears when something was added. For example, subject "QR Coder &
                    // more" alone gives "?subject=QR%20Coder%20%26%20more". The receiver is
                    // appended without any encoding.
                    return "mailto:" + this._mailReceiver + (query.Length > 0 ? "?" + query.Substring(1) : "");

                case MailEncoding.Matmsg:
                    // Unlike mailto, all three fields are always written, even when empty, and the
                    // payload closes with ";;".
                    return "MATMSG:TO:" + EscapeInput(this._mailReceiver) + ";SUB:" + EscapeInput(this._subject) +
                           ";BODY:" + EscapeInput(this._message) + ";;";

                // SMTP separates its fields with ':', so only that character is escaped.
                default:
                    return "SMTP:" + EscapeInput(this._mailReceiver, true) + ":" + EscapeInput(this._subject, true) + ":" +
                           EscapeInput(this._message, true);
            }
        }

        #endregion
    }
}
