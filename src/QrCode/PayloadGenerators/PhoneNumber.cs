/*
 * Produces a tel: URI by prefixing the stored number as given, without checking or reformatting
 * it; a null number yields just "tel:".
 */
namespace QR_Coder.QrCode.PayloadGenerators
{
    public sealed class PhoneNumber : GeneratorBase
    {
        #region fields

        private readonly string _number;

        #endregion

        #region c'tors

        public PhoneNumber(string number)
        {
            this._number = number;
        }

        #endregion

        #region ovs
        public override string ToString()
        {
            return "tel:" + this._number;
        }
        #endregion
    }
}
