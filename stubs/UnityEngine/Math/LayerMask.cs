// Stand-in for Unity's LayerMask (not the real engine): the project's layer names and their numbers.
namespace UnityEngine
{
    public partial struct LayerMask
    {
        // Unity's built-in layers (0..5) and the game's own layers (8 and up) that the scripts name.
        static readonly string[] layerNames =
        {
            "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
            "Player", "PlayerObject", "Enemy", "EnemyBoss", "FieldEvent", "StageWall",
            "CrowdCollision", "FlyingCrowdCollision", "BossCrowdCollision", "SkillCollider",
            "IgnoreEnvironment", "Statue",
        };

        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < layerNames.Length; i++)
                if (layerNames[i] != null && layerNames[i] == layerName) return i;
            return -1;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            if (layerNames == null) return 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer >= 0) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
