/*
 * Loads colour-specific textures from Resources for the chassis and an optional secondary
 * renderer, each named from its textureNames entry plus the colour's index plus one.
 */
using UnityEngine;

namespace RensaVex {
  public class RealisticCarControllerV2TextureSetter : MonoBehaviour,IPlayerTextureSetter {
    public Renderer chassisRenderer;
    public Vector3[] texturePoints;

    public Renderer secondaryRenderer;

    public string[] textureNames;

    public void coverPlayerFlagAndColoredTexture(Texture2D flagTexture,EPlayerColor playerColor) {
      if(chassisRenderer != null) {
        // Colour value 0 maps to suffix 1, so a name "body" with colour 2 loads
        // "cars/car_textures/body_3".
        string path = "cars/car_textures/" + textureNames[0] + "_" + (1 + (int)playerColor);
       	chassisRenderer.material.mainTexture = (Texture2D)UnityEngine.Resources.Load(path, typeof(Texture2D));
      }

      if(secondaryRenderer != null) {
        string path = "cars/car_textures/" + textureNames[1] + "_" + (1 + (int)playerColor);
       	secondaryRenderer.material.mainTexture = (Texture2D)UnityEngine.Resources.Load(path, typeof(Texture2D));
      }
    }
  }
}
