/*
 * Holds a square module grid for one QR version as one BitArray per row, with every module false
 * at the start. Dispose drops the grid and resets Version to 0.
 */
#region Using Directives

using System.Collections;
using System.Collections.Generic;

#endregion

namespace QR_Coder.QrCode;

public sealed class QrCodeData : System.IDisposable
{
   public QrCodeData( int version )
   {
      Version = version;
      int size = ModulesPerSideFromVersion( version );
      ModuleMatrix = new List<BitArray>( );
      for ( int i = 0; i < size; i++ )
         ModuleMatrix.Add( new BitArray( size ));
   }

   public List<BitArray> ModuleMatrix  { get;   private set; }
   public int            Version       { get;   private set; }

   private static int ModulesPerSideFromVersion( int version )
   {
      // Version 1 gives 21 modules and version 40 gives 177.
      return 21 + ( version - 1 ) * 4;
   }

   public void Dispose( )
   {
      ModuleMatrix   = null;
      Version        = 0;
   }
}
