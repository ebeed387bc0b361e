/*
 * Shared palette of named colours for camera path use.
 */
using UnityEngine;

public class CameraPathColours
{
	/// <summary>
	/// These are mutable static fields, not readonly, so assigning one changes it for every reader
	/// in the program.
	/// </summary>
	public static Color RED		= new Color( 0.6f,0.0f,0.0f );
	public static Color GREEN	= new Color( 0.0f,0.5f,0.0f );
	public static Color DARKGREEN	= new Color( 0.0f,0.2f,0.0f );
	public static Color BLUE	= new Color( 0.0f,0.0f,0.6f );
	public static Color GREY	= new Color( 0.6f,0.6f,0.6f );
	public static Color DARKGREY	= new Color( 0.2f,0.2f,0.2f );
	public static Color CYAN	= new Color( 0.0f,0.3f,0.8f );
	public static Color PURPLE	= new Color( 0.5f,0.1f,0.5f );
	public static Color MAGENTA	= new Color( 0.8f,0.1f,0.8f );
	public static Color WHITE	= new Color( 1.0f,1.0f,1.0f );
};
