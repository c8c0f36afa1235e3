/*
 * Looks up sprites by name in an inspector-filled array and can gather a numbered sequence of
 * sprites that share a prefix.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Atlas : MonoBehaviour {
    private string atlas_name;
    public Sprite[] sprite_arr;
    public Sprite GetSpriteByName(string sprite_name)
    {
        // A linear scan where the first match wins; null slots are skipped, and the method returns
        // null when nothing matches.
        for (int i = 0; i < sprite_arr.Length; i++)
        {
            if (sprite_arr[i] == null)
                continue;
            if (sprite_arr[i].name == sprite_name)
            {
                return sprite_arr[i];
            }
        }
        return null;
    }
    public List<Sprite> GetSpritesByFName(string f_name)
    {
        List<Sprite> l_sprites = new List<Sprite>();
        // Tries the prefix with 1, 2 and so on up to 99 appended, stopping at the first gap; for
        // example, run1, run2 and run4 yield only two sprites.
        for (int i = 1; i < 100; i++)
        {
            string i_name = f_name + i;
            Sprite sprite = GetSpriteByName(i_name);
            if (sprite != null)
            {
                l_sprites.Add(sprite);
            }
            else break;
        }
        return l_sprites;
    }
    public string Atlas_name
    {
        get
        {
            return atlas_name;
        }
        set
        {
            atlas_name = value;
        }
    }
}
