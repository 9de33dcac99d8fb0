// Stand-in for Unity (not the real engine): the names that several stand-in files share.
// Each type is declared partial here so that its owner's file fills it in.
namespace UnityEngine
{
    public partial struct Vector2 { }
    public partial struct Vector3 { }
    public partial struct Vector4 { }
    public partial struct Vector2Int { }
    public partial struct Vector3Int { }
    public partial struct Quaternion { }
    public partial struct Color { }
    public partial struct Color32 { }
    public partial struct Rect { }
    public partial struct Bounds { }
    public partial struct LayerMask { }
    public static partial class Mathf { }

    public partial class Sprite : Object { }
    public partial class Texture : Object { }
    public partial class Texture2D : Texture { }
    public partial class Material : Object { }
    public partial class Shader : Object { }
    public partial class AudioClip : Object { }
    public partial class Renderer : Component { }
    public partial class SpriteRenderer : Renderer { }
    public partial class Camera : Behaviour { }
    public partial class Animator : Behaviour { }
    public partial class Collider2D : Behaviour { }
    public partial class Rigidbody2D : Component { }
    public partial class RectTransform : Transform { }
}
