/*
 * xUnit tests that save and reopen card projects through ProjectLoader and write card images
 * through BankWriter. Helpers build cards from generated sine WAVs and render every layer before
 * writing. Patches are compared by a reflection dump of all their values, after a reflection pass
 * gives each setting a distinct value.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

namespace Audio.Tests
{
    public class CardTests
    {
        // A new card with one patch loaded from a WAV of each length
        private static CurveData Card(params int[] lengths)
        {
            // A new CurveData reports closed until Reset is called, and these asserts check both
            // states.
            var card = new CurveData();
            Assert.True(card.IsClosed());
            card.Reset();
            Assert.False(card.IsClosed());
            // Each length n becomes a mono 16-bit 8000 Hz WAV of n samples of a 440 Hz sine, which
            // AddPatch must accept.
            foreach (int n in lengths)
                Assert.True(card.AddPatch(TestWaves.Write(TestWaves.Sine(n, 440, 8000), 8000, 1, 16)));
            return card;
        }

        // As MainForm.UpdateDisplay: render every layer, linked ones from their source
        private static void Render(CurveData card)
        {
            foreach (SampleDocument p in card.GetPatches())
            {
                // TargetRate holds a rate index, so it is turned into Hz through the encoder's
                // rate table before rendering.
                int rate = SampleEncoder.IndexToRate(p.TargetRate);
                // A layer that links to no other gets null here, as the link asserts below show.
                p.Secondary.Render(rate, card.GetLinkedLayer(p.Secondary));
                p.Primary.Render(rate, card.GetLinkedLayer(p.Primary));
            }
        }

        private static string Save(CurveData card)
        {
            // GetTempFileName creates an empty file, which Save then fills.
            string path = Path.GetTempFileName();
            ProjectLoader.Save(card, path);
            return path;
        }

        private static ProjectLoader.LoadResult Open(string path, CurveData card = null)
        {
            // Reset is needed because a new card starts closed.
            card = card ?? new CurveData();
            card.Reset();
            return ProjectLoader.Load(card, path);
        }

        // Gives every setting of o (its properties, and those of its public fields) a new value
        private static void Change(object o, ref int n)
        {
            foreach (PropertyInfo p in o.GetType().GetProperties())
            {
                Type t = p.PropertyType;
                // Read-only properties, IsOverdriven and IsClipping are left unchanged, and they
                // do not advance n.
                if (p.GetSetMethod() == null || p.Name == "IsOverdriven" || p.Name == "IsClipping") continue;
                n++;
                // n rises once per changed setting, so values differ: at n = 3 an int becomes 3, a
                // float 3/64 = 0.046875 and a string "S3". Enums only toggle between the values 0
                // and 1.
                if (t == typeof(int)) p.SetValue(o, n);
                else if (t == typeof(bool)) p.SetValue(o, !(bool)p.GetValue(o));
                else if (t == typeof(float)) p.SetValue(o, n / 64f);
                else if (t == typeof(string)) p.SetValue(o, "S" + n);
                else if (t.IsEnum) p.SetValue(o, Enum.ToObject(t, (Convert.ToInt32(p.GetValue(o)) + 1) % 2));
            }
            foreach (FieldInfo f in o.GetType().GetFields())
            {
                object v = f.GetValue(o);
                // GetValue on a struct field returns a boxed copy, so the changed copy is written
                // back below, while reference-type fields are changed in place.
                Change(v, ref n);
                if (f.FieldType.IsValueType) f.SetValue(o, v);
            }
        }

        // Every value of o, its arrays and its public fields
        private static string Dump(object o) => string.Join("|",
            o.GetType().GetProperties().Select(p => p.GetValue(o))
                .Concat(o.GetType().GetFields().Select(f => (object)Dump(f.GetValue(o))))
                .Select(v => v is float[] a ? string.Join(" ", a) : v?.ToString() ?? "null"));

        [Fact]
        public void SavedCardOpensWithItsPatchesLayersAndLinks()
        {
            CurveData card = Card(1000, 600);
            Assert.False(card.AddPatch(Path.GetTempFileName()));       // not a WAV: nothing added
            Assert.Equal(2, card.GetPatches().Count);
            card.SetName("MyCard");
            SampleDocument first = card.GetPatches()[0], second = card.GetPatches()[1];
            int n = 0;
            Change(first, ref n);
            Change(second, ref n);
            // Slot names the patch whose same layer this layer links to, and -1 means no link.
            // Patch 1's primary links to patch 0, and patch 0's secondary links to patch 1.
            first.Primary.Slot = second.Secondary.Slot = -1;
            second.Primary.Slot = 0;
            first.Secondary.Slot = 1;
            // A layer without samples must also survive saving and opening.
            second.Secondary.Samples = null;

            var opened = new CurveData();
            Assert.Equal(ProjectLoader.LoadResult.Done, Open(Save(card), opened));
            Assert.Equal("MyCard", opened.GetName());
            Assert.Equal(card.GetSerial(), opened.GetSerial());
            // Dump lists every property and field value in order, so any setting lost on the way
            // fails here.
            Assert.Equal(card.GetPatches().Select(Dump), opened.GetPatches().Select(Dump));
            Assert.Same(opened.GetPatches()[0].Primary, opened.GetLinkedLayer(opened.GetPatches()[1].Primary));
            Assert.Same(opened.GetPatches()[1].Secondary, opened.GetLinkedLayer(opened.GetPatches()[0].Secondary));
            Assert.Null(opened.GetLinkedLayer(opened.GetPatches()[0].Primary));
        }

        [Fact]
        public void RefusesOtherNewerAndDamagedFiles()
        {
            byte[] saved = File.ReadAllBytes(Save(Card(100)));
            string newer = Path.GetTempFileName(), damaged = Path.GetTempFileName();
            byte[] copy = (byte[])saved.Clone();
            copy[4]++;                                          // the version number
            File.WriteAllBytes(newer, copy);
            // Cutting the last 7 bytes leaves a file with a valid header but a truncated body.
            File.WriteAllBytes(damaged, saved.Take(saved.Length - 7).ToArray());

            // A WAV file is not taken for a card.
            Assert.Equal(ProjectLoader.LoadResult.NotACardFile, Open(TestWaves.Write(new float[10], 8000, 1, 16)));
            Assert.Equal(ProjectLoader.LoadResult.NewerVersion, Open(newer));
            Assert.Equal(ProjectLoader.LoadResult.Damaged, Open(damaged));
        }

        [Fact]
        public void WritesCardImage()
        {
            CurveData card = Card(1000, 600);
            card.GetPatches()[1].Primary.Slot = 0;
            Render(card);

            byte[] image = new byte[524288];
            // With true, the image starts with the card image id as 12 space-padded ASCII bytes.
            Assert.True(BankWriter.WriteBank(card, image, true));
            Assert.Equal(SampleEncoder.ToBytes(Resources.ChunkNames.CardImageId(), 12), image.Take(12).ToArray());

            image = new byte[524288];
            Assert.True(BankWriter.WriteBank(card, image, false));
            // With false, the bytes at 0x80 and 0x81 hold 0 and 2, and the first patch's name sits
            // at 0x100 as 8 padded bytes.
            Assert.Equal(0, image[0x80]);
            Assert.Equal(2, image[0x81]);
            Assert.Equal(SampleEncoder.ToBytes(card.GetPatches()[0].Name, 8), image.Skip(0x100).Take(8).ToArray());
        }

        [Fact]
        public void APatchWithASampleInOneLayerOnlyIsWritten()
        {
            // An empty card takes a patch added directly, with a sample loaded into its primary
            // layer only.
            CurveData card = Card();
            SampleDocument patch = new SampleDocument();
            card.GetPatches().Add(patch);
            Assert.True(patch.Load(TestWaves.Write(TestWaves.Sine(1000, 440, 8000), 8000, 1, 16), SampleDocument.WriteTarget.Primary));
            Render(card);
            Assert.True(BankWriter.WriteBank(card, new byte[524288], false));
        }

        [Fact]
        public void CardWhoseSamplesDoNotFitIsRefused()
        {
            // At two bytes per sample, 300000 samples need 600000 bytes, more than the 524288-byte
            // image, so WriteBank returns false.
            CurveData card = Card(300000);
            Render(card);
            Assert.False(BankWriter.WriteBank(card, new byte[524288], false));
        }
    }
}
