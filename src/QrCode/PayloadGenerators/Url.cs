using System;

namespace QR_Coder.QrCode.PayloadGenerators
{
    public sealed class Url : GeneratorBase
    {
        #region Fields

        /// <summary>
        /// The URL
        /// </summary>
        private readonly string _url;

        /// <summary>
        /// The protokoll (either https or http)
        /// </summary>
        private readonly string _protokoll;
        #endregion

        #region c'tors

        /// <summary>
        /// Initializes a new instance of the <see cref="Url"/> class.
        /// </summary>
        /// <param name="url">The url.</param>
        public Url(string url)
        {
            // http does not support empty URL.
            if (string.IsNullOrEmpty(url))
                throw new ArgumentException("Leer nicht gut", "url");

            if (url.StartsWith("http://", StringComparison.InvariantCultureIgnoreCase))
            {
                this._protokoll = "http://";
                this._url = url.Substring(7);
            }
            else if (url.StartsWith("https://", StringComparison.InvariantCultureIgnoreCase))
            {
                this._protokoll = "https://";
                this._url = url.Substring(8);
            }
            else
            {
                this._protokoll = "http://";
                this._url = url;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Url"/> class.
        /// </summary>
        /// <param name="protokoll">Protokoll - either https or http</param>
        /// <param name="url">The URL.</param>
        public Url(string protokoll, string url)
        {
            // http does not support empty URL.
            if (string.IsNullOrEmpty(url))
                throw new ArgumentException("Leer nicht gut", "url");

            // Null or empty falls back to the scheme in the URL, or to http. Otherwise protokoll
            // must be "http" or "https" in any case, or the constructor throws.
            if (!string.IsNullOrEmpty(protokoll)
                && !protokoll.Equals("http", StringComparison.InvariantCultureIgnoreCase)
                && !protokoll.Equals("https", StringComparison.InvariantCultureIgnoreCase))
                throw new ArgumentException("Auch nix gut", "url");

            if (url.StartsWith("http://", StringComparison.InvariantCultureIgnoreCase))
            {
                this._url = url.Substring(7);
                if (string.IsNullOrEmpty(protokoll)) this._protokoll = "http://";
                else this._protokoll = protokoll + "://";
            }
            else if (url.StartsWith("https://", StringComparison.InvariantCultureIgnoreCase))
            {
                this._url = url.Substring(8);
                if (string.IsNullOrEmpty(protokoll)) this._protokoll = "https://";
                else this._protokoll = protokoll + "://";
            }
            else
            {
                this._url = url;
                if (string.IsNullOrEmpty(protokoll)) this._protokoll = "http://";
                else this._protokoll = protokoll + "://";
            }
        }

        #endregion

        #region ovs

        /// <summary>
        /// Converts to string.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return this._protokoll + this._url;
        }

        #endregion
    }
}
