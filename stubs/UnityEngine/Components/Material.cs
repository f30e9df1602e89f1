// Stand-in for the Unity engine's Material: keeps colour, shader, main texture and its offset; nothing is drawn.
namespace UnityEngine
{
	public class Material : Object
	{
		Color tint = new Color(1f, 1f, 1f, 1f);
		Shader materialShader;
		Texture texture;
		Vector2 textureOffset;

		public Material(Shader shader)
		{
			materialShader = shader;
		}

		public Color color
		{
			get { return tint; }
			set { tint = value; }
		}

		public Shader shader
		{
			get { return materialShader; }
			set { materialShader = value; }
		}

		public Texture mainTexture
		{
			get { return texture; }
			set { texture = value; }
		}

		public Vector2 mainTextureOffset
		{
			get { return textureOffset; }
			set { textureOffset = value; }
		}
	}
}
