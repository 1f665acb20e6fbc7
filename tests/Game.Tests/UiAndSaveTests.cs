using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Draradex.Development;
using Draradex.Foundation;
using Draradex.Foundation.Unity;
using Draradex.Presentation;

namespace Game.Tests
{
    [Serializable]
    public class SaveSample
    {
        public int level;
        public string name;
        public List<int> tiles;
    }

    public class UiAndSaveTests
    {
        [Fact]
        public void SerializerRoundTripsAndClearsBothFolders()
        {
            TestGame.NewDevice();
            Environment.SetEnvironmentVariable("GAME_CACHE_PATH", Application.persistentDataPath + "-cache");
            MySerializer2.Save("save.bin", new SaveSample { level = 3, name = "a", tiles = new List<int> { 4, 5 } });
            var loaded = MySerializer2.Load<SaveSample>("save.bin");
            Assert.Equal(3, loaded.level);
            Assert.Equal("a", loaded.name);
            Assert.Equal(new[] { 4, 5 }, loaded.tiles);

            Assert.Null(MySerializer2.Load<SaveSample>("missing.bin"));
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "broken.bin"), "not a save");
            Assert.Null(MySerializer2.Load<SaveSample>("broken.bin"));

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
            var group = UnityEngine.Object.Instantiate(Resources.Load<DevelopmentGroup>("Prefabs/DevelopmentGroup"));
            group.Init("Cheats");
            Assert.Equal("Cheats", group.gourpNameText.text);
            Assert.Same(group.transform, group.gourpNameText.transform.parent);
            int coins = 0, levels = 0;
            group.AddCommand("Coins", () => coins++);
            group.AddCommand("Level", () => levels++);

            var commands = group.GetComponentsInChildren<DevelopmentCommand>();
            Assert.Equal(2, commands.Length);
            foreach (var command in commands)
            {
                Assert.Same(group.transform, command.transform.parent);
                Assert.Same(command.transform, command.commandNameText.transform.parent);
            }
            Assert.Equal("Coins", commands[0].commandNameText.text);
            Assert.Equal("Level", commands[1].commandNameText.text);
            Assert.Equal("", group.commandPrefab.commandNameText.text);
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
            icon.SetActive(false);
            var image = icon.AddComponent<Image>();
            icon.AddComponent<ImageResourceSetter>().resouceKey = "Sprites/Coin";
            Assert.Null(image.sprite);
            icon.SetActive(true);
            Assert.NotNull(image.sprite);
            Assert.Same(Resources.Load<Sprite>("Sprites/Coin"), image.sprite);
        }
    }
}
