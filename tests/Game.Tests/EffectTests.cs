/*
 * Runs the game for set times and checks the scene dressing and screen scripts. These include
 * lighting, billboards, a spinning icon, render settings, and the door, marker and light that
 * follow the player. On the screen side it checks the menu background, the rising hint, button
 * layout after a resize and the upgrade menu, plus the Noise and RandomItem helpers.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.Session;

namespace Game.Tests
{
    public class EffectTests
    {
        [Fact]
        public void G24_WorldEffectsFollowTurnOpenAndLight()
        {
            InGame();
            Quiet();
            Wait(0.5f);
            // Ambient light swings as 1 + 0.3·cos(0.1·time), so it stays between 0.7 and 1.3.
            Assert.Equal(1 + Mathf.Cos(Time.time * 0.1f) * 0.3f, RenderSettings.ambientIntensity, 3);
            Transform cam = Camera.main.transform;
            foreach (string name in new[] { "Sign", "Arrow" })
            {
                Transform t = GameObject.Find(name).transform;
                // Each billboard's forward must point within about 8 degrees of the direction to
                // the camera.
                Assert.True(Vector3.Dot(t.forward, (cam.position - t.position).normalized) > 0.99f, name);
            }
            Transform icon = GameObject.Find("OxygenIcon").transform;
            float spin = icon.eulerAngles.z;
            Engine.Frame();
            // The icon turns 0.2 degrees about z in each frame.
            Assert.Equal(spin + 0.2f, icon.eulerAngles.z, 2);
            // 3000 is Unity's transparent render queue.
            Assert.Equal(3000, GameObject.Find("WaterSurface").GetComponent<Renderer>().sharedMaterial.renderQueue);
            RenderColor beacon = Object.FindObjectOfType<RenderColor>();
            beacon.color = Color.red;
            Assert.Equal(Color.red, beacon.GetComponent<Renderer>().sharedMaterial.color);
            Assert.True(GameObject.Find("Geyser").GetComponent<ParticleSystem>().isPlaying);
            Assert.True(Shown("Sky") && Shown("Rocks(Clone)") && Shown("Crater(Clone)"));
            Assert.Null(Object.FindObjectOfType<WorldInit>());
            Assert.True(Shown("AdBanner"));

            Transform door = GameObject.Find("Door").transform;
            Player.position = new Vector3(0, 0, -15);
            Wait(1.6f);
            // With the player 15 behind, the door rises to 4 within 1.6 s; with the player at z =
            // 5 it drops back to 0, and the map marker sits 40 above the player.
            Assert.Equal(4, door.localPosition.y, 1);
            Player.position = new Vector3(0, 0, 5);
            Wait(1.6f);
            Assert.Equal(0, door.localPosition.y, 1);
            Transform marker = GameObject.Find("MapMarker").transform;
            Assert.Equal((0, 40, 5), (marker.position.x, marker.position.y, marker.position.z));
            Assert.Equal(Player.position, GameObject.Find("PlayerLight").transform.position);
        }

        [Fact]
        public void G24_ScreenEffectsHintResizeMenusAndCurrency()
        {
            Menu();
            Color background = GameObject.Find("Background").GetComponent<UnityEngine.UI.Image>().color;
            Wait(1);
            Assert.NotEqual(background, GameObject.Find("Background").GetComponent<UnityEngine.UI.Image>().color);

            InGame(("xpCurrency", 70));
            Quiet();
            Vector3 hint = GameObject.Find("HintText").transform.localPosition;
            Wait(4);
            Assert.True(GameObject.Find("HintText").transform.localPosition.y > hint.y);
            Wait(1.1f);
            Assert.False(Shown("Hint"));

            Transform attack = GameObject.Find("Attack").transform;
            // At 1280×720 the Attack button is at x = 400; after the host runs key U at 1024×768
            // it must be at 300. The size is restored at once for later tests.
            Assert.Equal(400, attack.position.x, 1);
            (Screen.width, Screen.height) = (1024, 768);
            Play.Host.Execute("key U");
            (Screen.width, Screen.height) = (1280, 720);
            Assert.Equal(300, attack.position.x, 1);

            Assert.False(Shown("CloseMenus"));
            Tap("OpenUpgrades");
            Assert.True(Shown("CloseMenus") && Shown("MenuBackdrop"));
            Assert.Equal("70", Text("UpgradesCurrency"));
            Tap("CloseMenus");
            Assert.False(Shown("Upgrades") || Shown("MenuBackdrop"));
            Assert.False(Shown("SurvivalBadge"));
        }

        [Fact]
        public void G24_NoiseDriftsSmoothlyAndRandomItemPicksFromTheList()
        {
            var noise = new Noise(1);
            float last = noise.Update();
            for (int i = 0; i < 100; i++)
            {
                Engine.Frame();
                float next = noise.Update();
                Assert.InRange(next, -1, 1);
                // Over 100 frames Noise stays within -1 to 1 and moves less than 0.2 per frame.
                Assert.True(Mathf.Abs(next - last) < 0.2f);
                last = next;
            }
            var list = new List<int> { 1, 2, 3 };
            var picked = Enumerable.Range(0, 100).Select(_ => list.RandomItem()).Distinct().OrderBy(x => x);
            // 100 picks from three items are expected to hit each one; missing one has a chance of
            // about 3·(2/3)^100.
            Assert.Equal(list, picked);
        }
    }
}
