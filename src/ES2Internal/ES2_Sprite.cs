using System.ComponentModel;
using UnityEngine;

namespace ES2Internal
{
	[EditorBrowsable( EditorBrowsableState.Never )]
	public sealed class ES2_Sprite : ES2Type
	{
		// Constructor. Save reference to the actual type being stored
		public ES2_Sprite()
				: base( typeof( UnityEngine.Sprite ) )
		{
			key = 31;
		}

		// "data" contains the data you are storing, "writer" contains what you use to write data to the ES2 file
		public override void Write(object data, ES2Writer writer)
		{
			// Get a reference to the value you are storing
			var value = (UnityEngine.Sprite)data;

			writer.Write(value.texture);
			writer.Write(value.rect);
			// Turns the bounds back into a normalized pivot. Bounds centred on the origin give
			// 0.5.
			var pivotX = -value.bounds.center.x / value.bounds.extents.x / 2f + 0.5f;
			var pivotY = -value.bounds.center.y / value.bounds.extents.y / 2f + 0.5f;
			writer.Write(new Vector2(pivotX, pivotY));
			// Pixels per unit: rect width in pixels over world width. For example, 100 px over 1
			// unit gives 100.
			writer.Write(value.textureRect.width / value.bounds.size.x);
			writer.Write(value.name);
		}

		public override object Read(ES2Reader reader)
		{
			// C# evaluates arguments left to right, so these reads follow the write order.
			UnityEngine.Sprite sprite = UnityEngine.Sprite.Create(reader.Read<Texture2D>(), reader.Read<Rect>(), reader.Read<Vector2>(), reader.Read<float>());
			sprite.name = reader.Read<string>();
			return sprite;
		}
	}
}
