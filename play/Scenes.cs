// The scene table: the scenes' root objects and the controllers the game expects in each. Unity's scenes are not
// here; each root stands in for its part of the scene (placeholder content, see stubs/UnityEngine/Engine.cs).
using UnityEngine;

namespace Play
{
    public static partial class Scenes
    {
        public static void Register()
        {
            Engine.RegisterScene("MainMenu", MainMenu);
            Engine.RegisterScene("Level", Level);
            Engine.RegisterScene("Battle", Battle);
        }
    }
}
