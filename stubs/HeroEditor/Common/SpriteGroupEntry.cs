// Stand-in for the HeroEditor kit's sprite group entry: one named piece of equipment and its sprites.
using System.Collections.Generic;
using UnityEngine;

namespace HeroEditor.Common
{
    /// <summary>
    /// Sprite is the whole of a one-sprite piece (helmet, weapon); a piece made of parts (armour:
    /// HandL, Leg, ...) lists them in Sprites.
    /// </summary>
    public class SpriteGroupEntry
    {
        public string Name;
        public string Collection;
        public Sprite Sprite;
        public List<Sprite> Sprites = new List<Sprite>();
    }
}
