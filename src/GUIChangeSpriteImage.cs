/*
 * An Image that changes its sprite by name among the sprites it holds (set with its art). A name it
 * does not hold gives a blank sprite of that name (art is blank in the stand-in), so the name set
 * can still be read from spriteName.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GUIChangeSpriteImage : Image
{
    [SerializeField]
    private List<Sprite> sprites = new List<Sprite>();

    public Image image
    {
        get
        {
            return this;
        }
    }

    /// <summary>The name of the sprite shown, null when none.</summary>
    public string spriteName
    {
        get
        {
            return sprite != null ? sprite.name : null;
        }
    }

    public Sprite GetSprite(string name)
    {
        foreach (Sprite s in sprites)
        {
            if (s != null && s.name == name)
            {
                return s;
            }
        }
        return (Sprite)Placeholder.Make(name, typeof(Sprite));
    }

    public void SetSprite(string name)
    {
        sprite = GetSprite(name);
    }
}
