namespace Analysis.Util {
using System;
using System.Xml;

public class Config {

  /// <summary>
  /// Configuration object
  /// </summary>
  private static Config config;
  /// <summary>
  /// Xml document to read the configuration file
  /// </summary>
  private XmlDocument xmlDocument = new XmlDocument();

  /// <summary>
  /// Constructor
  /// </summary>
  private Config() {
    // Relative path, so it resolves against the process working directory, not the assembly
    // location.
    xmlDocument.Load("./config/config.xml");
  }

  /// <summary>
  /// To create an instance
  /// </summary>
  [STAThread()]
  public static void init() {
    // Must run before getObject or any Logging call, otherwise getObject returns null.
    config = new Config();
  }


  
  /// <summary>
  /// To get the config instance
  /// </summary>
  /// <returns>Config</returns>
  public static Config getObject() {
    return config;
  }
  
  /// <summary>
  /// Query the node value using the tag name
  /// </summary>
  /// <param name="tagName"></param>
  /// <returns>String</returns>
  public string getData(string tagName) {
    // Locks the shared document so concurrent lookups do not run against it at once.
    lock (xmlDocument) { 
      // read the values from the xml document
      XmlNodeList nodeList = xmlDocument.GetElementsByTagName(tagName);
      if (nodeList == null || nodeList.Count == 0) 
        return null;
      // Returns the first match's first child value; throws if that element has no child, and
      // returns null for element children.
      return nodeList[0].FirstChild.Value;
    }
  }
}
}
