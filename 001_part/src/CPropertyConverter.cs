/*
 * Converts colors, floats and ints to and from text, writing floats with five decimal places.
 */
using UnityEngine;


public class CPropertyConverter
{
	public static string convertColorToString( Color color )
	{
		return string.Format( "{0:0.00000} {1:0.00000} {2:0.00000} {3:0.00000}", color.r, color.g ,color.b, color.a );
	}

	public static Color convertStringToColor( string szContents )
	{
		// Expects four space-separated numbers in r g b a order; any other count returns white.
		// Convert.ToSingle parses with the current culture.
		string[] szParsedContens = szContents.Split( ' ' );
		Color color = Color.white;

		if( szParsedContens.Length == 4 )
		{
			color.r = System.Convert.ToSingle( szParsedContens[0] );
			color.g = System.Convert.ToSingle( szParsedContens[1] );
			color.b = System.Convert.ToSingle( szParsedContens[2] );
			color.a = System.Convert.ToSingle( szParsedContens[3] );
		}

		return color;
	}

	public static string convertFloatToString( float fValue )
	{
		return string.Format( "{0:0.00000}", fValue );
	}

	public static float convertStringToFloat( string szContents )
	{
		try
		{
			// A bad string is logged and yields 0 rather than throwing.
			return System.Convert.ToSingle( szContents );
		}
		catch( System.Exception e )
		{
			Debug.LogError( "Exception : " + e.Message + "\nconvertStringToFloat() = " + szContents );
		}

		return 0.0f;
	}

	public static string convertIntToString( int iValue )
	{
		return string.Format( "{0:0}", iValue );
	}

	public static int convertStringToInt( string szContents )
	{
		// Unlike the float version, parse failures throw to the caller.
		return System.Convert.ToInt32( szContents );
	}
}
