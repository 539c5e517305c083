using System;
using System.Collections.Generic;
using System.Linq;

namespace Audio
{
	// The card: its patches, name and serial, and the fixed device tables written into the image
	public class CurveData
	{
		private readonly List<SampleDocument> patches = new List<SampleDocument>();

		/// <summary>
		/// Fixed-size tables (10, 16, 100) filled with defaults; the arrays are never replaced, so
		/// callers can hold on to them.
		/// </summary>
		private readonly DeviceConfig[] configs = Enumerable.Range(0, 10).Select(i => new DeviceConfig()).ToArray();

		private readonly Bounds[] bounds = Enumerable.Range(0, 16).Select(i => new Bounds()).ToArray();

		private readonly Entry[] entries = Enumerable.Range(0, 100).Select(i => new Entry()).ToArray();

		private readonly int count = 1;

		private readonly bool preview = false;

		private string name = string.Empty;

		private string serial = string.Empty;

		private bool closed = true;

		// The patches (one list for the card's whole life)
		public List<SampleDocument> GetPatches() { return this.patches; }

		// Card name
		public string GetName() { return this.name; }

		// Sets the card name (8 characters at most)
		public void SetName(string value) { this.name = SampleEncoder.Truncate(value, 8); }

		// The second serial field
		public string GetSerial() { return this.serial; }

		// Sets the second serial field
		public void SetSerial(string value) { this.serial = value; }

		// The number written (less one) at 0x80
		public int GetCount() { return this.count; }

		// Preview image: the layers keep their own loop points
		public bool IsPreview() { return this.preview; }

		// True while no card is open
		public bool IsClosed() { return this.closed; }

		// Starts a new empty card in place, with a new serial
		public void Reset()
		{
			this.patches.Clear();
			this.name = string.Empty;
			// Serial is the first 8 hex digits of a new GUID in upper case, so every reset gives
			// the card a new 8-character serial.
			this.serial = Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant();
			// Reset is what opens a card: the editor allows no edits while IsClosed() is true, and
			// a new instance starts closed.
			this.closed = false;
		}

		// The layer of the same kind in patch layer.Slot, or null when not linked
		public Layer GetLinkedLayer(Layer layer)
		{
			// Slot -1 is the unlinked marker; any other value must index an existing patch.
			if (layer.Slot == -1)
			{
				return null;
			}
			SampleDocument patch = this.patches[layer.Slot];
			// UpperCase pairs with Secondary, the same choice the editor makes, so a link joins
			// layers of the same kind.
			return (layer.Kind == CaseMode.UpperCase) ? patch.Secondary : patch.Primary;
		}

		// Adds a patch loaded from a WAV file into both layers; false when it can't be read
		public bool AddPatch(string path)
		{
			SampleDocument patch = new SampleDocument();
			// A patch is added only when Load succeeds, so a failed file leaves the list
			// unchanged.
			if (!patch.Load(path, SampleDocument.WriteTarget.Both))
			{
				return false;
			}
			this.patches.Add(patch);
			return true;
		}

		// The 10 device configurations
		public DeviceConfig[] GetConfigs() { return this.configs; }

		// The 16 key bounds
		public Bounds[] GetBounds() { return this.bounds; }

		// The 100 entries
		public Entry[] GetEntries() { return this.entries; }
	}
}
