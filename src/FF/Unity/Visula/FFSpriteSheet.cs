/*
 * Holds a serialized array of sprites and hands them out by index, treating a null array as empty.
 * GetByIndex gives false and a null sprite for any index outside zero to count minus one.
 */
using UnityEngine;

namespace FF.Unity.Visula
{
    public class FFSpriteSheet : MonoBehaviour
    {

        [SerializeField]
        private Sprite[] sprites;

        public int SpriteCount
        {
            get
            {
                if (sprites.IsNull())
                {
                    return 0;
                }
                else
                {
                    return sprites.Length;
                }
            }
        }

        public bool GetByIndex(int index, out Sprite sprite)
        {
            if (index >= 0 && index < SpriteCount)
            {
                sprite = sprites[index];
                return true;
            }
            else
            {
                sprite = null;
                return false;
            }
        }
    }
}
