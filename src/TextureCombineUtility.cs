/*
 * Blends one texture onto a copy of another at a pixel offset, using each source pixel's alpha as
 * the blend weight, and returns the result as a new RGBA32 texture without mipmaps.
 * CombineTextures draws once as-is. CombineTextures2 and CombineTexturesToCoordinates take x and y
 * from a Vector3 and use z to mirror the source, and the latter stamps the same source at many
 * offsets into one pixel array. Rotate90DegressTexture builds the axis-swapped copy used when z is
 * 4. All reads go through GetPixels or GetPixel, so the textures must be readable.
 */
using UnityEngine;

public class TextureCombineUtility
{
    /// <summary>
    /// x and y are the source's bottom-left corner in the base, counted from its bottom-left pixel;
    /// the loops stop at the base's right and top edges, so overhang is cut off, but x and y must
    /// not be negative.
    /// </summary>
    public static Texture2D CombineTextures(Texture2D aBaseTexture, Texture2D aToCopyTexture, int x, int y)
    {
        int width = aBaseTexture.width;
        int height = aBaseTexture.height;
        int w = aToCopyTexture.width;
        int h = aToCopyTexture.height;

        Texture2D newTexture = new Texture2D(width, height, TextureFormat.RGBA32, false);
        // GetPixels returns a row-major copy, bottom row first, so pixel (j, i) sits at j + i *
        // width and the base texture itself is left unchanged.
        Color[] baseTexturePixels = aBaseTexture.GetPixels();
        Color[] toCopyTexturePixels = aToCopyTexture.GetPixels();
        for (int i = y, k = 0; i < height && k < h; i++, k++)
        {
            for (int j = x, p = 0; j < width && p < w; j++, p++)
            {
                // Lerp by the source alpha: alpha 0 keeps the base, alpha 1 replaces it, and alpha
                // 0.25 with base red 1 and source red 0 gives red 0.75.
                baseTexturePixels[j + i * width] = Color.Lerp(baseTexturePixels[j + i * width],
                    toCopyTexturePixels[p + k * w], toCopyTexturePixels[p + k * w].a);
            }
        }
        newTexture.SetPixels(baseTexturePixels);
        // Apply uploads the pixels; false skips mipmap generation, which this texture does not
        // have.
        newTexture.Apply(false);

        return newTexture;
    }
    
    public static Texture2D CombineTextures2(Texture2D aBaseTexture, Texture2D aToCopyTexture, Vector3 coordinate)
    {
        int x = (int)coordinate.x;
        int y = (int)coordinate.y;
        int z= (int)coordinate.z;

        // z == 4 first swaps the source's axes; since 4 % 4 is 0, the swapped copy is then drawn
        // unmirrored.
        if(z==4)
        {
            aToCopyTexture = Rotate90DegressTexture(aToCopyTexture);
        }

        int width = aBaseTexture.width;
        int height = aBaseTexture.height;
        int w = aToCopyTexture.width;
        int h = aToCopyTexture.height;

        Texture2D newTexture = new Texture2D(width, height, TextureFormat.RGBA32, false);
        Color[] baseTexturePixels = aBaseTexture.GetPixels();
        Color[] toCopyTexturePixels = aToCopyTexture.GetPixels();
        // Only the temporary swapped copy is destroyed, after its pixels were copied out; the
        // caller's texture is not passed to Destroy.
        if (z == 4) Object.Destroy(aToCopyTexture);

        // z % 4 picks the mirror: 0 none, 1 left-right (w - 1 - p), 2 top-bottom (h - 1 - k), and
        // 3 both, which equals a half turn. z of 5 to 7 mirrors like 1 to 3, and a negative z
        // gives a negative remainder in C#, so no branch runs and nothing is drawn.
        if (z % 4 == 0)
        {
            for (int i = y, k = 0; i < height && k < h; i++, k++)
            {
                for (int j = x, p = 0; j < width && p < w; j++, p++)
                {
                    baseTexturePixels[j + i * width] = Color.Lerp(baseTexturePixels[j + i * width],
                        toCopyTexturePixels[p + k * w], toCopyTexturePixels[p + k * w].a);
                }
            }
        }
        else if (z % 4 == 1)
        {
            for (int i = y, k = 0; i < height && k < h; i++, k++)
            {
                for (int j = x, p = 0; j < width && p < w; j++, p++)
                {
                    baseTexturePixels[j + i * width] = Color.Lerp(baseTexturePixels[j + i * width],
                        toCopyTexturePixels[(w - 1 - p) + k * w], toCopyTexturePixels[(w - 1 - p) + k * w].a);
                }
            }
        }
        else if (z % 4 == 2)
        {
			for (int i = y, k = 0; i < height && k < h; i++, k++)
			{
				for (int j = x, p = 0; j < width && p < w; j++, p++)
				{
					baseTexturePixels[j + i * width] = Color.Lerp(baseTexturePixels[j + i * width],
						toCopyTexturePixels[p + (h - 1 - k) * w], toCopyTexturePixels[p + (h - 1 - k) * w].a);
				}
			}
        }
        else if (z % 4 == 3)
        {
            for (int i = y, k = 0; i < height && k < h; i++, k++)
            {
                for (int j = x, p = 0; j < width && p < w; j++, p++)
                {
                    baseTexturePixels[j + i * width] = Color.Lerp(baseTexturePixels[j + i * width],
                        toCopyTexturePixels[(w - 1 - p) + (h - 1 - k) * w], toCopyTexturePixels[(w - 1 - p) + (h - 1 - k) * w].a);
                }
            }
        }
        newTexture.SetPixels(baseTexturePixels);
        newTexture.Apply(false);

        return newTexture;
    }

