/*
 * Tests single components and helpers on bare GameObjects without starting the game, each after
 * TestGame.NewDevice so that files and saved values start empty. Time-based components are driven
 * with Engine.Step and Engine.Run. Scales and positions are compared either to a given decimal
 * precision or, through Near, with Vector3 equality. SaveSample is the serializable type the
 * serializer test writes and reads, and Add creates a new object named after the component type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Draradex.BaseGame.Configuration;
using Draradex.Data.Configuration;
using Draradex.Development;
using Draradex.Foundation;
using Draradex.Foundation.Unity;
using Draradex.Presentation;

namespace Game.Tests
{
    /// <summary>
    /// Plain serializable data for the round trip: a number, a string and a list.
    /// </summary>
    [Serializable]
    public class SaveSample
    {
        public int level;
        public string name;
        public List<int> tiles;
    }

    public class UiAndSaveTests
    {
        static T Add<T>() where T : MonoBehaviour
        {
            return new GameObject(typeof(T).Name).AddComponent<T>();
        }

        static void Near(Vector3 expected, Vector3 actual)
        {
            // Vector3 == compares within Unity's small tolerance, so small float drift passes
            // where exact component equality would fail; the message shows both values.
            Assert.True(expected == actual, expected + " != " + actual);
        }

        [Fact]
        public void SerializerRoundTripsAndClearsBothFolders()
        {
            TestGame.NewDevice();
            // The cache folder is moved outside the persistent folder, so clearing one cannot
            // empty the other, and both must be cleared on their own.
            Environment.SetEnvironmentVariable("GAME_CACHE_PATH", Application.persistentDataPath + "-cache");
            MySerializer2.Save("save.bin", new SaveSample { level = 3, name = "a", tiles = new List<int> { 4, 5 } });
            var loaded = MySerializer2.Load<SaveSample>("save.bin");
            Assert.Equal(3, loaded.level);
            Assert.Equal("a", loaded.name);
            Assert.Equal(new[] { 4, 5 }, loaded.tiles);

            // Missing files and unreadable files both give null instead of throwing.
            Assert.Null(MySerializer2.Load<SaveSample>("missing.bin"));
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "broken.bin"), "not a save");
            Assert.Null(MySerializer2.Load<SaveSample>("broken.bin"));

            // Subfolders in both folders must be removed too, not only files.
            Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "sub"));
            File.WriteAllText(Path.Combine(Application.temporaryCachePath, "c.txt"), "c");
            Directory.CreateDirectory(Path.Combine(Application.temporaryCachePath, "sub"));
            MySerializer2.ClearFiles();
            Assert.Empty(Directory.GetFileSystemEntries(Application.persistentDataPath));
            Assert.Empty(Directory.GetFileSystemEntries(Application.temporaryCachePath));
            Assert.Null(MySerializer2.Load<SaveSample>("save.bin"));
        }

        [Fact]
        public void DevelopmentGroupAddsCommandsThatRunTheirActions()
        {
            TestGame.NewDevice();
            // A copy of the prefab is used, so the loaded asset itself stays unchanged.
            var group = UnityEngine.Object.Instantiate(Resources.Load<DevelopmentGroup>("Prefabs/DevelopmentGroup"));
            group.Init("Cheats");
            Assert.Equal("Cheats", group.gourpNameText.text);
            int coins = 0, levels = 0;
            group.AddCommand("Coins", () => coins++);
            group.AddCommand("Level", () => levels++);

            // Commands become children of the group, in the order they were added.
            var commands = group.GetComponentsInChildren<DevelopmentCommand>();
            Assert.Equal(2, commands.Length);
            Assert.All(commands, c => Assert.Same(group.transform, c.transform.parent));
            Assert.Equal("Coins", commands[0].commandNameText.text);
            Assert.Equal("Level", commands[1].commandNameText.text);
            // Each Execute runs only its own action, so Level counts two and Coins one.
            commands[1].Execute();
            commands[1].Execute();
            commands[0].Execute();
            Assert.Equal(1, coins);
            Assert.Equal(2, levels);
        }

        [Fact]
        public void ImageResourceSetterSetsTheKeysSpriteOnAwake()
        {
            TestGame.NewDevice();
            ServiceLocator.Register(new UnityResourceDatabase());
            var icon = new GameObject("Icon");
            // The object stays inactive while the key is set, so the setter sees the key when it
            // wakes on activation.
            icon.SetActive(false);
            var image = icon.AddComponent<Image>();
            icon.AddComponent<ImageResourceSetter>().resouceKey = "Sprites/Coin";
            Assert.Null(image.sprite);
            icon.SetActive(true);
            // The sprite is loaded through the UnityResourceDatabase registered above.
            Assert.Same(Resources.Load<Sprite>("Sprites/Coin"), image.sprite);
        }

        [Fact]
        public void BoldAnimationPulsesBetweenItsLimits()
        {
            TestGame.NewDevice();
            var bold = Add<BoldAnimation>();
            bold.limit = 0.1f;
            bold.speed = 0.5f;
            // A z of 3 shows that only x and y are animated.
            bold.transform.localScale = new Vector3(1, 1, 3);
            Engine.Step(1 / 30f);
            bold.EnableBoldAnimation();
            float min = 1, max = 1;
            for (int i = 0; i < 60; i++)
            {
                Engine.Step(1 / 30f);
                var s = bold.transform.localScale;
                Assert.Equal(s.x, s.y);
                Assert.Equal(3, s.z);
                min = Mathf.Min(min, s.x);
                max = Mathf.Max(max, s.x);
            }
            // Over 60 frames (2 game seconds) the scale reaches 1 minus and 1 plus limit, 0.9 and
            // 1.1.
            Assert.Equal(0.9f, min, 4);
            Assert.Equal(1.1f, max, 4);
            // After disabling, half a second is enough to return to the starting scale.
            bold.DisableBolding();
            Engine.Run(0.5f);
            Near(new Vector3(1, 1, 3), bold.transform.localScale);
        }

        [Fact]
        public void ButtonPressShrinksThenRestoresAndIgnoresPressesMeanwhile()
        {
            TestGame.NewDevice();
            var button = Add<ButtonEx>();
            Engine.Step(1 / 30f);
            var press = (IPointerDownHandler)button;
            // A press shrinks the button to 0.85.
            press.OnPointerDown(new PointerEventData());
            Assert.Equal(0.85f, button.transform.localScale.x, 4);
            Engine.Run(0.05f);
            // A second press during the animation is ignored, and the scale stays at 0.85.
            press.OnPointerDown(new PointerEventData());
            Assert.Equal(0.85f, button.transform.localScale.y, 4);
            Engine.Run(0.1f);
            // By 0.15 s after the first press the scale is back at 1, so a new press shrinks it
            // again.
            Assert.Equal(1f, button.transform.localScale.x, 4);
            press.OnPointerDown(new PointerEventData());
            Assert.Equal(0.85f, button.transform.localScale.z, 4);
        }

        [Fact]
        public void MoveScriptReachesTargetPositionAndScale()
        {
            TestGame.NewDevice();
            var move = Add<MoveScript>();
            move.transform.position = new Vector3(0, 0, 5);
            // The move goes to (3, 6) with scale 2 over 0.5 s; at 0.25 s both are halfway, so x
            // and scale are both 1.5. z keeps 5, since only x and y follow the target, and scale z
            // stays 1.
            move.StartCoroutine(move.GoToPositionWithScale(new Vector3(3, 6, 0), 2, 0.5f));
            Engine.Run(0.25f);
            Assert.Equal(1.5f, move.transform.position.x, 2);
            Assert.Equal(1.5f, move.transform.localScale.x, 2);
            Engine.Run(0.4f);
            Near(new Vector3(3, 6, 5), move.transform.position);
            Near(new Vector3(2, 2, 1), move.transform.localScale);
            Assert.False(move.isInGoToPosition);

            // A duration of 0 completes at once, without running a frame.
            move.StartCoroutine(move.GoToPositionWithScale(new Vector3(-1, 1, 0), 0.5f, 0));
            Near(new Vector3(-1, 1, 0), move.transform.position);
            Near(new Vector3(0.5f, 0.5f, 1), move.transform.localScale);
            // A scale of -99 is ignored, and the scale stays at 0.5.
            move.StartCoroutine(move.GoToPositionWithScale(new Vector3(2, 2, 0), -99, 0));
            Near(new Vector3(0.5f, 0.5f, 1), move.transform.localScale);
        }

        [Fact]
        public void ClockCallsBackOnceAfterTheScaledDelay()
        {
            TestGame.NewDevice();
            int calls = 0;
            // With time scale 0.5 the 1 s delay needs 2 run seconds: there is no call at 1.9, one
            // by 2.1, and no repeat in the following second.
            Time.timeScale = 0.5f;
            Add<Clock>().Register(1f, () => calls++);
            Engine.Run(1.9f);
            Assert.Equal(0, calls);
            Engine.Run(0.2f);
            Engine.Run(1f);
            Assert.Equal(1, calls);
        }

        [Fact]
        public void ConfigurerCopyIsIndependentOfTheAsset()
        {
            TestGame.NewDevice();
            var manager = new ConfigurationManager();
            ServiceLocator.Register(manager);
            var asset = Resources.Load<GiftBoxConfigurer>("Configurations/GiftBoxConfigurer");
            // The asset registers itself in the manager, and GiftBoxModel then takes its config
            // from there as a separate object.
            asset.RegisterSelf(manager);
            var model = new GiftBoxModel();
            Assert.NotSame(asset, model.config);
            Assert.Equal(asset.randomVar, model.config.randomVar);
            // Changing the copy's array and field leaves the asset at 0.6 and 100, so the array is
            // copied too.
            model.config.randomVar[0] = 9;
            model.config.baseGenerationScore = 1;
            Assert.Equal(0.6f, asset.randomVar[0]);
            Assert.Equal(100, asset.baseGenerationScore);
        }
    }
}
