/*
 * Works out how many days of use remain and which version is current by asking a remote server,
 * falling back to dates stored locally when the server cannot be reached or its reply cannot be
 * read. Replies are fetched as text, and the value between a named opening and closing tag is cut
 * out by plain string searching rather than by an XML parser. Before fetching, the remote domain
 * is probed with a HEAD request. GetRemainingDays remembers a successful probe in a static flag
 * shared by all instances, while Getversion and GetWebRequest probe on every call. The local
 * fallback reads the SQLite data file and picks trial or full records by the ActVersionPoint
 * setting.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using passwordsafeguard.Classes;
using passwordsafeguard.Connection;
using passwordsafeguard.Logs;
using passwordsafeguard.Classes.Connection;
using passwordsafeguard.ApplicationRequirement;
using passwordsafeguard;

namespace passwordsafeguard.Antivirus
{
public class ApplicationActivation
{
/// <summary>
/// Supplies the server reply text for GetRemainingDays, GetRemainingDaysNew and Getversion;
/// anything it throws lands in their catch blocks.
/// </summary>
InternetConnectionAndWebRequest Internet_WebRequest = new InternetConnectionAndWebRequest();
DataConnection _DataConnection = new DataConnection();
/// <summary>
/// Static, so once any instance has seen the domain answer, later calls from every instance skip
/// the probe; it is set only after a successful probe and never cleared.
/// </summary>
static bool isOn = false;

public int GetRemainingDays(string URL)
{
int dayRemaining = 0;
try
{
if (!isOn)
{
if (!RemoteFileExists(passwordsafeguard.Connection.ExternalUrls.Domain))
{
throw new WebException("The remote domain does not answer");
}
isOn = true;
}
string response = Internet_WebRequest.GetWebRequest(URL);
// The first extracted days_left value becomes the result; an empty list makes [0] throw and
// non-numeric text makes Convert.ToInt32 throw, and both send control to the fallback below.
dayRemaining = Convert.ToInt32(ReturnResponseDays(response)[0].ToString());
}
catch (Exception ex)
{
// The fallback picks local storage by version: 1 reads trial records, 2 reads full records, and
// any other value leaves 0.
if (Properties.Settings.Default.ActVersionPoint == 1) dayRemaining = ReturnTrialVersionReaminingDays();
if (Properties.Settings.Default.ActVersionPoint == 2) dayRemaining = ReturnFullVersionReaminingDays();
}
return dayRemaining;
}

/// <summary>
/// Works like GetRemainingDays but without the domain probe, so an unreachable server shows up only
/// when the fetch itself fails.
/// </summary>
public int GetRemainingDaysNew(string URL)
{
int dayRemaining = 0;
try
{

string response = Internet_WebRequest.GetWebRequest(URL);
dayRemaining = Convert.ToInt32(ReturnResponseDays(response)[0].ToString());
}
catch (Exception ex)
{
if (Properties.Settings.Default.ActVersionPoint == 1) dayRemaining = ReturnTrialVersionReaminingDays();
if (Properties.Settings.Default.ActVersionPoint == 2) dayRemaining = ReturnFullVersionReaminingDays();
}
return dayRemaining;
}

/// <summary>
/// Returns remaining days of trial version from table credentials in data file
/// </summary>
/// <returns>Remaining day</returns>
public int ReturnTrialVersionReaminingDays()
{
// Returned when the query yields no rows.
int remaining = 7;
System.Data.SQLite.SQLiteDataReader reader = _DataConnection.SelectQuery(passwordsafeguard.Classes.Connection.Queries.TrialSelect);
try
{
while (reader.Read())
{
DateTime dateExpire = Convert.ToDateTime(reader[0].ToString());
DateTime dateStart = Convert.ToDateTime(reader[1].ToString());
DateTime systemDate = Convert.ToDateTime(DateTime.Now.ToString());

string day = reader[2].ToString();
remaining = (dateExpire - systemDate).Days + 1;
// Each row overwrites the result with its third column parsed as an integer, so the value returned
// comes from the last row read.
remaining = Convert.ToInt32(day);
}
}
catch (Exception ex)
{
ErrorLog.CreateLogFile("Activation-ReturnTrialVersionReaminingDays" + ex.Message);
}
return remaining;
}

/// <summary>
/// Returns remaining days of full version from table credentials in database file
/// </summary>
/// <returns>Remaining day</returns>
public int ReturnFullVersionReaminingDays()
{
int remaining = 7;
System.Data.SQLite.SQLiteDataReader reader = _DataConnection.SelectQuery(passwordsafeguard.Classes.Connection.Queries.FullSelect);
try
{
while (reader.Read())
{
DateTime dateExpire = Convert.ToDateTime(reader[0].ToString());
DateTime dateStart = Convert.ToDateTime(reader[1].ToString());
DateTime systemDate = DateTime.Now;

string day = reader[2].ToString();
// TimeSpan.Days truncates toward zero, and the added one counts the expiry day itself: an expiry
// 10 days and 3 hours ahead gives 11, and one 5 hours past still gives 1; the last row read wins.
remaining = (dateExpire - systemDate).Days + 1;
}
}
catch (Exception ex)
{
ErrorLog.CreateLogFile("Activation-ReturnFullVersionReaminingDays" + ex.Message);
}
return remaining;
}


public string Getversion(string URL)
{

// Returned when the probe, fetch or extraction fails, because the catch below discards every
// exception.
string version = "1.0";
try
{
// Probed on every call, unlike GetRemainingDays.
if (!RemoteFileExists(passwordsafeguard.Connection.ExternalUrls.Domain))
{
throw new WebException("The remote domain does not answer");
}


string response = Internet_WebRequest.GetWebRequest(URL);
version = ReturnResponseVersion(response)[0].ToString();
}
catch (Exception ex)
{


}
return version;
}


/// <summary>
/// Return the response text
/// </summary>
/// <param name="xmlResponse">Xml</param>
/// <returns>return xml response string</returns>
public ArrayList ReturnResponseVersion(string xmlResponse)
{
string[] responseArray = { "<version>" };
ArrayList _responseList = new ArrayList();
try
{
foreach (string _element in responseArray)
{
int _xmlIndex = xmlResponse.IndexOf(_element);
// Insert(1, "/") turns the opening tag into its closing tag, and the text between the first of
// each is taken: "<v><version>2.1</version></v>" yields "2.1". When the closing tag is absent the
// length is negative, Substring throws, and the list comes back empty.
string _xmlElement = xmlResponse.Substring(_xmlIndex + _element.Length, xmlResponse.IndexOf(_element.Insert(1, "/")) - (_xmlIndex + _element.Length));
_responseList.Add(_xmlElement);
}
}
catch (Exception ex)
{
ErrorLog.CreateLogFile("Activation-ReturnResponseDays" + ex.Message);
}
return _responseList;
}


public static bool RemoteFileExists(string url)
{
// A HEAD request asks only for headers; the result is true only for status 200, and any failure,
// including the error statuses that GetResponse throws on, returns false.
try
{
//Creating the HttpWebRequest
HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
//Setting the Request method HEAD, you can also use GET too.
request.Method = "HEAD";
//Getting the Web Response.
using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
{
//Returns TRUE if the Status code == 200
return (response.StatusCode == HttpStatusCode.OK);
}
}
catch
{
//Any exception will returns false.
return false;
}

}

public static string GetResponse(string sURL)
{
// Created outside the try, so a malformed URL throws to the caller instead of returning an empty
// string.
HttpWebRequest Request = (HttpWebRequest)WebRequest.Create(sURL);
// Up to four redirects are followed, and the current Windows credentials are sent to servers that
// ask for them.
Request.MaximumAutomaticRedirections = 4;
Request.Credentials = CredentialCache.DefaultCredentials;

try
{
using (HttpWebResponse Response = (HttpWebResponse)Request.GetResponse())
{
Stream ReceiveStream = Response.GetResponseStream();
using (StreamReader sr = new StreamReader(ReceiveStream, Encoding.UTF8))
{
// The body is decoded as UTF-8 whatever charset the server declares.
string Out = sr.ReadToEnd();

Response.Close();
sr.Close();

return Out;
}
}

}
catch (Exception excep)
{
// Any failure after the request is built yields an empty string.
return "";
}
}



/// <summary>
/// Return the response text
/// </summary>
/// <param name="xmlResponse">Xml</param>
/// <returns>return xml response string</returns>
public ArrayList ReturnResponseDays(string xmlResponse)
{
//Prepared string array
string[] responseArray = { "<days_left>" };
ArrayList _responseList = new ArrayList();
try
{
foreach (string _element in responseArray)
{
int _xmlIndex = xmlResponse.IndexOf(_element);
// For "<days_left>12</days_left>" this yields "12", the text GetRemainingDays converts to an
// integer.
string _xmlElement = xmlResponse.Substring(_xmlIndex + _element.Length, xmlResponse.IndexOf(_element.Insert(1, "/")) - (_xmlIndex + _element.Length));
_responseList.Add(_xmlElement);
}
}
catch (Exception ex)
{
ErrorLog.CreateLogFile("Activation-ReturnResponseDays" + ex.Message);
}
return _responseList;
}


/// <summary>
/// Return the web response
/// </summary>
/// <param name="URL"></param>
/// <returns></returns>
public string GetWebRequest(string URL)
{
string response = "";
WebRequest webRequest = WebRequest.Create(URL);
try
{
//First check that the remote domain answers
if (!RemoteFileExists(passwordsafeguard.Connection.ExternalUrls.Domain))
{
throw new WebException("The remote domain does not answer");
}
// The domain probe is repeated on every call. The reply is read with the StreamReader default
// encoding, and on any failure, a failed probe included, the error is logged and an empty string
// returned.
using (WebResponse _webResponse = webRequest.GetResponse())
{
using (StreamReader _stream = new StreamReader(_webResponse.GetResponseStream()))
{
response = _stream.ReadToEnd();
}
}
}
catch (Exception _exception)
{
ErrorLog.CreateLogFile("Activation-GetWebRequest" + _exception.Message);
}
return response;
}


/// <summary>
/// Returns xml reponse text
/// </summary>
/// <param name="xmlResponse">Xml</param>
/// <returns>return xml response string</returns>
public ArrayList ReturnResponseText(string xmlResponse)
{
//Prepared string array
string[] responseArray = { "<response_code>", "<response_text>" };
ArrayList _responseList = new ArrayList();
try
{
foreach (string _element in responseArray)
{
int _xmlIndex = xmlResponse.IndexOf(_element);
// Both tags are read in order into positions 0 and 1; if response_code cannot be cut out, the loop
// ends and neither is added, while a missing response_text leaves only the code.
string _xmlElement = xmlResponse.Substring(_xmlIndex + _element.Length, xmlResponse.IndexOf(_element.Insert(1, "/")) - (_xmlIndex + _element.Length));
_responseList.Add(_xmlElement);
}
}
catch (Exception ex)
{
ErrorLog.CreateLogFile("Activation-ReturnResponseText" + ex.Message);
}
return _responseList;
}

}
}
