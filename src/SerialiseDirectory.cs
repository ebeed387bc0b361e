/*
 * Holds a timestamp, written as the XML attribute Time, and PathObject locations for results,
 * protocols, channels, task channels and input.
 */
using System;
using System.Xml.Serialization;
using Newtonsoft.Json;


public class SerialiseDirectory
{

	#region Parameters

	[XmlAttribute("Time")]
	public DateTime Time;

	public PathObject ResultFolderPath;

	public PathObject UnzippedProtocolFolderPath;

	public PathObject ProtocolFolderPath;

	public PathObject ChannelsPath;

	public PathObject TaskChannelsPath;

	public PathObject InputPath;

    #endregion
}
