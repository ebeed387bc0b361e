/*
 * Saves and loads a Unity AudioClip in ES2 files. Write stores a field count of five, then the
 * name, sample count, channel count, frequency and the raw float sample data. Read rebuilds the
 * clip from these values in that same order.
 */
using System.ComponentModel;
using UnityEngine;

namespace ES2Internal
{
	[EditorBrowsable( EditorBrowsableState.Never )]
	public sealed class ES2_AudioClip : ES2Type
	{
		// Constructor. Save reference to the actual type being stored
		public ES2_AudioClip()
				: base( typeof( UnityEngine.AudioClip ) )
		{
			key = 25;
		}

		public override void Write( object data, ES2Writer writer )
		{
			// Get a reference to the value you are storing
			var value = (UnityEngine.AudioClip) data;
			writer.Write( (byte) 5 );           // The amount of variables you will be writing


			// The data holds one float per sample per channel, so 1000 samples in stereo give 2000
			// floats.
			var dataF = new float[value.samples * value.channels];
			value.GetData( dataF, 0 );

			writer.Write( value.name );
			writer.Write( value.samples );
			writer.Write( value.channels );
			writer.Write( value.frequency );
			writer.Write( dataF);
		}

		public override object Read( ES2Reader reader )
		{
			UnityEngine.AudioClip audioClip = null;
			string name = string.Empty;
			int samples = 0;
			int channels = 0;
			int frequency = 0;

			// Read number of values
			var numVariables = reader.Read_byte();
			// Fields are read by position, so they must match the order Write used. A count below
			// five returns null, because the clip is only built at index 4.
			for( var i = 0; i < numVariables; i++ )
			{
				switch( i )
				{
					case 0:
						name = reader.Read_string();
						break;
					case 1:
						samples = reader.Read_int();
						break;
					case 2:
						channels = reader.Read_int();
						break;
					case 3:
						frequency = reader.Read_int();
						break;
					case 4:
						var rand = false;
						var threeD = false;

						// Both flags passed here are false. The clip is built only now because it
						// needs all four earlier values.
						audioClip = UnityEngine.AudioClip.Create( name, samples, channels, frequency, threeD, rand );
						audioClip.SetData( reader.ReadArray<float>( new ES2_float() ), 0 );
						break;
					default:
						// At a fifth field, this returns at once and reads nothing more.
						return audioClip;
				}
			}
			return audioClip;
		}
	}
}
