using UnityEngine;

namespace Play
{
    /// <summary>The project's scenes and physics layers, as the Unity editor would hold them.</summary>
    public static class Scenes
    {
        public const int WaterLayer = 4, RagdollLayer = 8, WaterSensorLayer = 9, LaserLayer = 10, PlayerSensorLayer = 11;

        public static void Register()
        {
            Engine.RegisterScene("menu", MenuScene.Build);
            foreach (string name in new[] { "Game", "moon", "mars" }) Engine.RegisterScene(name, GameScene.Build);
            // The layer collision matrix: water sensors touch only water, ragdoll bones only the
            // ground, and lasers pass the player's own trigger sensors to hit the body.
            for (int layer = 0; layer < 32; layer++)
            {
                if (layer != WaterLayer) Physics.IgnoreLayerCollision(WaterSensorLayer, layer);
                if (layer != 12) Physics.IgnoreLayerCollision(RagdollLayer, layer);
            }
            Physics.IgnoreLayerCollision(LaserLayer, PlayerSensorLayer);
        }
    }
}
