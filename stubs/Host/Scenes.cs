// Stand-in for the engine's scene files (not real scenes): builds the objects that each scene holds,
// with the inspector fields set as the scenes would set them.
using System;
using UnityEngine;

namespace Host
{
    public static class Scenes
    {
        static readonly string[] NinjaClips =
        {
            "walk", "walk_back", "strafe_left", "strafe_right", "idle1", "idle2", "idle3", "action1", "action2",
            "action3", "action4", "action5", "action6", "action8", "action9", "action11", "action12",
            "gethit_front", "death1", "death2", "defend2",
        };

        /// <summary>Scene 0 is the menu; scene N is the level of the mission whose BuildID is N.</summary>
        public static void Build(int level)
        {
            if (level == 0)
                Menu();
            else
                Level();
            Console.WriteLine("level " + level + " loaded");
        }

        static void Menu()
        {
            var menu = new GameObject("MainMenu").AddComponent<MainMenu>();
            menu.Skin = (GUISkin)Resources.Load("GUI/Game/Fantasy Buttons GUI");
            menu.Padlock = Texture("Padlock");
            menu.Completed = Texture("Completed");
            menu.BronzeCoins = Texture("BronzeCoins");
            menu.GoldCoins = Texture("GoldCoins");
            menu.LeftArrow = Texture("LeftArrow");
            menu.RightArrow = Texture("RightArrow");
            new GameObject("UnityGameObjectReceiver").AddComponent<UnityGameObjectReceiver>();
            var background = new GameObject("Background");
            background.AddComponent<GUITexture>();
            background.AddComponent<BackgroundTexture>();
            Ninja(new GameObject("Ninja")).gameObject.AddComponent<NinjaIntro>();
            Camera(new Vector3(0, 1, -6));
        }

        static void Level()
        {
            var floor = new GameObject("Floor") { tag = "FLOOR" };
            floor.AddComponent<Collider>();
            floor.transform.position = new Vector3(0, -2, 0);
            floor.transform.localScale = new Vector3(2000, 1, 40);
            for (int i = 0; i < 3; i++)
                new GameObject("Tree") { tag = "BACKGROUND" }.transform.position = new Vector3(15 + 20 * i, 0, 12);

            new GameObject("LEVEL").AddComponent<Mission>();

            var player = new GameObject("Player") { tag = "Player" };
            player.transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
            Ninja(player);
            player.AddComponent<AudioSource>();
            player.AddComponent<CharacterController>();
            player.AddComponent<PlayerController>().SlimeEffect = (GameObject)Resources.Load("Effects/slime");
            var sword = new GameObject("SwordCollider");
            sword.transform.parent = player.transform;
            sword.transform.position = new Vector3(1.2f, 0, 0);
            sword.AddComponent<PlayerSword>();
            sword.AddComponent<Collider>();
            sword.AddComponent<AudioSource>();

            Camera(new Vector3(0, 3, -8)).gameObject.AddComponent<CameraMove>();

            Spawn(8, SpawnTypeEnum.Rise, 2, 0);
            Spawn(20, SpawnTypeEnum.DarkRitualEffect, 2, 1);
            Spawn(32, SpawnTypeEnum.RightOutside, 2, 0.5f);
            Spawn(44, SpawnTypeEnum.LeftOutside, 1, 0);
        }

        static Texture2D Texture(string name)
        {
            return (Texture2D)Resources.Load("GUI/Menu/" + name);
        }

        static Animation Ninja(GameObject ninja)
        {
            var animation = ninja.AddComponent<Animation>();
            foreach (var clip in NinjaClips)
                animation.AddClip(clip);
            return animation;
        }

        static Camera Camera(Vector3 position)
        {
            var camera = new GameObject("Main Camera") { tag = "MainCamera" };
            camera.transform.position = position;
            return camera.AddComponent<Camera>();
        }

        static void Spawn(float x, SpawnTypeEnum type, int count, float delay)
        {
            var point = new GameObject("SpawnPoint");
            point.transform.position = new Vector3(x, 0, 0);
            var spawn = point.AddComponent<SpawnPoint>();
            spawn.spawnType = type;
            spawn.NumberCreatures = count;
            spawn.DelaySpawn = delay;
        }
    }
}
