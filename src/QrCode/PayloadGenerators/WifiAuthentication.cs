using System.ComponentModel;

namespace QR_Coder.QrCode.PayloadGenerators
{
    /// <summary>
    /// Authentication types of a WiFi network.
    /// </summary>
    public enum WifiAuthentication
    {
        /// <summary>
        /// The descriptions are the texts EnumDescriptionConverter shows; NoPassWord appears as
        /// "None".
        /// </summary>
        [Description("WEP")]
        Wep = 0,
        [Description("WPA")]
        Wpa = 1,
        [Description("None")]
        NoPassWord = 2,
    }
}
