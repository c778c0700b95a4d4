using UnityEngine;

public class TexPaint : MonoBehaviour
{
    public int width; //for texture data
    public int height;

    public int brushWidth; //for brush of the texture data
    public int brushHeight; //for normal tip brush, use something similar to width and height


    private Texture2D transTex;   //the visible texture
    public Color brushColor = Color.white;
    private Color[] brush;
    private Renderer _renderer;
    
    
    
    //invoking methods
    public void Start () {
		_renderer = GetComponent<Renderer> ();
		transTex = new Texture2D (width, height);              //when played, we generate a texture, dynamic texture
		_renderer.material.mainTexture = transTex; //we set our texture to our material
		Clear (transTex, Color.clear);//set it to clear, so we see background, otherwise white

		// SetPixels with a block needs exactly brushWidth*brushHeight colors.
		brush = new Color[brushWidth*brushHeight];
		for (int i = 0; i < brush.Length; i++) {//fill it with our brush color
			brush [i] = brushColor;
		}

        // Paint the brush.
		for (float t = 0; t <=1; t+= 0.005f) {
            // t goes from 0 to 1 in 0.005 steps, about 200 stamps, and the eased y falls from 1 to
            // 0.
            float y = Mathf.Lerp(1, 0, branoren.LerpEase.easeInOut(t));

            // The curve spans x 0..50 and y 50..0 in pixels, so the texture must fit 50 plus the
            // brush size on each axis.
            transTex.SetPixels((int)(t*50), (int)(y*50), brushWidth, brushHeight, brush); //paint



        }



		// SetPixels only edits the CPU copy, and Apply uploads the result.
		transTex.Apply (); //all done, apply the changes
	}

	public void Clear(Texture2D tex, Color clearCol)//just clears the texture
	{
		Color[] cols = new Color[tex.width * tex.height];
		for (int i = 0; i < cols.Length; i++) {
			cols[i] = clearCol;
		}

		tex.SetPixels (cols); //set our fill
		tex.Apply();
	}
}
