namespace QR_Coder.QrCode.PayloadGenerators
{
    /// <summary>
    /// Macht QR-Codes für geographische Koordinaten/Koordinatentransformationen
    /// </summary>
    public enum GeolocationEncoding
    {
        /// <summary>
        /// Numeric values are set explicitly so that stored or bound numbers keep their meaning.
        /// </summary>
        Geo = 0,

        GoogleMaps = 1,
    }
}
