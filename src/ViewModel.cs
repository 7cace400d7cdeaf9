/*
 * Backs a WPF window that builds QR codes. Each public property holds one input (payload type,
 * that type's fields, error-correction level, colours, pixel width, logo) and raises
 * PropertyChanged. The view model listens to its own event, so any change other than QrImage or
 * QrResult reruns GenerateCode. GetPayload turns the one active type flag into a payload string,
 * GenerateCode renders it for display, and SaveQrCodeToFile renders it again into an image file.
 * Properties marked with CmdLineParam serve as command-line options, persisted settings and help
 * entries; the constructor applies built-in defaults, then saved settings, then the App's
 * command-line values, and only then subscribes to its own event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.WindowsAPICodePack.Dialogs;
using Newtonsoft.Json;
using QR_Coder.QrCode;
using QR_Coder.QrCode.PayloadGenerators;
using QR_Coder.Utils;

namespace QR_Coder
{
	public sealed class ViewModel : INotifyPropertyChanged
	{
		/// <summary>
		/// Owner window for the save and open file dialogs; when it is null the constructor skips
		/// the initial render.
		/// </summary>
		private readonly Window _mainWindow;


		/// <summary>
		/// Payload type flags. Each setter clears the other eight when it is set to true, so at
		/// most one is true at a time; GetPayload checks them in a fixed order and returns the
		/// first match.
		/// </summary>
		private bool _qrText;
		private bool _qrWeb;
		private bool _qrMail;
		private bool _qrPhone;
		private bool _qrGuid;
		private bool _qrWifi;
		private bool _qrLocation;
		private bool _qrContact;
		private bool _qrCalender;


		private string           _qrTextText     = "Sample Text";
		/// <summary>
		/// Sub-format pairs (http/https, mailto/matmsg, universal/iCal, geo/maps): setting one true
		/// clears its partner, but both may be false, and GetPayload then picks its fallback
		/// encoding.
		/// </summary>
		private bool             _qrWebHttp;
		private bool             _qrWebHttps;
		private string           _qrWebUrl       = "www.qrtool.example/qrcoder";
		private bool             _qrMailMailto;
		private bool             _qrMailMatmsg;
		private string           _qrMailTo       = "info@qrtool.example";
		private string           _qrMailSubject  = "QR Coder";
		private string           _qrMailBody     = "I'm inquiring about QR Coder";
		private string           _qrPhoneText    = "(0000) 00 000 001";
		private bool             _qrCalUniversal;
		private bool             _qrCaliCal;
		private string           _qrCalSubject     = "Election";
		private string           _qrCalDescription = "German Government Elections";
		private string           _qrCalLocation;
		/// <summary>
		/// Start and end of the calendar entry; the two setters shift each other so the event's
		/// duration is kept, as described at those setters.
		/// </summary>
		private DateTime         _qrCalStart = new DateTime(2021, 9, 26, 8,  0, 0);
		private DateTime         _qrCalEnd   = new DateTime(2021, 9, 26, 18, 0, 0);
		private bool             _qrCalAllDay;
		private string           _qrContactSalutation                 = "";
		private string           _qrContactName                       = "Sample Organisation Head Office";
		private string           _qrContactSurname                    = "";
		private string           _qrContactTitle;
		private string           _qrContactCompany;
		private string           _qrContactAddressWorkStreetAndNumber = "Sample Street 1";
		private string           _qrContactAddressWorkZip             = "12345";
		private string           _qrContactAddressWorkTown            = "Sampletown";
		private string           _qrContactAddressWorkState;
		private string           _qrContactAddressWorkCountry = "Germany";
		private string           _qrContactAddressHomeStreetAndNumber;
		private string           _qrContactAddressHomeZip;
		private string           _qrContactAddressHomeTown;
		private string           _qrContactAddressHomeState;
		private string           _qrContactAddressHomeCountry;
		private string           _qrContactTelephoneWork = "(0000) 00 000 002";
		private string           _qrContactTelephoneHome;
		private string           _qrContactEmailWork = "office@sample-org.example";
		private string           _qrContactEmailHome;
		private bool             _qrGeoGeo;
		private bool             _qrGeoGoogle;
		/// <summary>
		/// Kept as decimal so coordinates round-trip exactly through the invariant-culture settings
		/// strings; height is rounded to an int only when the payload is built.
		/// </summary>
		private decimal          _qrGeoLatitude  = 47.81487989202805m;
		private decimal          _qrGeoLongitude = 10.781887112048816m;
		private decimal          _qrGeoHeight    = 860m;
		private string           _qrWifiSsid         = "NORDEN WIRELESS";
		private string           _qrWifiPassword     = "12345678";
		private WifiAuthentication _qrWifiAuthentication;
		private bool               _qrWifiSsidHidden;

		/// <summary>
		/// Null until the generate command, a command-line value or a saved setting fills it;
		/// GetPayload turns an unparsable or null value into a fixed error text instead of
		/// throwing.
		/// </summary>
		private string _qrGuidGuid;
		private string _qrResult;
		private bool   _qrDrawQuietZones = true;

		/// <summary>
		/// Its default is replaced in the constructor, which sets level M before settings and
		/// command-line values are applied.
		/// </summary>
		private QrCodeGenerator.EccLevel _qrLevel;

		/// <summary>
		/// Module size in pixels; both renderers raise anything below 5 to 5 before converting to
		/// int.
		/// </summary>
		private decimal _qrPixelWidth = 20;

		/// <summary>
		/// Path of an optional logo image; it may carry surrounding double quotes, which are
		/// trimmed before the file is checked and loaded.
		/// </summary>
		private string _qrIconFile;

		private Color _qrForegroundColor = Colors.Black;

		private Color _qrBackgroundColor = Colors.White;

		private ImageSource _qrImage;



		/// <summary>
		/// The order matters: defaults, then saved settings, then command-line values, each
		/// overriding the one before. The self-subscription comes last, so none of these
		/// assignments triggers a render.
		/// </summary>
		public ViewModel(Window mainWindow)
		{
			_mainWindow = mainWindow;

			// Item lists for the enum pickers, filled once here; they are getter-only and never
			// change afterwards.
			QrWifiAuthentications = Extensions.EnumFields<WifiAuthentication>();
			QrLevels              = Extensions.EnumFields<QrCodeGenerator.EccLevel>();

			// These go through the setters, so the mutual-exclusion rules already apply: QrWifi =
			// true clears every other type flag, and QrWebHttp = true clears QrWebHttps.
			QrWifi               = true;
			QrWebHttp            = true;
			QrMailMailto         = true;
			QrCalUniversal       = true;
			QrGeoGeo             = true;
			QrWifiAuthentication = WifiAuthentication.Wpa;
			QrLevel              = QrCodeGenerator.EccLevel.M;
			
			// Name-to-property map used to match both saved settings keys and command-line keys to
			// properties by their exact C# name.
			var thisProperties = typeof(ViewModel).GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty).ToDictionary(kv => kv.Name, kv => kv);

			// Runs after the built-in defaults so stored values win; it reads and writes the
			// settings store through Properties.Settings.Default.
			LoadSettings( thisProperties );

			// Command-line values from the App instance override saved settings.
			if (Application.Current is App app)
			{
				// In help mode the constructor only builds the help lines and returns, so no
				// handler is attached and no code is rendered.
				if (app.ShowHelp)
				{
					IsShowingHelp = true;
					return;
				}

				foreach (var d in app.Defaults)
				{
					// QrGuidGenerate is a getter-only command and cannot be set by reflection, so
					// its key instead means "store a fresh GUID". Any other key is assigned by
					// property name, and keys that match no property are ignored.
					if      (d.Key == "QrGuidGenerate")                       QrGuidGuid                = Guid.NewGuid().ToString("D");
					else if (thisProperties.TryGetValue(d.Key, out var property)) property.SetValue(this, d.Value);
				}
			}

			// Attached only after all setup assignments, so from here on every property change
			// re-renders.
			PropertyChanged += ViewModelOnPropertyChanged;

			// Draws the first image once; without a window, nothing is rendered until a property
			// changes.
			if (_mainWindow != null)
				GenerateCode();
		}

		private void LoadSettings(Dictionary<string, PropertyInfo> propertyInfos)
		{
			// ApplicationSettingsBase.Upgrade copies values stored by a previous application
			// version into the current settings. The flag is then cleared so the upgrade is not
			// repeated once the settings are saved.
			if (Properties.Settings.Default.NeedsUpdate)
			{
				Properties.Settings.Default.Upgrade();
				Properties.Settings.Default.NeedsUpdate = false;
			}

			// Nothing stored yet, so the built-in defaults stay as they are.
			if (string.IsNullOrEmpty(Properties.Settings.Default.AllSettings)) return;

			try
			{
				// The stored value is one JSON object mapping property names to invariant-culture
				// strings, as written by SaveSettings.
				var settingsDictionary =
					JsonConvert.DeserializeObject<Dictionary<string, string>>(Properties.Settings.Default.AllSettings);

				if (settingsDictionary == null) return;

				// Only properties that have a stored key are touched. Each assignment goes through
				// the property's setter, so exclusion rules such as clearing the other type flags
				// fire during loading too.
				foreach (var kv in propertyInfos.Where(kv => settingsDictionary.ContainsKey(kv.Key)))
				{
					var value = settingsDictionary[kv.Key];

					switch (kv.Key)
					{
						case nameof(QrForegroundColor):
							// Colours are stored as "#aarrggbb" text and parsed back with the
							// ToColor extension.
							QrForegroundColor = value.ToColor();
							break;

						case nameof(QrBackgroundColor):
							QrBackgroundColor = value.ToColor();
							break;

						case nameof(QrWifiAuthentication):
							// Enums are stored as their integer value, so "1" is parsed to 1 and
							// then cast. The cast does not check that the number is a defined
							// member.
							QrWifiAuthentication = (WifiAuthentication) Convert.ChangeType(value, typeof(int), CultureInfo.InvariantCulture);
							break;

						case nameof(QrLevel):
							QrLevel = (QrCodeGenerator.EccLevel) Convert.ChangeType(value, typeof(int), CultureInfo.InvariantCulture);
							break;

						default:
							try
							{
								try
								{
									if (value == null)
										kv.Value.SetValue(this, null);
									else
									{
										// Converts the text to the property's own type with the
										// invariant culture, so "True" becomes a bool and "860" a
										// decimal, matching how SaveSettings formatted them.
										var v = Convert.ChangeType(value, kv.Value.PropertyType, CultureInfo.InvariantCulture);
										kv.Value.SetValue(this, v);
									}
								}
								catch (Exception e)
								{
									Console.WriteLine(e);
									// On a conversion failure, null is assigned; for value-type
									// properties reflection passes a zero-initialised value
									// instead, for example false for a bool or 0 for a decimal.
									kv.Value.SetValue(this, null);
								}
							}
							catch (Exception error)
							{
								// Reached only if even the null assignment throws; the property
								// keeps its current value and the loop continues.
								Console.WriteLine(error);
							}

							break;
					}
				}
			}
			catch { }
		}

		/// <summary>
		/// Persists every CmdLineParam property as a name-to-string map. Display-only state such as
		/// QrImage, QrResult or IsShowingHelp has no attribute and is not stored.
		/// </summary>
		public void SaveSettings()
		{
			var propertyInfos = typeof(ViewModel).GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty).ToDictionary(kv => kv.Name, kv => kv);

			var settingsDictionary = new Dictionary<string, string>();

			foreach (var kv in propertyInfos.Where(p => p.Value.GetCustomAttributes().OfType<CmdLineParamAttribute>().Any()))
			{
				var value = kv.Value.GetValue(this);

				switch (kv.Key)
				{
					case nameof(QrForegroundColor):
					case nameof(QrBackgroundColor):
						var c = (Color) value;
						// Writes all four channels as two lowercase hex digits each, so
						// Colors.Black (A=255, R=G=B=0) becomes "#ff000000".
						settingsDictionary.Add(kv.Key, $"#{c.A:x2}{c.R:x2}{c.G:x2}{c.B:x2}");
						break;
					case nameof(QrWifiAuthentication):
						// Stored as the underlying integer text, which LoadSettings converts back
						// with Convert.ChangeType and a cast.
						settingsDictionary.Add(kv.Key, Convert.ChangeType((int) value, typeof(string), CultureInfo.InvariantCulture) as string);
						break;
					case nameof(QrLevel):
						settingsDictionary.Add(kv.Key, Convert.ChangeType((int) value, typeof(string), CultureInfo.InvariantCulture) as string);
						break;
					// A command has no value to keep, so no entry is written.
					case nameof(QrGuidGenerate):
						break;
					default:
						// Every other value is converted with the invariant culture, so decimals
						// always use '.' and dates use the invariant format, whatever the user's
						// locale.
						settingsDictionary.Add(kv.Key, Convert.ChangeType(value, typeof(string), CultureInfo.InvariantCulture) as string);
						break;
				}
			}

			// Serialises the map into the single AllSettings string and writes the settings store.
			Properties.Settings.Default.AllSettings = JsonConvert.SerializeObject(settingsDictionary);
			Properties.Settings.Default.Save();
		}

		private void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				// GenerateCode assigns both of these. QrImage gets a new bitmap object on every
				// render, so its equality guard never stops it, and without this exclusion each
				// render would trigger the next one without end.
				case nameof(QrImage):
				case nameof(QrResult):
					break;

				default:
					GenerateCode();
					break;
			}
		}


		[CmdLineParam("text", "Generate a text, specified by -texttext", 0, "[<string>|\\r|\\n|\\t|\\\\|\"\"]", true)]
		public bool QrText
		{
			get { return _qrText; }
			set
			{
				if (value == _qrText) return;
				_qrText = value;
				OnPropertyChanged();
				// Switching from another type causes two renders. For example, going from text to
				// web: QrWeb's own change event renders while QrText is still true, and GetPayload
				// checks QrText first, so that image is still text. The following QrText = false
				// event then renders the web payload.
				if (value)
				{
					QrWeb           = false;
					QrMail          = false;
					QrPhone         = false;
					QrCalender      = false;
					QrContact       = false;
					QrLocation      = false;
					QrWifi          = false;
					QrGuid          = false;
				}
			}
		}

		[CmdLineParam("texttext", "Text to generate", 1, null, true)]
		public string QrTextText
		{
			get { return _qrTextText; }
			set
			{
				if (value == _qrTextText) return;
				_qrTextText = value;
				OnPropertyChanged();
			}
		}

		[CmdLineParam("web", "Generate a web url, use -web* params", 0, null, true)]
		public bool QrWeb
		{
			get { return _qrWeb; }
			set
			{
				if (value == _qrWeb) return;
				_qrWeb = value;
				OnPropertyChanged();
				if (value)
				{
					QrText          = false;
					QrMail          = false;
					QrPhone         = false;
					QrCalender      = false;
					QrContact       = false;
					QrLocation      = false;
					QrWifi          = false;
					QrGuid          = false;
				}
			}
		}

		[CmdLineParam("webhttp", "Generate a http url", 1, null, true)]
		public bool QrWebHttp
		{
			get { return _qrWebHttp; }
			set
			{
				if (Equals(value, _qrWebHttp)) return;
				_qrWebHttp = value;
				OnPropertyChanged();
				// Only the true branch clears the partner; setting it false leaves both false, and
				// GetPayload then builds the URL with an empty scheme.
				if (value)
					QrWebHttps = false;
			}
		}

		[CmdLineParam("webhttps", "Generate a https url", 1, null, true)]
		public bool QrWebHttps
		{
			get { return _qrWebHttps; }
			set
			{
				if (Equals(value, _qrWebHttps)) return;
				_qrWebHttps = value;
				OnPropertyChanged();
				if (value)
					QrWebHttp = false;
			}
		}

		[CmdLineParam("weburl", "The domain and path of the url", 1, null, true)]
		public string QrWebUrl
		{
			get { return _qrWebUrl; }
			set
			{
				if (value == _qrWebUrl) return;
				_qrWebUrl = value;
				OnPropertyChanged();
			}
		}


		[CmdLineParam("mail", "Generate an eMail url, use -mail* params", 0, null, true)]
		public bool QrMail
		{
			get { return _qrMail; }
			set
			{
				if (value == _qrMail) return;
				_qrMail = value;
				OnPropertyChanged();
				if (value)
				{
					QrText          = false;
					QrWeb           = false;
					QrPhone         = false;
					QrCalender      = false;
					QrContact       = false;
					QrLocation      = false;
					QrWifi          = false;
					QrGuid          = false;
				}
			}
		}

		[CmdLineParam("mailmailto", "mailto format", 2, null, true)]
		public bool QrMailMailto
		{
			get { return _qrMailMailto; }
			set
			{
				if (value == _qrMailMailto) return;
				_qrMailMailto = value;
				OnPropertyChanged();
				// If neither mail format is set, GetPayload falls back to the SMTP encoding.
				if (value)
					QrMailMatmsg = false;
			}
		}

		[CmdLineParam("mailmatmsg", "matmsg format", 2, null, true)]
		public bool QrMailMatmsg
		{
			get { return _qrMailMatmsg; }
			set
			{
				if (value == _qrMailMatmsg) return;
				_qrMailMatmsg = value;
				OnPropertyChanged();
				if (value)
					QrMailMailto = false;
			}
		}

		[CmdLineParam("mailto", "recipient of the mail", 1, null, true)]
		public string QrMailTo
		{
			get { return _qrMailTo; }
			set
			{
				if (value == _qrMailTo) return;
				_qrMailTo = value;
				OnPropertyChanged();
			}
		}

		[CmdLineParam("mailsubject", "subject of the mail", 1, null, true)]
		public string QrMailSubject
		{
			get { return _qrMailSubject; }
			set
			{
				if (value == _qrMailSubject) return;
				_qrMailSubject = value;
				OnPropertyChanged();
			}
		}

		[CmdLineParam("mailbody", "body of the mail", 1, null, true)]
		public string QrMailBody
		{
			get { return _qrMailBody; }
			set
			{
				if (value == _qrMailBody) return;
				_qrMailBody = value;
				OnPropertyChanged();
			}
		}


		[CmdLineParam("tel", "Generate an telephone url, use -telnum param", 0, null, true)]
		public bool QrPhone
		{
			get { return _qrPhone; }
			set
			{
				if (value == _qrPhone) return;
				_qrPhone = value;
				OnPropertyChanged();
				if (value)
				{
					QrText            = false;
					QrWeb             = false;
					QrMail            = false;
					QrCalender        = false;
					QrContact         = false;
					QrLocation        = false;
					QrWifi            = false;
					QrGuid            = false;
				}
			}
		}

		[CmdLineParam("telnum", "number to dial", 1, null, true)]
		public string QrPhoneText
		{
			get { return _qrPhoneText; }
			set
			{
				if (value == _qrPhoneText) return;
				_qrPhoneText = value;
				OnPropertyChanged();
			}
		}


		[CmdLineParam("cal", "Generate a calendar entry, use -cal* params", 0, null, true)]
		public bool QrCalender
		{
			get { return _qrCalender; }
			set
			{
				if (value == _qrCalender) return;
				_qrCalender             = value;
				OnPropertyChanged();
				if (value)
				{
					QrText          = false;
					QrWeb           = false;
					QrMail          = false;
					QrPhone         = false;
					QrContact       = false;
					QrLocation      = false;
					QrWifi          = false;
					QrGuid          = false;
				}
			}
		}

		[CmdLineParam("caluniv", "Generate a universal calendar entry", 2, null, true)]
		public bool QrCalUniversal
		{
			get { return _qrCalUniversal; }
			set
			{
				if (value == _qrCalUniversal) return;
				_qrCalUniversal = value;
				OnPropertyChanged();
				// Only QrCalUniversal is read when the payload is built; whenever it is false the
				// full calendar encoding is used, whether or not QrCaliCal is set.
				if (value)
					QrCaliCal = false;
			}
		}

		[CmdLineParam("calical", "Generate an iCal calendar entry", 2, null, true)]
		public bool QrCaliCal
		{
			get { return _qrCaliCal; }
			set
			{
				if (value == _qrCaliCal) return;
				_qrCaliCal = value;
				OnPropertyChanged();
				if (value)
					QrCalUniversal = false;
			}
		}

		[CmdLineParam("calsubject", "Subject of the calendar entry", 1, null, true)]
		public string QrCalSubject
		{
			get { return _qrCalSubject; }
			set
			{
				if (value == _qrCalSubject) return;
				_qrCalSubject = value;
				OnPropertyChanged();
			}
		}

		[CmdLineParam("caldescr", "Description of the calendar entry", 1, null, true)]
		public string QrCalDescription
		{
			get { return _qrCalDescription; }
			set
			{
				if (value == _qrCalDescription) return;
				_qrCalDescription = value;
				OnPropertyChanged();
			}
		}

		[CmdLineParam("calloc", "Location of the calendar entry", 1, null, true)]
		public string QrCalLocation
		{
			get { return _qrCalLocation; }
			set
			{
				if (value == _qrCalLocation) return;
				_qrCalLocation = value;
				OnPropertyChanged();
			}
		}

		[CmdLineParam("calstart", "Start date and time of the calendar entry", 1, null, true)]
		public DateTime QrCalStart
		{
			get => _qrCalStart;
			set
			{
				if (value.Equals(_qrCalStart)) return;

				// Moving the start moves the end by the same amount, keeping the duration. For
				// example, start 08:00 and end 18:00, new start 09:00: the difference 08:00 −
				// 09:00 = −1 h, so end −= −1 h gives 19:00. The flag stops the end setter from
				// shifting the start back.
				if (!_adjustingCalDateTime)
				{
					_adjustingCalDateTime = true;
					QrCalEnd             -= _qrCalStart - value;
					_adjustingCalDateTime = false;
				}

				_qrCalStart = value;
				OnPropertyChanged();
			}
		}

		[CmdLineParam("calend", "End date and time of the calendar entry", 1, null, true)]
		public DateTime QrCalEnd
		{
			get => _qrCalEnd;
			set
			{
				if (value.Equals(_qrCalEnd)) return;

				// The start is moved only when the new end would fall before it, again by the same
				// amount. With start 08:00 and end 18:00, a new end of 07:00 gives 18:00 − 07:00 =
				// 11 h, so the start becomes 21:00 the day before and the 10 h duration remains.
				if (value < _qrCalStart && !_adjustingCalDateTime)
				{
					_adjustingCalDateTime = true;
					QrCalStart         -= _qrCalEnd - value;
					_adjustingCalDateTime = false;
				}

				_qrCalEnd = value;
				OnPropertyChanged();
			}
		}

		[CmdLineParam("calallday", "All day event, no start or end time", 1, null, true)]
		public bool QrCalAllDay
		{
			get { return _qrCalAllDay; }
			set
			{
				if (value == _qrCalAllDay) return;
				_qrCalAllDay = value;
				OnPropertyChanged();
			}
		}


		[CmdLineParam("addr", "Generate a contact entry, use -addr* params", 0, null, true)]
		public bool QrContact
		{
			get { return _qrContact; }
			set
			{
				if (value == _qrContact) return;
				_qrContact              = value;
				OnPropertyChanged();
				if (value)
				{
					QrText          = false;
					QrWeb           = false;
					QrMail          = false;
					QrPhone         = false;
					QrCalender      = false;
					QrLocation      = false;
					QrWifi          = false;
					QrGuid          = false;
				}
			}
		}

		[CmdLineParam("addrsalut", "Salutation of the contact entry", 1, null, true)]
		public string QrContactSalutation
		{
			get { return _qrContactSalutation; }
			set
			{
				if (value == _qrContactSalutation) return;
				_qrContactSalutation              = value;
				OnPropertyChanged();
			}
		}

		[CmdLineParam("addrname", "(First) name of the contact entry", 1, null, true)]
		public string QrContactName
		{
			get { return _qrContactName; }
			set
			{
				if (value == _qrContactName) return;
				_qrContactName              = value;
				OnPropertyChanged();
			}
		}

		[CmdLineParam("addrsurname", "Surname of the contact entry", 1, null, true)]
		public string QrContactSurname
		{
			get { return _qrContactSurname; }
			set
			{
				if (value == _qrContactSurname) return;
				_qrContactSurname              = value;
				OnPropertyChanged();
			}
		}

		[CmdLineParam("addrtitle", "Title of the contact entry", 1, null, true)]
		public string QrContactTitle
		{
			get { return _qrContactTitle; }
			set
			{
				if (value == _qrContactTitle) return;
				_qrContactTitle              = value;
				OnPropertyChanged();
			}
		}

		[CmdLineParam("addrcomp", "Company of the contact entry", 1, null, true)]
		public string QrContactCompany
		{
			get { return _qrContactCompany; }
			set
			{
				if (value == _qrContactCompany) return;
				_qrContactCompany              = value;
				OnPropertyChanged();
			}
		}

		[CmdLineParam("addrworkstreet", "Work address street and number", 1, null, true)]
		public string QrContactAddressWorkStreetAndNumber
		{
			get { return _qrContactAddressWorkStreetAndNumber; }
			set
			{
				if (value == _qrContactAddressWorkStreetAndNumber) return;
				_qrContactAddressWorkStreetAndNumber              = value;
				OnPropertyChanged();
			}
		}

		[CmdLineParam("addrworkzip", "Work address ZIP code", 1, null, true)]
		public string QrContactAddressWorkZip
		{
			get { return _qrContactAddressWorkZip; }
			set
			{
				if (value == _qrContactAddressWorkZip) return;
				_qrContactAddressWorkZip              = value;
				OnPropertyChanged();
			}
		}

		[CmdLineParam("addrworkcity", "Work address city", 1, null, true)]
		public string QrContactAddressWorkTown
		{
			get { return _qrContactAddressWorkTown; }
			set
			{
				if (value == _qrContactAddressWorkTown) return;
				_qrContactAddressWorkTown              = value;
				OnPropertyChanged();
			}
		}

		[CmdLineParam("addrworkstate", "Work address state", 1, null, true)]
		public string QrContactAddressWorkState
		{
			get { return _qrContactAddressWorkState; }
			set
			{
				if (value == _qrContactAddressWorkState) return;
				_qrContactAddressWorkState              = value;
				OnPropertyChanged();
			}
		}

		[CmdLineParam("addrworkcountry", "Work address country", 1, null, true)]
		public string QrContactAddressWorkCountry
		{
			get { return _qrContactAddressWorkCountry; }
			set
			{
				if (value == _qrContactAddressWorkCountry) return;
				_qrContactAddressWorkCountry              = value;
				OnPropertyChanged();
			}
		}

		[CmdLineParam("addrworktel", "Work telephone number", 1, null, true)]
		public string QrContactTelephoneWork
		{
			get { return _qrContactTelephoneWork; }
			set
			{
				if (value == _qrContactTelephoneWork) return;
				_qrContactTelephoneWork              = value;
				OnPropertyChanged();
			}
		}

		[CmdLineParam("addrworkemail", "Work email address", 1, null, true)]
		public string QrContactEmailWork
		{
			get { return _qrContactEmailWork; }
			set
			{
				if (value == _qrContactEmailWork) return;
				_qrContactEmailWork              = value;
				OnPropertyChanged();
			}
		}

		[CmdLineParam("addrhomestreet", "Home address street and number", 1, null, true)]
		public string QrContactAddressHomeStreetAndNumber
		{
			get { return _qrContactAddressHomeStreetAndNumber; }
			set
			{
				if (value == _qrContactAddressHomeStreetAndNumber) return;
				_qrContactAddressHomeStreetAndNumber              = value;
				OnPropertyChanged();
			}
		}

		[CmdLineParam("addrhomezip", "Home address ZIP code", 1, null, true)]
		public string QrContactAddressHomeZip
		{
			get { return _qrContactAddressHomeZip; }
			set
			{
				if (value == _qrContactAddressHomeZip) return;
				_qrContactAddressHomeZip              = value;
				OnPropertyChanged();
			}
		}

		[CmdLineParam("addrhomecity", "Home address city", 1, null, true)]
		public string QrContactAddressHomeTown
		{
			get { return _qrContactAddressHomeTown; }
			set
			{
				if (value == _qrContactAddressHomeTown) return;
				_qrContactAddressHomeTown              = value;
				OnPropertyChanged();
			}
		}

		[CmdLineParam("addrhomestate", "Home address state", 1, null, true)]
		public string QrContactAddressHomeState
		{
			get { return _qrContactAddressHomeState; }
			set
			{
				if (value == _qrContactAddressHomeState) return;
				_qrContactAddressHomeState              = value;
				OnPropertyChanged();
			}
		}

		[CmdLineParam("addrhomecountry", "Home address country", 1, null, true)]
		public string QrContactAddressHomeCountry
		{
			get { return _qrContactAddressHomeCountry; }
			set
			{
				if (value == _qrContactAddressHomeCountry) return;
				_qrContactAddressHomeCountry              = value;
				OnPropertyChanged();
			}
		}

		[CmdLineParam("addrhometel", "Home telephone number", 1, null, true)]
		public string QrContactTelephoneHome
		{
			get { return _qrContactTelephoneHome; }
			set
			{
				if (value == _qrContactTelephoneHome) return;
				_qrContactTelephoneHome              = value;
				OnPropertyChanged();
			}
		}

		[CmdLineParam("addrhomeemail", "Home email address", 1, null, true)]
		public string QrContactEmailHome
		{
			get { return _qrContactEmailHome; }
			set
			{
				if (value == _qrContactEmailHome) return;
				_qrContactEmailHome              = value;
				OnPropertyChanged();
			}
		}

		[CmdLineParam("loc", "Generate a location url, use -loc* params", 0, null, true)]
		public bool QrLocation
		{
			get { return _qrLocation; }
			set
			{
				if (value == _qrLocation) return;
				_qrLocation                = value;
				OnPropertyChanged();
				if (value)
				{
					QrText          = false;
					QrWeb           = false;
					QrMail          = false;
					QrPhone         = false;
					QrCalender      = false;
					QrContact       = false;
					QrWifi          = false;
					QrGuid          = false;
				}
			}
		}

		[CmdLineParam("locgeo", "Generate a Geo location", 2, null, true)]
		public bool QrGeoGeo
		{
			get { return _qrGeoGeo; }
			set
			{
				if (value == _qrGeoGeo) return;
				_qrGeoGeo = value;
				OnPropertyChanged();
				if (value)
					QrGeoGoogle = false;
			}
		}

		[CmdLineParam("locgoogle", "Generate a Google location", 2, null, true)]
		public bool QrGeoGoogle
		{
			get { return _qrGeoGoogle; }
			set
			{
				if (value == _qrGeoGoogle) return;
				_qrGeoGoogle = value;
				OnPropertyChanged();
				// Only QrGeoGeo is read when the payload is built; when it is false the maps-link
				// encoding is used.
				if (value)
					QrGeoGeo = false;
			}
		}

		[CmdLineParam("loclat", "Latitude of the location", 1, null, true)]
		public decimal QrGeoLatitude
		{
			get { return _qrGeoLatitude; }
			set
			{
				if (value == _qrGeoLatitude) return;
				_qrGeoLatitude = value;
				OnPropertyChanged();
			}
		}

		[CmdLineParam("loclong", "Longitude of the location", 1, null, true)]
		public decimal QrGeoLongitude
		{
			get { return _qrGeoLongitude; }
			set
			{
				if (value == _qrGeoLongitude) return;
				_qrGeoLongitude = value;
				OnPropertyChanged();
			}
		}

		[CmdLineParam("locheight", "Height of the location", 1, null, true)]
		public decimal QrGeoHeight
		{
			get { return _qrGeoHeight; }
			set
			{
				if (value == _qrGeoHeight) return;
				_qrGeoHeight = value;
				OnPropertyChanged();
			}
		}


		[CmdLineParam("wifi", "Generate a wifi hotspot link, use -wifi* params", 0, null, true)]
		public bool QrWifi
		{
			get { return _qrWifi; }
			set
			{
				if (value == _qrWifi) return;
				_qrWifi                = value;
				OnPropertyChanged();
				if (value)
				{
					QrText          = false;
					QrWeb           = false;
					QrMail          = false;
					QrPhone         = false;
					QrCalender      = false;
					QrContact       = false;
					QrLocation      = false;
					QrGuid          = false;
				}
			}
		}

		[CmdLineParam("wifissid", "SSID of the wifi hotspot", 1, null, true)]
		public string QrWifiSsid
		{
			get { return _qrWifiSsid; }
			set
			{
				if (value == _qrWifiSsid) return;
				_qrWifiSsid = value;
				OnPropertyChanged();
			}
		}

		[CmdLineParam("wifiauth", "Type of the authentication", 1, null, true)]
		public WifiAuthentication QrWifiAuthentication
		{
			get { return _qrWifiAuthentication; }
			set
			{
				if (value == _qrWifiAuthentication) return;
				_qrWifiAuthentication = value;
				OnPropertyChanged();
			}
		}

		[CmdLineParam("wifipass", "Password if needed", 1, null, true)]
		public string QrWifiPassword
		{
			get { return _qrWifiPassword; }
			set
			{
				if (value == _qrWifiPassword) return;
				_qrWifiPassword = value;
				OnPropertyChanged();
			}
		}

		public IEnumerable<WifiAuthentication> QrWifiAuthentications { get; }

		[CmdLineParam("wifissidhidden", "SSID is hidden", 1, null, true)]
		public bool QrWifiSsidHidden
		{
			get { return _qrWifiSsidHidden; }
			set
			{
				if (value == _qrWifiSsidHidden) return;
				_qrWifiSsidHidden = value;
				OnPropertyChanged();
			}
		}


		[CmdLineParam("guid", "Generate a packed guid, use -guidguid param", 0, null, true)]
		public bool QrGuid
		{
			get { return _qrGuid; }
			set
			{
				if (value == _qrGuid) return;
				_qrGuid = value;
				OnPropertyChanged();
				if (value)
				{
					QrText          = false;
					QrWeb           = false;
					QrMail          = false;
					QrPhone         = false;
					QrCalender      = false;
					QrContact       = false;
					QrLocation      = false;
					QrWifi          = false;
				}
			}
		}

		[CmdLineParam("guidguid", "Guid to generate", 1, "<hhhhhhhh-hhhh-hhhh-hhhh-hhhhhhhhhhhh>", true)]
		public string QrGuidGuid
		{
			get { return _qrGuidGuid; }
			set
			{
				if (string.Equals(value, _qrGuidGuid)) return;
				_qrGuidGuid = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// A new command object is returned on every read. The attribute exposes it as a
		/// command-line switch, which the constructor handles by key and which SaveSettings and the
		/// help builder treat specially.
		/// </summary>
		[CmdLineParam("guidauto", "Generate a new packed guid, use -guidguid param", 1, null, true)]
		public ICommand QrGuidGenerate => new DelegateCommand(o => QrGuidGuid = Guid.NewGuid().ToString("D"));


		/// <summary>
		/// Only GenerateCode sets this; each render assigns a new bitmap.
		/// </summary>
		public ImageSource QrImage
		{
			get { return _qrImage; }
			private set
			{
				if (Equals(value, _qrImage)) return;
				_qrImage = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// The payload text shown to the user. Setting it from the view raises PropertyChanged, but
		/// ViewModelOnPropertyChanged ignores this property, so no render follows and the next
		/// regeneration overwrites it.
		/// </summary>
		public string QrResult
		{
			get { return _qrResult; }
			set
			{
				if (value == _qrResult) return;
				_qrResult = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Passes no file name, so SaveQrCodeToFile asks for one with a dialog.
		/// </summary>
		public ICommand SaveQrCode => new DelegateCommand(o => SaveQrCodeToFile());

		[CmdLineParam("noquietzone", "Omit quiet zones (false is default)", 0, null, false)]
		public bool QrDrawQuietZones
		{
			get { return _qrDrawQuietZones; }
			set
			{
				if (value == _qrDrawQuietZones) return;
				_qrDrawQuietZones = value;
				OnPropertyChanged();
			}
		}


		public IEnumerable<QrCodeGenerator.EccLevel> QrLevels { get; }

		[CmdLineParam("level", "Redundancy level", 0, null, true)]
		public QrCodeGenerator.EccLevel QrLevel
		{
			get { return _qrLevel; }
			set
			{
				if (value == _qrLevel) return;
				_qrLevel = value;
				OnPropertyChanged();
			}
		}


		[CmdLineParam("pixwidth", "Width of a pixel (for file output)", 0, null, true)]
		public decimal QrPixelWidth
		{
			get { return _qrPixelWidth; }
			set
			{
				if (value == _qrPixelWidth) return;
				_qrPixelWidth = value;
				OnPropertyChanged();
			}
		}

		[CmdLineParam("logofile", "An image to embedd in the QR code", 0, null, true)]
		public string QrIconFile
		{
			get { return _qrIconFile; }
			set
			{
				if (value == _qrIconFile) return;
				_qrIconFile = value;
				OnPropertyChanged();
			}
		}

		[CmdLineParam("foreground", "The foreground color to use", 0, null, true)]
		public Color QrForegroundColor
		{
			get { return _qrForegroundColor; }
			set
			{
				if (value.Equals(_qrForegroundColor)) return;
				_qrForegroundColor = value;
				OnPropertyChanged();
			}
		}

		[CmdLineParam("background", "The background color to use", 0, null, true)]
		public Color QrBackgroundColor
		{
			get { return _qrBackgroundColor; }
			set
			{
				if (value.Equals(_qrBackgroundColor)) return;
				_qrBackgroundColor = value;
				OnPropertyChanged();
			}
		}


		/// <summary>
		/// Renders the current payload again instead of reusing QrImage, so the file matches the
		/// current settings. An empty or null name opens a save dialog that starts in the user's
		/// Pictures folder.
		/// </summary>
		public void SaveQrCodeToFile(string fileName = null)
		{
			if (string.IsNullOrEmpty(fileName))
			{
				var p = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);

				// The start folder is passed by reference, so the dialog helper can update it.
				fileName = _mainWindow.SaveFileDialogEx("Save QR Code as ...", "QrCode", "",
				                                        new List<(string name, string pattern)>
				                                        {
					                                        ("PNG", "*.png"),
					                                        ("BMP", "*.bmp"),
					                                        ("JPEG", "*.jpg")
				                                        }, ref p);

				// The dialog was cancelled, so nothing is written.
				if (string.IsNullOrEmpty(fileName)) return;
			}

			BitmapEncoder encoder;

			// Chooses the encoder from the extension, ignoring case, so "Code.PNG" is also saved
			// as PNG.
			switch (Path.GetExtension(fileName).ToLower())
			{
				case ".png":
					encoder = new PngBitmapEncoder();
					break;
				case ".bmp":
					encoder = new BmpBitmapEncoder();
					break;
				case ".jpg":
				case ".jpeg":
					encoder = new JpegBitmapEncoder();
					break;
				default:
					// An unknown or missing extension is saved as PNG with ".png" appended:
					// "code.gif" becomes "code.gif.png", and "code" becomes "code.png".
					encoder =  new PngBitmapEncoder();
					fileName += ".png";
					break;
			}

			try
			{
				using (var gen = new QrCodeGenerator())
				{
					// A null level from GetPayload means "use the user's choice", so the QrLevel
					// property is used.
					using (var data =
						gen.CreateQrCode(GetPayload(out var level, out var utf8), level ?? QrLevel, utf8))
					using (var qr = new QrCodeWpf(data))
					using (var fs = new FileStream(fileName, FileMode.Create))
					{
						BitmapSource icon = null;

						try
						{
							// A logo that is missing or fails to load is simply left out; the code
							// is still rendered and saved.
							var ico = QrIconFile?.Trim('\"');

							if (!string.IsNullOrEmpty(ico) && File.Exists(ico))
								icon = new BitmapImage(new Uri(ico));
						}
						catch
						{
							icon = null;
						}

						// The pixel width is raised to at least 5 and then rounded to an int, so 3
						// becomes 5 and 20 stays 20; Convert.ToInt32 rounds halves to even, so
						// 12.5 gives 12.
						var src = qr.GetGraphic(Convert.ToInt32(Math.Max(5, QrPixelWidth)), QrForegroundColor,
						                        QrBackgroundColor, icon, 15, QrDrawQuietZones);
						encoder.Frames.Add(BitmapFrame.Create(src));
						encoder.Save(fs);
					}
				}
			}
			catch (Exception error)
			{
				// Any failure, whether payload, encoding or file I/O, is only written to the trace
				// output; the caller is not told.
				Trace.TraceError($"{typeof(ViewModel)}::SaveQrCode failed\r\n{error.Formatted()}");
			}
		}


		/// <summary>
		/// Refreshes both QrResult and QrImage from the current properties; it is called from the
		/// constructor and on every relevant property change.
		/// </summary>
		private void GenerateCode()
		{
			using (var gen = new QrCodeGenerator())
			{
				// A null payload, for example from a null text field, is replaced by an empty
				// string so the generator always gets a string and QrResult never holds null.
				QrResult =
					GetPayload(out var         level, out var utf8) ??
					"";

				using (var data = gen.CreateQrCode(QrResult, level ?? QrLevel, utf8))
				using (var qr = new QrCodeWpf(data))
				{
					BitmapSource icon = null;

					try
					{
						var ico = QrIconFile?.Trim('\"');

						if (!string.IsNullOrEmpty(ico) && File.Exists(ico))
							icon = new BitmapImage(new Uri(ico));
					}
					catch
					{
						icon = null;
					}

					QrImage =
						qr.GetGraphic(Convert.ToInt32(Math.Max(5, QrPixelWidth)), QrForegroundColor, QrBackgroundColor, icon, 15, QrDrawQuietZones);
				}
			}
		}


		/// <summary>
		/// Builds the payload for the first type flag that is true, in the order text, web, mail,
		/// phone, calendar, contact, location, GUID, Wi-Fi. Every branch here leaves level null and
		/// utf8 false, so callers fall back to QrLevel and non-UTF-8 encoding. No active flag gives
		/// an empty string.
		/// </summary>
		private string GetPayload(out QrCodeGenerator.EccLevel? level, out bool utf8)
		{
			level = null;
			utf8  = false;

			try
			{
				if (QrText)
					return QrTextText;

				// The scheme is "http" or "https" from the flags, and empty when neither is set.
				if (QrWeb)
					return new Url(QrWebHttp ? "http" : QrWebHttps ? "https" : "", QrWebUrl).ToString();

				if (QrMail)
					return new Mail(QrMailTo, QrMailSubject, QrMailBody,
					                QrMailMailto ? MailEncoding.Mailto :
					                QrMailMatmsg ? MailEncoding.Matmsg :
					                MailEncoding.Smtp).ToString();

				if (QrPhone)
					return new PhoneNumber(QrPhoneText).ToString();

				if (QrCalender)
					return new CalendarEvent(QrCalSubject, QrCalDescription, QrCalLocation, QrCalStart, QrCalEnd, QrCalAllDay,
					                         QrCalUniversal ? EventEncoding.Universal : EventEncoding.CalComplete).ToString();

				if (QrContact)
					return new Contact(QrContactName, QrContactSurname, QrContactSalutation, QrContactTitle, QrContactCompany,
					                   QrContactAddressWorkStreetAndNumber, QrContactAddressWorkTown, QrContactAddressWorkState,
					                   QrContactAddressWorkZip, QrContactAddressWorkCountry, QrContactAddressHomeStreetAndNumber,
					                   QrContactAddressHomeTown, QrContactAddressHomeState, QrContactAddressHomeZip,
					                   QrContactAddressHomeCountry, QrContactTelephoneWork, QrContactTelephoneHome, QrContactEmailWork,
					                   QrContactEmailHome).ToString();

				// The height is rounded to an int with banker's rounding, so 860.5 gives 860 and
				// 861.5 gives 862.
				if (QrLocation)
					return new Geolocation(QrGeoLatitude, QrGeoLongitude, Convert.ToInt32(QrGeoHeight), QrGeoGeo ? GeolocationEncoding.Geo : GeolocationEncoding.GoogleMaps).ToString();

				// A valid GUID is packed with the PackGuid extension. Anything else, including
				// null, returns a fixed message that then gets encoded as the QR content.
				if (QrGuid)
					return Guid.TryParse(QrGuidGuid, out var g) ? g.PackGuid() : "Not a valid GUID!";

				if (QrWifi)
					return new WiFi(QrWifiSsid, QrWifiPassword, QrWifiAuthentication, QrWifiSsidHidden).ToString();

				return string.Empty;
			}
			catch (Exception e)
			{
				// A payload generator that throws does not stop rendering; its error message
				// becomes the payload, so it appears both in QrResult and in the code itself.
				return e.Message;
			}
		}


		/// <summary>
		/// Toggles the help view; turning it off in command-line help mode ends the process, as
		/// described at IsShowingHelp.
		/// </summary>
		public ICommand ShowCommandLineHelp => new DelegateCommand(o => IsShowingHelp = !IsShowingHelp);

		public ICommand OpenIconFileCommand => new DelegateCommand(o => OpenIconFile());
		

		private bool _isShowingHelp;
		/// <summary>
		/// Turning this on rebuilds the help lines from the CmdLineParam attributes through
		/// reflection. Turning it off when the App was started in help mode exits the process with
		/// code 0, since that instance was launched only to show help.
		/// </summary>
		public bool IsShowingHelp
		{
			get { return _isShowingHelp; }
			set
			{
				if (value == _isShowingHelp) return;
				_isShowingHelp = value;

				if (value)
				{
					var lines = new List<ParameterHelp>();

					foreach (var p in typeof(ViewModel)
						.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty))
					{
						if (p.GetCustomAttributes().OfType<CmdLineParamAttribute>().FirstOrDefault() is CmdLineParamAttribute
							attrib)
						{
							// Flags use the attribute's own format text, which may be null when
							// the flag takes no value.
							if (p.PropertyType == typeof(bool))
								lines.Add(new ParameterHelp(attrib.Name, attrib.Format,
								                            attrib.Description, attrib.Indentation));
							else
								switch (p.Name)
								{
									case nameof(QrForegroundColor):
									case nameof(QrBackgroundColor):
										lines.Add(new ParameterHelp(attrib.Name, "[#rrggbb|#aarrggbb|named color]",
										                            attrib.Description, attrib.Indentation));
										break;
									case nameof(QrGuidGenerate):
										lines.Add(new ParameterHelp(attrib.Name, null,
										                            "Automatically create a new GUID", attrib.Indentation));
										break;
									case nameof(QrWifiAuthentication):
										// The list of values is built by joining the enum values
										// with '|' and trimming the leading one. For two values A
										// and B: "" becomes "|A", then "|A|B", and trimming and
										// bracketing gives "[A|B]".
										lines.Add(new ParameterHelp(attrib.Name,
										                            attrib.Format ??
										                            "[" + Extensions.EnumFields<WifiAuthentication>()
										                                .Aggregate("",
										                                           (s, c) => $"{s}|{c}")
										                                .Trim('|') +
										                            "]",
										                            attrib.Description, attrib.Indentation));
										break;
									case nameof(QrLevel):
										lines.Add(new ParameterHelp(attrib.Name,
										                            attrib.Format ??
										                            "[" + Extensions.EnumFields<QrCodeGenerator.EccLevel>()
										                                .Aggregate("",
										                                           (s, c) => $"{s}|{c}")
										                                .Trim('|') +
										                            "]",
										                            attrib.Description, attrib.Indentation));
										break;
									case nameof(QrGuidGuid):
										lines.Add(new ParameterHelp(attrib.Name, attrib.Format ?? "<guid>",
										                            attrib.Description, attrib.Indentation));
										break;
									default:
										// Other properties get a format from their type code.
										// Types not listed here, such as other commands, add no
										// help line.
										switch (Type.GetTypeCode(p.PropertyType))
										{
											case TypeCode.DateTime:
												lines.Add(new ParameterHelp(attrib.Name, attrib.Format ?? "<yyyy-mm-dd hh:mm>",
												                            attrib.Description, attrib.Indentation));
												break;
											case TypeCode.Decimal:
												lines.Add(new ParameterHelp(attrib.Name, attrib.Format ?? "<d[.d]>",
												                            attrib.Description, attrib.Indentation));
												break;
											case TypeCode.String:
												lines.Add(new ParameterHelp(attrib.Name, attrib.Format ?? "<string>",
												                            attrib.Description, attrib.Indentation));
												break;
										}

										break;
								}
						}
					}

					// The file name is a positional command-line argument rather than a property,
					// so its line is added by hand at the end.
					lines.Add(new ParameterHelp("filename", "<string>", "File to export the image to", 0));

					Lines = lines;
				}
				else if ((Application.Current as App)?.ShowHelp ?? false)
					Environment.Exit(0);

				OnPropertyChanged();
			}
		}

		
		/// <summary>
		/// Help entries in the order the reflection call returned the properties, followed by the
		/// file name entry.
		/// </summary>
		private List<ParameterHelp> _lines;
		public  List<ParameterHelp> Lines
		{
			get { return _lines; }
			private set
			{
				if (Equals(value, _lines)) return;
				_lines = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Opens a fixed web address with the system's default handler.
		/// </summary>
		public ICommand ShowWebPage => new DelegateCommand(o => Process.Start("http://www.qrtool.example/qrcoder"));

		public ICommand ShowLicenses => new DelegateCommand(o => IsShowingLicenses = !IsShowingLicenses);

		private bool _isShowingLicenses;

		public bool IsShowingLicenses
		{
			get { return _isShowingLicenses; }
			set
			{
				if (value == _isShowingLicenses) return;
				_isShowingLicenses = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Lets the user pick a logo image, with the dialog starting in the Pictures folder.
		/// Assigning QrIconFile triggers a re-render that includes the logo.
		/// </summary>
		private void OpenIconFile()
		{
			var p = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);

			var fileName = _mainWindow.OpenFileDialogEx("Logo image file", "*.png", "",
			                                        new List<(string name, string pattern)>
			                                        {
				                                        ("PNG", "*.png"),
				                                        ("BMP", "*.bmp"),
				                                        ("JPEG", "*.jpg")
			                                        }, ref p);

			// A cancelled dialog returns an empty name and leaves the current logo unchanged.
			if (!string.IsNullOrEmpty(fileName))
				QrIconFile = fileName;
		}


		public           event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Re-entrancy guard for the calendar setters: while one of them moves the other property,
		/// the other setter skips its own adjustment, so they do not shift each other back and
		/// forth.
		/// </summary>
		private          bool                               _adjustingCalDateTime;

		/// <summary>
		/// CallerMemberName supplies the calling property's name. The view model itself is one of
		/// the subscribers, through ViewModelOnPropertyChanged.
		/// </summary>
		private void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
