// Stand-in for Unity's asset classes (blank unless read from Resources): Sprite, Texture, Texture2D, TextAsset, AudioClip, Material, Mesh.
namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get; set; } = 64;
		public virtual int height { get; set; } = 64;
	}

	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public sealed class Sprite : Object
	{
		public Rect rect { get; internal set; } = new Rect(0, 0, 64, 64);
		public Texture2D texture { get; internal set; }

		/// <summary>
		/// The pivot argument is ignored here, though Unity's Sprite.Create uses it to place the
		/// sprite's pivot.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect };
		}
	}

	public class TextAsset : Object
	{
		public TextAsset() { }
		public TextAsset(string text) { this.text = text; }
		public string text { get; internal set; } = "";
		public override string ToString() => text;
	}

	public sealed class AudioClip : Object
	{
		public float length => 0f;
	}

	public class Material : Object { }

	public sealed class Mesh : Object { }
}
