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
            var card = new CurveData();
            Assert.True(card.B());
            card.e();
            Assert.False(card.B());
            foreach (int n in lengths)
                Assert.True(card.B(TestWaves.Write(TestWaves.Sine(n, 440, 8000), 8000, 1, 16)));
            return card;
        }

        // As MainForm.UpdateDisplay: render every layer, linked ones from their source
        private static void Render(CurveData card)
        {
            foreach (SampleDocument p in card.c())
            {
                int rate = SampleEncoder.A(p.TargetRate);
                p.Secondary.Render(rate, card.A(p.Secondary));
                p.Primary.Render(rate, card.A(p.Primary));
            }
        }

        private static string Save(CurveData card)
        {
            string path = Path.GetTempFileName();
            ProjectLoader.A(card, path);
            return path;
        }

        private static ProjectLoader.LoadResult Open(string path, CurveData card = null)
        {
            card = card ?? new CurveData();
            card.e();
            return ProjectLoader.a(card, path);
        }

        // Gives every setting of o (its properties, and those of its public fields) a new value
        private static void Change(object o, ref int n)
        {
            foreach (PropertyInfo p in o.GetType().GetProperties())
            {
                Type t = p.PropertyType;
                if (p.GetSetMethod() == null || p.Name == "IsOverdriven" || p.Name == "IsClipping") continue;
                n++;
                if (t == typeof(int)) p.SetValue(o, n);
                else if (t == typeof(bool)) p.SetValue(o, !(bool)p.GetValue(o));
                else if (t == typeof(float)) p.SetValue(o, n / 64f);
                else if (t == typeof(string)) p.SetValue(o, "S" + n);
                else if (t.IsEnum) p.SetValue(o, Enum.ToObject(t, (Convert.ToInt32(p.GetValue(o)) + 1) % 2));
            }
            foreach (FieldInfo f in o.GetType().GetFields())
            {
                object v = f.GetValue(o);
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
            Assert.False(card.B(Path.GetTempFileName()));       // not a WAV: nothing added
            Assert.Equal(2, card.c().Count);
            card.A("MyCard");
            SampleDocument first = card.c()[0], second = card.c()[1];
            int n = 0;
            Change(first, ref n);
            Change(second, ref n);
            first.Primary.Slot = second.Secondary.Slot = -1;
            second.Primary.Slot = 0;
            first.Secondary.Slot = 1;
            second.Secondary.Samples = null;

            var opened = new CurveData();
            Assert.Equal(ProjectLoader.LoadResult.A, Open(Save(card), opened));
            Assert.Equal("MyCard", opened.b());
            Assert.Equal(card.C(), opened.C());
            Assert.Equal(card.c().Select(Dump), opened.c().Select(Dump));
            Assert.Same(opened.c()[0].Primary, opened.A(opened.c()[1].Primary));
            Assert.Same(opened.c()[1].Secondary, opened.A(opened.c()[0].Secondary));
            Assert.Null(opened.A(opened.c()[0].Primary));
        }

        [Fact]
        public void RefusesOtherNewerAndDamagedFiles()
        {
            byte[] saved = File.ReadAllBytes(Save(Card(100)));
            string newer = Path.GetTempFileName(), damaged = Path.GetTempFileName();
            byte[] copy = (byte[])saved.Clone();
            copy[4]++;                                          // the version number
            File.WriteAllBytes(newer, copy);
            File.WriteAllBytes(damaged, saved.Take(saved.Length - 7).ToArray());

            Assert.Equal(ProjectLoader.LoadResult.a, Open(TestWaves.Write(new float[10], 8000, 1, 16)));
            Assert.Equal(ProjectLoader.LoadResult.B, Open(newer));
            Assert.Equal(ProjectLoader.LoadResult.b, Open(damaged));
        }

        [Fact]
        public void WritesCardImage()
        {
            CurveData card = Card(1000, 600);
            card.c()[1].Primary.Slot = 0;
            Render(card);

            byte[] image = new byte[524288];
            Assert.True(BankWriter.WriteBank(card, image, true));
            Assert.Equal(SampleEncoder.a(Resources.ChunkNames.F(), 12), image.Take(12).ToArray());

            image = new byte[524288];
            Assert.True(BankWriter.WriteBank(card, image, false));
            Assert.Equal(0, image[0x80]);
            Assert.Equal(2, image[0x81]);
            Assert.Equal(SampleEncoder.a(card.c()[0].Name, 8), image.Skip(0x100).Take(8).ToArray());
        }

        [Fact]
        public void APatchWithASampleInOneLayerOnlyIsWritten()
        {
            CurveData card = Card();
            SampleDocument patch = new SampleDocument();
            card.c().Add(patch);
            Assert.True(patch.Load(TestWaves.Write(TestWaves.Sine(1000, 440, 8000), 8000, 1, 16), SampleDocument.WriteTarget.Primary));
            Render(card);
            Assert.True(BankWriter.WriteBank(card, new byte[524288], false));
        }

        [Fact]
        public void CardWhoseSamplesDoNotFitIsRefused()
        {
            CurveData card = Card(300000);
            Render(card);
            Assert.False(BankWriter.WriteBank(card, new byte[524288], false));
        }
    }
}
