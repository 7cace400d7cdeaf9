/*
 * Binds the main window to a ViewModel built with the window and saves its settings when the
 * window closes. ParameterHelp holds help text for one switch, with the dash added and the
 * indentation level multiplied by 16.
 */
using System;
using System.Windows;
using QR_Coder.Utils;

namespace QR_Coder;

public class ParameterHelp
{
   public ParameterHelp( string param, string format, string description, int indentation )
   {
      // Parameters "level" and 2 give Param "-level" and Indentation 32.
      Param = "-" + param;
      Format = format;
      Description = description;
      Indentation = indentation * 16;
   }

   public string Param { get; }
   public string Format { get; }
   public string Description { get; }
   public int Indentation { get; }
}
/// <summary>
/// Interaction logic for MainWindow.xaml
/// </summary>
public partial class MainWindow : Window
{
   private readonly ViewModel   _viewModel;

   public MainWindow( )
   {
      InitializeComponent( );
      _viewModel = new ViewModel( this );
      DataContext = _viewModel;
   }

   /// <inheritdoc />
   protected override void OnClosed( EventArgs e )
   {
      base.OnClosed( e );
      _viewModel.SaveSettings( );
   }
}
