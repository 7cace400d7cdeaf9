/*
 * Names two event payload formats, fixed at 0 and 1.
 */
namespace QR_Coder.QrCode.PayloadGenerators
{
    public enum EventEncoding
    {
        CalComplete = 0,
        Universal = 1,
    }
}
