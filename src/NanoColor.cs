using UnityEngine;

/// <summary>
/// Colour conversions between RGB in 0..1 and HSV with hue in degrees.
/// </summary>
public class NanoColor
{
	/// <summary>
	/// Converts an RGB color to an HSV color.
	/// </summary>
	/// <param name="r">Red component of the RGB color (0.0 to 1.0)</param>
	/// <param name="g">Green component of the RGB color (0.0 to 1.0)</param>
	/// <param name="b">Blue component of the RGB color (0.0 to 1.0)</param>
	/// <param name="hue">Used to return the hue component of the HSB color (0.0 to 360.0).</param>
	/// <param name="sat">Used to return the saturation component of the HSB color (0.0 to 1.0).</param>
	/// <param name="value">Used to return the brightness component of the HSB color (0.0 to 1.0).</param>
	public static void RGBtoHSV( float r, float g, float b, ref float hue, ref float sat, ref float value )
	{
		float min = Mathf.Min( r, Mathf.Min( g, b ) );
		float max = Mathf.Max( r, Mathf.Max( g, b ) );
		float delta = max - min;
		
		value = max;
		// Checking max == 0 first avoids dividing by zero when computing saturation.
		if( max == 0 || delta == 0 ) 
		{
			// R, G, and B must be 0, or all the same. In this case, S is 0, and H is undefined.
			// Using H = 0 is as good as any...
			hue = 0;
			sat = 0;
		}
		else
		{
		    sat = delta / max;
		    // Example: r=1, g=0.5, b=0 gives delta 1, hue (0.5-0)/1*60 = 30 degrees.
		    if( r == max ) 
		    {
		        // Between yellow and magenta
		        hue = ( g - b ) / delta;
		    }
		    else if( g == max )
		    {
		        // Between cyan and yellow
		        hue = 2 + ( b - r ) / delta;
		    }
		    else
		    {
		        // Between magenta and cyan
		        hue = 4 + ( r - g ) / delta;
		    }
		    
		    // Scale hue to degrees (0-360)
		    hue = hue * 60;
		    // The red branch can be negative when b > g; for example -0.5 sextants becomes -30,
		    // then 330.
		    if( hue < 0 )
				hue = hue + 360;
    	}
	} //RGBtoHSV
	
	
	/// <summary>
	/// Converts an HSV color to an RGB color.
	/// </summary>
	/// <param name="hue">Hue component of the HSV color (0.0 to 360.0)</param>
	/// <param name="sat">Saturation of the HSV color (0.0 to 1.0)</param>
	/// <param name="value">Value component of the HSV color (0.0 to 1.0)</param>
	/// <param name="r">Used to return the red component of the RGB color (0.0 to 1.0)</param>
	/// <param name="g">Used to return the green component of the RGB color (0.0 to 1.0)</param>
	/// <param name="b">Used to return the blue component of the RGB color (0.0 to 1.0)</param>
	public static void HSVtoRGB( float hue, float sat, float value, ref float r, ref float g, ref float b )
	{
		if( sat == 0 )
		{
			// If s is 0, all colors are the same.
			// This is some flavor of gray.
			r = g = b = value;
		}
		else
		{
			// Scale hue into the [0,6) range
			hue = hue / 360f;
        	// The modulo maps 360 degrees to sector 0; for example hue 360 becomes 6 % 6 = 0.
        	// Negative hues are not wrapped.
        	hue = hue * 6 % 6;

        	// Determine the floor.
        	var i = Mathf.FloorToInt( hue );
		
			// v1 is the minimum channel, v2 falls and v3 rises across the sector, using the
			// fractional part hue - i.
			var v1 = value * ( 1 - sat );
			var v2 = value * ( 1 - sat * ( hue - i ) );
			var v3 = value * ( 1 - sat * ( 1 - ( hue - i ) ) );
		
			switch( i )
			{
				case 0:
					r = value;
					g = v3;
					b = v1;
					break;
				
				case 1:
					r = v2;
					g = value;
					b = v1;
					break;
				
				case 2:
					r = v1;
					g = value;
					b = v3;
					break;
				
				case 3:
					r = v1;
					g = v2;
					b = value;
					break;
				
				case 4:
					r = v3;
					g = v1;
					b = value;
					break;
				
				// Sector 5, and any value outside 0..5, is handled as magenta to red.
				default:
					r = value;
					g = v1;
					b = v2;
					break;
			}
		}
	} //HSVtoRGB
	
} //class NanoColor
