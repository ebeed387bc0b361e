/*
 * After each render by this object's camera, draws a full-screen quad with an inline shader that
 * writes only the alpha channel, set to 1, so the final image ends fully opaque. The material is
 * built once, on first use, and kept out of saving.
 */
using UnityEngine;

public class CameraDeAlpha : MonoBehaviour
{
	private Material	mat;			// shader instance

    private void OnPostRender()
    {
        if ( !mat )
        {
            mat = new Material( "Shader \"Hidden/Alpha\" {SubShader {    Pass {        ZTest Always Cull Off ZWrite Off        ColorMask A        Color (1,1,1,1)    }}}" );
			mat.shader.hideFlags	= HideFlags.HideAndDontSave;
			mat.hideFlags			= HideFlags.HideAndDontSave;
		}

		GL.PushMatrix();
		GL.LoadOrtho();

		
        // Loops over the shader's passes; the inline shader defines one.
        for ( int i=0; i<mat.passCount; i++ )
		{
			mat.SetPass( i );
			GL.Begin( GL.QUADS );
			GL.Vertex3( 0,0,0.1f );
			GL.Vertex3( 1,0,0.1f );
			GL.Vertex3( 1,1,0.1f );
			GL.Vertex3( 0,1,0.1f );
			GL.End();
		}

		GL.PopMatrix();
    }
}
