/*
 * Reports preview as always supported, with an empty message.
 */
using UnityEngine;

public class CameraPathPreviewSupport
{
	public static bool previewSupported
	{
		get
		{
			return ( true );
		}
	}

	public static string previewSupportedText
	{
		get
		{
			return ( string.Empty );
		}
	}
}
