/*
 * Checks each payload generator end to end. A generator builds its text, and Scanner.Parse encodes
 * that text as a QR code at level M and decodes it with ZXing. Parse then asserts that the text
 * came back unchanged and that ZXing classifies it as the expected ParsedResult type. Each test
 * then checks the fields ZXing pulled out. The Text and PackedGuid tests feed raw strings instead
 * of a generator.
 */
using System;
using QR_Coder.QrCode.PayloadGenerators;
using QR_Coder.Utils;
using Xunit;
using ZXing.Client.Result;

namespace QR_Coder.Tests;

/// <summary>
/// Each content type as ViewModel.GetPayload builds it, encoded and read back by a scanner.
/// </summary>
public class PayloadTests
{
    [Fact]
    public void WiFi()
    {
        // Wpa maps to "WPA", and the hidden flag adds "H:true;", which ZXing reports as Hidden.
        var wifi = Scanner.Parse<WifiParsedResult>(new WiFi("Guest", "secret", WifiAuthentication.Wpa, true).ToString());
        Assert.Equal(("Guest", "secret", "WPA", true), (wifi.Ssid, wifi.Password, wifi.NetworkEncryption, wifi.Hidden));

        // NoPassWord reaches the default branch of the switch, so the type is "nopass" and the
        // empty password is still written as "P:;".
        wifi = Scanner.Parse<WifiParsedResult>(new WiFi("Guest", "", WifiAuthentication.NoPassWord, false).ToString());
        Assert.Equal(("nopass", false), (wifi.NetworkEncryption, wifi.Hidden));
        Assert.Equal("WEP", Scanner.Parse<WifiParsedResult>(new WiFi("Guest", "x", WifiAuthentication.Wep, false).ToString()).NetworkEncryption);
    }

    [Fact]
    public void WiFiSpecialCharactersComeBackWhole()
    {
        // Every character here needs escaping or quoting, so equal values after parsing show that
        // the escaping and ZXing's unescaping undo each other.
        var wifi = Scanner.Parse<WifiParsedResult>(new WiFi("a;b,c:d\\e\"f", "p;q,r:s\\t\"u", WifiAuthentication.Wpa, false).ToString());
        Assert.Equal("a;b,c:d\\e\"f", wifi.Ssid);
        Assert.Equal("p;q,r:s\\t\"u", wifi.Password);
    }

    [Fact]
    public void WiFiHexStyleValuesAreQuoted()
    {
        // Both values look hexadecimal, so both are quoted. With no hidden flag, the text ends
        // with the password's ";" plus the closing ";".
        Assert.Equal("WIFI:T:WPA;S:\"cafe\";P:\"12345678\";;", new WiFi("cafe", "12345678", WifiAuthentication.Wpa, false).ToString());
    }

    [Theory]
    [InlineData(MailEncoding.Mailto)]
    [InlineData(MailEncoding.Matmsg)]
    [InlineData(MailEncoding.Smtp)]
    public void Mail(MailEncoding encoding)
    {
        // The subject's '&' and spaces, and the body's ',', ';' and apostrophe, exercise mailto's
        // URL-encoding and the EscapeInput escaping of MATMSG and SMTP in turn.
        var mail = Scanner.Parse<EmailAddressParsedResult>(new Mail("info@qrtool.example", "QR Coder & more", "I'm asking, once; twice", encoding).ToString());
        Assert.Equal("info@qrtool.example", Assert.Single(mail.Tos));
        Assert.Equal("QR Coder & more", mail.Subject);
        Assert.Equal("I'm asking, once; twice", mail.Body);
    }

    [Theory]
    [InlineData(EventEncoding.Universal, false)]
    [InlineData(EventEncoding.CalComplete, true)]
    public void CalendarEvent(EventEncoding encoding, bool allDay)
    {
        // The end falls on a later day with a different time, so a swapped or truncated value
        // would fail the checks.
        var start = new DateTime(2021, 9, 26, 8, 0, 0);
        var end = new DateTime(2021, 9, 27, 18, 30, 0);
        var payload = new CalendarEvent("Election", "German Government Elections", "Town hall", start, end, allDay, encoding).ToString();

        var calendar = Scanner.Parse<CalendarParsedResult>(payload);
        Assert.Equal("Election", calendar.Summary);
        Assert.Equal("German Government Elections", calendar.Description);
        Assert.Equal("Town hall", calendar.Location);
        // All-day output keeps only the date, so ZXing reads midnight of the start day; only the
        // CalComplete row covers that case.
        Assert.Equal(allDay ? start.Date : start, calendar.Start);
        Assert.Equal(allDay ? end.Date : end, calendar.End);
        Assert.Equal(allDay, calendar.isStartAllDay());
        Assert.Equal(encoding == EventEncoding.CalComplete, payload.StartsWith("BEGIN:VCALENDAR"));
    }