    public static Texture2D CombineTexturesToCoordinates(Texture2D aBaseTexture, Texture2D aToCopyTextureBase, Vector3[] coordinates)
    {
        int width = aBaseTexture.width;
        int height = aBaseTexture.height;
        Texture2D newTexture = new Texture2D(width, height, TextureFormat.RGBA32, false);
        Color[] baseTexturePixels = aBaseTexture.GetPixels();

        // Stamps are drawn in array order onto one shared pixel array, so later coordinates cover
        // earlier ones where they overlap; an empty array returns a plain copy of the base.
        foreach(Vector3 coordinate in coordinates)
        {
            int x = (int)coordinate.x;
            int y = (int)coordinate.y;
            int z = (int)coordinate.z;

            Texture2D aToCopyTexture=null;

            // Rotates again for every coordinate whose z is 4, creating a new texture each time
            // and destroying it once its pixels are read.
            if(z==4)
            {
                aToCopyTexture = Rotate90DegressTexture(aToCopyTextureBase);
            }
            else
            {
                aToCopyTexture = aToCopyTextureBase;
            }

            int w = aToCopyTexture.width;
            int h = aToCopyTexture.height;
            Color[] toCopyTexturePixels = aToCopyTexture.GetPixels();
            if (z == 4) Object.Destroy(aToCopyTexture);

            if (z % 4 == 0)
            {
                for (int i = y, k = 0; i < height && k < h; i++, k++)
                {
                    for (int j = x, p = 0; j < width && p < w; j++, p++)
                    {
                        baseTexturePixels[j + i * width] = Color.Lerp(baseTexturePixels[j + i * width],
                            toCopyTexturePixels[p + k * w], toCopyTexturePixels[p + k * w].a);
                    }
                }
            }
            else if (z % 4 == 1)
            {
                for (int i = y, k = 0; i < height && k < h; i++, k++)
                {
                    for (int j = x, p = 0; j < width && p < w; j++, p++)
                    {
                        baseTexturePixels[j + i * width] = Color.Lerp(baseTexturePixels[j + i * width],
                            toCopyTexturePixels[(w - 1 - p) + k * w], toCopyTexturePixels[(w - 1 - p) + k * w].a);
                    }
                }
            }
            else if (z % 4 == 2)
            {
                for (int i = y, k = 0; i < height && k < h; i++, k++)
                {
                    for (int j = x, p = 0; j < width && p < w; j++, p++)
                    {
                        baseTexturePixels[j + i * width] = Color.Lerp(baseTexturePixels[j + i * width],
					                                                                    toCopyTexturePixels[p + (h - 1 - k) * w], toCopyTexturePixels[p + (h - 1 - k) * w].a);
                    }
                }
            }
            else if (z % 4 == 3)
            {
                for (int i = y, k = 0; i < height && k < h; i++, k++)
                {
                    for (int j = x, p = 0; j < width && p < w; j++, p++)
                    {
						baseTexturePixels[j + i * width] = Color.Lerp(baseTexturePixels[j + i *  width],
						                                              toCopyTexturePixels[(w - 1 - p) + (h - 1 - k) * w], toCopyTexturePixels[(w - 1 - p) + (h - 1 - k) * w].a);
                    }
                }
            }
        }

        newTexture.SetPixels(baseTexturePixels);
        newTexture.Apply(false);

        return newTexture;
    }

    public static Texture2D Rotate90DegressTexture(Texture2D aToCopyTexture)
    {
        // The output is h wide and w high; output pixel (i, j) takes source pixel (j, i), swapping
        // x and y, so a 4 x 2 source gives a 2 x 4 result.
        int w=aToCopyTexture.width;
        int h=aToCopyTexture.height;
        Texture2D textOut = new Texture2D(h, w, TextureFormat.RGBA32, false);
       
        for (int i = 0; i < h; i++)
        {
            for(int j=0;j<w;j++)
            {
                textOut.SetPixel(i,j,aToCopyTexture.GetPixel(j, i));
            }
        }
        return textOut;
    }
}
