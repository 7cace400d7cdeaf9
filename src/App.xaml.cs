/*
 * Reads the command-line arguments at startup into Defaults, keyed by ViewModel property name. A
 * ViewModel property's switch is found through its CmdLineParamAttribute, and its value is taken
 * from the argument that follows it. "-help" sets ShowHelp and stops all other parsing. When
 * "-filename" is followed by a value, a ViewModel with no window saves the QR code to that path
 * and the process exits.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using QR_Coder.QrCode;
using QR_Coder.QrCode.PayloadGenerators;
using static QR_Coder.QrCode.QrCodeGenerator;
using QR_Coder.Utils;

namespace QR_Coder;

[System.Diagnostics.DebuggerDisplay("{Name} {Description}")]
public class CmdLineParamAttribute : Attribute
{
   public CmdLineParamAttribute( string name, string description, int indentation, string format = null, bool boolDefault = true )
   {
      Name = name;
      Description = description;
      Indentation = indentation;
      Format = format;
      BoolDefault = boolDefault;
   }

   public string Name { get; }
   public string Description { get; }
   public int Indentation { get; }
   public string Format { get; }
   public bool BoolDefault { get; }
}

/// <summary>
/// Interaction logic for App.xaml
/// </summary>
public partial class App
{
   /// <summary>
   /// Keys are ViewModel property names. A null value is stored for QrGuidGenerate.
   /// </summary>
   public readonly Dictionary<string, object> Defaults = new Dictionary<string, object>( );

   /// <inheritdoc />
   protected override void OnStartup( StartupEventArgs e )
   {
      base.OnStartup( e );

      List<string> args = e.Args.ToList( );
      // This check is case-insensitive and returns before any Defaults entry is recorded.
      if ( args.Any( a => a.Equals( "-help", StringComparison.InvariantCultureIgnoreCase )))
      {
         ShowHelp = true;
         return;
      }

      // Unlike the other switches, "-guidauto" must match exactly, including case.
      if ( args.Any( a => string.Equals( a, "-guidauto" )))
         Defaults[ "QrGuidGenerate" ] = null;

      foreach ( PropertyInfo pi in typeof( ViewModel ).GetProperties( BindingFlags.Instance | BindingFlags.GetProperty | BindingFlags.Public ))
      {
         CmdLineParamAttribute attr = pi.GetCustomAttributes( ).OfType<CmdLineParamAttribute>( ).FirstOrDefault( );
         if ( attr == null )
            continue;

         // Only the first occurrence of a switch counts; a switch whose attribute Name is "level"
         // matches "-LEVEL" too.
         int ix = args.FindIndex( a => ( "-" + attr.Name ).Equals( a, StringComparison.InvariantCultureIgnoreCase ));
         if ( ix < 0 )
            continue;

         // A bool switch takes no value, so its presence alone stores BoolDefault.
         if ( pi.PropertyType == typeof( bool ))
         {
            Defaults[ pi.Name ] = attr.BoolDefault;
            continue;
         }

         // A valued switch given as the last argument has no value and is ignored.
         if ( ix >= args.Count - 1 )
            continue;

         switch ( pi.Name )
         {
            // Any value is accepted here and stored as null.
            case nameof( ViewModel.QrGuidGenerate ):
               Defaults[ pi.Name ] = null;
               break;
            case nameof( ViewModel.QrForegroundColor ):
            case nameof( ViewModel.QrBackgroundColor ):
               Defaults[ pi.Name ] = BrushCache.ToColor( args[ ix + 1 ]);
               break;
            case nameof( ViewModel.QrWifiAuthentication ):
               // A continue here skips to the next property, so a value that fails to parse leaves
               // no entry.
               if ( !TryParse( args[ ix + 1 ], out WifiAuthentication wifiAuthentication ))
                  continue;
               Defaults[ pi.Name ] = wifiAuthentication;
               break;
            case nameof( ViewModel.QrLevel ):
               if ( !TryParse( args[ ix + 1 ], out EccLevel eccLevel ))
                  continue;
               Defaults[ pi.Name ] = eccLevel;
               break;
            case nameof( ViewModel.QrGuidGuid ):
               if ( !Guid.TryParse( args[ ix + 1 ], out Guid guid ))
                  continue;
               // The "D" format gives 32 hex digits with hyphens and no braces, so a braced input
               // is stored without its braces.
               Defaults[ pi.Name ] = guid.ToString( "D" );
               break;
            default:
               // Other property types are handled by type code; any type not listed here stores
               // nothing.
               switch ( Type.GetTypeCode( pi.PropertyType ))
               {
                  case TypeCode.DateTime:
                     // A time with no zone is taken as local time.
                     if ( !DateTime.TryParse( args[ ix + 1 ], CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal,
                           out DateTime dt ))
                        continue;
                     Defaults[ pi.Name ] = dt;
                     break;
                  case TypeCode.Decimal:
                     // The Currency style allows a sign, thousands separators and a decimal point,
                     // so "1,234.50" gives 1234.50.
                     if ( !decimal.TryParse( args[ ix + 1 ], NumberStyles.Currency, CultureInfo.InvariantCulture, out decimal dec ))
                        continue;
                     Defaults[ pi.Name ] = dec;
                     break;
                  case TypeCode.String:
                     if ( !string.IsNullOrWhiteSpace( args[ ix + 1 ]))
                        Defaults[ pi.Name ] = args[ ix + 1 ].EscapeSpecialChars( );
                     break;
               }

               break;
         }
      }

      int fnix = args.FindIndex( a => "-filename".Equals( a, StringComparison.InvariantCultureIgnoreCase ));
      // With no "-filename" or no value after it, startup continues normally.
      if ( fnix < 0 || fnix >= args.Count - 1 )
         return;

      try
      {
         ViewModel vm = new ViewModel( null );
         vm.SaveQrCodeToFile( args[ fnix + 1 ] );
      }
      catch ( Exception ex )
      {
         // The process still exits after the error is shown.
         MessageBox.Show( ex.Formatted( ), "Error when saving" );
      }

      Environment.Exit( 0 );
   }

   /// <summary>
   /// A non-enum T always fails; matching is case-insensitive, and numeric strings are accepted as
   /// well as names.
   /// </summary>
   private bool TryParse<T>( string str, out T ts ) where T : struct
   {
      if ( !typeof( T ).IsEnum )
      {
         ts = default;
         return false;
      }

      return Enum.TryParse( str, true, out ts );
   }
   
   public bool ShowHelp { get; set; }
}
