namespace QR_Coder.QrCode.PayloadGenerators
{
    /// <summary>
    /// Builds the WIFI: payload that phone scanners read to join a network.
    /// </summary>
    public sealed class WiFi : GeneratorBase
    {
        #region Fields

        private readonly string _ssid;

        private readonly string _password;

        private readonly WifiAuthentication _authentication;

        private readonly bool _isHiddenSsid;

        #endregion

        #region c'tors

        public WiFi(string ssid, string password, WifiAuthentication authentication, bool isHiddenSsid)
        {
            this._ssid = ssid;
            this._password = password;
            this._authentication = authentication;
            this._isHiddenSsid = isHiddenSsid;
        }

        #endregion

        #region ovs

        public override string ToString()
        {
            string type;
            switch (this._authentication)
            {
                case WifiAuthentication.Wep:
                    type = "WEP";
                    break;
                case WifiAuthentication.Wpa:
                    type = "WPA";
                    break;
                default:
                    type = "nopass";
                    break;
            }

            // ; , : and \ are escaped, and a value that could be read as hex is put in double
            // quotes, so the password 12345678 is written P:"12345678".
            var ssid = EscapeInput(this._ssid);
            var password = EscapeInput(this._password);

            return "WIFI:T:" + type + ";S:" + (IsHexStyle(ssid) ? "\"" + ssid + "\"" : ssid) +
                   ";P:" + (IsHexStyle(password) ? "\"" + password + "\"" : password) + ";" +
                   (this._isHiddenSsid ? "H:true;" : "") + ";";
        }

        #endregion
    }
}
