/*
 * Builds a vCard 2.1 text block from contact details kept as plain strings. The constructor stores
 * its nineteen arguments unchanged, and ToString assembles the card. It writes fixed header lines,
 * then each property only when the fields that trigger it are non-empty, then a revision stamp
 * from the current UTC time, and finally the closing line. Because of the stamp, two calls on the
 * same instance can return different text.
 */
using System.Text;

namespace QR_Coder.QrCode.PayloadGenerators
{
    public sealed class Contact : GeneratorBase
    {
        #region Fields

        private readonly string _name;

        private readonly string _surname;

        private readonly string _salutation;

        private readonly string _title;

        private readonly string _company;

        private readonly string _addressWorkStreetAndNumber;

        private readonly string _addressWorkTown;

        private readonly string _addressWorkState;

        private readonly string _addressWorkZip;

        private readonly string _addressWorkCountry;

        private readonly string _addressHomeStreetAndNumber;

        private readonly string _addressHomeTown;

        private readonly string _addressHomeState;

        private readonly string _addressHomeZip;

        private readonly string _addressHomeCountry;

        private readonly string _telephoneWork;

        private readonly string _telephoneHome;

        private readonly string _emailWork;

        private readonly string _emailHome;

        #endregion

        #region c'tors

        /// <summary>
        /// Accepts null or empty for any argument; ToString checks with IsNullOrEmpty and omits the
        /// matching line, and a null field inside a concatenated line becomes an empty string.
        /// </summary>
        public Contact(
            string name,
            string surname,
            string salutation,
            string title,
            string company,
            string addressWorkStreetAndNumber,
            string addressWorkTown,
            string addressWorkState,
            string addressWorkZip,
            string addressWorkCountry,
            string addressHomeStreetAndNumber,
            string addressHomeTown,
            string addressHomeState,
            string addressHomeZip,
            string addressHomeCountry,
            string telephoneWork,
            string telephoneHome,
            string emailWork,
            string emailHome
            )
        {
            this._name = name;
            this._surname = surname;
            this._salutation = salutation;
            this._title = title;
            this._company = company;
            this._addressWorkStreetAndNumber = addressWorkStreetAndNumber;
            this._addressWorkTown = addressWorkTown;
            this._addressWorkState = addressWorkState;
            this._addressWorkZip = addressWorkZip;
            this._addressWorkCountry = addressWorkCountry;
            this._addressHomeStreetAndNumber = addressHomeStreetAndNumber;
            this._addressHomeTown = addressHomeTown;
            this._addressHomeState = addressHomeState;
            this._addressHomeZip = addressHomeZip;
            this._addressHomeCountry = addressHomeCountry;
            this._telephoneWork = telephoneWork;
            this._telephoneHome = telephoneHome;
            this._emailWork = emailWork;
            this._emailHome = emailHome;
        }

        #endregion

        #region ovs

        public override string ToString()
        {
            StringBuilder contactString = new StringBuilder();

            contactString.AppendLine("BEGIN:VCARD");
            contactString.AppendLine("VERSION:2.1");

            // The name lines appear if either part is set; a salutation alone produces nothing. N
            // follows the vCard order family;given;additional;prefix, so name Anna, surname Berg
            // and salutation Dr. give "N:Berg;Anna;;Dr." and "FN:Anna Berg".
            if (!string.IsNullOrEmpty(this._name) || !string.IsNullOrEmpty(this._surname))
            {
                contactString.AppendLine("N:" + this._surname + ";" + this._name + ";;" + this._salutation);
                // Trim drops the trailing space when the surname is empty: name Anna alone gives
                // "FN:Anna".
                contactString.AppendLine(("FN:" + this._name + " " + this._surname).Trim());
            }

            if (!string.IsNullOrEmpty(this._company))
            {
                contactString.AppendLine("ORG:" + this._company);
            }

            if (!string.IsNullOrEmpty(this._title))
            {
                contactString.AppendLine("TITLE:" + this._title);
            }

            if (!string.IsNullOrEmpty(this._telephoneWork))
            {
                contactString.AppendLine("TEL;WORK;VOICE:" + this._telephoneWork);
            }

            if (!string.IsNullOrEmpty(this._telephoneHome))
            {
                contactString.AppendLine("TEL;HOME;VOICE:" + this._telephoneHome);
            }

            // Only street, town or zip switches the work address on; state or country alone is not
            // written. The two leading empty components are the vCard post-office box and extended
            // address, followed by street;town;state;zip;country.
            if (!string.IsNullOrEmpty(this._addressWorkStreetAndNumber)
                || !string.IsNullOrEmpty(this._addressWorkTown)
                || !string.IsNullOrEmpty(this._addressWorkZip))
            {
                contactString.AppendLine("ADR;WORK:;;" + this._addressWorkStreetAndNumber + ";" + this._addressWorkTown + ";" + this._addressWorkState + ";" + this._addressWorkZip + ";" + this._addressWorkCountry);
            }

            // Same trigger and component order as the work address.
            if (!string.IsNullOrEmpty(this._addressHomeStreetAndNumber)
                || !string.IsNullOrEmpty(this._addressHomeTown)
                || !string.IsNullOrEmpty(this._addressHomeZip))
            {
                contactString.AppendLine("ADR;HOME:;;" + this._addressHomeStreetAndNumber + ";" + this._addressHomeTown + ";" + this._addressHomeState + ";" + this._addressHomeZip + ";" + this._addressHomeCountry);
            }

            if (!string.IsNullOrEmpty(this._emailWork))
            {
                contactString.AppendLine("EMAIL;WORK:" + this._emailWork);
            }

            if (!string.IsNullOrEmpty(this._emailHome))
            {
                contactString.AppendLine("EMAIL;HOME:" + this._emailHome);
            }


            // Stamps the card with the current UTC time as yyyyMMdd, a literal T, HHmmss and a
            // literal Z, so the text changes from second to second.
            contactString.AppendLine(string.Format("REV:{0:yyyyMMdd}T{0:HHmmss}Z",
                     System.DateTime.UtcNow));

            // Append rather than AppendLine leaves no line break after the last line, while every
            // earlier line ends with Environment.NewLine.
            contactString.Append("END:VCARD");
            return contactString.ToString();
        }

        #endregion
    }
}
