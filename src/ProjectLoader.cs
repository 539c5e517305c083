/*
 * Writes a card to a binary file with BinaryWriter and reads it back with BinaryReader in the same
 * field order. The order is magic, version, card name, serial and patch count, then each patch's
 * fields followed by its primary and secondary layer. Nothing names the fields, so Save,
 * WriteLayer, Load and ReadLayer must change together. Load returns bad content as a LoadResult,
 * but a failure to read the file itself still throws from ReadAllBytes.
 */
using System;
using System.IO;

namespace Audio
{
	// Saves and opens the program's own card files: a magic, a version number, then the card
	internal static class ProjectLoader
	{
		public enum LoadResult
		{
			Done,
			NotACardFile,
			NewerVersion,
			Damaged
		}

		/// <summary>
		/// BinaryWriter stores this little-endian, so a card file begins with the bytes 0x43 0x41
		/// 0x52 0x44.
		/// </summary>
		private const int Magic = 0x44524143;	// "CARD"

		/// <summary>
		/// Load refuses only files whose version is above this one; equal or lower versions are
		/// read with the present layout.
		/// </summary>
		private const int Version = 1;

		// Saves the card to path
		public static void Save(CurveData card, string path)
		{
			using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
			{
				writer.Write(Magic);
				writer.Write(Version);
				// Strings are written with a length prefix, which ReadString in Load expects.
				writer.Write(card.GetName());
				writer.Write(card.GetSerial());
				writer.Write(card.GetPatches().Count);
				foreach (SampleDocument patch in card.GetPatches())
				{
					writer.Write(patch.Name);
					writer.Write(patch.Precision);
					writer.Write(patch.Headroom);
					// Enums are written as their integer values, so renumbering ChannelMode,
					// Alignment or Direction changes what older files mean.
					writer.Write((int)patch.Mode);
					writer.Write((int)patch.Anchor);
					writer.Write(patch.TargetRate);
					writer.Write(patch.ShowWaveform);
					writer.Write(patch.IsModified);
					writer.Write(patch.Channels);
					writer.Write(patch.Normalize);
					writer.Write(patch.Offset);
					writer.Write((int)patch.Layout);
					writer.Write(patch.FrameCount);
					WriteLayer(writer, patch.Primary);
					WriteLayer(writer, patch.Secondary);
				}
			}
		}

		private static void WriteLayer(BinaryWriter writer, Layer layer)
		{
			writer.Write(layer.Slot);
			// The flag comes before the label because BinaryWriter.Write(string) rejects null;
			// ReadLayer reads the flag back to restore null.
			writer.Write(layer.Label != null);
			if (layer.Label != null)
			{
				writer.Write(layer.Label);
			}
			writer.Write(layer.Loop.Mode);
			writer.Write(layer.Loop.Start);
			writer.Write(layer.Loop.End);
			writer.Write(layer.IsActive);
			writer.Write(layer.IsSolo);
			writer.Write(layer.Priority);
			writer.Write(layer.LowKey);
			writer.Write(layer.HighKey);
			writer.Write(layer.RootKey);
			writer.Write(layer.Tuning);
			writer.Write(layer.Start);
			writer.Write(layer.End);
			writer.Write(layer.FilterFrequency);
			writer.Write(layer.Resonance);
			writer.Write(layer.Quality);
			writer.Write(layer.ShelfFrequency);
			writer.Write(layer.ShelfGain);
			writer.Write(layer.IsLooping);
			writer.Write(layer.Envelope.Attack);
			writer.Write(layer.Envelope.Decay);
			writer.Write(layer.Envelope.Sustain);
			writer.Write(layer.Envelope.Release);
			writer.Write(layer.WordLength);
			writer.Write(layer.Gain);
			// -1 stands for no samples and keeps null apart from an empty array; each sample then
			// takes four bytes.
			writer.Write((layer.Samples == null) ? -1 : layer.Samples.Length);
			if (layer.Samples != null)
			{
				foreach (float sample in layer.Samples)
				{
					writer.Write(sample);
				}
			}
		}

