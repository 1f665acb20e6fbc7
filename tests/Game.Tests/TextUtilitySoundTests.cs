/*
 * Checks text lookup and display, small helper libraries, sound playback rules and number formats,
 * mostly through direct calls without a game start. The language test switches LanguageManager to
 * English and restores Farsi in a finally block, because the choice is saved in PlayerPrefs and
 * would otherwise reach later tests. The sound test reads the instances and one-shots that
 * RuntimeManager records. It clears them before each stage so the counts relate only to that
 * stage. Ranked gives the list extension tests a nullable key with ties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FMODUnity;
using UnityEngine;
using Xunit;
using DalreTor.BaseGame.Utility;
using Draradex.Utilities;

namespace Game.Tests
{
    public class TextUtilitySoundTests
    {
        /// <summary>
        /// Ranked has a nullable rank, so MaxElement and MinElement are tested both on ties and on
        /// a null key.
        /// </summary>
        class Ranked
        {
            public string name;
            public int? rank;
            public Ranked(string name, int? rank) { this.name = name; this.rank = rank; }
        }

        [Fact]
        public void TextsAreLookedUpByKeyAndShownByGameTexts()
        {
            TestGame.NewDevice();
            var languages = LanguageManager.Instance;
            Assert.Equal("حمله", languages.GetStringByKey("ATTACK"));
            // An unknown key yields an empty string, not null and not the key itself.
            Assert.Equal(string.Empty, languages.GetStringByKey("NO_SUCH_KEY"));

            var obj = new GameObject("Texts");
            // The object stays inactive while the components are added and their keys set, so the
            // texts are filled when it becomes active with the keys already in place.
            obj.SetActive(false);
            var text = obj.AddComponent<GameText>();
            text.textKey = "ATTACK";
            var textPro = obj.AddComponent<GameTextPro>();
            textPro.textKey = "TUT_END";
            obj.SetActive(true);
            Assert.Equal("حمله", text.text);
            // GameText also sets its font, loaded by this Resources path.
            Assert.Equal("Fonts/IRAN_SANS", text.font.name);
            Assert.Equal(languages.GetStringByKey("TUT_END"), textPro.text);
            Assert.NotEmpty(textPro.text);

            // ChangeLanguage stores the choice under the "lang" PlayerPrefs key, checked next.
            languages.ChangeLanguage(LanguageManager.GameLanguage.English);
            try
            {
                Assert.Equal("en", PlayerPrefs.GetString("lang"));
                Assert.Equal("Attack", languages.GetStringByKey("ATTACK"));
                // The started game shows its popups in the changed language too, as the rate popup
                // text below shows.
                TestGame.Start(TestGame.ClosedUrl());
                var game = TestGame.InGame();
                game.unitManager.GenerateUnit(game.boardModel.GetFreeTile(), 2, false, BoxType.Normal);
                game.RateButton();
                var rate = Assert.IsType<Draradex.Presentation.UI.Popup_Rate>(Base.gameManager.CurrentPopup);
                Assert.StartsWith("If you enjoy the game, rate us", rate.detailText.text);
            }
            finally
            {
                // Farsi is restored even when an assertion fails, because the language persists
                // across tests.
                languages.ChangeLanguage(LanguageManager.GameLanguage.Farsi);
            }
            Assert.Equal("fa", PlayerPrefs.GetString("lang"));
            Assert.Equal("حمله", languages.GetStringByKey("ATTACK"));
        }

        [Fact]
        public void DalreTorUtilities()
        {
            var merged = Utilities.Merge(new[] { "a", "B" }, new[] { "A", "c" }, StringComparer.OrdinalIgnoreCase);
            // Merge drops "A" as a case-insensitive duplicate of "a"; the result is sorted here,
            // so the test does not depend on the order Merge returns.
            Assert.Equal(new[] { "B", "a", "c" }, merged.OrderBy(s => s, StringComparer.Ordinal));
            Assert.Equal("يك", Utilities.FarsiToArabic("یک"));
            Assert.Equal("ییک", Utilities.ArabicToFarsi("ىيك"));
            Assert.True(Utilities.In(2, 1, 2, 3));
            Assert.False(Utilities.In(4, 1, 2, 3));
            // Random results are checked 300 times, since a single call could pass by chance.
            for (int i = 0; i < 300; i++)
            {
                // The upper bound 5 is exclusive, so results stay in 2 to 4.
                Assert.InRange(Utilities.Random(2, 5), 2, 4);
                // The weighted pick returns an index: with weights 0, 1, 0 only index 1 can be
                // drawn, and with weights 1, 3 the result is 0 or 1.
                Assert.Equal(1, Utilities.Random(new List<double> { 0, 1, 0 }));
                Assert.InRange(Utilities.Random(new List<double> { 1, 3 }), 0, 1);
            }
        }

        [Fact]
        public void ListAndMathExtensions()
        {
            var list = new List<Ranked> { new Ranked("a", 2), new Ranked("b", null), new Ranked("c", 5), new Ranked("d", 5), new Ranked("e", 1), new Ranked("f", 1) };
            // Among the ties on 5 the first, c, wins; b with a null rank is never picked; and e
            // wins the tie on 1 for the minimum.
            Assert.Equal("c", list.MaxElement(x => x.rank).name);
            Assert.Equal("e", list.MinElement(x => x.rank).name);
            // An empty list gives null instead of throwing.
            Assert.Null(new List<Ranked>().MaxElement(x => x.rank));
            for (int i = 0; i < 300; i++)
            {
                // WeightedRandom keeps the same index contract as Utilities.Random on a weight
                // list.
                Assert.Equal(1, MathExtra.WeightedRandom(new List<double> { 0, 1, 0 }));
                Assert.InRange(MathExtra.WeightedRandom(new List<double> { 1, 3 }), 0, 1);
            }
        }

        [Fact]
        public void AnalyticsParametersChain()
        {
            var parameters = new Dictionary<string, object>();
            // SetParam returns the same dictionary, so calls chain, and a repeated key overwrites:
            // level ends at 2 and the count stays 2.
            Assert.Same(parameters, parameters.SetParam("level", 1).SetParam("level", 2).SetParam("cohort", "G_1"));
            Assert.Equal(2, parameters["level"]);
            Assert.Equal(2, parameters.Count);
            var keys = new List<int>();
            // AddElement likewise returns the list it appended to.
            Assert.Same(keys, keys.AddElement(1).AddElement(2));
            Assert.Equal(new[] { 1, 2 }, keys);
        }

        [Fact]
        public void SoundsFollowTheSettings()
        {
            TestGame.NewDevice();
            // RuntimeManager records the instances it creates; clearing first limits the count to
            // this start.
            RuntimeManager.Instances.Clear();
            TestGame.Start(TestGame.ClosedUrl());
            Assert.True(Assert.Single(RuntimeManager.Instances, i => i.path == "event:/Music/MainMusic").started);
            // Music turned off through a new SettingModel must persist, so the next start creates
            // no music instance.
            new SettingModel().SetMusicState(false);
            RuntimeManager.Instances.Clear();
            TestGame.Restart(TestGame.ClosedUrl());
            Assert.Empty(RuntimeManager.Instances);

            TestGame.NewDevice();
            RuntimeManager.PlayedOneShots.Clear();
            RuntimeManager.Instances.Clear();
            var settings = new SettingModel();
            SFXManager.Instance.model = settings;

            // A SoundState of 0 blocks one-shots, while music is still on for this fresh device,
            // so only the music instance gets created.
            PlayerPrefs.SetInt("SoundState", 0);
            SFXManager.Instance.PlayClickSound();
            SFXManager.Instance.PlayWallInDangerSound();
            SFXManager.Instance.PlayMainMusic();
            Assert.Empty(RuntimeManager.PlayedOneShots);
            var music = Assert.Single(RuntimeManager.Instances);
            Assert.Equal("event:/Music/MainMusic", music.path);
            Assert.True(music.started);

            // With sound on and music off, the click plays but PlayMainMusic creates no second
            // instance.
            settings.SetSoundState(true);
            settings.SetMusicState(false);
            SFXManager.Instance.PlayClickSound();
            SFXManager.Instance.PlayMainMusic();
            Assert.Equal(new[] { "event:/SFX/GenericClick" }, RuntimeManager.PlayedOneShots);
            Assert.Single(RuntimeManager.Instances);

            // Progress goes to the music instance created above, which still exists.
            SoundManager.Instance.SetMusicProgress(0.7f);
            Assert.Equal(0.7f, music.parameters["Progress"]);
            SFXManager.Instance.PlayWallInDangerSound();
            var danger = RuntimeManager.Instances.Last();
            Assert.Equal("event:/SFX/WallInDanger", danger.path);
            Assert.True(danger.started);
            // SetDangerParam sets EndLoop on the danger instance just started.
            SoundManager.Instance.SetDangerParam(1f);
            Assert.Equal(1f, danger.parameters["EndLoop"]);
            // With music back on, PlayMainMusic stops and releases the old instance; StopMainMusic
            // then stops the newest one.
            settings.SetMusicState(true);
            SFXManager.Instance.PlayMainMusic();
            Assert.True(music.stopped && music.released);
            SFXManager.Instance.StopMainMusic();
            Assert.True(RuntimeManager.Instances.Last().stopped);
        }

        [Fact]
        public void LinesBreakAtSpacesWithinTheLength()
        {
            var lines = TextManager.Instance;
            // Lines break at the last space that keeps each line within 5 characters: "aa bb" is
            // exactly 5, so "cc dd" moves down.
            Assert.Equal("aa bb\ncc dd", lines.GetPersianTextWithEnter("aa bb cc dd", 5));
            // A word longer than the limit gets a line of its own instead of being split.
            Assert.Equal("a\nlongword\nb", lines.GetPersianTextWithEnter("a longword b", 5));
            // A line break already in the text is kept as it is.
            Assert.Equal("ab\ncd ef", lines.GetPersianTextWithEnter("ab\ncd ef", 10));
        }

        [Fact]
        public void CurrencyAndTimeFormats()
        {
            Assert.Equal("999", UtilitySystem.GetFormattedCurrency(999));
            Assert.Equal("1,234,567", UtilitySystem.GetFormattedCurrency(1234567));
            Assert.Equal("-1,234", UtilitySystem.GetFormattedCurrency(-1234));
            Assert.Equal("999", UtilitySystem.GetCurrencyWithMetric(999));
            // The metric form keeps one decimal, cut rather than rounded: 1599 gives 1.5K, and
            // 1050 drops its zero decimal to give 1K.
            Assert.Equal("1.5K", UtilitySystem.GetCurrencyWithMetric(1599));
            Assert.Equal("1K", UtilitySystem.GetCurrencyWithMetric(1050));
            Assert.Equal("2M", UtilitySystem.GetCurrencyWithMetric(2000000));
            Assert.Equal("12.3B", UtilitySystem.GetCurrencyWithMetric(12345678901L));
            // Times under an hour are shown as mm:ss with two-digit minutes; from an hour on the
            // form is h:mm:ss, so 3725 (1 h 2 min 5 s) gives 1:02:05.
            Assert.Equal("01:05", UtilitySystem.ConvertSecondToFormatedTime(65));
            Assert.Equal("59:59", UtilitySystem.ConvertSecondToFormatedTime(3599));
            Assert.Equal("1:02:05", UtilitySystem.ConvertSecondToFormatedTime(3725));
        }
    }
}
