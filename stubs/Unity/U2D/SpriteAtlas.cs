// Stand-in for the engine: UnityEngine.U2D (src only names the namespace).
using System;

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object { }
}