		// Opens the card file at path into the (cleared) card
		public static LoadResult Load(CurveData card, string path)
		{
			byte[] data = File.ReadAllBytes(path);
			BinaryReader reader = new BinaryReader(new MemoryStream(data));
			// Checking the length first keeps ReadInt32 from throwing outside the try. A shorter
			// file, or one with the wrong first word, counts as not a card file.
			if (data.Length < 4 || reader.ReadInt32() != Magic)
			{
				return LoadResult.NotACardFile;
			}
			try
			{
				if (reader.ReadInt32() > Version)
				{
					return LoadResult.NewerVersion;
				}
				// Patches are appended as they are read, so the card must start empty, and patches
				// read before a failure stay in it.
				card.SetName(reader.ReadString());
				card.SetSerial(reader.ReadString());
				int count = reader.ReadInt32();
				for (int i = 0; i < count; i++)
				{
					SampleDocument patch = new SampleDocument();
					patch.Name = reader.ReadString();
					patch.Precision = reader.ReadInt32();
					patch.Headroom = reader.ReadInt32();
					patch.Mode = (ChannelMode)reader.ReadInt32();
					patch.Anchor = (Alignment)reader.ReadInt32();
					patch.TargetRate = reader.ReadInt32();
					patch.ShowWaveform = reader.ReadBoolean();
					patch.IsModified = reader.ReadBoolean();
					patch.Channels = reader.ReadInt32();
					patch.Normalize = reader.ReadBoolean();
					patch.Offset = reader.ReadInt32();
					patch.Layout = (Direction)reader.ReadInt32();
					patch.FrameCount = reader.ReadInt32();
					// count bounds the slots: with 3 patches, slots -1 to 2 load, while 3 throws
					// and makes the whole file Damaged.
					ReadLayer(reader, patch.Primary, count);
					ReadLayer(reader, patch.Secondary, count);
					card.GetPatches().Add(patch);
				}
				// Leftover bytes after the last patch also count as damage.
				return (reader.BaseStream.Position == data.Length) ? LoadResult.Done : LoadResult.Damaged;
			}
			catch (Exception)
			{
				// Cut short or garbled
				return LoadResult.Damaged;
			}
		}

		private static void ReadLayer(BinaryReader reader, Layer layer, int count)
		{
			layer.Slot = reader.ReadInt32();
			if (layer.Slot < -1 || layer.Slot >= count)
			{
				throw new InvalidDataException();
			}
			layer.Label = reader.ReadBoolean() ? reader.ReadString() : null;
			layer.Loop.Mode = reader.ReadInt32();
			layer.Loop.Start = reader.ReadInt32();
			layer.Loop.End = reader.ReadInt32();
			layer.IsActive = reader.ReadBoolean();
			layer.IsSolo = reader.ReadBoolean();
			layer.Priority = reader.ReadInt32();
			layer.LowKey = reader.ReadInt32();
			layer.HighKey = reader.ReadInt32();
			layer.RootKey = reader.ReadInt32();
			layer.Tuning = reader.ReadInt32();
			layer.Start = reader.ReadInt32();
			layer.End = reader.ReadInt32();
			layer.FilterFrequency = reader.ReadInt32();
			layer.Resonance = reader.ReadInt32();
			layer.Quality = reader.ReadInt32();
			layer.ShelfFrequency = reader.ReadInt32();
			layer.ShelfGain = reader.ReadInt32();
			layer.IsLooping = reader.ReadBoolean();
			layer.Envelope.Attack = reader.ReadInt32();
			layer.Envelope.Decay = reader.ReadInt32();
			layer.Envelope.Sustain = reader.ReadInt32();
			layer.Envelope.Release = reader.ReadInt32();
			layer.WordLength = reader.ReadInt32();
			layer.Gain = reader.ReadSingle();
			int length = reader.ReadInt32();
			// The remaining bytes divided by four cap the length before any array is allocated.
			// With 10 bytes left, a length of 3 exceeds 2 and throws. Any negative length passes
			// this check and loads as null.
			if (length > (reader.BaseStream.Length - reader.BaseStream.Position) / 4)
			{
				throw new EndOfStreamException();
			}
			layer.Samples = (length < 0) ? null : new float[length];
			for (int i = 0; i < length; i++)
			{
				layer.Samples[i] = reader.ReadSingle();
			}
		}
	}
}
