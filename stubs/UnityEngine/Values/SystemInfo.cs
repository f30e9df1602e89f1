// Stand-in for the Unity engine's SystemInfo (with DeviceType): device type and an identifier kept in the data folder.
using System;
using System.IO;

namespace UnityEngine {
	public enum DeviceType { Handheld = 1, Desktop = 3 }

	public static class SystemInfo {
		static string s_Id;
		static string s_IdFolder;

		// A phone by default, so the game chooses touch controls; settable for a program or test.
		public static DeviceType deviceType { get; set; } = DeviceType.Handheld;

		// Made once and kept in the persistent data folder, so it is stable for that folder.
		public static string deviceUniqueIdentifier {
			get {
				string folder = Application.persistentDataPath;
				if (s_Id != null && s_IdFolder == folder) return s_Id;
				s_IdFolder = folder;
				string file = string.IsNullOrEmpty(folder) ? null : Path.Combine(folder, "device-id.txt");
				try {
					if (file != null && File.Exists(file)) {
						s_Id = File.ReadAllText(file).Trim();
						if (s_Id.Length > 0) return s_Id;
					}
					s_Id = Guid.NewGuid().ToString("N");
					if (file != null) {
						Directory.CreateDirectory(folder);
						File.WriteAllText(file, s_Id);
					}
				} catch (IOException) {
				} catch (UnauthorizedAccessException) {
				}
				if (string.IsNullOrEmpty(s_Id)) s_Id = Guid.NewGuid().ToString("N");
				return s_Id;
			}
		}
	}
}
