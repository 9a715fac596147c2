/*
 * Sets a RawImage's texture to the first collection entry whose name matches; a null image or no
 * match leaves it unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class RawImageAtlas : MonoBehaviour
{
    public Texture[] collection;
    public void ChangeSprite(RawImage img, string name)
    {
        if (img)
        {
            foreach (var item in collection)
            {
                if (item && item.name == name)
                {
                    img.texture = item;
                    break;
                }
            }
        }
    }
}
