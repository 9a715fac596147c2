using UnityEngine;
using UnityEngine.UI;

public class AtlasCollection : MonoBehaviour
{
    public Sprite[] collection = new Sprite[0];
    /// <summary>
    /// The first sprite whose name matches exactly is used. Art that is not in the collection is a
    /// blank placeholder sprite named after the request. A null image or name leaves it unchanged.
    /// </summary>
    public void ChangeSprite(Image img, string name)
    {
        if (img && name != null)
        {
            foreach (var item in collection)
            {
                if (item && item.name == name)
                {
                    img.sprite = item;
                    return;
                }
            }
            img.sprite = Resources.Load<Sprite>(name);
        }
    }

    public void ChangeSprite(Transform tran, string name)
    {
        if (tran)
        {
            ChangeSprite(tran.GetOrAdd<Image>(), name);
        }
    }
}
