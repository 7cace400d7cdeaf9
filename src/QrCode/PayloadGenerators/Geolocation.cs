using System.Globalization;

namespace QR_Coder.QrCode.PayloadGenerators
{
    public sealed class Geolocation : GeneratorBase
    {
        #region Fields

        private readonly decimal _latitude;

        private readonly decimal _longitude;

        private readonly int _height;

        private readonly GeolocationEncoding _encoding;

        #endregion

        #region c'tors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="latitude">the latitude (can be negative)</param>
        /// <param name="longitude">the longitude (can be negative)</param>
        /// <param name="height">The height in meters above ground according to the WGS84 ellipsoid. 0 indicates unknown.</param>
        /// <param name="encoding">The encoding: as geo:-URI or as Google maps link</param>
        public Geolocation(
            decimal latitude,
            decimal longitude,
            int height = 0,
            GeolocationEncoding encoding = GeolocationEncoding.Geo)
        {
            this._latitude = latitude;
            this._longitude = longitude;
            this._height = height;
            this._encoding = encoding;
        }

        #endregion

        #region ovs
        
	    /// <summary>
        ///   Returns a <see cref = "string" /> that represents this instance.
        /// </summary>
        /// <returns>
        ///   A <see cref = "string" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // F7 always writes seven decimals, and invariant culture keeps '.' as the separator.
            // Example: 52.52 becomes "52.5200000". Any encoding other than GoogleMaps uses the
            // geo: form.
            switch (this._encoding)
            {
                case GeolocationEncoding.GoogleMaps:
                    return string.Format(CultureInfo.InvariantCulture,
                                         "http://maps.google.com/maps?q={0:F7},{1:F7}", this._latitude,
                                         this._longitude);

                default:
                    return string.Format(CultureInfo.InvariantCulture, "geo:{0:F7},{1:F7}{2}", this._latitude,
                                         this._longitude,
                                         this._height == 0 ? "" : string.Format(",{0}", this._height));
            }
        }

        #endregion
    }
}
