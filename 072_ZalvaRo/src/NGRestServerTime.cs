/*
 * Fetches the server's current time through a REST call whose SaveRequest adds nothing, and parses
 * the time from the response.
 */
using System;
using System.Xml;


namespace ZalvaRo
{
  public class NGRestServerTime : NGRest
  {

    /// <summary>
    /// This is set when the instance is constructed, so a response lacking the time element returns
    /// the local time from that moment.
    /// </summary>
    private DateTime ServerTime = DateTime.Now;
    protected const string ActionServerTime = "servertime";
    protected const string NodeServerTime = "servertime";
    protected override bool SaveRequest()
    {
      return false;
    }

    protected override void LoadResponse()
    {
      foreach (XmlElement child in ResponseDocument.DocumentElement.ChildNodes)
      {
        if (child.Name == NodeServerTime)
        {
          ServerTime = DateTime.Parse(child.InnerText);
        }
      }
    }

    protected override string GetAction()
    {
      return ActionServerTime;
    }

    public DateTime GetServerTime()
    {
      RestCall();
      return ServerTime;
    }

  }
}