    [Fact]
    public void Contact()
    {
        // Two of the arguments are null, which checks that missing address parts still give a
        // parsable contact.
        var payload = new Contact("Ada", "Lovelace", "Dr.", "Director", "Sample Organisation", "Sample Street 1", "Sampletown", "Bavaria", "12345",
                                  "Germany", "Home Road 2", "Hometown", null, "54321", null, "0000 002", "0000 003", "office@sample-org.example",
                                  "ada@home.example").ToString();

        var contact = Scanner.Parse<AddressBookParsedResult>(payload);
        // The first and last names come back joined as one name, and the work and home data come
        // back as two addresses in that order.
        Assert.Equal("Ada Lovelace", Assert.Single(contact.Names));
        Assert.Equal("Sample Organisation", contact.Org);
        Assert.Equal("Director", contact.Title);
        Assert.Equal(new[] { "0000 002", "0000 003" }, contact.PhoneNumbers);
        Assert.Equal(new[] { "office@sample-org.example", "ada@home.example" }, contact.Emails);
        Assert.Equal(2, contact.Addresses.Length);
        Assert.Contains("Sample Street 1", contact.Addresses[0]);
        Assert.Contains("Sampletown", contact.Addresses[0]);
        Assert.Contains("Home Road 2", contact.Addresses[1]);
    }

    [Fact]
    public void Geolocation()
    {
        // The decimal coordinates must survive formatting with all seven decimals, and the
        // whole-number altitude 860 is read back as 860.0.
        var geo = Scanner.Parse<GeoParsedResult>(new Geolocation(47.8148799m, -10.7818871m, 860, GeolocationEncoding.Geo).ToString());
        Assert.Equal((47.8148799, -10.7818871, 860.0), (geo.Latitude, geo.Longitude, geo.Altitude));

        var google = Scanner.Parse<URIParsedResult>(new Geolocation(47.8148799m, -10.7818871m, 860, GeolocationEncoding.GoogleMaps).ToString());
        // The map link carries only latitude and longitude, so the altitude is dropped.
        Assert.Equal("http://maps.google.com/maps?q=47.8148799,-10.7818871", google.URI);
    }

    [Fact]
    public void PhoneNumber()
    {
        Assert.Equal("(0000) 00 000 001", Scanner.Parse<TelParsedResult>(new PhoneNumber("(0000) 00 000 001").ToString()).Number);
    }

    [Theory]
    [InlineData("http", "www.qrtool.example/qrcoder", "http://www.qrtool.example/qrcoder")]
    [InlineData("https", "www.qrtool.example/qrcoder", "https://www.qrtool.example/qrcoder")]
    [InlineData("", "https://www.qrtool.example/qrcoder", "https://www.qrtool.example/qrcoder")]
    [InlineData("", "www.qrtool.example/qrcoder", "http://www.qrtool.example/qrcoder")]
    public void Url(string scheme, string url, string expected)
    {
        Assert.Equal(expected, Scanner.Parse<URIParsedResult>(new Url(scheme, url).ToString()).URI);
    }

    [Fact]
    public void Text()
    {
        // No generator is involved here; any plain string that matches no other format parses as
        // text.
        Assert.Equal("Sample Text", Scanner.Parse<TextParsedResult>("Sample Text").Text);
    }

    [Fact]
    public void PackedGuid()
    {
        // The packed form is compared with a fixed expected string and then must round-trip
        // unchanged through a QR code as plain text.
        var packed = Guid.Parse("0f1e2d3c-4b5a-6978-8796-a5b4c3d2e1f0").PackGuid();
        Assert.Equal("YJu*fqb5UF7mmBQG3ix-M$GS", packed);
        Assert.Equal(packed, Scanner.Parse<TextParsedResult>(packed).Text);
    }
}
