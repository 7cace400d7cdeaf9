/*
 * Base for renderers that turn QrCodeData into a graphic of type T, scaled by pixels per module.
 */
#region Using Directives


#endregion

namespace QR_Coder.QrCode;

public abstract class AbstractQrCode<T>
{
   protected AbstractQrCode( QrCodeData data )
   {
      QrCodeData = data;
   }

   protected QrCodeData QrCodeData { get; set; }

   public abstract T GetGraphic( int pixelsPerModule );
}
